/*
 * Exports the open items of one AccountView administration to a CSV file and an Excel file in a
 * folder the user chooses. When the form is shown, it opens or reuses the AccountView connection,
 * asking for credentials when needed, and fills a multi-column combo with the administrations. The
 * export handler checks the selection and the target folder, opens the chosen administration, and
 * writes both files named after its code.
 */
using System;
using System.Data;
using System.Windows.Forms;

using ZendatixUtil;

namespace VelmeVo
{
    public class FrmAVOpenItem : FrmAVStandaard
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private ZendatixTextBox tbAdministratie;
        private ZendatixTextBox tbLocatie;
        private Label Locatie;
        private ZendatixButton knExport;

        /// <summary>
        /// Gives the field an instance until the Shown handler replaces it with the combo built on
        /// the form.
        /// </summary>
        private Edneeis.Controls.MultiColumnComboBox mcbAdministraties = new Edneeis.Controls.MultiColumnComboBox();

        public FrmAVOpenItem()
        {
            InitializeComponent();
        }

        private async void FrmAVOpenItem_Shown(object sender, EventArgs e)
        {
            if (oAV == null) //  kan al open zijn vanuit de hoofdmenu
            {
                // Only the non-solo path needs credentials, and it asks for them only when none
                // were passed in. The user name is stored in upper case.
                if (!formIsAVSolo)
                {
                    if (formAVGebruiker == "")
                    {
                        formAVGebruiker = InputBox.Show("Gebruikersnaam in AccountView?", "Gebruiker", "", false, false).Text.ToUpper();
                        formAVWachtwoord = InputBox.Show("Wachtwoord in AccountView?", "Wachtwoord", "", true, false).Text;
                    }
                    oAV = new AccountView(formAVGebruiker, formAVWachtwoord, "Voorbeeldlaan");
                }
                else
                {
                    oAV = new AccountView("", "", "Voorbeeldlaan");
                }

            }
            // Opened every time the form is shown, even when oAV already existed.
            AV = oAV.AvOpen("Voorbeeldlaan", formIsAVSolo);

			// vul administratielijst in
			DataTable dt = oAV.AdministratieLijst(AV) ;
			string[,] strMc =
			{
				{"Adm_Code", "Code" , "50"},
				{"Adm_Desc", "Omschrijving" , "150"},
			};
			// The combo is created next to tbAdministratie under the name mcbAdministratie, with
			// Adm_Code as both the shown and the returned value. The next line fetches it back by
			// that name.
			await Formulieren.MaakMcbAsync(this, tbAdministratie, dt, "mcbAdministratie", strMc, "Adm_Code", "Adm_Code", ttZendatix);
			mcbAdministraties = Controls["mcbAdministratie"] as Edneeis.Controls.MultiColumnComboBox;
			mcbAdministraties.SelectedIndex = -1; // dat valt naar 0 omdat kolom ook zichtbaar is


        }

        private void knExport_Click(object sender, EventArgs e)
        {
            if (mcbAdministraties.SelectedIndex == -1)
            {
                ZendatixMessageBoxNew.Show("Kies een administratie om de debiteurenlijst te exporteren", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            // The file names are appended directly to this path, so it must end in a backslash.
            // For example, c:\myfiles\AV\ with administration 100 gives c:\myfiles\AV\100.csv and
            // c:\myfiles\AV\100.xls.
            if (!tbLocatie.Text.EndsWith("\\"))
            {
                ZendatixMessageBoxNew.Show("Geef de directory waar de bestanden geplaatst moeten worden, sluit af met een backslash (\\)","",MessageBoxButtons.OK,MessageBoxIcon.None);
                return;
            }
            if (!Computer.BestaatMyFiles(tbLocatie.Text, "Exporteerdirectory kan niet gemaakt worden"))
            {
                return;
            }
            Admin = oAV.AvAdmin(AV, mcbAdministraties.SelectedValue.ToString()); // we moeten een DataTable teruggeven in het gewenste formaat
            DataTable dtResult = oAV.AvKopieerOpenItem(Admin, AV, false);

            // The same table goes to both files. The CSV uses a semicolon as the separator.
            Excel.ExportdtNaarCSV(tbLocatie.Text + mcbAdministraties.SelectedValue.ToString() + ".csv", dtResult, true, ';');
            Excel.exportToExcel(dtResult, tbLocatie.Text + mcbAdministraties.SelectedValue.ToString() + ".xls", true);
        }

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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbAdministratie = new ZendatixUtil.ZendatixTextBox();
            this.tbLocatie = new ZendatixUtil.ZendatixTextBox();
            this.Locatie = new System.Windows.Forms.Label();
            this.knExport = new ZendatixUtil.ZendatixButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(275, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(311, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kopieren openstaande posten uit een AccountView administratie";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(275, 135);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Administratie";
            // 
            // tbAdministratie
            // 
            this.tbAdministratie.Location = new System.Drawing.Point(383, 129);
            this.tbAdministratie.Name = "tbAdministratie";
            this.tbAdministratie.Size = new System.Drawing.Size(203, 20);
            this.tbAdministratie.TabIndex = 2;
            this.tbAdministratie.Text = "Even geduld aub, Administratielijst wordt geladen";
            // 
            // tbLocatie
            // 
            this.tbLocatie.Location = new System.Drawing.Point(383, 167);
            this.tbLocatie.Name = "tbLocatie";
            this.tbLocatie.Size = new System.Drawing.Size(203, 20);
            this.tbLocatie.TabIndex = 4;
            this.tbLocatie.Text = "c:\\myfiles\\AV\\";
            this.ttZendatix.SetToolTip(this.tbLocatie, "Compleet pad waar de export bestanden naartoe geschreven moeten worden");
            // 
            // Locatie
            // 
            this.Locatie.AutoSize = true;
            this.Locatie.Location = new System.Drawing.Point(275, 173);
            this.Locatie.Name = "Locatie";
            this.Locatie.Size = new System.Drawing.Size(42, 13);
            this.Locatie.TabIndex = 3;
            this.Locatie.Text = "Locatie";
            // 
            // knExport
            // 
            this.knExport.Location = new System.Drawing.Point(508, 199);
            this.knExport.Name = "knExport";
            this.knExport.Size = new System.Drawing.Size(75, 23);
            this.knExport.TabIndex = 5;
            this.knExport.Text = "Export";
            this.ttZendatix.SetToolTip(this.knExport, "Exporteer de openstaande postenlijst naar Excel en CSV");
            this.knExport.UseVisualStyleBackColor = true;
            this.knExport.Click += new System.EventHandler(this.knExport_Click);
            // 
            // FrmAVOpenItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1122, 512);
            this.Controls.Add(this.knExport);
            this.Controls.Add(this.tbLocatie);
            this.Controls.Add(this.Locatie);
            this.Controls.Add(this.tbAdministratie);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FrmAVOpenItem";
            this.Text = "FrmAVOpenItem";
            this.Shown += new System.EventHandler(this.FrmAVOpenItem_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
