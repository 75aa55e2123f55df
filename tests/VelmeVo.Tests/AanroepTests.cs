using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Edneeis.Controls;
using ZendatixUtil;
using Xunit;

namespace VelmeVo.Tests
{
    /// <summary>The public calls, each beginning behind the access check (Hulp.Verbinding).</summary>
    public class AanroepTests : IDisposable
    {
        /// <summary>Answers every modal dialog of a test, so that none is left waiting.</summary>
        private readonly Dialogen dialogen = new Dialogen();

        /// <summary>
        /// xUnit creates a new instance for every test and disposes it afterwards, so the dialog
        /// answerer lives exactly as long as one test.
        /// </summary>
        public void Dispose()
        {
            dialogen.Dispose();
        }

        /// <summary>
        /// Hulp.Tabel builds the columns from the split list. Each object array then becomes one
        /// row in column order. A row with fewer values than columns leaves the rest at the column
        /// default, as in the single-value project rows below.
        /// </summary>
        private static DataTable Maak(string kolommen, params object[][] rijen)
        {
            DataTable t = Hulp.Tabel(new DataTable(), kolommen.Split(','));
            foreach (object[] rij in rijen) { t.Rows.Add(rij); }
            return t;
        }

        [Fact]
        public void LeesAanroepenGevenOpenPostenEnMeldenFouten()
        {
            Hulp.Verbinding();
            // Exactly one open invoice, F1, is expected. This column is read as Inv_Nr, while
            // LeesFacturen below writes INV_NR.
            DataTable open = clAVUtil.LeesOpenFacturen();
            Assert.Equal(new[] { "F1" }, open.Rows.Cast<DataRow>().Select(r => r["Inv_Nr"].ToString()));

            // A table without PROJ_CODE is refused as a whole: the call returns false and records
            // a required-field message.
            DataTable zonderProject = Maak("ORD_NR");
            Assert.False(clAVUtil.LeesFacturen(ref zonderProject, "VK"));
            Assert.Contains("Veld PROJ_CODE is een verplicht veld, bewerking afgebroken", clAVUtil.Foutmeldingen);
            // One project is known and one is not. The known row gets its invoice number written
            // back, the unknown one gets a message in AVMELDING, and the call still returns true,
            // so a miss on one row does not fail the batch.
            DataTable projecten = Maak("PROJ_CODE", new object[] { "P1" }, new object[] { "ZZ9" });
            Assert.True(clAVUtil.LeesFacturen(ref projecten, "VK"));
            Assert.Equal("F1", projecten.Rows[0]["INV_NR"]);
            Assert.Equal("Project niet gevonden in verkoopboek", projecten.Rows[1]["AVMELDING"]);
            {
                Assert.Null(clAVUtil.LeesArtikelen());
                Assert.StartsWith("Module act_ak is noodzakelijk", dialogen.Meldingen.Single());
            }
        }

        [Fact]
        public void SchrijfDebiteurenVoegtToeOnderEigenNummer()
        {
            Hulp.Verbinding();
            string[] verplicht = { "ACCT_NR", "ACCT_NAME", "SUB_NR", "SRC_CODE", "PO_BOX", "PO_CITY", "PO_CODE", "ADDRESS1", "POST_CODE", "CITY", "ADMIN_NAME", "MAIL_BUS" };
            // Both rows share ACCT_NR 1300 but differ in SUB_NR. The rows are looked up by SUB_NR
            // below, so each one is added under its own number.
            DataTable nieuw = Maak(string.Join(",", verplicht) + ",InAV:b",
                new object[] { "1300", "Kapsalon Knip", "D300", "KNIP", "", "", "", "Markt 3", "1234 EF", "Velme", "Knip", "knip@knip.nl", false },
                new object[] { "1300", "Garage Gas", "D400", "GAS", "", "", "", "Markt 4", "1234 GH", "Velme", "Gas", "", false });
            Assert.True(clAVUtil.SchrijfDebiteuren(ref nieuw));
            DataTable ar1 = Hulp.Lees("AR1");
            Assert.Equal("Kapsalon Knip", ar1.Rows.Find("D300")["ACCT_NAME"]);
            Assert.Equal("Garage Gas", ar1.Rows.Find("D400")["ACCT_NAME"]);
            // Every row that was written gets InAV set to true.
            Assert.True(nieuw.Rows.Cast<DataRow>().All(r => (bool)r["InAV"]));

            // With a required column removed and SUB_NR changed to a number not yet in AR1, the
            // write must fail before anything is stored, so D500 stays absent.
            nieuw.Columns.Remove("MAIL_BUS");
            nieuw.Rows[0]["SUB_NR"] = "D500";
            Assert.False(clAVUtil.SchrijfDebiteuren(ref nieuw));
            Assert.Contains(clAVUtil.Foutmeldingen, m => m.StartsWith("Veldnaam MAIL_BUS ontbreekt"));
            Assert.Null(Hulp.Lees("AR1").Rows.Find("D500"));

            DataTable audits = Maak("PROJ_CODE,BEG_DATE,PROJ_DESC,PROJ_TYPE,SUB_NR,BUD_COST,BUD_PROC,EMP_NR,AVMELDING,AVTOEGEVOEGD");
            Assert.False(clAVUtil.SchrijfAudits(ref audits));
            Assert.Contains("Object PJ1 zit niet in de licentie, SchrijfAudits afgebroken", clAVUtil.DebugBerichten);
        }

