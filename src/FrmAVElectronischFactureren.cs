/*
 * Lets staff view and change, per debtor, whether invoices, reminders and attachments go out
 * electronically, and which e-mail addresses are used for them. knDebiteurenLocal_Click logs in,
 * reads the debtors and their stored mail rows, merges them into one DataTable and binds it to the
 * grid. The cell handlers mark edited rows through ZetRegelOpBewaren, and knAlles_Click ticks
 * every option on every row. knBewaarLocal_Click then logs in again and writes back only the rows
 * whose Bewaren box is ticked. Load and save must use the same mail-type codes: 2 for the invoice
 * address and 3 for the reminder address.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

using ZendatixUtil;

namespace VelmeVo
{
    public class FrmAVElectronischFactureren : VelmeVo.FrmAVContactProperties
    {
        private System.ComponentModel.IContainer components;

        private ZendatixButton knDebiteurenLocal;
        private ZendatixButton knAllesLocal;
        private ZendatixButton knBewaarLocal;


        public FrmAVElectronischFactureren()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The base grid is switched to editable here so the checkbox and address columns can be
        /// changed in place.
        /// </summary>
        private void FrmAVElectronischFactureren_Load(object sender, EventArgs e)
        {
            dgvSelect.ReadOnly = false;
        }
        protected override void ZetRegelOpBewaren(int RegelnummerTeBewaren)
        {
            base.ZetRegelOpBewaren(RegelnummerTeBewaren);
        }
        protected override void dgvSelect_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            string sKolom = dgvSelect.Columns[e.ColumnIndex].Name;

            if (sKolom == "Mail_Bus")
            {
                string sMail = dgvSelect.Rows[e.RowIndex].Cells["Mail_Bus"].EditedFormattedValue.ToString().Trim();
                // A business address is taken over only if it is longer than two characters and
                // contains an '@'.
                if (sMail.Length> 2  && sMail.IndexOf('@') > -1)
                {
                    dgvSelect.Rows[e.RowIndex].Cells["Mail_Bus"].Value = sMail;
                    // DBNull.Value.ToString() gives "", so a debtor that had no stored mail row of
                    // this type also counts as empty here.
                    if (dgvSelect.Rows[e.RowIndex].Cells["EmailFactuur"].Value.ToString() == "")
                    {
                        dgvSelect.Rows[e.RowIndex].Cells["EmailFactuur"].Value = sMail;
                        ZetRegelOpBewaren(e.RowIndex);
                    }
                    if (dgvSelect.Rows[e.RowIndex].Cells["EmailAanmaning"].Value.ToString() == "")
                    {
                        dgvSelect.Rows[e.RowIndex].Cells["EmailAanmaning"].Value = sMail;
                        ZetRegelOpBewaren(e.RowIndex);
                    }
                }
            }
            // This only runs when the invoice address really changed. The row is always marked,
            // but the reminder address is filled only when it was still empty.
            if (sKolom == "EmailFactuur" && dgvSelect.Rows[e.RowIndex].Cells["EmailFactuur"].EditedFormattedValue.ToString().Trim() != dgvSelect.Rows[e.RowIndex].Cells["EmailFactuur"].Value.ToString().Trim())
            {
                string sEmailFactuur = dgvSelect.Rows[e.RowIndex].Cells["EmailFactuur"].EditedFormattedValue.ToString().Trim();
                string sEmailAanmaning = dgvSelect.Rows[e.RowIndex].Cells["EmailAanmaning"].Value.ToString();
                ZetRegelOpBewaren(e.RowIndex);
                if (sEmailAanmaning == "" && sEmailFactuur.Length > 2 )
                {
                    dgvSelect.Rows[e.RowIndex].Cells["EmailFactuur"].Value = sEmailFactuur;
                    dgvSelect.Rows[e.RowIndex].Cells["EmailAanmaning"].Value = sEmailFactuur;
                }

            }
        }
        protected override void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            string sKolom = dgvSelect.Columns[e.ColumnIndex].Name;

            // Ticking any of the three checkbox columns is enough to mark the row as changed.
            if (sKolom == "EL_SI" || sKolom == "EL_RE" || sKolom == "INV_ANNEX") // EL_SI = electronisch verzonden facturen, EL_RE = aanmaningen, Inv_Annex = bijlagen in een bestand hoeven niet
                ZetRegelOpBewaren(e.RowIndex);
        }

        protected override void Nieuw()
        {
            base.Nieuw();
        }
        protected override void McbAdministraties_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Without a chosen administration none of the local buttons are usable, so they are
            // hidden again.
            if (mcbAdministraties.SelectedIndex == -1)
            {
                knDebiteurenLocal.Visible = false;
                knAlles.Visible = false;
                knBewaarLocal.Visible = false;
                return;
            }
            knDebiteurenLocal.Visible = true;
        }
        protected override void TbFormulierNaam_Leave(object sender, EventArgs e)
        {
            knDebiteurenLocal.Visible = true;
        }

        protected virtual async void knDebiteurenLocal_Click(object sender, EventArgs e)
        {
            // When the name box is hidden, the administration code comes from the combo. When it
            // is visible, the typed name is used as it stands.
            if (!tbFormulierNaam.Visible)
            {
                if (mcbAdministraties.SelectedIndex == -1)
                {
                    ZendatixMessageBoxNew.Show("Kies nog een administratie", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
                tbFormulierNaam.Text = mcbAdministraties.SelectedValue.ToString();
            }
            Program.oAV.ShowMessageBoxes = true;
            Program.oAV.ShowDebugMessages = true;
            Program.oAV.AvLogin(Program.AV, Program.AVGebruiker, Program.AVWachtwoord);
            object Admin = Program.oAV.AvAdmin(Program.AV, tbFormulierNaam.Text);
            try
            {
                if (!Convert.ToBoolean(Admin))
                {
                    ZendatixMessageBoxNew.Show("Openen administratie niet gelukt\r\n", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                    Program.oAV.AvLogout(Program.AV);
                    return;
                }
            }
            catch{}

            // The contact table and the mail table are fetched while still logged in. The session
            // is closed right after, and the save handler opens its own.
            DataTable dtResult1 = Program.oAV.AvKopieerContact(Admin, "AR1");
            DataTable dtResult2 = Program.oAV.avKopieerEmail(Admin, tbFormulierNaam.Text, Program.AV);
            // These three columns are not in the fetched data, so they start as DBNull for every
            // debtor.
            dtResult1.Columns.Add(new DataColumn("Bewaren", typeof(bool)));
            dtResult1.Columns.Add(new DataColumn("EmailFactuur", typeof(string)));
            dtResult1.Columns.Add(new DataColumn("EmailAanmaning", typeof(string))); // namen dwingend NIET wijzigen, deze worden 1 op 1 geimporteerd en bewaard, zie EL_SI, EL_RE, inv_annex
            Program.oAV.AvLogout(Program.AV); // en weer uitloggen, scheelt bij herhaalde opvraag

            dgvSelect.Columns.Clear();
            // The grid columns are cleared before this check, so with zero debtors the old layout
            // is already gone when the message appears.
            if (dtResult1.Rows.Count == 0)
            {
                ZendatixMessageBoxNew.Show("Geen debiteuren aangetroffen", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            for (int iRegel = 0; iRegel < dtResult1.Rows.Count; iRegel++)
            {
                // Bewaren is set to false explicitly because knBewaarLocal_Click runs
                // Convert.ToBoolean on it, and that conversion does not accept DBNull.
                dtResult1.Rows[iRegel]["Bewaren"] = false;
            }
            for (int iRegel = 0; iRegel < dtResult2.Rows.Count; iRegel++) // en nu in al deze debiteuren de gevonden mailadressen vullen
            {
                // Each mail row has one address and one type: 3 fills the reminder address, 2
                // fills the invoice address, 0 is ignored silently, and any other value is
                // reported.
                int iMailType = Convert.ToInt32(dtResult2.Rows[iRegel]["MAIL_TYPE"]);
                if (iMailType == 3)
                {
                    // Single quotes in the code are doubled so the Select filter stays valid. For
                    // example, sub_nr D'1 becomes the filter sub_nr = 'D''1'.
                    DataRow[] aRij = dtResult1.Select("sub_nr = '"+ dtResult2.Rows[iRegel]["SUB_NR"].ToString().Replace("'", "''")+"'");
					// The message shows unless exactly one debtor matches, so duplicate codes also
					// end up here and that mail row is skipped.
					if (aRij.GetUpperBound(0) != 0)
                    {
                        ZendatixMessageBoxNew.Show("Debiteur "+ dtResult2.Rows[iRegel]["SUB_NR"].ToString()+" niet gevonden","",MessageBoxButtons.OK,MessageBoxIcon.None);
                        continue;
                    }
                    aRij[0]["EmailAanmaning"] = dtResult2.Rows[iRegel]["TO_EMAIL"].ToString();
                }
                else
                {
                    if (iMailType == 2)
                    {
						DataRow[] aRij = dtResult1.Select("sub_nr = '" + dtResult2.Rows[iRegel]["SUB_NR"].ToString().Replace("'", "''") + "'");
						if (aRij.GetUpperBound(0) != 0)
						{
							ZendatixMessageBoxNew.Show("Debiteur " + dtResult2.Rows[iRegel]["SUB_NR"].ToString() + " niet gevonden", "", MessageBoxButtons.OK, MessageBoxIcon.None);
							continue;
						}
						aRij[0]["EmailFactuur"] = dtResult2.Rows[iRegel]["TO_EMAIL"].ToString();
                    }
                    else
                    {
                        if (iMailType != 0)
                        {
                            ZendatixMessageBoxNew.Show("Mailtype " + iMailType.ToString() + " nog niet gedefinieerd, waarde is: " + dtResult2.Rows[iRegel]["TO_EMAIL"].ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.None);
                        }
                    }
                }
            }






            knAlles.Visible = true;
            knBewaarLocal.Visible = true;

            dgvSelect.pubSQLDGV = "Debiteuren uit AccountView";

            dgvSelect.DataSource = dtResult1;
            // Column data names match the DataTable columns one to one. Only the Bewaren column
            // gets the grid name cbBewaren, and the other handlers look it up by that name.
            dgvSelect.pubColumnsReadOnly = false; // als hier al false staat, kun je de combiboxes ook laten veranderen, meestal goed, is handreiking

            Formulieren.AddTekstKolom(dgvSelect, "sub_nr", "Code", "sub_nr", 10, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "acct_name", "Naam", "acct_name", 50, 0, "", "L", false, true, false, false, "");
            Formulieren.AddCheckBoxKolom(dgvSelect, "EL_SI", "Factuur", "EL_SI", 10, "Stuur verkoopfacturen via EMail", true);
            Formulieren.AddCheckBoxKolom(dgvSelect, "EL_RE", "Aanmaning", "EL_RE", 10, "Stuur aanmaningen via EMail", true);
            Formulieren.AddCheckBoxKolom(dgvSelect, "INV_ANNEX", "Bijlage", "INV_ANNEX", 10, "Bijlage in één bestand bij factuur", true);
            Formulieren.AddTekstKolom(dgvSelect, "Mail_Bus", "EMail", "Mail_Bus", 30, 0, "Zakelijk email adres debiteur", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "EmailFactuur", "Factuur", "EmailFactuur", 30, 0, "EMail adres voor facturen", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "EmailAanmaning", "Aanmaning", "EmailAanmaning", 30, 0, "Email adres voor aanmaningen", "L", false, true, false, false, "");
            Formulieren.AddCheckBoxKolom(dgvSelect, "cbBewaren", "Bewaren", "Bewaren", ZendatixUtil.Program.ZendatixBreedte, "Geeft aan dat deze regel nog bewaard moet worden", false);
            await VulKleurtjes();

        }
        protected override async Task<bool> VulKleurtjes()
        {
            return await base.VulKleurtjes();
        }
        protected async override void knAlles_Click(object sender, EventArgs e)
        {
            // Every row gets all three options and is marked for saving, so the next save writes
            // the whole grid.
            for (int iRij = 0; iRij < dgvSelect.Rows.Count; iRij++)
            {
                dgvSelect.Rows[iRij].Cells["EL_SI"].Value = true;
                dgvSelect.Rows[iRij].Cells["EL_RE"].Value = true;
                dgvSelect.Rows[iRij].Cells["INV_ANNEX"].Value = true;
                dgvSelect.Rows[iRij].Cells["cbBewaren"].Value = true;
            }
            await VulKleurtjes();
        }


        /// <summary>
        /// Starts a fresh session because the load handler logged out after fetching.
        /// </summary>
        protected virtual void knBewaarLocal_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            Program.oAV.AvLogin(Program.AV, Program.AVGebruiker, Program.AVWachtwoord);
            object Admin = Program.oAV.AvAdmin(Program.AV, tbFormulierNaam.Text);

            // nu mogen we de debiteuren gaan bewaren
            DataTable dtResult1 = new DataTable();
            // The same three columns as the mail table read at load time, so saved rows come back
            // in the same form the next time debtors are fetched.
            dtResult1.Columns.Add(new DataColumn("TO_EMAIL", typeof(string)));
            dtResult1.Columns.Add(new DataColumn("SUB_NR", typeof(string)));
            dtResult1.Columns.Add(new DataColumn("MAIL_TYPE", typeof(int)));
            for (int iRegel = 0; iRegel < dgvSelect.Rows.Count; iRegel++)
            {
                // Unmarked rows are skipped completely, and their flags and addresses are not
                // written.
                if (Convert.ToBoolean(dgvSelect.Rows[iRegel].Cells["cbBewaren"].Value))
                {
                    // The debtor's flags and business address are written per row first. The
                    // separate invoice and reminder addresses follow in the mail table.
                    Program.oAV.AVDebiteurElectronischFactureren(Admin
                                                                  , dgvSelect.Rows[iRegel].Cells["Sub_Nr"].Value.ToString()
                                                                  , Convert.ToBoolean(dgvSelect.Rows[iRegel].Cells["EL_SI"].Value) // verkoopfacturen per mail verzenden
                                                                  , Convert.ToBoolean(dgvSelect.Rows[iRegel].Cells["EL_RE"].Value) // aanmaningen ook per mail
                                                                  , dgvSelect.Rows[iRegel].Cells["Mail_Bus"].Value.ToString()
                                                                  , Convert.ToBoolean(dgvSelect.Rows[iRegel].Cells["INV_ANNEX"].Value));
                    string m1Email = dgvSelect.Rows[iRegel].Cells["EmailFactuur"].Value.ToString();
                    // An empty address adds no row, so clearing a field in the grid does not
                    // remove a mail row that is already stored.
                    if (m1Email != "")
                        dtResult1.Rows.Add(new object [] { m1Email,dgvSelect.Rows[iRegel].Cells["Sub_Nr"].Value.ToString(),2});// email verkoopfacturen
                    string m2Email = dgvSelect.Rows[iRegel].Cells["EmailAanmaning"].Value.ToString();
                    if (m2Email != "")
                        dtResult1.Rows.Add(new object[] { m2Email,dgvSelect.Rows[iRegel].Cells["Sub_Nr"].Value.ToString(),3});// email aanmaningen
                }
            }
            if (dtResult1.Rows.Count > 0)
            {
                Program.oAV.AvAddTableData(dtResult1, Program.AV, Admin, "EML", false);
            }

            // For example, the row for debtor D100 with type 2 gets the string SUB_NR = [D100] and
            // MAIL_TYPE = 2. The "Sub_Nr" and "Mail_Type" lookups work because a DataTable
            // resolves column names without regard to case when there is no exact match.
            dtResult1.Columns.Add("LocateString", typeof(string));
            for (int iRij = 0; iRij < dtResult1.Rows.Count; iRij++)
            {
                dtResult1.Rows[iRij]["LocateString"] = "SUB_NR = [" + dtResult1.Rows[iRij]["Sub_Nr"].ToString().Trim() + "] and MAIL_TYPE = " + dtResult1.Rows[iRij]["Mail_Type"].ToString();

            }

            // Unlike the first call, this one runs even when the mail table has no rows.
            Program.oAV.AvAddTableData(dtResult1, Program.AV, Admin, "EML", false, "tabel"); // nu achteraan plaatsen zodat EL_SI en EL_RE staan zoals ze moeten staan

            Program.oAV.AvLogout(Program.AV); // en weer uitloggen, scheelt bij herhaalde opvraag
            Cursor = Cursors.Default;
            // The green button is the only sign that the save finished.
            knBewaarLocal.BackColor = System.Drawing.Color.Green;
        }

        /// <summary>
        /// Releases the designer components, then leaves the rest to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.knDebiteurenLocal = new ZendatixUtil.ZendatixButton();
            this.knAllesLocal = new ZendatixUtil.ZendatixButton();
            this.knBewaarLocal = new ZendatixUtil.ZendatixButton();
            ((System.ComponentModel.ISupportInitialize)(this.dtData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
            this.gbActief.SuspendLayout();
            this.SuspendLayout();
            // 
            // ttZendatix
            // 
            this.ttZendatix.SetToolTip(this.knZendatixVervers, "Haal opnieuw gegevens uit database op");
            this.ttZendatix.SetToolTip(this.knZendatixNieuw, "Voer een nieuw item in met behulp van een onderhoud formulier");
            // 
            // knDebiteurenLocal
            // 
            this.knDebiteurenLocal.ContextHelpID = "FrmZendatixSelect.knDebiteurenLocal";
            this.knDebiteurenLocal.Location = new System.Drawing.Point(606, 17);
            this.knDebiteurenLocal.Name = "knDebiteurenLocal";
            this.knDebiteurenLocal.pubBijbehorendeTextBox = null;
            this.knDebiteurenLocal.ZendatixVeld = false;
            this.knDebiteurenLocal.Size = new System.Drawing.Size(75, 23);
            this.knDebiteurenLocal.TabIndex = 7;
            this.knDebiteurenLocal.Text = "Debiteuren";
            this.ttZendatix.SetToolTip(this.knDebiteurenLocal, "Haal de debiteuren op uit de huidige administratie");
            this.knDebiteurenLocal.UseVisualStyleBackColor = true;
            this.knDebiteurenLocal.Visible = false;
            this.knDebiteurenLocal.Click += new System.EventHandler(this.knDebiteurenLocal_Click);
            // 
            // knAllesLocal
            // 
            this.knAllesLocal.ContextHelpID = "FrmZendatixSelect.knAllesLocal";
            this.knAllesLocal.Location = new System.Drawing.Point(685, 17);
            this.knAllesLocal.Name = "knAllesLocal";
            this.knAllesLocal.pubBijbehorendeTextBox = null;
            this.knAllesLocal.ZendatixVeld = false;
            this.knAllesLocal.Size = new System.Drawing.Size(75, 23);
            this.knAllesLocal.TabIndex = 8;
            this.knAllesLocal.Text = "Allen";
            this.ttZendatix.SetToolTip(this.knAllesLocal, "Zet alle debiteuren op Electronisch verzenden facturen");
            this.knAllesLocal.UseVisualStyleBackColor = true;
            this.knAllesLocal.Visible = false;
            this.knAllesLocal.Click += new System.EventHandler(this.knAlles_Click);
            // 
            // knBewaarLocal
            // 
            this.knBewaarLocal.ContextHelpID = "FrmZendatixSelect.knBewaarLocal";
            this.knBewaarLocal.Location = new System.Drawing.Point(766, 17);
            this.knBewaarLocal.Name = "knBewaarLocal";
            this.knBewaarLocal.pubBijbehorendeTextBox = null;
            this.knBewaarLocal.ZendatixVeld = false;
            this.knBewaarLocal.Size = new System.Drawing.Size(75, 23);
            this.knBewaarLocal.TabIndex = 9;
            this.knBewaarLocal.Text = "Bewaar";
            this.ttZendatix.SetToolTip(this.knBewaarLocal, "Bewaar de gewijzigde gegevens inzake electronisch factureren");
            this.knBewaarLocal.UseVisualStyleBackColor = true;
            this.knBewaarLocal.Visible = false;
            this.knBewaarLocal.Click += new System.EventHandler(this.knBewaarLocal_Click);
            // 
            // FrmAVElectronischFactureren
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1017, 489);
            this.Controls.Add(this.knBewaarLocal);
            this.Controls.Add(this.knAllesLocal);
            this.Controls.Add(this.knDebiteurenLocal);
            this.Name = "FrmAVElectronischFactureren";
            this.Text = "FrmAVElectronischFactureren";
            this.Load += new System.EventHandler(this.FrmAVElectronischFactureren_Load);
            this.Controls.SetChildIndex(this.tbFormulierNaam, 0);
            this.Controls.SetChildIndex(this.knZendatixSluiten, 0);
            this.Controls.SetChildIndex(this.knZendatixVervers, 0);
            this.Controls.SetChildIndex(this.knZendatixNieuw, 0);
            this.Controls.SetChildIndex(this.gbActief, 0);
            this.Controls.SetChildIndex(this.knDebiteurenLocal, 0);
            this.Controls.SetChildIndex(this.knAllesLocal, 0);
            this.Controls.SetChildIndex(this.knBewaarLocal, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dtData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
            this.gbActief.ResumeLayout(false);
            this.gbActief.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }

}
