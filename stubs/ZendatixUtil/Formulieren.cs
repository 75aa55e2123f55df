/*
 * Stand-in for ZendatixUtil.Formulieren, the maker's form helpers (ZendatixUtil is not served by
 * any registry): the multi-column combo that takes the place of a sample text box, and the grid
 * columns. Widths are given in characters.
 */
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using Edneeis.Controls;

namespace ZendatixUtil
{
    public static class Formulieren
    {
        private const int PixelsPerTeken = 7;

        /// <summary>
        /// Puts a combo named Naam in the sample box's place (the box is hidden) and binds it to
        /// the table, showing the columns {column, header, width in pixels}. Called again with the
        /// same name, it binds that combo anew. A null table gives an empty combo.
        /// </summary>
        public static Task<bool> MaakMcbAsync(Form Formulier, ZendatixTextBox Voorbeeld, DataTable Tabel, string Naam,
            string[,] Kolommen, string Toonveld, string Waardeveld, ToolTip HelpTekst)
        {
            MultiColumnComboBox mcb = Formulier.Controls[Naam] as MultiColumnComboBox;
            if (mcb == null)
            {
                mcb = new MultiColumnComboBox { Name = Naam, Location = Voorbeeld.Location, Size = Voorbeeld.Size, TabIndex = Voorbeeld.TabIndex, Anchor = Voorbeeld.Anchor };
                Formulier.Controls.Add(mcb);
                mcb.BringToFront();
                HelpTekst?.SetToolTip(mcb, HelpTekst.GetToolTip(Voorbeeld));
            }
            Voorbeeld.Visible = false;
            int aantal = Kolommen.GetLength(0), totaal = 0;
            mcb.KolomNamen = new string[aantal];
            mcb.KolomBreedtes = new int[aantal];
            for (int i = 0; i < aantal; i++)
            {
                mcb.KolomNamen[i] = Kolommen[i, 0];
                mcb.KolomBreedtes[i] = int.Parse(Kolommen[i, 2]);
                totaal += mcb.KolomBreedtes[i];
            }
            mcb.DataSource = null;
            mcb.DisplayMember = Toonveld;
            mcb.ValueMember = Waardeveld;
            mcb.DataSource = Tabel;
            mcb.DropDownWidth = System.Math.Max(totaal, mcb.Width);
            return Task.FromResult(true);
        }

        public static DataGridViewTextBoxColumn AddTekstKolom(DataGridView Grid, string Naam, string Koptekst, string DataVeld,
            int Breedte, int Decimalen, string HelpTekst, string Uitlijning, bool Bevroren, bool Zichtbaar)
        {
            return AddTekstKolom(Grid, Naam, Koptekst, DataVeld, Breedte, Decimalen, HelpTekst, Uitlijning, Bevroren, Zichtbaar, false, false, "");
        }

        public static DataGridViewTextBoxColumn AddTekstKolom(DataGridView Grid, string Naam, string Koptekst, string DataVeld,
            int Breedte, int Decimalen, string HelpTekst, string Uitlijning, bool Bevroren, bool Zichtbaar,
            bool Verplicht, bool Totaal, string Formaat)
        {
            DataGridViewTextBoxColumn kolom = new DataGridViewTextBoxColumn();
            Voeg(Grid, kolom, Naam, Koptekst, DataVeld, Breedte, HelpTekst);
            kolom.Frozen = Bevroren;
            kolom.Visible = Zichtbaar;
            kolom.ReadOnly = Grid is ZendatixDataGridView zdgv && zdgv.pubColumnsReadOnly;
            kolom.DefaultCellStyle.Alignment = Uitlijning == "R" ? DataGridViewContentAlignment.MiddleRight
                : Uitlijning == "C" ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
            if (Formaat != "") { kolom.DefaultCellStyle.Format = Formaat; }
            else if (Decimalen > 0) { kolom.DefaultCellStyle.Format = "N" + Decimalen; }
            return kolom;
        }

        public static DataGridViewCheckBoxColumn AddCheckBoxKolom(DataGridView Grid, string Naam, string Koptekst, string DataVeld,
            int Breedte, string HelpTekst, bool Wijzigbaar)
        {
            DataGridViewCheckBoxColumn kolom = new DataGridViewCheckBoxColumn();
            Voeg(Grid, kolom, Naam, Koptekst, DataVeld, Breedte, HelpTekst);
            kolom.ReadOnly = !Wijzigbaar;
            return kolom;
        }

        public static DataGridViewButtonColumn AddButtonKolom(DataGridView Grid, string Naam, string Tekst, int Breedte, string HelpTekst)
        {
            DataGridViewButtonColumn kolom = new DataGridViewButtonColumn { Text = Tekst, UseColumnTextForButtonValue = true };
            Voeg(Grid, kolom, Naam, Tekst, null, Breedte, HelpTekst);
            return kolom;
        }

        public static string EscapeQuotes(string Tekst)
        {
            return Tekst.Replace("'", "''");
        }

        private static void Voeg(DataGridView Grid, DataGridViewColumn kolom, string Naam, string Koptekst, string DataVeld, int Breedte, string HelpTekst)
        {
            kolom.Name = Naam;
            kolom.HeaderText = Koptekst;
            kolom.DataPropertyName = DataVeld;
            kolom.Width = Breedte * PixelsPerTeken;
            kolom.ToolTipText = HelpTekst;
            Grid.Columns.Add(kolom);
        }
    }
}
