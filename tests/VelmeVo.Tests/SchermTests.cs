/*
 * UI tests that show each form, drive it through its buttons, grid cells or protected handlers,
 * and let a Dialogen answer and record every modal dialog. All but the sign-in test begin with
 * Hulp.Verbinding, which writes a fresh administration 100 and logs in. Each test then checks the
 * screen, the recorded messages, and what was written to the administration file or an export
 * folder. xUnit makes a new instance per test, so each test starts with an empty Meldingen list,
 * and Dispose stops that test's timer.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Edneeis.Controls;
using NPOI.HSSF.UserModel;
using Xunit;

namespace VelmeVo.Tests
{
    public class SchermTests : IDisposable
    {
        /// <summary>Answers every modal dialog of a test, so that none is left waiting.</summary>
        private readonly Dialogen dialogen = new Dialogen();

        public void Dispose()
        {
            dialogen.Dispose();
        }

        /// <summary>Reaches the form's protected handles, as AvOpen would have set them.</summary>
        private class OpenItemScherm : FrmAVOpenItem
        {
            /// <summary>
            /// The subclass sets the protected oAV and AV fields directly, without going through a
            /// sign-in.
            /// </summary>
            public OpenItemScherm() { oAV = Program.oAV; }
            public void ZetAV(object av) { AV = av; }
        }

        [Fact]
        public void OpenItemExporteertCsvEnXls()
        {
            var av = Hulp.Verbinding();
            using (var scherm = new OpenItemScherm())
            {
                scherm.Show();
                Application.DoEvents();
                scherm.ZetAV(av);
                var mcb = (MultiColumnComboBox)scherm.Controls["mcbAdministratie"];
                Assert.Equal(-1, mcb.SelectedIndex);
                string uit = Path.Combine(Hulp.Map, "uit");

                // Three exports are refused, one message each: first with no administration
                // chosen, then a location without its closing backslash, then a folder below a
                // plain file.
                scherm.Controls["tbLocatie"].Text = uit + "\\";
                Hulp.Klik(scherm, "knExport");
                mcb.SelectedValue = "100";
                scherm.Controls["tbLocatie"].Text = uit;
                Hulp.Klik(scherm, "knExport");
                File.WriteAllText(Path.Combine(Hulp.Map, "blok"), "");
                scherm.Controls["tbLocatie"].Text = Path.Combine(Hulp.Map, "blok", "uit") + "\\";
                Hulp.Klik(scherm, "knExport");
                // None of the three refused exports created the folder.
                Assert.False(Directory.Exists(uit));
                Assert.Equal(3, dialogen.Meldingen.Count);
                Assert.StartsWith("Kies een administratie", dialogen.Meldingen[0]);
                Assert.StartsWith("Geef de directory", dialogen.Meldingen[1]);
                Assert.StartsWith("Exporteerdirectory kan niet", dialogen.Meldingen[2]);

                scherm.Controls["tbLocatie"].Text = uit + "\\";
                Hulp.Klik(scherm, "knExport");
                // csv[1] is D100's F1 line and there are only two lines, so of OI1's three rows
                // only that one appears after the first line.
                string[] csv = File.ReadAllLines(Path.Combine(uit, "100.csv"));
                Assert.Equal(2, csv.Length);
                Assert.StartsWith("D100;F1;", csv[1]);
                using (var stroom = File.OpenRead(Path.Combine(uit, "100.xls")))
                {
                    var blad = new HSSFWorkbook(stroom).GetSheetAt(0);
                    // NPOI indexes rows and cells from zero, so this is the second column of the
                    // second row, F1's invoice number.
                    Assert.Equal("F1", blad.GetRow(1).GetCell(1).StringCellValue);
                }
            }
        }

        [Fact]
        public void Verslag9HaaltVerslagenOpEnExporteert()
        {
            var av = Hulp.Verbinding();
            using (var scherm = new FrmAVVerslag9())
            {
                scherm.Show();
                Application.DoEvents();
                Hulp.Klik(scherm, "knOphalen");
                // Before any administrations are fetched, the button refuses with exactly this one
                // message.
                Assert.Equal(new[] { "Haal eerst de administraties op" }, dialogen.Meldingen);

                // AvOpen refused the access code; the list as it would have come with the handle.
                Program.AV = av;
                var mcbAdministraties = (MultiColumnComboBox)scherm.Controls["mcbAdministraties"];
                mcbAdministraties.DataSource = Program.oAV.AdministratieLijst(av);
                mcbAdministraties.SelectedValue = "100";
                Hulp.Klik(scherm, "knOphalen");
                var mcbVerslagen = (MultiColumnComboBox)scherm.Controls["mcbVerslagen"];
                // A DataRow looks up the column name case-insensitively when there is no exact
                // match, so "fs_code" finds FS_CODE.
                Assert.Equal(new[] { "BAL", "WV" }, ((DataTable)mcbVerslagen.DataSource).Rows.Cast<DataRow>().Select(r => r["fs_code"].ToString()));

                scherm.Controls["tbLocatie"].Text = Hulp.Map + "\\";
                Hulp.Klik(scherm, "knExport");
                // The export writes 100.csv into the given folder, and WP2's single row appears as
                // "1000;Kas".
                Assert.Contains("1000;Kas", File.ReadAllText(Path.Combine(Hulp.Map, "100.csv")));
                Hulp.Klik(scherm, "knSluiten");
                // Sluiten hides the form rather than disposing it; the using block disposes it
                // afterwards.
                Assert.False(scherm.Visible);
            }
        }

        [Fact]
        public void ConversieVultLijstEnStoptBijLicentie()
        {
            var av = Hulp.Verbinding();
            using (var scherm = new frmAVTConversieContactManager())
            {
                scherm.Show();
                Hulp.Klik(scherm, "knAccountView");
                var grid = (DataGridView)scherm.Controls["dgvAdminList"];
                Assert.Equal("100", grid.Rows[0].Cells["ADM_CODE"].Value);
                Assert.Equal("Converteer", grid.Rows[0].Cells["knConverteer"].FormattedValue);

                // The form is not subclassed here, so its AV field is set through reflection
                // before the convert button is clicked.
                Hulp.ZetVeld(scherm, "AV", av);
                Hulp.KlikCel(grid, grid.Columns["knConverteer"].Index, 0);
                // The conversion stops after two messages, and PP1 still holds its one seeded row,
                // so nothing was written.
                Assert.Equal(2, dialogen.Meldingen.Count);
                Assert.StartsWith("AccountView module act_cm", dialogen.Meldingen[0]);
                Assert.StartsWith("Stel eerst minimaal", dialogen.Meldingen[1]);
                Assert.Single(Hulp.Lees("PP1").Rows);
            }
        }

        private class FactureerScherm : FrmAVElectronischFactureren
        {
            /// <summary>
            /// Exposes the protected grid and calls the handlers directly with a null sender.
            /// </summary>
            public DataGridView Grid { get { return dgvSelect; } }
            public void Debiteuren() { knDebiteurenLocal_Click(null, EventArgs.Empty); }
            public void Verlaat(string kolom, int regel) { dgvSelect_CellLeave(null, new DataGridViewCellEventArgs(dgvSelect.Columns[kolom].Index, regel)); }
            public void Allen() { knAlles_Click(null, EventArgs.Empty); }
            public void Bewaar() { knBewaarLocal_Click(null, EventArgs.Empty); }
        }

        [Fact]
        public void ElectronischFacturerenLaadtWijzigtEnBewaart()
        {
            Hulp.Verbinding();
            using (var scherm = new FactureerScherm())
            {
                scherm.Show();
                scherm.Controls["tbFormulierNaam"].Text = "100";
                scherm.Debiteuren();
                var grid = scherm.Grid;
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("factuur@jansen.nl", grid.Rows[0].Cells["EmailFactuur"].Value);
                Assert.Equal("aanmaning@jansen.nl", grid.Rows[0].Cells["EmailAanmaning"].Value);

                // Leaving an edited Mail_Bus cell copies the address into both e-mail columns and
                // marks only that row for saving.
                grid.Rows[1].Cells["Mail_Bus"].Value = "smid@pietersen.nl";
                scherm.Verlaat("Mail_Bus", 1);
                Assert.Equal("smid@pietersen.nl", grid.Rows[1].Cells["EmailFactuur"].Value);
                Assert.Equal("smid@pietersen.nl", grid.Rows[1].Cells["EmailAanmaning"].Value);
                Assert.Equal(true, grid.Rows[1].Cells["cbBewaren"].Value);
                Assert.Equal(false, grid.Rows[0].Cells["cbBewaren"].Value);

                // Allen marks every row; row 0 is then unmarked, so only D200 should be saved.
                scherm.Allen();
                grid.Rows[0].Cells["cbBewaren"].Value = false;
                scherm.Bewaar();
                Assert.Empty(dialogen.Meldingen);
                DataTable ar1 = Hulp.Lees("AR1");
                // D200 gets the new address and INV_ANNEX true, D100 keeps false, EML holds two
                // D200 rows with the new address, and D100 keeps its two.
                Assert.Equal("smid@pietersen.nl", ar1.Rows.Find("D200")["MAIL_BUS"]);
                Assert.Equal(true, ar1.Rows.Find("D200")["INV_ANNEX"]);
                Assert.Equal(false, ar1.Rows.Find("D100")["INV_ANNEX"]);
                DataTable eml = Hulp.Lees("EML");
                Assert.Equal(2, eml.Select("SUB_NR = 'D200' AND TO_EMAIL = 'smid@pietersen.nl'").Length);
                Assert.Equal(2, eml.Select("SUB_NR = 'D100'").Length);
            }
        }

        [Fact]
        public void BetalingsconditieStoptBijToegangscode()
        {
            Hulp.Verbinding();
            using (var scherm = new FrmAVPaymentCondition())
            {
                scherm.Show();
                // The button stops at the access code: the combo stays empty, Program.AV ends null
                // although Verbinding set it, and tbFormulierNaam stays hidden.
                Hulp.Klik(scherm, "knZendatixNieuw");
                var mcb = (MultiColumnComboBox)scherm.Controls["mcbAdministraties"];
                Assert.Equal(0, mcb.Items.Count);
                Assert.Null(Program.AV);
                Assert.False(scherm.Controls["tbFormulierNaam"].Visible);
            }
        }

        private class Lijst : FrmAVAdministratieLijst
        {
            public DataGridView Grid { get { return dgvSelect; } }
            public void Klik(string kolom, int regel) { dgvSelect_CellClick(null, new DataGridViewCellEventArgs(dgvSelect.Columns[kolom].Index, regel)); }
        }

        [Fact]
        public void AdministratieLijstKiesZetCode()
        {
            var av = Hulp.Verbinding();
            using (var lijst = new Lijst())
            {
                DataTable administraties = Program.oAV.AdministratieLijst(av);
                // The added row sits at index 1, so clicking knKies on row 1 must yield code
                // "200".
                administraties.Rows.Add("200", "Tweede BV", "");
                lijst.pubdtAdministratieLijst = administraties;
                lijst.Show();
                Application.DoEvents();
                lijst.Klik("knKies", 1);
                Assert.Equal("200", lijst.pubAdministratieCode);
            }
        }

        [Fact]
        public void AanlogVultVerborgenVakkenVanAanroeper()
        {
            // No Verbinding is needed here; ShowDialog blocks until the Dialogen timer fills in
            // the user and password and clicks OK, and the caller's text boxes then hold those
            // values.
            using (var conversie = new frmAVTConversieContactManager())
            using (var aanlog = new FrmAVAanlog { AanroependFormulier = conversie })
            {
                aanlog.ShowDialog();
                Assert.Equal("JAN", aanlog.pubAVGebruiker);
                Assert.Equal("JAN", conversie.Controls["tbGebruiker"].Text);
                Assert.Equal("geheim", conversie.Controls["tbWachtwoord"].Text);
            }
        }
    }
}
