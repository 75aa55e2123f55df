/*
 * Test helpers: a small administration 100 written as the AccountView stand-in reads it, a login
 * behind the access check (the stand-in is created here and handed to the code as Program.AV, as
 * AvOpen would have), and a timer that answers the modal dialogs as a user would.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VelmeVo;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace VelmeVo.Tests
{
    /// <summary>
    /// Static helpers shared by every test; because Map and the Program fields set here are
    /// process-wide, the assembly attribute above makes tests run one at a time.
    /// </summary>
    public static class Hulp
    {
        /// <summary>
        /// Folder of the most recent administration written by NieuweAdministratie; Lees and the
        /// tests read from it, so each call to NieuweAdministratie or Verbinding moves it to a new
        /// folder.
        /// </summary>
        public static string Map;

        /// <summary>Writes administration 100 into a new folder and points AVWIN_DATA at it.</summary>
        public static void NieuweAdministratie()
        {
            // A fresh GUID in "N" format (32 hex digits, no hyphens) gives each call its own empty
            // folder, so no test sees files left by another.
            Map = Path.Combine(Path.GetTempPath(), "velmevo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Map);
            // The variable is set for the whole process and stays until the next call replaces it.
            Environment.SetEnvironmentVariable("AVWIN_DATA", Map);
            DataSet ds = new DataSet("Voorbeeld BV");
            DataTable ar1 = Tabel(ds, "AR1", "SUB_NR", "ACCT_NR", "ACCT_NAME", "SRC_CODE", "ADDRESS1", "POST_CODE", "CITY", "PO_BOX",
                "PO_CITY", "PO_CODE", "ADMIN_NAME", "MAIL_BUS", "EL_SI:b", "EL_RE:b", "INV_ANNEX:b", "PG_BLK:b");
            // The key lets tests use Rows.Find("D100"), and the foreign key on dj_line points at
            // this column; WriteSchema keeps both in the file.
            ar1.PrimaryKey = new[] { ar1.Columns["SUB_NR"] };
            ar1.Rows.Add("D100", "1300", "Bakkerij Jansen", "JANSEN", "Dorpsstraat 1", "1234 AB", "Velme", null, null, null, "Jansen", "info@jansen.nl", false, false, false, false);
            ar1.Rows.Add("D200", "1300", "Smederij Pietersen", "PIETERSEN", "Kerkweg 2", "1234 CD", "Velme", null, null, null, "", "", false, false, false, false);
            DataTable oi1 = Tabel(ds, "OI1", "SUB_NR", "INV_NR", "TRN_DATE:d", "ITEM_BAL:m", "CRED_SHOW:b", "TRN_DESC",
                "AMT_PAY:m", "REM_DATE:d", "REM_CNT:i", "COMMENT1", "DR_AMT:m", "CR_AMT:m", "ITEM_REC:m", "CRED_DAYS:i");
            // Only the first six of fourteen columns are given; DataRowCollection.Add leaves the
            // rest DBNull.
            oi1.Rows.Add("D100", "F1", new DateTime(2026, 3, 1), 100m, false, "Brood");
            oi1.Rows.Add("D200", "F2", new DateTime(2026, 3, 2), 0m, false, "Hekwerk");
            oi1.Rows.Add("C1", "I7", new DateTime(2026, 3, 3), -50m, true, "Meel");
            // D100 gets two addresses and D200 none; the e-invoicing test later expects two rows
            // for each after saving.
            DataTable eml = Tabel(ds, "EML", "SUB_NR", "MAIL_TYPE:i", "TO_EMAIL");
            eml.Rows.Add("D100", 2, "factuur@jansen.nl");
            eml.Rows.Add("D100", 3, "aanmaning@jansen.nl");
            DataTable fs1 = Tabel(ds, "FS1", "FS_CODE", "FSH_DESC");
            fs1.Rows.Add("BAL", "Balans");
            fs1.Rows.Add("WV", "Winst en verlies");
            Tabel(ds, "WP2", "ACCT_NR", "LINE_DESC").Rows.Add("1000", "Kas");
            DataTable pp1 = Tabel(ds, "PP1", "PP_CODE", "DSP_NAME", "LST_NAME");
            pp1.PrimaryKey = new[] { pp1.Columns["PP_CODE"] };
            pp1.Rows.Add("P1", "Oud", "Oud");
            Tabel(ds, "AK1", "ART_CODE", "ART_DESC1");
            DataTable si1 = Tabel(ds, "SI1", "ORD_NR", "PROJ_CODE", "ORD_DATE:d", "SUB_NR", "PROJ_DESC", "EXT_DESC", "RPL_INV", "RPL_DEL", "DOC_NR");
            si1.PrimaryKey = new[] { si1.Columns["ORD_NR"] };
            DataTable soi = Tabel(ds, "soi_line", "ORD_NR", "ART_CODE", "ART_DESC1", "ART_QTY:f", "ART_PX:m", "ART_AMT:m");
            // Parent SI1 and child soi_line are joined on ORD_NR, and both columns are strings, as
            // a relation needs matching types.
            ds.Relations.Add("soi_line", si1.Columns["ORD_NR"], soi.Columns["ORD_NR"]);
            DataTable dj2 = Tabel(ds, "DJ2", "DJ_CODE", "PAGE_NRV:i", "PAGE_NR:i", "PERIOD:i", "HDR_DESC");
            // The two-column key (DJ_CODE, PAGE_NRV) is the same pair the dj_line relation below
            // joins on.
            dj2.PrimaryKey = new[] { dj2.Columns["DJ_CODE"], dj2.Columns["PAGE_NRV"] };
            DataTable djl = Tabel(ds, "dj_line", "DJ_CODE", "PAGE_NRV:i", "TRN_DATE:d", "TRN_DESC", "ACCT_NR", "SUB_NR", "INV_NR", "AMOUNT:m");
            ds.Relations.Add("dj_line", new[] { dj2.Columns["DJ_CODE"], dj2.Columns["PAGE_NRV"] }, new[] { djl.Columns["DJ_CODE"], djl.Columns["PAGE_NRV"] });
            // While constraints are enforced, adding a dj_line row throws if its SUB_NR is missing
            // from AR1; a null SUB_NR is not checked.
            djl.Constraints.Add(new ForeignKeyConstraint(ar1.Columns["SUB_NR"], djl.Columns["SUB_NR"]));   // an unknown debtor is refused
            Tabel(ds, "GJ1", "PROJ_CODE", "DJ_CODE", "INV_NR", "TRN_DATE:d").Rows.Add("P1", "VK", "F1", new DateTime(2026, 3, 1));
            DataTable cm1 = Tabel(ds, "CM1", "SUB_NR");
            cm1.Rows.Add("K01");
            cm1.Rows.Add("K02");
            // The schema is written along with the data so that Lees, reading with ReadSchema,
            // gets back typed columns, keys and relations rather than inferred string columns.
            ds.WriteXml(Path.Combine(Map, "100.xml"), XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// DataTableCollection.Add throws if the set already holds a table of this name.
        /// </summary>
        private static DataTable Tabel(DataSet ds, string naam, params string[] kolommen)
        {
            return Tabel(ds.Tables.Add(naam), kolommen);
        }

        /// <summary>Columns are strings unless marked :b, :d, :i, :f or :m.</summary>
        public static DataTable Tabel(DataTable t, params string[] kolommen)
        {
            foreach (string k in kolommen)
            {
                // "EL_SI:b" splits into name "EL_SI" and marker "b"; a name with no colon yields
                // one part and becomes a string column.
                string[] d = k.Split(':');
                // Any marker other than b, d, i or f falls through to decimal, so ":m" and any
                // unknown letter both give decimal; "AMOUNT:m" becomes a decimal column.
                Type soort = d.Length == 1 ? typeof(string) : d[1] == "b" ? typeof(bool) : d[1] == "d" ? typeof(DateTime)
                    : d[1] == "i" ? typeof(int) : d[1] == "f" ? typeof(double) : typeof(decimal);
                t.Columns.Add(d[0], soort);
            }
            return t;
        }

        /// <summary>A table of administration 100 as it stands in its file now.</summary>
        public static DataTable Lees(string naam)
        {
            // Reads the file again on each call, so the result shows what the code under test
            // saved, not the set built above; an absent table name gives null.
            DataSet ds = new DataSet();
            ds.ReadXml(Path.Combine(Map, "100.xml"), XmlReadMode.ReadSchema);
            return ds.Tables[naam];
        }

        /// <summary>
        /// Behind the access check: the stand-in, logged in, as Program.AV, with administration 100
        /// as the one the public calls open.
        /// </summary>
        public static avwin.Application Verbinding()
        {
            // The administration is written first, so its file and AVWIN_DATA are in place when
            // the application object is made and logs in.
            NieuweAdministratie();
            avwin.Application av = new avwin.Application();
            av.login("TEST", "geheim");
            Program.AV = av;
            // Resetting these static fields and message lists drops anything an earlier test left,
            // so each test's assertions see only its own messages.
            Program.Admin = null;
            Program.AVGebruiker = "TEST";
            Program.AVWachtwoord = "geheim";
            Program.AVAdministratie = "100";
            Program.oAV = new AccountView();
            clAVUtil.Foutmeldingen.Clear();
            clAVUtil.DebugBerichten.Clear();
            return av;
        }

        public static void ZetVeld(object o, string naam, object waarde)
        {
            // GetField does not find private fields declared on a base class, and an unknown name
            // gives null, on which SetValue throws.
            o.GetType().GetField(naam, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, waarde);
        }

        public static void Klik(Control scherm, string knop)
        {
            ((Button)scherm.Controls[knop]).PerformClick();
            // PerformClick runs the handler at once; DoEvents then lets posted messages run before
            // the test checks the result.
            Application.DoEvents();
        }

        /// <summary>A click in a grid cell, as the grid reports it.</summary>
        public static void KlikCel(DataGridView grid, int kolom, int regel)
        {
            // OnCellClick is protected, so reflection calls it to raise CellClick as the grid
            // would; column and row are zero-based indices.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(kolom, regel) });
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Answers the modal dialogs that appear while it lives, as a user would: message boxes are
    /// read and closed, an input box is cancelled, the sign-in dialog gets a user.
    /// </summary>
    public sealed class Dialogen : IDisposable
    {
        /// <summary>
        /// Texts of the message boxes in the order they were closed; tests assert both their count
        /// and their order.
        /// </summary>
        public readonly List<string> Meldingen = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread from the message loop, including the nested
        /// loop of a modal dialog, so a dialog shown inside a click handler is answered within
        /// about 50 ms.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };

        public Dialogen()
        {
            timer.Tick += Beantwoord;
            timer.Start();
        }

        private void Beantwoord(object sender, EventArgs e)
        {
            // ToList takes a copy first, because closing a form changes Application.OpenForms
            // while it is being iterated.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Meldingen.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f).ToString());
                    f.Close();
                }
                else if (f.Controls["tbAntwoord"] != null)
                {
                    // Setting DialogResult on a modal form ends its ShowDialog, which then returns
                    // Cancel.
                    f.DialogResult = DialogResult.Cancel;
                }
                else if (f is FrmAVAanlog)
                {
                    // AanlogVultVerborgenVakkenVanAanroeper expects exactly these values to arrive
                    // at the caller.
                    f.Controls["tbGebruiker"].Text = "JAN";
                    f.Controls["tbWachtwoord"].Text = "geheim";
                    ((Button)f.Controls["knOK"]).PerformClick();
                }
            }
        }

        public void Dispose()
        {
            // After Dispose no more ticks arrive, so a dialog opened later waits for a real user.
            timer.Stop();
            timer.Dispose();
        }
    }
}
