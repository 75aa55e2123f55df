/*
 * Base form of the screens that change properties of an administration's contacts. Nieuw, behind
 * the AccountView button, opens the connection on Program.AV (asking for login details when Program
 * has none) and puts a combo with the administrations in tbFormulierNaam's place. The rows that are
 * marked for saving (column cbBewaren) are coloured; knAlles marks every row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Edneeis.Controls;
using ZendatixUtil;

namespace VelmeVo
{
    public class FrmAVContactProperties : FrmZendatixSelect
    {
        /// <summary>
        /// Placeholder until Nieuw builds the real combo, which is then looked up by name.
        /// </summary>
        protected MultiColumnComboBox mcbAdministraties = new MultiColumnComboBox();
        protected ZendatixButton knAlles;

        public FrmAVContactProperties()
        {
            knAlles = new ZendatixButton { Name = "knAlles", Text = "Allen", Location = new Point(471, 17), Size = new Size(75, 23), Visible = false };
            ttZendatix.SetToolTip(knAlles, "Zet alle regels op bewaren");
            knAlles.Click += knAlles_Click;
            tbFormulierNaam.Leave += TbFormulierNaam_Leave;
            Controls.Add(knAlles);
        }

        protected override async void Nieuw()
        {
            if (Program.AVGebruiker == "")
            {
                var frmAVAanmeldGegevens = new FrmAVAanlog();
                frmAVAanmeldGegevens.ShowDialog();
                Program.AVGebruiker = frmAVAanmeldGegevens.pubAVGebruiker;
                Program.AVWachtwoord = frmAVAanmeldGegevens.pubAVWachtwoord;
            }

            Program.AV = Program.oAV.AvOpen(Program.ZendatixWachtWoord, false);
            DataTable Administraties = Program.oAV.AdministratieLijst(Program.AV);

            string[,] Kolommen = new string[,] { { "ADM_CODE", "CODE", "80" }, { "ADM_DESC", "Omschrijving", "250" } };
            await Formulieren.MaakMcbAsync(this, tbFormulierNaam, Administraties, "mcbAdministraties", Kolommen, "ADM_CODE", "ADM_CODE", ttZendatix);

            mcbAdministraties = (MultiColumnComboBox)this.Controls["mcbAdministraties"];
            mcbAdministraties.SelectedIndex = -1;
            mcbAdministraties.SelectedIndexChanged -= McbAdministraties_SelectedIndexChanged;
            mcbAdministraties.SelectedIndexChanged += McbAdministraties_SelectedIndexChanged;
        }

        protected virtual void McbAdministraties_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        protected virtual void TbFormulierNaam_Leave(object sender, EventArgs e)
        {
        }

        protected virtual async void ZetRegelOpBewaren(int RegelnummerTeBewaren)
        {
            dgvSelect.Rows[RegelnummerTeBewaren].Cells["cbBewaren"].Value = true;
            await VulKleurtjes();
        }

        protected virtual async Task<bool> VulKleurtjes()
        {
            foreach (DataGridViewRow Regel in dgvSelect.Rows)
            {
                bool Bewaren = Regel.Cells["cbBewaren"].Value is bool b && b;
                Regel.DefaultCellStyle.BackColor = Bewaren ? Color.LightYellow : dgvSelect.DefaultCellStyle.BackColor;
            }
            return true;
        }

        protected virtual async void knAlles_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow Regel in dgvSelect.Rows)
            {
                Regel.Cells["cbBewaren"].Value = true;
            }
            await VulKleurtjes();
        }
    }
}