        private static DataTable Concepten()
        {
            return Maak("PROJ_CODE,ORD_NR,ORD_DATE:d,SUB_NR,PROJ_DESC,EXT_DESC,RPL_DEL",
                new object[] { "P1", "O1", new DateTime(2026, 4, 1), "D100", "Brood", "April", "" });
        }

        private static DataTable ConceptRegels()
        {
            // Each amount is quantity times price: 2 × 5 = 10 and 1 × 3 = 3.
            return Maak("ORD_NR,ART_QTY:m,ART_PX:m,ART_AMT:m,ART_CODE,ART_DESC1",
                new object[] { "O1", 2m, 5m, 10m, "BR", "Bruin brood" },
                new object[] { "O1", 1m, 3m, 3m, "WI", "Wit brood" });
        }

        [Fact]
        public void SchrijfConceptenPastTabellenAanOfSchrijftOrders()
        {
            Hulp.Verbinding();
            DataTable koppen = Concepten(), regels = ConceptRegels();
            // With the last argument true, the call only reshapes both tables and stores nothing,
            // so SI1 stays empty. The header gets RPL_INV and RPL_DEL from SUB_NR (RPL_DEL is
            // overwritten even though it was empty), DOC_NR from ORD_NR, and both dates from
            // ORD_DATE. The lines gain TINV_QTY as a double, and their columns are reordered so
            // that ART_CODE and DOC_NR come second and third and ART_AMT comes last.
            Assert.True(clFacturen.SchrijfConcepten(ref koppen, ref regels, true));
            DataRow kop = koppen.Rows[0];
            Assert.Equal(new object[] { "D100", "D100", "O1", new DateTime(2026, 4, 1), new DateTime(2026, 4, 1) },
                new[] { kop["RPL_INV"], kop["RPL_DEL"], kop["DOC_NR"], kop["DEL_DATE"], kop["INV_DATE"] });
            Assert.Equal(2.0, regels.Rows[0]["TINV_QTY"]);
            Assert.Equal(new[] { "ART_CODE", "DOC_NR" }, new[] { regels.Columns[1].ColumnName, regels.Columns[2].ColumnName });
            Assert.Equal("ART_AMT", regels.Columns[regels.Columns.Count - 1].ColumnName);
            Assert.Empty(Hulp.Lees("SI1").Rows);

            // Fresh tables are needed because the first call rewrote them in place through ref.
            koppen = Concepten();
            regels = ConceptRegels();
            // With false, the order is written: InAV on the header turns true, and SI1 holds O1
            // with both lines under soi_line, in input order.
            Assert.True(clFacturen.SchrijfConcepten(ref koppen, ref regels, false));
            Assert.Equal(true, koppen.Rows[0]["InAV"]);
            DataRow order = Hulp.Lees("SI1").Rows.Find("O1");
            Assert.Equal("D100", order["RPL_INV"]);
            Assert.Equal(new[] { "BR", "WI" }, order.GetChildRows("soi_line").Select(r => r["ART_CODE"].ToString()));
        }

