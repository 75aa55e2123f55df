/*
 * Stand-in for ZendatixUtil.ZendatixMessageBoxNew, the maker's message box (ZendatixUtil is not
 * served by any registry). A message whose flag is set is a programmer's debug text for the maker's
 * staff: it shows only when ZendatixUtil.Program.ZendatixMedewerker is set.
 */
using System.Windows.Forms;

namespace ZendatixUtil
{
    public static class ZendatixMessageBoxNew
    {
        public static DialogResult Show(string Tekst)
        {
            return Show(Tekst, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string Tekst, string Titel, MessageBoxButtons Knoppen, MessageBoxIcon Icoon)
        {
            return MessageBox.Show(Tekst, Titel, Knoppen, Icoon);
        }

        public static DialogResult Show(string Tekst, string Titel, MessageBoxButtons Knoppen, MessageBoxIcon Icoon,
            bool AlleenVoorMedewerker, string Onderwerp, string Referentie)
        {
            if (AlleenVoorMedewerker && !Program.ZendatixMedewerker)
            {
                return DialogResult.None;
            }
            return Show(Tekst, Titel, Knoppen, Icoon);
        }
    }
}
