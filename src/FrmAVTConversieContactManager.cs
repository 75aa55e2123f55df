/*
 * Lists the administrations and converts one administration's contacts into people and relation
 * links. The AccountView button opens a connection into AV, fills the grid from AdministratieLijst
 * and adds a Converteer button column. A click in that column logs in again on the same AV handle
 * and asks for a link type by number. It then builds a people table and a link table from the
 * contact rows and passes each to AvAddAlgemeen, so the grid must be filled before any conversion
 * can start.
 */
using System;
using System.Windows.Forms;
using Edneeis.Controls;
using ZendatixUtil;
using System.Data;

namespace VelmeVo
{
    public partial class frmAVTConversieContactManager : Form
    {
        string ZendatixWachtWoord = "CHANGE_ME";
        AccountView oAV = new AccountView();
        /// <summary>
        /// Replaced by the handle from AvOpen; the cell-click handler reuses it for AvLogin and
        /// every AvLogout, so it is still in use after the first logout.
        /// </summary>
        object AV = new object();

        public frmAVTConversieContactManager()
        {
            InitializeComponent();
        }

        private void knAccountView_Click(object sender, EventArgs e)
        {
            // The dialog is shown only while no user name is present and gets this form as caller;
            // the hidden tbGebruiker and tbWachtwoord are what is later passed to AvLogin.
            if (tbGebruiker.Text == "")
            {
                var frmAVAanmeldGegevens = new FrmAVAanlog();
                frmAVAanmeldGegevens.AanroependFormulier = this;
                frmAVAanmeldGegevens.ShowDialog();
            }

            AV = oAV.AvOpen(ZendatixWachtWoord, false);
            DataTable Administraties = oAV.AdministratieLijst(AV);
            oAV.AvLogout(AV);
            // Clearing first makes each click start from an empty column set before the button
            // column is added again.
            dgvAdminList.Columns.Clear();

            dgvAdminList.DataSource = Administraties;
            dgvAdminList.AutoGenerateColumns = true;
            Formulieren.AddButtonKolom(dgvAdminList, "knConverteer", "Converteer", 10, "Converteer administratie contactpersoon naar Contact Manager");
        }

        private void frmAVTConversie_Load(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
        }

        private void dgvAdminList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give RowIndex -1 and row-header clicks give ColumnIndex -1; both are
            // dropped before the column name is checked.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dgvAdminList.Columns[e.ColumnIndex].Name == "knConverteer")
            {
                oAV.AvLogin(AV, tbGebruiker.Text, tbWachtwoord.Text);

                string AVAdmin = dgvAdminList.Rows[e.RowIndex].Cells["ADM_CODE"].Value.ToString();

                object Admin = oAV.AvAdmin(AV, AVAdmin);

                DataTable LinkTypen = oAV.AvKopieerTBL_LTYP(Admin, AVAdmin, AV);
                if (LinkTypen.Rows.Count == 0)
                {
                    ZendatixMessageBoxNew.Show("Stel eerst minimaal één relatiebeheerfunctie in met Document/Stamgegevens Administratie/RelatieBeheerFunctie");
                    oAV.AvLogout(AV);
                    return;
                }

                // Options are numbered from zero and the typed number is used directly as a row
                // index, so three link types give the choices 0, 1 and 2.
                string Keus= "Kies de relatiebeheerfunctie: \r\n";
                for (int i = 0; i < LinkTypen.Rows.Count; i++)
                {
                    Keus = Keus + i +", " + LinkTypen.Rows[i]["LINK_DESC"].ToString() + "\r\n";
                }

                string ZendatixLinktyp= InputBox.Show(Keus, "").Text;

                int Linktyp = 0;
                // Non-numeric text makes Convert.ToInt32 throw; the catch reports it, logs out and
                // stops.
                try
                {
                    Linktyp = Convert.ToInt32(ZendatixLinktyp);
                }
                catch 
                {
                    ZendatixMessageBoxNew.Show("Geen geldige keuze");
                    oAV.AvLogout(AV);
                    return;
                }

                // With three rows, 3 or -1 is rejected while 0 to 2 pass.
                if (Linktyp < 0 || Linktyp >=LinkTypen.Rows.Count)
                {
                    ZendatixMessageBoxNew.Show("Maximaal kon " + LinkTypen.Rows.Count.ToString()  + " gekozen worden, bewerking afgebroken");
                    oAV.AvLogout(AV);
                    return;
                }

                DataTable AVDatTBL_Contact = oAV.AvKopieerContact(Admin, "AR1");

                DataTable AVDatPP1 = new DataTable();
                AVDatPP1.Columns.Add(new DataColumn("PP_CODE", typeof(string)));
                AVDatPP1.Columns.Add(new DataColumn("DSP_NAME", typeof(string)));
                AVDatPP1.Columns.Add(new DataColumn("LST_NAME", typeof(string)));
                AVDatPP1.Columns.Add(new DataColumn("InAV", typeof(bool)));

                DataTable AVDatLNCP = new DataTable();
                AVDatLNCP.Columns.Add(new DataColumn("LINK_TYPE", typeof(string)));
                AVDatLNCP.Columns.Add(new DataColumn("PP_CODE", typeof(string)));
                AVDatLNCP.Columns.Add(new DataColumn("SUB_NR", typeof(string)));
                AVDatLNCP.Columns.Add(new DataColumn("InAV", typeof(bool)));

                for (int i = 0; i < AVDatTBL_Contact.Rows.Count; i++)
                {
                    // A contact with a blank or whitespace-only name gets neither a person row nor
                    // a link row, so both tables hold one row per kept contact, in the same order.
                    if (AVDatTBL_Contact.Rows[i]["ADM_name"].ToString().Trim() != "")
                    {
                        AVDatPP1.Rows.Add(new object[]{AVDatTBL_Contact.Rows[i]["SUB_NR"].ToString(),
                            AVDatTBL_Contact.Rows[i]["ADM_name"].ToString().Trim(),
                            AVDatTBL_Contact.Rows[i]["ADM_name"].ToString().Trim(),
                            false });
                        // The contact's SUB_NR is used as PP_CODE in both tables, so each link row
                        // points at the person row built from the same contact.
                        AVDatLNCP.Rows.Add(new object[]{ LinkTypen.Rows[Linktyp]["LINK_TYPE"].ToString(), // LINK_TYPE	Het type relatie (staat in Stamgegevens Admin. RelatieBeheerFunctie)
                            AVDatTBL_Contact.Rows[i]["SUB_NR"].ToString(),  //PP_CODE	Code uit PP_POPULA van de contactpersoon
                            AVDatTBL_Contact.Rows[i]["SUB_NR"].ToString(), //SUB_NR	Code uit het admin bestand voor de contactpersoon (of hoofdpersoon code)
                            false });
                    }
                }

                // People are passed before the links that refer to their PP_CODE values; every
                // return after the AvLogin above also calls AvLogout.
                oAV.AvAddAlgemeen(AVDatPP1, Admin, true, AV, "PP1", "PEOPLE", "PP_CODE");
                oAV.AvAddAlgemeen(AVDatLNCP, Admin, true, AV, "LNCP", "CON_PP", "REC_ID");
                oAV.AvLogout(AV);
            }
        }

        private void knSluiten_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