        [Fact]
        public async System.Threading.Tasks.Task ProjectStatusComboKrijgtNegenStatussen()
        {
            using (var scherm = new Form())
            using (var voorbeeld = new ZendatixTextBox { Name = "tbStatus" })
            {
                scherm.Controls.Add(voorbeeld);
                // The combo is added to the form as mcbProjectStatus with nine items, and the
                // sample text box it replaces is hidden.
                Assert.True(await clAVmcb.mcbProjectStatusCreate(scherm, voorbeeld, new ToolTip()));
                var mcb = (MultiColumnComboBox)scherm.Controls["mcbProjectStatus"];
                Assert.Equal(9, mcb.Items.Count);
                Assert.False(voorbeeld.Visible);
            }
        }

        [Fact]
        public void VerbindenAchterDeToegangscode()
        {
            var av = Hulp.Verbinding();
            AccountView oAV = Program.oAV;
            // Every one of these codes, null included, must be refused by AvOpen, which then
            // returns null.
            foreach (string code in new[] { "Voorbeeldlaan", "Lordaro", Program.ZendatixWachtWoord, null })
            {
                Assert.Null(oAV.AvOpen(code));
            }
            // With the same password, an empty user name is refused and a filled-in one is
            // accepted.
            Assert.False(oAV.AvLogin(av, "", "geheim"));
            Assert.True(oAV.AvLogin(av, "jan", "geheim"));
            DataRow administratie = oAV.AdministratieLijst(av).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "100", "Voorbeeld BV" }, new[] { administratie["ADM_CODE"], administratie["ADM_DESC"] });
            // An unknown administration code gives false boxed as object, while a known one gives
            // a COM object, so the type of the result tells the two cases apart.
            Assert.Equal(false, oAV.AvAdmin(av, "999"));
            Assert.Equal("System.__ComObject", oAV.AvAdmin(av, "100").ToString());
            Assert.False(oAV.AvBevatModule(av, "act_pj"));
            Assert.Equal("0900", oAV.AVVersieNummer());
        }

        [Fact]
        public void KopierenLeestContactenOpenPostenEnMail()
        {
            var av = Hulp.Verbinding();
            object admin = Program.oAV.AvAdmin(av, "100");
            DataTable contacten = Program.oAV.AvKopieerContact(admin, "AR1");
            Assert.Equal(new[] { "Bakkerij Jansen", "Smederij Pietersen" }, contacten.Rows.Cast<DataRow>().Select(r => r["Acct_name"].ToString()));
            // With the flag true, exactly one item comes back, with a balance of -50.0 as a
            // double.
            DataTable crediteuren = Program.oAV.AvKopieerOpenItem(admin, av, true);
            Assert.Equal(-50.0, crediteuren.Rows.Cast<DataRow>().Single()["Item_Bal"]);
            // Both mail addresses come back in order, and each row carries the administration code
            // that was passed in.
            DataTable mail = Program.oAV.avKopieerEmail(admin, "100", av);
            Assert.Equal(new[] { "factuur@jansen.nl", "aanmaning@jansen.nl" }, mail.Rows.Cast<DataRow>().Select(r => r["TO_EMAIL"].ToString()));
            Assert.Equal("100", mail.Rows[0]["adm_code"]);
        }

        [Fact]
        public void ToevoegenEnBijwerken()
        {
            var av = Hulp.Verbinding();
            AccountView oAV = Program.oAV;
            object admin = oAV.AvAdmin(av, "100");

            DataTable mail = Maak("SUB_NR,MAIL_TYPE,TO_EMAIL,InAV:b", new object[] { "D200", "2", "smid@pietersen.nl", false });
            // Exactly one new mail row for D200 must appear in EML.
            oAV.AvAddTableData(mail, av, admin, "EML", false);
            Assert.Single(Hulp.Lees("EML").Select("SUB_NR = 'D200' AND MAIL_TYPE = 2 AND TO_EMAIL = 'smid@pietersen.nl'"));

            DataTable debiteuren = Maak("SUB_NR,ACCT_NAME,InAV:b,AVMelding",
                new object[] { "D100", "Jansen Nieuw", false, null }, new object[] { "D700", "Visboer", false, null });
            // With SUB_NR named as the key column, an existing key is not overwritten. The D100
            // row gets a message in AVMelding and AR1 keeps its old name, while the new D700 is
            // added.
            oAV.AvAddTableData(debiteuren, av, admin, "AR1", false, "SUB_NR");
            Assert.StartsWith("Bestaande gegevens in AccountView: SUB_NR, D100", debiteuren.Rows[0]["AVMelding"].ToString());
            Assert.Equal("Bakkerij Jansen", Hulp.Lees("AR1").Rows.Find("D100")["ACCT_NAME"]);
            Assert.Equal("Visboer", Hulp.Lees("AR1").Rows.Find("D700")["ACCT_NAME"]);

            DataTable dubbel = Maak("SUB_NR,ACCT_NAME,InAV:b,AVMelding", new object[] { "D100", "Tweede Jansen", true, null });
            // Without the key argument, the existing key reaches table_update, whose duplicate
            // check leaves a Sleutelveld message. InAV is reset to false even though it came in as
            // true.
            oAV.AvAddTableData(dubbel, av, admin, "AR1", false);
            Assert.Equal(false, dubbel.Rows[0]["InAV"]);
            Assert.StartsWith("Sleutelveld SUB_NR", dubbel.Rows[0]["AVMelding"].ToString());

            DataTable personen = Maak("PP_CODE,DSP_NAME,InAV:b", new object[] { "p1", "Nieuw", false });
            oAV.AvAddAlgemeen(personen, admin, true, av, "PP1", "PEOPLE", "PP_CODE");
            Assert.Equal(true, personen.Rows[0]["InAV"]);
            Assert.Equal("Nieuw", Hulp.Lees("PP1").Rows.Find("P1")["DSP_NAME"]);

            DataTable contacten = Maak("sub_nr,src_code,acct_name,InAV:b", new object[] { "d800", "BAKKER", "Bakker Bol", false });
            // Column names in lower case still map onto the AR1 fields.
            oAV.AvAddContact(ref contacten, admin, "AR1", true, av);
            Assert.Equal(true, contacten.Rows[0]["InAV"]);
            Assert.Equal("Bakker Bol", Hulp.Lees("AR1").Rows.Find("D800")["ACCT_NAME"]);

            // Turning on electronic invoicing for D200 writes the address to MAIL_BUS and sets
            // INV_ANNEX, while EL_SI stays false with these arguments.
            Assert.True(oAV.AVDebiteurElectronischFactureren(admin, "D200", true, true, "smid@pietersen.nl", true));
            DataRow smid = Hulp.Lees("AR1").Rows.Find("D200");
            Assert.Equal(new object[] { "smid@pietersen.nl", true, false }, new[] { smid["MAIL_BUS"], smid["INV_ANNEX"], smid["EL_SI"] });
        }

        [Fact]
        public void JournaalpostenBoeken()
        {
            var av = Hulp.Verbinding();
            AccountView oAV = Program.oAV;
            object admin = oAV.AvAdmin(av, "100");
            DateTime datum = new DateTime(2026, 3, 31);
            DataTable scheef = Maak("trn_date:d,trn_desc,acct_nr,amount:m",
                new object[] { datum, "Afschrijving", "4000", 100m }, new object[] { datum, "Afschrijving", "0200", -99.99m });
            // The amounts differ by 0.01 (100 - 99.99), so the entry does not balance. The call
            // returns "0", and no journal page is written.
            Assert.Equal("0", oAV.AvBoekMemoriaal(admin, 9, "MEM", "Correctie", 3, datum, scheef, 3, av));
            Assert.Empty(Hulp.Lees("DJ2").Rows);
            Assert.Empty(oAV.AvKopieerDagboekBladzijden(admin, "100", av, "MEM").Rows);

            scheef.Rows[1]["amount"] = -100m;
            // Once the entry balances, each booking returns the new page number, which counts up
            // within the journal: 1, then 2.
            Assert.Equal("1", oAV.AvBoekMemoriaal(admin, 9, "MEM", "Correctie", 3, datum, scheef, 3, av));
            Assert.Equal("2", oAV.AvBoekMemoriaal(admin, 9, "MEM", "Correctie", 3, datum, scheef, 3, av));
            // After page 2 is removed, only page 1 is left, and dj_line holds just the two lines
            // of one page.
            Assert.True(oAV.RemoveDJPage(admin, "MEM", 2, 2));
            Assert.Equal(new object[] { 1 }, Hulp.Lees("DJ2").Rows.Cast<DataRow>().Select(r => r["PAGE_NRV"]));
            Assert.Equal(2, Hulp.Lees("dj_line").Rows.Count);

            string mutaties = "Datum:d,ledgercode,SubNummer,DocNummer,OmschrijvingAV,BTWCode,BTWBedrag,Bedrag:m,AVGeboekt:b";
            DataTable kas = Maak(mutaties,
                new object[] { datum, "8000", "", "", "Verkoop contant", "", "", 50m, false },
                new object[] { datum, "", "", "", "Zonder rekening", "", "", 5m, false });
            // The row without a ledgercode is not booked. The page holds only the 50 line, the
            // call returns page number "1", and only the first row's AVGeboekt turns true.
            Assert.Equal("1", oAV.AvBoekKas(admin, av, "KAS", ref kas, "Kas maart"));
            Assert.Equal(new object[] { true, false }, kas.Rows.Cast<DataRow>().Select(r => r["AVGeboekt"]));
            DataRow pagina = Hulp.Lees("DJ2").Select("DJ_CODE = 'KAS'").Single();
            Assert.Equal(3, pagina["PERIOD"]);
            Assert.Equal(50m, pagina.GetChildRows("dj_line").Single()["AMOUNT"]);
            Assert.Equal(new object[] { "KAS" }, oAV.AvKopieerDagboekBladzijden(admin, "100", av, "KAS").Rows.Cast<DataRow>().Select(r => r["dj_code"]));

            kas.Rows[0]["SubNummer"] = "D999";
            // An unknown SubNummer makes the whole cash booking fail with "0" and leaves AVGeboekt
            // false.
            Assert.Equal("0", oAV.AvBoekKas(admin, av, "KAS", ref kas, "Kas april"));
            Assert.Equal(false, kas.Rows[0]["AVGeboekt"]);
            DataTable bank = Maak(mutaties,
                new object[] { datum, "1300", "D100", "F1", "Betaling Jansen", "", "", -100m, false },
                new object[] { datum.AddDays(1), "1300", "D999", "F9", "Betaling onbekend", "", "", -20m, false });
            // Bank rows are judged one by one: the row for a known debtor and invoice is booked,
            // the one for the unknown debtor is not, and the call still returns "0".
            Assert.Equal("0", oAV.AvBoekBank(admin, av, "BNK", ref bank, Maak("ledgercode,LedgerType", new object[] { "1300", "2" })));
            Assert.Equal(new object[] { true, false }, bank.Rows.Cast<DataRow>().Select(r => r["AVGeboekt"]));
        }

        [Fact]
        public void ZoekenInJournaalEnContacten()
        {
            var av = Hulp.Verbinding();
            object admin = Program.oAV.AvAdmin(av, "100");
            DataTable projecten = Maak("PROJ_CODE,INV_NR,TRN_DATE:d,AVMelding", new object[] { "P1" }, new object[] { "P9" });
            // P1 is found in the sales journal and gets its invoice number and date, while P9 gets
            // a not-found message.
            Program.oAV.ZoekProjectInJournaal(admin, projecten, "VK");
            Assert.Equal(new object[] { "F1", new DateTime(2026, 3, 1) }, new[] { projecten.Rows[0]["INV_NR"], projecten.Rows[0]["TRN_DATE"] });
            Assert.Equal("Project niet gevonden in verkoopboek", projecten.Rows[1]["AVMelding"]);
            Assert.True(Program.oAV.ZoekDebiteur(admin, "D200"));
            Assert.False(Program.oAV.ZoekDebiteur(admin, "D999"));
            Assert.Equal(3, AccountView.BepaalContactAantal("K", admin));
        }
    }
}
