/*
 * Lets the user pick an administration and then one of its report definitions, and starts an
 * export. When the form is shown, it asks for login details if Program has none, opens a
 * connection, fills a multi-column combo from AdministratieLijst and disables the report box. The
 * fetch button logs in on the shared Program.AV handle, selects the administration and fills a
 * second combo from AvKopieerFS_HDR. Export then works on the Program.Admin that the fetch button
 * set.
 */
using System;
using System.Windows.Forms;
using Edneeis.Controls;
using ZendatixUtil;
using System.Data;

namespace VelmeVo
{
    public partial class FrmAVVerslag9 : Form
    {
        /// <summary>
        /// These are placeholders until MaakMcbAsync builds the real combos, which are then looked
        /// up by name in Controls; the check in knOphalen_Click catches a click before that lookup.
        /// </summary>
        MultiColumnComboBox mcbAdministraties = new MultiColumnComboBox();
        MultiColumnComboBox mcbVerslagen = new MultiColumnComboBox();
        public FrmAVVerslag9()
        {
            InitializeComponent();
        }

        private async void FrmAVVerslag9_Shown(object sender, EventArgs e)
        {
            if (Program.AVGebruiker == "")
            {
                var frmAVAanmeldGegevens = new FrmAVAanlog();
                frmAVAanmeldGegevens.ShowDialog();
                Program.AVGebruiker = frmAVAanmeldGegevens.pubAVGebruiker;
                Program.AVWachtwoord = frmAVAanmeldGegevens.pubAVWachtwoord;
            }

            Program.AV = Program.oAV.AvOpen(Program.ZendatixWachtWoord, false);

            DataTable Administraties = null;
            try
            {
                Administraties = Program.oAV.AdministratieLijst(Program.AV);
            }
            catch (Exception ex)
            {
                ZendatixMessageBoxNew.Show(ex.Message);
            }
            finally
            {
                Program.oAV.AvLogout(Program.AV);
            }

            // Each row gives the column name, header text and width; ADM_CODE becomes the selected
            // value that the fetch handler passes to AvAdmin.
            string[,] Kolommen = new string[,] { { "ADM_CODE", "CODE", "80" }, { "ADM_DESC", "Omschrijving", "250" } };

            await Formulieren.MaakMcbAsync(this, tbAdministratie, Administraties, "mcbAdministraties", Kolommen, "ADM_CODE", "ADM_CODE", toolTip1);

            mcbAdministraties = (MultiColumnComboBox)this.Controls["mcbAdministraties"];
            tbVerslag.Enabled = false;
        }

        private async void knOphalen_Click(object sender, EventArgs e)
        {
            if (mcbAdministraties.SelectedIndex == -1)
            {
                ZendatixMessageBoxNew.Show("Haal eerst de administraties op");
                return;
            }

            Program.oAV.AvLogin(Program.AV, Program.AVGebruiker, Program.AVWachtwoord);
            Program.Admin = Program.oAV.AvAdmin(Program.AV, mcbAdministraties.SelectedValue.ToString());

            DataTable Verslagen = Program.oAV.AvKopieerFS_HDR(Program.Admin);

            string[,] Kolommen = new string[,] { { "fs_code", "code", "50" }, { "fsh_desc", "omschrijving", "250" } };

            await Formulieren.MaakMcbAsync(this, tbVerslag, Verslagen, "mcbVerslagen", Kolommen, "fs_code", "fs_code", toolTip1);

            mcbVerslagen = (MultiColumnComboBox)this.Controls["mcbVerslagen"];

            // Clearing the selection means no report appears chosen right after a reload.
            mcbVerslagen.SelectedIndex = -1;
        }
        private void knExport_Click(object sender, EventArgs e)
        {
            DataTable Resultaat = Program.oAV.AvKopieerCRS_TRLB(Program.Admin, mcbAdministraties.SelectedValue.ToString(), Program.AV);
            Excel.ExportdtNaarCSV(tbLocatie.Text + mcbAdministraties.SelectedValue.ToString() + ".csv", Resultaat, true, ';');
            ZendatixMessageBoxNew.Show("Test");
        }
        private void knLocatie_Click(object sender, EventArgs e)
        {
            using (var Keuze = new FolderBrowserDialog())
            {
                if (Keuze.ShowDialog() == DialogResult.OK)
                {
                    tbLocatie.Text = Keuze.SelectedPath + "\\";
                }
            }
        }
        private void knSluiten_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
