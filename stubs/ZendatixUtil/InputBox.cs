/*
 * Stand-in for ZendatixUtil.InputBox, the maker's modal prompt (ZendatixUtil is not served by any
 * registry). The result carries what was typed in Text; the password form masks the input.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZendatixUtil
{
    public class InputBoxResultaat
    {
        public DialogResult Resultaat { get; set; }
        public string Text { get; set; }
    }

    public static class InputBox
    {
        public static InputBoxResultaat Show(string Vraag, string Titel)
        {
            return Show(Vraag, Titel, "", false, false);
        }

        public static InputBoxResultaat Show(string Vraag, string Titel, string Standaard, bool Wachtwoord, bool Meerregelig)
        {
            using (Form venster = new Form())
            {
                Label lbVraag = new Label { Text = Vraag, Location = new Point(12, 9), AutoSize = true, MaximumSize = new Size(360, 0) };
                TextBox tbAntwoord = new TextBox { Text = Standaard, Name = "tbAntwoord", UseSystemPasswordChar = Wachtwoord, Multiline = Meerregelig };
                Button knOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(75, 23) };
                Button knAnnuleren = new Button { Text = "Annuleren", DialogResult = DialogResult.Cancel, Size = new Size(75, 23) };
                venster.Controls.Add(lbVraag);
                int hoogte = lbVraag.PreferredHeight * (Vraag.Split('\n').Length) + 20;
                tbAntwoord.SetBounds(12, hoogte, 360, Meerregelig ? 60 : 20);
                knOK.Location = new Point(216, tbAntwoord.Bottom + 10);
                knAnnuleren.Location = new Point(297, tbAntwoord.Bottom + 10);
                venster.Controls.AddRange(new Control[] { tbAntwoord, knOK, knAnnuleren });
                venster.Text = Titel;
                venster.ClientSize = new Size(384, knOK.Bottom + 12);
                venster.FormBorderStyle = FormBorderStyle.FixedDialog;
                venster.StartPosition = FormStartPosition.CenterScreen;
                venster.AcceptButton = knOK;
                venster.CancelButton = knAnnuleren;
                DialogResult resultaat = venster.ShowDialog();
                return new InputBoxResultaat { Resultaat = resultaat, Text = resultaat == DialogResult.OK ? tbAntwoord.Text : "" };
            }
        }
    }
}
