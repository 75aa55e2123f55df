/*
 * Drives an external accounting application through its COM automation server, calling every
 * member by name with Type.InvokeMember on untyped objects. AvOpen creates the application object
 * and logs in, AvAdmin opens an administration, and AvBusObject asks that admin object for a
 * business object by code. Read methods walk records with move_first/move_next or
 * locate/locate_next and copy fields through AvGetField into new DataTables. Write methods insert
 * records, fill them through set_field and commit with table_update, cancelling on failure.
 * AVMsg_Last, AVVersieNummer and several module checks read the static Program.AV, so it must hold
 * the logged-in application before they run.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics;
using ZendatixUtil;
using System.Windows.Forms;

namespace VelmeVo
{
    /// <summary>
    /// Deze class is verantwoordelijk voor alle communicatie met Account View
    /// </summary>
    public class AccountView
    {
        /// <summary>
        /// Credentials copied in by the checked constructor. AvOpen logs in with the static Program
        /// copies, not with these instance fields.
        /// </summary>
        private string gebruiker;
        private string wachtwoord;
        /// <summary>
        /// When true, most failure paths also show the utility message box. It starts false, so by
        /// default failures only reach DebugMessages. Some messages, such as missing columns,
        /// double failures and version checks, are shown whatever this flag says.
        /// </summary>
        public Boolean ShowMessageBoxes = false;
        /// <summary>
        /// Starts true, so DebugMessages collects text from AvOpen, set_field and the booking
        /// methods by default. Nothing in this class clears that list, so it grows for the life of
        /// the instance.
        /// </summary>
        public Boolean ShowDebugMessages = true;
        /// <summary>
        /// Callers read this list after an operation to see the server's messages, because many
        /// methods report failure only as "0", null or an empty table.
        /// </summary>
        public List<string> DebugMessages = new List<string>();
        /// <summary>
        /// Failure notes written by AvAddAlgemeen, one row per record the server refused, and
        /// printed by AfdrukkenAVMeldingen. The printer reads an Opmerking column, which the add
        /// methods create on their first run.
        /// </summary>
        private DataTable AVMeldingen = new DataTable();
        public List<string> ErrorMessages = new List<string>();
        /// <summary>
        /// Shows a modal print preview of the collected failure notes. With no rows it returns
        /// before any dialog is created, so callers can invoke it after every batch. The preview
        /// raises BeginPrint once and then PrintPage repeatedly, until a page leaves HasMorePages
        /// false.
        /// </summary>
        private void AfdrukkenAVMeldingen()
        {
            if (AVMeldingen.Rows.Count == 0)
            {
                return;
            }
            // A fresh PrintDocument is made on each call. Both handlers share the Regelnummer and
            // PaginaNummer fields, so only one preview should run at a time.
            PrintDocument pdAVMeldingen = new PrintDocument();
            // BeginPrint resets the shared counters, so every rendering pass of this document
            // starts again from the first row and page 1.
            pdAVMeldingen.BeginPrint += new System.Drawing.Printing.PrintEventHandler(pdAVMeldingen_BeginPrint);
            pdAVMeldingen.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pdAVMeldingen_PrintPage);
            PrintPreviewDialog previewdlg = new PrintPreviewDialog();
            previewdlg.Document = pdAVMeldingen;
            // ShowDialog blocks until the user closes the preview. The dialog is disposed right
            // after it closes.
            previewdlg.ShowDialog();
            previewdlg.Dispose();
        }
        /// <summary>
        /// The same font is used on every page, and both the wrapping and the line spacing below
        /// come from heights measured with it.
        /// </summary>
        private Font fontBasis = new System.Drawing.Font("Arial", 12);
        private System.Drawing.Brush brushBlack = System.Drawing.Brushes.Black;
        /// <summary>
        /// Index of the next AVMeldingen row to draw. It keeps its value between PrintPage calls,
        /// so each page carries on where the previous one stopped.
        /// </summary>
        private int Regelnummer;
        /// <summary>
        /// Page counter printed at the foot of each page. It goes up by one at the start of every
        /// PrintPage call.
        /// </summary>
        private int PaginaNummer;
        /// <summary>
        /// Draws one page: first the page number near the bottom edge, then note rows starting at
        /// Regelnummer, each wrapped into a box 800 units wide. Each row moves the vertical
        /// position down by its measured height plus 10. Example: on a page 1100 high the cut-off
        /// is 950, and single-line rows 20 high advance 30 each from 100. After 29 rows the
        /// position is 970, so the page closes and the next call starts at row 29.
        /// </summary>
        private void pdAVMeldingen_PrintPage(object sender,
            System.Drawing.Printing.PrintPageEventArgs e)
        {
            PaginaNummer++;
            // Rows start 100 units from the top. The page number sits 50 units above the bottom,
            // inside the 150-unit margin where rows stop.
            int Positie = 100;
            
            // PadLeft(3) right-aligns the number, so page 7 prints as "  7".
            e.Graphics.DrawString("Paginanummer " + PaginaNummer.ToString().PadLeft(3, ' '), fontBasis,
                brushBlack, 50, e.PageBounds.Height - 50);
            for (int i = Regelnummer; i < AVMeldingen.Rows.Count; i++)
            {
                // Measuring with a maximum width of 800 gives the wrapped height, so a long note
                // spreads over several lines inside the same rectangle used for drawing.
                SizeF sf = e.Graphics.MeasureString(AVMeldingen.Rows[i]["Opmerking"].ToString(), fontBasis, 800);
                Rectangle rc = new Rectangle(50, Positie, 800, (int)sf.Height);
                e.Graphics.DrawString(AVMeldingen.Rows[i]["Opmerking"].ToString(), fontBasis, brushBlack, rc);
                // Moves down by the wrapped height plus a 10-unit gap before the next note.
                Positie += (int)sf.Height + 10;
                // Counted after drawing, so the row that triggers a page break is not drawn again
                // on the next page.
                Regelnummer++;
                // The check runs after the row is drawn, so the last row on a page may reach below
                // the cut-off. The cut-off only stops further rows.
                if (Positie > e.PageBounds.Height - 150) 
                {
                    // Setting HasMorePages makes the PrintDocument call this handler again for a
                    // new page. When the loop ends normally the flag keeps its default of false
                    // and the document ends.
                    e.HasMorePages = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Runs once before each rendering pass and rewinds both counters, so every preview or
        /// print starts at row 0 and page 1.
        /// </summary>
        private void pdAVMeldingen_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            Regelnummer = 0;
            PaginaNummer = 0;
        }
        /// <summary>
        /// Stores the credentials in this instance and in the static Program fields, but only when
        /// the access code argument equals one of the two accepted codes. Otherwise the fields stay
        /// null and the statics keep their earlier values, which AvOpen will then use. The note
        /// table gets its column either way.
        /// </summary>
        public AccountView(string Gebruiker, string Wachtwoord,string ZendatixCode)
        {
            if (ZendatixCode == "<ACCESS_CODE_1>" || ZendatixCode == "<ACCESS_CODE_2>")
            {
                gebruiker = Gebruiker;
                wachtwoord = Wachtwoord;
                // These statics are process-wide. AvOpen's login and the parameterless constructor
                // read them, so a later instance built with an accepted code replaces the
                // credentials for every instance.
                Program.AVGebruiker = Gebruiker;
                Program.AVWachtwoord = Wachtwoord;
            }
            // The column added here is named Opmerkingen. The add and print routines work with a
            // separate Opmerking column that they add themselves.
            DataColumn NewDTColumn;
            // Create new DataColumn, set DataType, 
            // ColumnName and add to DataTable.    
            NewDTColumn =
                new DataColumn("Opmerkingen", typeof(System.String));
            // Add the Column to the DataColumnCollection.
            AVMeldingen.Columns.Add(NewDTColumn);
        }
        /// <summary>
        /// Takes its credentials from the statics set by the checked constructor, so the values are
        /// only useful after such an instance exists. Unlike that constructor, it adds no column to
        /// the note table.
        /// </summary>
        public AccountView()
        {
            gebruiker = Program.AVGebruiker;
            wachtwoord = Program.AVWachtwoord;
        }
        /// <summary>
        /// Deletes pages PaginaVanaf through PaginaTM from journal DagboekNaam, working down from
        /// the highest number. Pages that locate does not find are skipped without a message. The
        /// result of each commit is ignored, and the method returns true whenever nothing throws.
        /// If PaginaVanaf is greater than PaginaTM the loop body never runs.
        /// </summary>
        public bool RemoveDJPage(Object Admin, string DagboekNaam, int PaginaVanaf, int PaginaTM)
        {
            // Admin must be the admin object from AvAdmin. DJ2 is the journal business object that
            // every booking method in this class uses; its page fields start with dj_page. and its
            // line fields with dj_line.
            Object oDJPage = AvBusObject(Admin, "DJ2");
            Object[] oSetKeyArgs = new Object[3];
            oSetKeyArgs[0] = DagboekNaam;
            oSetKeyArgs[1] = "dj_page.dj_code";
            oSetKeyArgs[2] = "djc_pgnr";
            // Positions the object on this journal before searching. The same three arguments
            // (journal code, key field, index name) come before every journal write in this class.
            oDJPage.GetType().InvokeMember("set_key", BindingFlags.InvokeMethod, null, oDJPage, oSetKeyArgs);
            for (int i = PaginaTM; i >= PaginaVanaf; i--)
            {
                Object[] OLocateArgs = new Object[2];
                // Locate expressions put literals in square brackets. The page number is
                // right-aligned in ten characters to match the stored key with ==, so page 7
                // becomes "dj_page.page_nr == [         7]".
                OLocateArgs[0] = "dj_page.dj_code == [" + DagboekNaam +
                "] and dj_page.page_nr == [" + i.ToString().PadLeft(10, ' ') + "]";
                OLocateArgs[1] = "dj_page";
                if ((bool)oDJPage.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oDJPage, OLocateArgs))
                {
                    // record_delete removes the located page and table_update commits the
                    // deletion. Its boolean result is not checked, so a refused deletion goes
                    // unreported.
                    oDJPage.GetType().InvokeMember("record_delete", BindingFlags.InvokeMethod, null, oDJPage, null);
                    InvokeMethod(oDJPage, "table_update");
                }
            }
            return true;
        }
        /// <summary>
        /// Lists the administrations known to the application as a table with ADM_CODE, ADM_DESC
        /// and ADM_DIR. The ADL object is created on the application object itself, so this works
        /// before any administration is open. Returns null when no application is available or when
        /// the ADL object cannot be created.
        /// </summary>
        public DataTable AdministratieLijst(Object oAv)
        {
            // A null argument falls back to the static application object. If that is null too, no
            // table is built.
            if (oAv == null)
            {
                if (Program.AV == null)
                {
                    return null;
                }
                else
                {
                    oAv = Program.AV;
                }
            }
            Object oADM;
            Object[] oArgsAdmin = new Object[1];
            oArgsAdmin[0] = "ADL";
            oADM = oAv.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, oAv, oArgsAdmin);
            // If create_object returns null, the method returns null rather than an empty table.
            if (oADM == null) { return null; }
            DataTable AdministratieLijst = new DataTable();
            DataColumn Adm_Code = new DataColumn("ADM_CODE", typeof(string));
            AdministratieLijst.Columns.Add(Adm_Code);
            DataColumn Adm_Desc = new DataColumn("ADM_DESC", typeof(string));
            AdministratieLijst.Columns.Add(Adm_Desc);
            DataColumn Adm_Dir = new DataColumn("ADM_DIR", typeof(string));
            AdministratieLijst.Columns.Add(Adm_Dir);
            // The loop is do/while, so a row is added before the move_first result is looked at.
            // move_next then decides whether another row follows.
            bool Located = (bool)oADM.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod,null, oADM, null);
            do
            {
                DataRow dr = AdministratieLijst.NewRow();
                // AvGetField returns an empty string instead of throwing when the server call
                // fails, so a missing field gives an empty cell, not an exception.
                dr["ADM_CODE"] = AvGetField(oADM, "ADM_CODE");
                dr["ADM_DESC"] = AvGetField(oADM, "ADM_DESC");
                dr["ADM_DIR"] = AvGetField(oADM, "ADM_DIR");
                AdministratieLijst.Rows.Add(dr);
                Located = (bool)oADM.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oADM, null);
            } while (Located);
            return AdministratieLijst;
        }
        /// <summary>
        /// Returns a fixed number for this wrapper without asking the server.
        /// </summary>
        public int VelmeVoVersie()
        {
            return 100;
        }
        /// <summary>
        /// Returns the server's ver_nr string from Program.AV, or the text Niets when no
        /// application is stored there. Callers parse the first two characters as the major
        /// version, so "0904" gives 9 and "0804" gives 8. AvKopieerUSR_LINK compares the whole
        /// string instead.
        /// </summary>
        public string AVVersieNummer()
        {
            if (Program.AV == null) { return "Niets"; }
            return (string)Program.AV.GetType().InvokeMember("ver_nr", BindingFlags.GetProperty, null, Program.AV, null);
        }
        /// <summary>
        /// Creates a new application object, logs in and returns it, or returns null on any
        /// failure. To succeed, the access code must be accepted, the ProgID must be registered,
        /// CreateInstance and login must not throw, and login must return true. The new object is
        /// not stored in Program.AV; the caller must assign it before using helpers that read that
        /// static. With isSolo, login gets null for both user and password.
        /// </summary>
        public object AvOpen(String ZendatixCode, bool isSolo = false)
        {
            // Debug lines are added when either the medewerker flag in the utility Program class
            // or ShowDebugMessages is set. Some later checks test only ShowDebugMessages, so the
            // trail differs between the two settings.
            if (ZendatixUtil.Program.ZendatixMedewerker || ShowDebugMessages) { DebugMessages.Add("AVOpen in VelmeVo.AVClasses wordt aangeroepen"); }
            // The access code is compared exactly, including case, with the two accepted values.
            if (!(ZendatixCode == "<ACCESS_CODE_1>" || ZendatixCode=="<ACCESS_CODE_2>"))
            {
                if (ShowDebugMessages) { DebugMessages.Add("AvOpen, ZendatixCode is niet geaccepteerd"); }
                return null;
            }
            if (ZendatixUtil.Program.ZendatixMedewerker || ShowDebugMessages) { DebugMessages.Add("AvOpen, ZendatixCode is geaccepteerd"); }
            Object oAv;
            // GetTypeFromProgID returns null instead of throwing when the ProgID is not registered
            // on this machine, and the next branch turns that into a null result.
            System.Type AccountView = System.Type.GetTypeFromProgID("avwin.Application");
            if (AccountView == null)
            {
                if (ShowDebugMessages || Program.ZendatixMedewerker) { DebugMessages.Add("AvOpen, Er is geen ProgID avwin.Application aangetroffen, waarschijnlijk is AccountView niet als COM server geregistreerd op deze computer"); }
                if (ShowMessageBoxes) { ZendatixUtil.ZendatixMessageBoxNew.Show("AvOpen, Er is geen ProgID avwin.Application aangetroffen"); }
                return null;
            }
            else
            {
                if (ShowDebugMessages || Program.ZendatixMedewerker) { DebugMessages.Add("objClassType = Type.GetTypeFromProgID( avwin.Application ); succesvol uitgevoerd "); }
            }        
            try
            {
                // Activation starts or attaches to the server process. Any exception is caught and
                // reported as a null result.
                oAv = Activator.CreateInstance(AccountView);
            }
            catch (Exception ex)
            {
                if (ShowDebugMessages) {
                    DebugMessages.Add("AvOpen, Aanmaken nieuwe instantie AccountView niet gelukt, bewerking afgebroken");
                    DebugMessages.Add("Foutmelding: " + ex.Message);
                }
                if (ShowMessageBoxes) {  ZendatixUtil.ZendatixMessageBoxNew.Show("Aanmaken nieuwe instantie AccountView niet gelukt, bewerking afgebroken");  }
                return null;
            }
            // Two slots, one for the user and one for the password. With isSolo they stay null and
            // are passed to login that way.
            object[] oArgsLogin = new Object[2];
            if (!isSolo)
            {
                // The static credentials are used, not the instance fields, so a constructor given
                // an accepted code must have set them first.
                oArgsLogin[0] = Program.AVGebruiker;
                oArgsLogin[1] = Program.AVWachtwoord;
            }
            if (ShowDebugMessages) { DebugMessages.Add("AvOpen, Nu wordt geprobeerd het object aan te maken"); }
            try
            {
                // Any exception from the call, or from the cast to Boolean, goes to the bare catch
                // below and gives null with no message box.
                Boolean IngelogdMetSucces = (Boolean)oAv.GetType().InvokeMember("login", BindingFlags.InvokeMethod, null, oAv, oArgsLogin);
                if (ShowDebugMessages) { DebugMessages.Add("AvOpen, Het object is zonder foutmelding aangemaakt"); }
                if (IngelogdMetSucces)
                {
                    if (ShowDebugMessages) { DebugMessages.Add("AvOpen, Het object oAv is correct aangemaakt"); }
                    return oAv;
                }
                else
                {
                    // AVMsg_Last reads msg_last from Program.AV, not from the oAv just created.
                    // The text therefore comes from whatever application that static holds, or is
                    // the fixed fallback when it is null.
                    String str = AVMsg_Last();
                    if (ShowDebugMessages) { DebugMessages.Add("AvOpen, foutmelding: " + str); }
                    if (ShowMessageBoxes) {  ZendatixUtil.ZendatixMessageBoxNew.Show(str);  }
                    return null;
                }
            }
            catch
            {
                if (ShowDebugMessages) { DebugMessages.Add("AvOpen, Het aanmaken van het oAv object is niet gelukt"); }
                return null;
            }
        }
        /// <summary>
        /// Returns the server's last message text from Program.AV, or a fixed Dutch explanation
        /// when that static is null. Errors from the call, and a null msg_last whose ToString
        /// throws, are passed on to the caller. That is why many callers wrap this call in
        /// try/catch and show a second message when it fails.
        /// </summary>
        public String AVMsg_Last()
        {
            if (Program.AV != null)
            {
                return Program.AV.GetType().InvokeMember("msg_last", BindingFlags.GetProperty, null, Program.AV, null).ToString();
            }
            return ("Geen foutmelding uit AccountView kunnen lezen omdat object AV null is, waarschuw Zendatix Consultancy");
        }
        /// <summary>
        /// Opens administration adm_code on the given application and returns its admin object,
        /// which AvBusObject needs. A null application gives null. When active_admin is null or is
        /// not a COM object, the server's last message is logged (and shown if enabled), and the
        /// method returns a boxed false. AvKopieerLedger, AvKopieerSO9 and AvAddContact each test
        /// for that value before using Admin.
        /// </summary>
        public Object AvAdmin(Object oApp, string adm_code)
        {
            if (oApp == null)
            {
                if (ZendatixUtil.Program.ZendatixMedewerker || Program.ShowDebugMessages)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("BelraNor.AvAdmin, aangeleverd object oApp is null, bewerking afgebroken");
                }
                return null;
            }
            object[] oArgsOpenAdmin = new Object[1];
            // The code is trimmed first, so padded codes from fixed-width columns such as ADM_CODE
            // still open.
            oArgsOpenAdmin[0] = adm_code.Trim();
            // open_admin's return value is ignored. Success is judged only by reading active_admin
            // afterwards.
            oApp.GetType().InvokeMember("open_admin", BindingFlags.InvokeMethod, null, oApp, oArgsOpenAdmin);
            object oAdmin = oApp.GetType().InvokeMember("active_admin", BindingFlags.GetProperty, null, oApp, null);
            if (oAdmin == null)
            {
                try
                {
                    // Wrapped in try because AVMsg_Last can throw itself. In that case a combined
                    // message is shown regardless of ShowMessageBoxes.
                    string foutmelding = AVMsg_Last();
                    if (ShowDebugMessages) { DebugMessages.Add(foutmelding); }
                    if (ShowMessageBoxes) {  ZendatixUtil.ZendatixMessageBoxNew.Show("Niet gelukt om administratie " + adm_code + " te openenen, laatste foutmelding vanuit AccountView:\r\n" + foutmelding);}
                }
                catch (Exception ex)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, administratie " + adm_code +
                        " kon niet geopend  worden, maar ook de foutmelding uit AccountView waarom dat niet gelukt is kan niet opgehaald worden\r\n" +
                        ex.Message);
                }
                return false;
            }
            // A runtime-callable wrapper without a typed interop assembly reports
            // System.__ComObject from ToString. Any other value, such as a string or boolean from
            // the server, is treated as a failed open.
            if (oAdmin.ToString() != "System.__ComObject")
            {
                try
                {
                    string foutmelding = AVMsg_Last();
                    if (ShowDebugMessages) { DebugMessages.Add(foutmelding); }
                    if (ShowMessageBoxes) {  ZendatixUtil.ZendatixMessageBoxNew.Show(foutmelding); }
                }
                catch (Exception ex)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, administratie " + adm_code +
                        " kon niet geopend  worden, maar ook de foutmelding uit AccountView waarom dat niet gelukt is kan niet opgehaald worden\r\n" +
                        ex.Message);
                }
                return false;
            }
            return oAdmin;
        }
        /// <summary>
        /// Returns the application's license_manager object, or null for a null application. The
        /// module check and the licence-name query both get their manager here.
        /// </summary>
        private Object AvLicManager(Object oApp)
        {
            if (oApp == null)
            {
                return null;
            }
            else
            {
                return oApp.GetType().InvokeMember("license_manager", BindingFlags.GetProperty, null, oApp, null);
            }
        }
        /// <summary>
        /// Asks the licence manager whether module is licensed, by reading the indexed property
        /// get_mod with the module name as index. The null that AvLicManager returns for a null
        /// application is not checked here, so oAV must be a live application object. Many copy
        /// methods call this first and stop when it returns false.
        /// </summary>
        public bool AvBevatModule(Object oAV, string module)
        {
            Object oLM = AvLicManager(oAV);
            object[] oArgsModule = new Object[1];
            oArgsModule[0] =  module;
            return  (bool)oLM.GetType().InvokeMember("get_mod", BindingFlags.GetProperty, null, oLM , oArgsModule);
        }
        /// <summary>
        /// Returns the licence holder's name, or a fixed Dutch text when no licence manager was
        /// available because the application object was null.
        /// </summary>
        public string AVLicenceName(Object oAv)
        {
            Object oLM = AvLicManager(oAv);
            if (oLM == null)
            {
                return ("Inloggen niet gelukt, geen licentienaam op kunnen halen");
            }
            else
            {
                return oLM.GetType().InvokeMember("get_lic_name", BindingFlags.GetProperty, null, oLM, null).ToString();
            }
        }
        /// <summary>
        /// Books bank mutations into journal DagboekNaam, one page per period 1 to 12, taken from
        /// the month of each row's Datum. A period with no page gets a new one described as the
        /// prefix plus the period number. A row is booked only when its ledgercode is non-empty and
        /// appears in dtLedger; rows on LedgerType 2 or 3 also need SubNummer and DocNummer. Each
        /// period's page is committed on its own. Returns "Geboekt" if every commit succeeds, "0"
        /// if any fails, and an empty string if a column is missing.
        /// </summary>
        public string AvBoekBank(Object Admin, Object AV, string DagboekNaam, ref DataTable dtMutaties, DataTable dtLedger, string OptDagboekBladzijdeOmschrijving = "Bank periode:")
        {
            // Each of these columns must exist in dtMutaties. AVGeboekt is written back per row so
            // the caller can see which mutations reached the server.
            string[] KolomNamen = { "Datum", "ledgercode", "SubNummer", "DocNummer", "OmschrijvingAV", "BTWCode", "BTWBedrag", "Bedrag","AVGeboekt" };
            Object oDJ = null;
            // Validation runs before any server call, so a missing column leaves the
            // administration untouched.
            for (int i = 0; i <= KolomNamen.GetUpperBound(0); i++)
            {
                if (!dtMutaties.Columns.Contains(KolomNamen[i]))
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("De tabel Mutaties moet een kolom met de naam " + KolomNamen[i] + " bevatten, bewerking afgebroken");
                    return "";
                }
            }
            if (!dtLedger.Columns.Contains("LedgerType"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De tabel Ledger moet een kolom met de naam LedgerType bevatten, bewerking afgebroken");
                return "";
            }
            oDJ = AvBusObject(Admin, "DJ2");
            Object[] oSetKeyArgs = new Object[3];
            oSetKeyArgs[0] = DagboekNaam;
            oSetKeyArgs[1] = "dj_page.dj_code";
            oSetKeyArgs[2] = "djc_pgnr";
            // The key is set once and reused for all twelve period searches below.
            oDJ.GetType().InvokeMember("set_key", BindingFlags.InvokeMethod, null, oDJ, oSetKeyArgs);
            string Resultaat = "Geboekt";
            // Periods are calendar months: a row's period is the Month of its Datum. Rows from
            // different years with the same month therefore go to the same period page.
            for (int iPeriod = 1; iPeriod < 13; iPeriod++)
            {
                Object[] OLocateArgs = new Object[2];
                // Unlike RemoveDJPage, the period is compared as a plain number with a single =,
                // e.g. "dj_page.dj_code == [BNK] and dj_page.period = 3" for journal BNK in March.
                OLocateArgs[0] = "dj_page.dj_code == [" + DagboekNaam + "] and dj_page.period = " + iPeriod.ToString();
                OLocateArgs[1] = "dj_page";
                if (!(bool)oDJ.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oDJ, OLocateArgs))
                {
                    // There is no page for this period yet, so a header is inserted and committed
                    // at once, before any lines. The lines below are then added with
                    // detail_insert.
                    oDJ.GetType().InvokeMember("record_insert", BindingFlags.InvokeMethod, null, oDJ, null);
                    set_field(oDJ, "dj_page.period", new Object[] { iPeriod }, AV);
                    // The description is the prefix followed by the period, so the default prefix
                    // gives "Bank periode: 3".
                    set_field(oDJ, "dj_page.hdr_desc", new Object[] { OptDagboekBladzijdeOmschrijving + " " + iPeriod.ToString() }, AV);
                    // A failed header commit is only logged to DebugMessages. The method carries
                    // on and still tries to add lines.
                    if (!InvokeMethod(oDJ, "table_update"))
                    {
                        try
                        {
                            string foutmelding = "Aanmaken dagboekbladzijde " + DagboekNaam + " periode" + iPeriod.ToString() + " niet gelukt\r\n" +
                                AVMsg_Last();
                            DebugMessages.Add(foutmelding);
                        }
                        catch (Exception ex)
                        {
                            ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, ook de foutmelding uit AccountView kan niet opgehaald worden\r\n" +
                                "Method AvBoekBank in AVClasses\r\n" + ex.Message);
                        }
                    }
                }
                // Reset for each booked row before the ledger type is checked, so invoice fields
                // are written only for rows on ledger types 2 and 3.
                bool wordtFactuurAangemaakt = false;
                for (int j = 0; j < dtMutaties.Rows.Count; j++)
                {
                    DateTime dtDatum = Convert.ToDateTime(dtMutaties.Rows[j]["Datum"]);
                    // Only mutations whose month equals the current period are handled in this
                    // pass. Every row is visited twelve times but booked at most once.
                    if (dtDatum.Month == iPeriod)
                    {
                        string sLedgerCode = dtMutaties.Rows[j]["ledgercode"].ToString().Trim();
                        if (sLedgerCode != "")
                        {
                            decimal decAmountDebCred;
                            // Single quotes in the code are doubled so the DataTable filter stays
                            // valid; O'Neil becomes 'O''Neil'. An unknown code gives an empty
                            // array, and the row is skipped with no note.
                            DataRow[] LedgerRow = dtLedger.Select("ledgercode = '" + sLedgerCode.Replace("'", "''") + "'", "");
                            if (LedgerRow.GetUpperBound(0) != -1)
                            {
                                wordtFactuurAangemaakt = false;
                                // LedgerType is the acct_link value that AvKopieerLedger copies
                                // into the ledger table. On types 2 and 3 a relation and document
                                // number are required, and the line carries them as sub_nr and
                                // inv_nr.
                                if (LedgerRow[0]["LedgerType"].ToString() == "2" || LedgerRow[0]["LedgerType"].ToString() == "3")
                                {
                                    // A row on those ledger types without SubNummer or DocNummer
                                    // is skipped, and its AVGeboekt value stays as the caller set
                                    // it.
                                    if (dtMutaties.Rows[j]["SubNummer"].ToString() == "" || dtMutaties.Rows[j]["DocNummer"].ToString() == "")
                                    {
                                        continue;
                                    }
                                    wordtFactuurAangemaakt = true;
                                }
                                // detail_insert adds a new line to the current page, and the
                                // set_field calls that follow fill that line.
                                oDJ.GetType().InvokeMember("detail_insert", BindingFlags.InvokeMethod, null, oDJ, null);
                                set_field(oDJ, "dj_line.trn_date", new Object[] { dtDatum }, AV);
                                set_field(oDJ, "dj_line.trn_desc", new Object[] { dtMutaties.Rows[j]["OmschrijvingAV"] }, AV);
                                set_field(oDJ, "dj_line.acct_nr", new Object[] { sLedgerCode }, AV);
                                // Distribution and cost codes are cleared explicitly; proj_code is
                                // cleared the same way further down.
                                set_field(oDJ, "dj_line.dist_code", new Object[] { "" }, AV);
                                set_field(oDJ, "dj_line.vat_code", new Object[] { dtMutaties.Rows[j]["BTWCode"].ToString() }, AV);
                                // The VAT amount is sent as the text of the BTWBedrag value, not
                                // as a number.
                                set_field(oDJ, "dj_line.vat_amt", new Object[] { dtMutaties.Rows[j]["BTWBedrag"].ToString() }, AV);
                                set_field(oDJ, "dj_line.cost_code", new Object[] { "" }, AV);
                                if (wordtFactuurAangemaakt)
                                {
                                    set_field(oDJ, "dj_line.sub_nr", new Object[] { dtMutaties.Rows[j]["SubNummer"].ToString() }, AV);
                                    set_field(oDJ, "dj_line.inv_nr", new Object[] { dtMutaties.Rows[j]["DocNummer"].ToString() }, AV);
                                }
                                set_field(oDJ, "dj_line.proj_code", new Object[] { "" }, AV);
                                // Amounts are cut, not rounded, to whole cents: multiply by 100,
                                // Decimal.Truncate toward zero, then divide by 100. So 12.349
                                // becomes 1234.9, then 1234, then 12.34, and -7.005 becomes
                                // -700.5, then -700, then -7.00.
                                decAmountDebCred = Convert.ToDecimal(dtMutaties.Rows[j]["Bedrag"]) * 100;
                                decAmountDebCred = Decimal.Truncate(decAmountDebCred) / 100;
                                set_field(oDJ, "dj_line.amount", new Object[] { decAmountDebCred }, AV);
                                // Set before the commit. If that period's table_update fails, the
                                // rows of that month are set back to false below.
                                dtMutaties.Rows[j]["AVGeboekt"] = true;
                            }
                        }
                    }
                }
                // One commit per period, made even when no line was added for that month.
                if (InvokeMethod(oDJ, "table_update"))
                {
                    string Page_NR = AvGetField(oDJ, "dj_page.page_nrv").ToString();
                }
                else
                {
                    // cancel_update discards this period's pending lines. Periods that committed
                    // earlier stay booked, while Resultaat reports failure for the whole call.
                    InvokeMethod(oDJ, "cancel_update");
                    Resultaat = "0";
                    foreach (DataRow dr in dtMutaties.Rows)
                    {
                        // Only rows whose month matches the failed period are reset, so other
                        // periods' flags stay as they are.
                        if (Convert.ToDateTime(dr["Datum"]).Month == iPeriod) { dr["AVGeboekt"] = false; }
                    }
                    try
                    {
                        string foutmelding = AVMsg_Last();
                        DebugMessages.Add(foutmelding);
                        if (ShowMessageBoxes) {   ZendatixUtil.ZendatixMessageBoxNew.Show(foutmelding); }
                    }
                    catch (Exception ex)
                    {
                        ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, ook de foutmelding uit AccountView kan niet opgehaald worden\r\n" +
                            "Cancel update in AvBoekBank in AVClasses\r\n" + ex.Message);
                    }
                }
            }
            return Resultaat;
        }
        /// <summary>
        /// Books cash mutations as one new page in journal DagboekNaam with the given description.
        /// The page's period is the month of the first row, so dtMutaties must contain at least one
        /// row, and every row lands in that period. Each row with a non-empty ledgercode becomes a
        /// line; SubNummer and DocNummer are written only when SubNummer is filled. Returns the new
        /// page_nrv on success, "0" after a failed commit and an empty string when a column is
        /// missing.
        /// </summary>
        public string AvBoekKas(Object Admin, Object AV, string DagboekNaam, ref DataTable dtMutaties, string DagboekBladzijdeOmschrijving)
        {
            string[] KolomNamen = { "Datum", "ledgercode", "SubNummer", "DocNummer", "OmschrijvingAV", "BTWCode", "BTWBedrag", "Bedrag", "AVGeboekt" };
            Object oDJ = null;
            for (int i = 0; i <= KolomNamen.GetUpperBound(0); i++)
            {
                if (!dtMutaties.Columns.Contains(KolomNamen[i]))
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("De tabel Mutaties moet een kolom met de naam " + KolomNamen[i] + " bevatten, bewerking afgebroken");
                    return "";
                }
            }
            oDJ = AvBusObject(Admin, "DJ2");
            Object[] oSetKeyArgs = new Object[3];
            oSetKeyArgs[0] = DagboekNaam;
            oSetKeyArgs[1] = "dj_page.dj_code";
            oSetKeyArgs[2] = "djc_pgnr";
            oDJ.GetType().InvokeMember("set_key", BindingFlags.InvokeMethod, null, oDJ, oSetKeyArgs);
            oDJ.GetType().InvokeMember("record_insert", BindingFlags.InvokeMethod, null, oDJ, null);
            // Rows[0] throws IndexOutOfRangeException for an empty table. At that point nothing is
            // committed, but the inserted page record is pending on the object.
            set_field(oDJ, "dj_page.period", new Object[] { Convert.ToDateTime(dtMutaties.Rows[0]["Datum"]).Month }, AV);
            set_field(oDJ, "dj_page.hdr_desc", new Object[] { DagboekBladzijdeOmschrijving }, AV);
            // The header is committed on its own. A failure here is only logged, and the method
            // goes on to add lines.
            if (!InvokeMethod(oDJ, "table_update"))
            {
                try
                {
                    string foutmelding = "Aanmaken dagboekbladzijde " + DagboekNaam  + " niet gelukt\r\n" +
                        AVMsg_Last();
                    DebugMessages.Add(foutmelding);
                }
                catch (Exception ex)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, ook de foutmelding uit AccountView kan niet opgehaald worden\r\n" +
                        "Method AvBoekBank in AVClasses\r\n" + ex.Message);
                }
            }
            bool wordtFactuurAangemaakt = false;
            for (int j = 0; j < dtMutaties.Rows.Count; j++)
            {
                DateTime dtDatum = Convert.ToDateTime(dtMutaties.Rows[j]["Datum"]);

                string sLedgerCode = dtMutaties.Rows[j]["ledgercode"].ToString().Trim();
                if (sLedgerCode != "")
                {
                    // A filled SubNummer marks the row as invoice-linked. Unlike AvBoekBank, no
                    // ledger table is consulted and DocNummer is not checked.
                    if (dtMutaties.Rows[j]["SubNummer"].ToString() != "")
                    {
                        wordtFactuurAangemaakt = true;
                    }
                    else
                    {
                        wordtFactuurAangemaakt = false;
                    }
                    oDJ.GetType().InvokeMember("detail_insert", BindingFlags.InvokeMethod, null, oDJ, null);
                    set_field(oDJ, "dj_line.trn_date", new Object[] { dtDatum }, AV);
                    set_field(oDJ, "dj_line.trn_desc", new Object[] { dtMutaties.Rows[j]["OmschrijvingAV"] }, AV);
                    set_field(oDJ, "dj_line.acct_nr", new Object[] { sLedgerCode }, AV);
                    set_field(oDJ, "dj_line.dist_code", new Object[] { "" }, AV);
                    set_field(oDJ, "dj_line.vat_code", new Object[] { dtMutaties.Rows[j]["BTWCode"].ToString() }, AV);
                    set_field(oDJ, "dj_line.vat_amt", new Object[] { dtMutaties.Rows[j]["BTWBedrag"].ToString() }, AV);
                    set_field(oDJ, "dj_line.cost_code", new Object[] { "" }, AV);
                    if (wordtFactuurAangemaakt)
                    {
                        set_field(oDJ, "dj_line.sub_nr", new Object[] { dtMutaties.Rows[j]["SubNummer"].ToString() }, AV);
                        set_field(oDJ, "dj_line.inv_nr", new Object[] { dtMutaties.Rows[j]["DocNummer"].ToString() }, AV);
                    }
                    set_field(oDJ, "dj_line.proj_code", new Object[] { "" }, AV);
                    // The same cent truncation as in AvBoekBank: 5.678 becomes 567.8, then 567,
                    // then 5.67.
                    decimal decAmountDebCred = Convert.ToDecimal(dtMutaties.Rows[j]["Bedrag"]) * 100;
                    decAmountDebCred = Decimal.Truncate(decAmountDebCred) / 100;
                    set_field(oDJ, "dj_line.amount", new Object[] { decAmountDebCred }, AV);
                    dtMutaties.Rows[j]["AVGeboekt"] = true;
                }
            }
            // All lines are committed in a single table_update. On success the server-assigned
            // page number is returned as text.
            if (InvokeMethod(oDJ, "table_update"))
            {
                return AvGetField(oDJ, "dj_page.page_nrv").ToString();
            }
            else
            {
                string foutmelding;
                InvokeMethod(oDJ, "cancel_update");
                // A failed commit resets AVGeboekt on every row, since all lines belonged to the
                // one cancelled update.
                foreach (DataRow dr in dtMutaties.Rows) { dr["AVGeboekt"] = false; }
                try
                {
                    foutmelding = AVMsg_Last();
                    DebugMessages.Add(foutmelding);
                    // This message also appears when Program.ShowDebugMessages is set, even if
                    // ShowMessageBoxes is false.
                    if (ShowMessageBoxes || Program.ShowDebugMessages)
                    {
                        ZendatixUtil.ZendatixMessageBoxNew.Show("Bij boeken geeft AccountView de volgende foutmelding: \r\n" + foutmelding);
                    }
                }
                catch (Exception ex)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, ook de foutmelding uit AccountView kan niet opgehaald worden\r\n" +
                        "Cancel update in AvBoekBank in AVClasses\r\n" + ex.Message);
                }
            }
            return "0";
        }
        /// <summary>
        /// Shorthand that always requires a balanced entry, by passing true for
        /// JournaalpostMoetEvenwicht.
        /// </summary>
        public string AvBoekMemoriaal(Object Admin, int AvVersie, string DagboekNaam, string Omschrijving,
            int periode, DateTime Boekingsdatum, DataTable Boekingsregels, int Periode, Object AV)
        {
            return AvBoekMemoriaal(Admin, AvVersie, DagboekNaam, Omschrijving, periode, Boekingsdatum, Boekingsregels, Periode, AV, true);
        }
        /// <summary>
        /// Deletes nothing. It shows a message pointing to RemoveDJPage and returns a fixed text
        /// whatever the arguments.
        /// </summary>
        public string AVDeleteMemoriaalRegel(Object Admin, string DagboekNaam, string Dagboekbladzijde)
        {
            ZendatixUtil.ZendatixMessageBoxNew.Show("Gebruik method RemoveDJPage ");
            return ("dagboekregel gewist");
        }
        /// <summary>
        /// Books a memorial entry as one new page with the given period and description, with one
        /// line per Boekingsregels row whose amount is not zero. Rows need amount, trn_desc and
        /// acct_nr; trn_date, vat_code, vat_amt, sub_nr and inv_nr are optional. When
        /// JournaalpostMoetEvenwicht is true, the truncated amounts must add up to exactly zero or
        /// nothing is sent. Returns the new page_nrv, or "0" for a missing amount column, an
        /// unbalanced entry or a failed commit.
        /// </summary>
        public string AvBoekMemoriaal(Object Admin, int AvVersie, string DagboekNaam, string Omschrijving,
            int periode, DateTime Boekingsdatum, DataTable Boekingsregels, int Periode, Object AV,
            Boolean JournaalpostMoetEvenwicht)
        {
            if (!Boekingsregels.Columns.Contains("amount"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Kolom 'amount' ontbreekt in tabel Boekingsregels, waarschuw Zendatix Consultancy");
                return "0";
            }
            int i;
            decimal decTotaalBedrag;
            decimal decBedrag;
            // The balance test uses the same cent truncation as the booking loop, so it checks
            // exactly the amounts that will be sent. Example: 100.00, -60.00 and -40.004 truncate
            // to 100.00, -60.00 and -40.00, which sum to 0, so the entry passes. With -39.99
            // instead, a difference of 0.01 remains and the entry is refused.
            if (JournaalpostMoetEvenwicht)
            {
                decTotaalBedrag = 0;
                for (i = 0; i < Boekingsregels.Rows.Count; i++)
                {
                    decBedrag = Convert.ToDecimal(Boekingsregels.Rows[i]["amount"]) * 100;
                    decBedrag = Decimal.Truncate(decBedrag) / 100;
                    decTotaalBedrag += decBedrag;
                }
                if (decTotaalBedrag != 0)
                {
                    // AvAdminNaam reads adm_code from the admin object, only for the message text.
                    string AdminNaam = AvAdminNaam(Admin);
                    if (ShowMessageBoxes) { ZendatixUtil.ZendatixMessageBoxNew.Show("Aangeboden journaalpost voor administratie " + AdminNaam + " is niet in evenwicht, verschil bedraagt " + decTotaalBedrag.ToString()); }
                    return "0";
                }
            }
            Object oDj = AvBusObject(Admin, "DJ2");
            Object[] oSetKeyArgs = new Object[3];
            oSetKeyArgs[0] = DagboekNaam;
            oSetKeyArgs[1] = "dj_page.dj_code";
            oSetKeyArgs[2] = "djc_pgnr";
            oDj.GetType().InvokeMember("set_key", BindingFlags.InvokeMethod, null, oDj, oSetKeyArgs);
            oDj.GetType().InvokeMember("record_insert", BindingFlags.InvokeMethod, null, oDj, null);
            set_field(oDj, "dj_page.period", new Object[] { periode }, AV);
            set_field(oDj, "dj_page.hdr_desc", new Object[] { Omschrijving }, AV);
            decTotaalBedrag = 0;
            foreach (DataRow DR in Boekingsregels.Rows)
            {
                decimal decAmountDebCred = Convert.ToDecimal(DR["amount"]) * 100;
                decAmountDebCred = Decimal.Truncate(decAmountDebCred) / 100;
                // Lines that truncate to zero are skipped; 0.004 gives 0.4 cents, which truncates
                // to 0, so no line is added.
                if (decAmountDebCred != 0)
                {
                    oDj.GetType().InvokeMember("detail_insert", BindingFlags.InvokeMethod, null, oDj, null);
                    try
                    {
                        // Convert.ToDateTime is only a probe. If the column is missing, DBNull or
                        // not a date, it throws and the line gets Boekingsdatum; otherwise the
                        // original cell value is sent.
                        DateTime test = Convert.ToDateTime(DR["trn_date"]);
                        set_field(oDj, "dj_line.trn_date", new Object[] { DR["trn_date"] }, AV);
                    }
                    catch
                    {
                        set_field(oDj, "dj_line.trn_date", new Object[] { Boekingsdatum }, AV);
                    }
                    set_field(oDj, "dj_line.trn_desc", new Object[] { DR["trn_desc"] }, AV);
                    set_field(oDj, "dj_line.acct_nr", new Object[] { DR["acct_nr"] }, AV);
                    set_field(oDj, "dj_line.dist_code", new Object[] { "" }, AV);
                    // The try guards the column lookups. A missing vat_code column sends an empty
                    // code. A missing vat_amt column also lands in the catch after vat_code was
                    // set, and the catch then clears vat_code again.
                    try
                    {
                        set_field(oDj, "dj_line.vat_code", new Object[] { DR["vat_code"] }, AV);
                        set_field(oDj, "dj_line.vat_amt", new Object[] { DR["vat_amt"] }, AV);
                    }
                    catch
                    {
                        set_field(oDj, "dj_line.vat_code", new Object[] { "" }, AV);
                    }
                    set_field(oDj, "dj_line.cost_code", new Object[] { "" }, AV);
                    // sub_nr and inv_nr are optional columns. Empty values are not written, so the
                    // new line keeps its own defaults for them.
                    if (Boekingsregels.Columns.Contains("sub_nr"))
                    {
                        if (DR["sub_nr"].ToString() != "")
                        {
                            set_field(oDj, "dj_line.sub_nr", new Object[] { DR["sub_nr"] }, AV);
                        }
                    }
                    if (Boekingsregels.Columns.Contains("inv_nr"))
                    {
                        try
                        {
                            string test = DR["inv_nr"].ToString();
                            if (test != "")
                            {
                                set_field(oDj, "dj_line.inv_nr", new Object[] { test }, AV);
                            }
                        }
                        catch
                        {
                        }
                    }
                    if (AvVersie >= 8)
                    {
                        if (Boekingsregels.Columns.Contains("Proj_Code"))
                        {
                            set_field(oDj, "dj_line.proj_code", new Object[] { "" }, AV);
                        }
                    }
                    set_field(oDj, "dj_line.amount", new Object[] { decAmountDebCred }, AV);
                    decTotaalBedrag += decAmountDebCred;
                }
            }
            // One commit covers the header and all lines. On failure the whole page is cancelled,
            // and the reason is shown only when ShowMessageBoxes is set.
            if (InvokeMethod(oDj, "table_update"))
            {
                return AvGetField(oDj, "dj_page.page_nrv").ToString();
            }
            else
            {
                InvokeMethod(oDj, "cancel_update");
                string Melding = AVMsg_Last();
                if (ShowMessageBoxes) {
                    ZendatixUtil.ZendatixMessageBoxNew.Show(Melding);
                }
                return "0";
            }
        }
        /// <summary>
        /// Books one invoice: a page header with relation, invoice number, cost code, descriptions,
        /// date, period and credit days, then one line per invoicedetails row. Detail rows need
        /// trn_desc, amount and acct_nr; the VAT columns, del_date and cost_code are optional.
        /// Returns page_nrv on success, or "0" after cancelling a failed commit.
        /// </summary>
        public string AvBoekFactuur(Object Admin, int AvVersie, string DagboekNaam, string sub_nr, string inv_nr, string cost_code,
            string ext_desc, int periode, DateTime trans_date, string hdr_desc, DataTable invoicedetails, Object AV, int Cred_Days = 0)
        {
            Object oDJ;
            // When there is no vat_amt column, the caller's table gets vat_amt and, if absent,
            // vat_code. Every row is set to 0 and an empty code, so the VAT branch below is
            // skipped. The added columns stay on the table after the call.
            if (!invoicedetails.Columns.Contains("vat_amt"))
            {
                invoicedetails.Columns.Add(new DataColumn("vat_amt", typeof(double)));
                if (!invoicedetails.Columns.Contains("vat_code"))
                {
                    invoicedetails.Columns.Add(new DataColumn("vat_code", typeof(string)));
                }
                for (int i = 0; i < invoicedetails.Rows.Count; i++)
                {
                    invoicedetails.Rows[i]["vat_amt"] = 0;
                    invoicedetails.Rows[i]["vat_code"] = "";
                }
            }
            oDJ = AvBusObject(Admin, "DJ2");
            Object[] oSetKeyArgs = new Object[3];
            // The journal code is right-padded to three characters, so "V" becomes "V  "; longer
            // codes are left unchanged.
            oSetKeyArgs[0] = DagboekNaam.PadRight(3, ' ');
            oSetKeyArgs[1] = "dj_page.dj_code";
            oSetKeyArgs[2] = "djc_pgnr";
            oDJ.GetType().InvokeMember("Set_Key", BindingFlags.InvokeMethod, null, oDJ, oSetKeyArgs);
            oDJ.GetType().InvokeMember("record_insert", BindingFlags.InvokeMethod, null, oDJ, null);
            set_field(oDJ, "dj_page.period", new Object[] { periode }, AV);
            set_field(oDJ, "dj_page.trn_date", new Object[] { trans_date }, AV);
            // Negative credit days are clamped to 0 before being written, and the default 0 is
            // sent as well.
            if (Cred_Days < 0)
            {
                Cred_Days = 0;
            }
            set_field(oDJ, "dj_page.cred_days", new Object[] { Cred_Days }, AV);
            set_field(oDJ, "dj_page.sub_nr", new Object[] { sub_nr }, AV);
            set_field(oDJ, "dj_page.cost_code", new Object[] { cost_code }, AV);
            set_field(oDJ, "dj_page.inv_nr", new Object[] { inv_nr }, AV);
            set_field(oDJ, "dj_page.hdr_desc", new Object[] { hdr_desc }, AV);
            set_field(oDJ, "dj_page.ext_desc", new Object[] { ext_desc }, AV);
            foreach (DataRow DRinvi in invoicedetails.Rows)
            {
                oDJ.GetType().InvokeMember("detail_insert", BindingFlags.InvokeMethod, null, oDJ, null);
                try
                {
                    // If the row has a del_date that converts to a date, the line description is
                    // that date in short format plus trn_desc. A missing column, or a DBNull or
                    // non-date value, makes Convert throw, and the plain trn_desc is used instead.
                    set_field(oDJ, "dj_line.trn_desc", new Object[] { Convert.ToDateTime(DRinvi["del_date"]).ToShortDateString() + " " +
                    DRinvi["trn_desc"]?.ToString() }, AV);
                }
                catch
                {
                    set_field(oDJ, "dj_line.trn_desc", new Object[] { DRinvi["trn_desc"] }, AV);
                }
                // Unlike the bank, cash and memorial bookings, invoice amounts are rounded, not
                // truncated. decimal.Round uses banker's rounding, so 2.345 becomes 2.34, 2.355
                // becomes 2.36 and 2.3451 becomes 2.35.
                decimal decAmountDebCred = decimal.Round(Convert.ToDecimal(DRinvi["amount"]), 2);
                set_field(oDJ, "dj_line.amount", new Object[] { decAmountDebCred }, AV);
                // An empty account number is replaced by 8000, and the replacement is written back
                // into the caller's row.
                if (DRinvi["acct_nr"].ToString() == "")
                {
                    DRinvi["acct_nr"] = "8000";
                }
                set_field(oDJ, "dj_line.acct_nr", new Object[] { DRinvi["acct_nr"] }, AV);
                set_field(oDJ, "dj_line.dist_code", new Object[] { "" }, AV);
                // VAT is set only when a code is present, and the VAT amount is rounded the same
                // way as the line amount.
                if (DRinvi["vat_code"].ToString() != "")
                {
                    set_field(oDJ, "dj_line.vat_code", new Object[] { DRinvi["vat_code"] }, AV);
                    decimal VatAmt = decimal.Round(Convert.ToDecimal(DRinvi["vat_amt"]), 2);
                    set_field(oDJ, "dj_line.vat_amt", new Object[] { VatAmt }, AV);
                }
                // From major version 8, proj_code is cleared and cost_code is copied for each
                // line. A missing cost_code column throws inside the try after proj_code was
                // already cleared, and the line gets no cost code.
                if (AvVersie >= 8)
                {
                    try
                    {
                        set_field(oDJ, "dj_line.proj_code", new Object[] { "" }, AV);
                        set_field(oDJ, "dj_line.cost_code", new Object[] { DRinvi["cost_code"] }, AV);
                    }
                    catch { }
                }
            }
            if (InvokeMethod(oDJ, "table_update"))
            {
                return AvGetField(oDJ, "dj_page.page_nrv").ToString();
            }
            else
            {
                string foutmelding = "N/A";
                try
                {
                    foutmelding = AVMsg_Last();
                    DebugMessages.Add(foutmelding);
                }
                catch (Exception ex)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, ook de foutmelding uit AccountView kan niet opgehaald worden\r\n"
                        + "AvBoekFactuur in AVClasses\r\n"
                        + "Debiteur: " + sub_nr + ", FactuurVolgnummer: " + inv_nr + "\r\n" + ex.Message);
                }
                // A server message containing Debiteur/Crediteur gets its own text asking the user
                // to resend the debtors. Any other failure lists the header values. Both texts
                // appear only when ShowMessageBoxes is set.
                if (foutmelding.IndexOf("Debiteur/Crediteur") > -1)
                {
                    if (ShowMessageBoxes) { ZendatixUtil.ZendatixMessageBoxNew.Show("Het is niet gelukt een factuur van debiteur " + sub_nr + " te boeken, geef handmatig de opdracht om alle " +
                    "debiteuren nogmaals toe te voegen aan AccountView"); }
                }
                else
                {
                    if (ShowMessageBoxes) { ZendatixUtil.ZendatixMessageBoxNew.Show("Toevoegen niet gelukt \r\nAccountView: " + foutmelding +
                "\r\nDebiteur: " + sub_nr + "\r\nFactuur : " + inv_nr +
                "\r\nProject : " + cost_code +
                "\r\nOmschr  : " + ext_desc +
                "\r\nPeriode : " + periode.ToString() +
                "\r\nDatum   : " + trans_date.ToShortDateString() +
                "\r\nHdr_Desc: " + hdr_desc);}
                }
                // The pending page is cancelled only after the message has been read and shown.
                InvokeMethod(oDJ, "cancel_update");
                return ("0");
            }
        }
        /// <summary>
        /// Copies the FS1 header list into a table with fs_code and fsh_desc. Only those two names
        /// have columns in this table; the other names in the field list fail inside the try and
        /// are ignored. An exception from move_first returns the empty table.
        /// </summary>
        public DataTable AvKopieerFS_HDR(Object Admin)
        {
            Object oHDR = AvBusObject(Admin, "FS1");
            DataTable dtFS_HDR = new DataTable();
            dtFS_HDR.Columns.Add("fs_code", typeof(string));
            dtFS_HDR.Columns.Add("fsh_desc", typeof(string));
            Boolean Located = false;
            try
            {
                Located = (bool)oHDR.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oHDR, null);
            }
            catch
            {
                return dtFS_HDR;
            }
            // do/while: one row is added before the move_first result is looked at.
            do
            {
                DataRow dr = dtFS_HDR.NewRow();
                string[] velden = { "fs_code", "fsh_desc", "open_cy", "mut_cy", "bal_cy" };
                for (int i = 0; i <= velden.GetUpperBound(0); i++)
                {
                    try
                    {
                        dr[velden[i]] = AvGetField(oHDR, velden[i]);
                    }
                    catch
                    {
                    }
                }
                dtFS_HDR.Rows.Add(dr);
                Located = (bool)oHDR.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oHDR, null);
            }
            while (Located);
            return dtFS_HDR;
        }
        /// <summary>
        /// Writes one row of fixed LINK_TYPE, PP_CODE and SUB_NR values into the LNCP object
        /// through AvAddTableData in insert mode, with error boxes on. Returns true whatever the
        /// outcome.
        /// </summary>
        public Boolean AvCON_PPadd(object AV, Object Admin)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("LINK_TYPE");
            dt.Columns.Add("PP_CODE");
            dt.Columns.Add("SUB_NR");
            DataRow dr = dt.NewRow();
            dr["LINK_TYPE"] = "_1BL0TA037";
            dr["PP_CODE"] = "0000000135";
            dr["SUB_NR"] = "20002";
            dt.Rows.Add(dr);
            AvAddTableData(dt, AV, Admin, "LNCP");
            return true;
        }
        /// <summary>
        /// Copies every LNCP record into a five-column table. Field names are requested in upper
        /// case, while the table's columns are lower case.
        /// </summary>
        public DataTable AvCON_PPkopieer(Object Admin)
        {
            Object oLNCP = AvBusObject(Admin, "LNCP");
            DataTable dtCON_PP = new DataTable();           
            dtCON_PP.Columns.Add("inst_code", typeof(string));
            dtCON_PP.Columns.Add("link_type", typeof(string));
            dtCON_PP.Columns.Add("pp_code", typeof(string));
            dtCON_PP.Columns.Add("rec_id", typeof(string));
            dtCON_PP.Columns.Add("sub_nr", typeof(string));
            Boolean Located = false;
            try
            {
                // An exception from move_first, including the NullReferenceException from a null
                // object, returns the empty table.
                Located = (bool)oLNCP.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oLNCP, null);
            }
            catch
            {
                return dtCON_PP;
            }
            do
            {
                DataRow dr = dtCON_PP.NewRow();

                dr["inst_code"] = AvGetField(oLNCP, "INST_CODE");
                dr["link_type"] = AvGetField(oLNCP, "LINK_TYPE");
                dr["pp_code"] = AvGetField(oLNCP, "PP_CODE");
                dr["rec_id"] = AvGetField(oLNCP, "REC_ID");
                dr["sub_nr"] = AvGetField(oLNCP, "SUB_NR");

                dtCON_PP.Rows.Add(dr);
                Located = (bool)oLNCP.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oLNCP, null);
            }
            while (Located);
            return dtCON_PP;
        }
        /// <summary>
        /// Copies the VA1 VAT codes with percentage, type and calculation type. The loop is a plain
        /// while, so an empty object gives an empty table rather than one blank row.
        /// </summary>
        public DataTable AvKopieerVAT(Object Admin)
        {
            Object oVAT = AvBusObject(Admin, "VA1");
            DataTable dtVAT = new DataTable();
            dtVAT.Columns.Add("vat_code", typeof(string));
            dtVAT.Columns.Add("vat_name", typeof(string));
            dtVAT.Columns.Add("vat_pct", typeof(double));
            dtVAT.Columns.Add("vat_type", typeof(int));
            dtVAT.Columns.Add("calc_type", typeof(int));
            Boolean Located = false;
            try
            {
                Located = (bool)oVAT.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oVAT, null);
            }
            catch
            {
                return dtVAT;
            }
            while (Located)
            {
                DataRow dr = dtVAT.NewRow();

                    dr["vat_code"] = AvGetField(oVAT, "VAT_CODE");
                    dr["vat_name"] = AvGetField(oVAT, "VAT_NAME");
                    // Not wrapped in a try, so a server value that cannot be stored in the typed
                    // column throws out of the method.
                    dr["vat_pct"] = AvGetField(oVAT, "VAT_PCT");
                    dr["vat_type"] = AvGetField(oVAT, "VAT_TYPE");
                    dr["calc_type"] = AvGetField(oVAT, "CALC_TYPE");
                dtVAT.Rows.Add(dr);
                Located = (bool)oVAT.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oVAT, null);
            }
            return dtVAT;
        }
        /// <summary>
        /// Velden uit de UrenRegistratieArchief tabel
        /// </summary>
        /// <param name="Admin"></param>
        /// <param name="Adm_Code"></param>
        /// <param name="oApp"></param>
        /// <returns></returns>
        public DataTable avKopieerTim_Hist8(Object Admin, Object oApp, string Adm_Code)
        {
            // Field name and type pairs for the EH1T object. AvKopieerAlgemeen turns each pair
            // into a typed column with Type.GetType, so type strings must be full names such as
            // System.Int32. The list has no ADM_CODE, so the copier adds an adm_code column and
            // fills it from Adm_Code.
            string[,] FieldNames = { 
            {"AG_CODE","System.String"},
            {"COST_CODE", "System.String"},
            {"DJ_PERNR", "System.Int32"},
            {"EMP_NR", "System.String"},
            {"EXT_DESC", "System.String"},
            {"ITEM_AMT", "System.Decimal"},
            {"ITEM_QTY", "System.Double"},
            {"PC_CODE", "System.String"},
            {"PROJ_CODE", "System.String"},
            {"PX_SELL", "System.Decimal"},
            {"RAPP_YEAR", "System.String"},
            {"REC_ID", "System.String"},
            {"TG_CODE", "System.String"},
            {"TIM_CODE", "System.String"},
            {"TIM_DATE", "System.DateTime"},
            {"TIM_DESC", "System.String"},
            {"WEEK_NR", "System.Int32"},
            {"WEEK_YEAR", "System.Int32"},
            {"WRK_CODE", "System.String"}};
            // mod_em must be licensed on oApp; otherwise the copier shows a message and returns an
            // empty table.
            string[] module = { "mod_em" };
            return AvKopieerAlgemeen(Admin, Adm_Code, oApp, "EH1T", FieldNames, module);
        }
        /// <summary>
        /// Filter by cost code: forwards with period 0 and no employee number. An empty CostCode
        /// therefore falls through to the filter DJ_PERNR == 0.
        /// </summary>
        public DataTable avKopieerTim_Line(Object Admin, string CostCode, Object oApp)
        {
            return avKopieerTim_Line(Admin, CostCode, oApp, 0, "");
        }
        /// <summary>
        /// Filter by week: forwards with both period bounds set to 0, which are ignored when
        /// WeekNumber is not zero.
        /// </summary>
        public DataTable avKopieerTim_Line(Object Admin, Object oApp, int WeekNumber)
        {
            return avKopieerTim_Line(Admin, oApp, WeekNumber, 0, 0);
        }
        /// <summary>
        /// Copies hour lines from EH1T, for major version 9 only and only with mod_em licensed. A
        /// non-zero WeekNumber selects that week; WeekNumber 0 selects DJ_PERNR from PeriodFrom to
        /// PeriodTo inclusive. Returns an empty table when the version or module check fails.
        /// </summary>
        public DataTable avKopieerTim_Line(Object Admin, Object oApp, int WeekNumber, int PeriodFrom, int PeriodTo)
        {
            // Parses the first two characters of the version string, so "0904" gives 9. Any other
            // major version stops here with a message.
            int intAVVersieNummer = Convert.ToInt32(AVVersieNummer().Substring(0, 2));
            if (intAVVersieNummer != 9)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Voor deze versie van AccountView is deze functie nog niet geschikt, neem contact op met Zendatix Consultancy.");
                return new DataTable();
            }
            if (!AvBevatModule(oApp, "mod_em"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Module voor urenregistratie niet aanwezig");
                return new DataTable();
            }
            DataTable dtUren = new DataTable();
            dtUren.Columns.Add(new DataColumn("CNG_DATE", typeof(DateTime)));
            dtUren.Columns.Add(new DataColumn("CNG_NR", typeof(int)));
            dtUren.Columns.Add(new DataColumn("CNG_USR", typeof(string)));
            dtUren.Columns.Add(new DataColumn("COST_CODE", typeof(string)));
            dtUren.Columns.Add(new DataColumn("EMP_NR", typeof(string)));
            dtUren.Columns.Add(new DataColumn("EXT_DESC", typeof(string)));
            dtUren.Columns.Add(new DataColumn("ITEM_AMT", typeof(double)));
            dtUren.Columns.Add(new DataColumn("ITEM_QTY", typeof(double)));
            dtUren.Columns.Add(new DataColumn("PROJ_CODE", typeof(string)));
            dtUren.Columns.Add(new DataColumn("PC_CODE", typeof(string)));
            dtUren.Columns.Add(new DataColumn("PX_PCHS", typeof(double)));
            dtUren.Columns.Add(new DataColumn("PX_SELL", typeof(double)));
            dtUren.Columns.Add(new DataColumn("RAPP_YEAR", typeof(string)));
            dtUren.Columns.Add(new DataColumn("REC_ID", typeof(string)));
            dtUren.Columns.Add(new DataColumn("REC_ORD", typeof(int)));
            dtUren.Columns.Add(new DataColumn("TG_CODE", typeof(string)));
            dtUren.Columns.Add(new DataColumn("TG_TYPE", typeof(int)));
            dtUren.Columns.Add(new DataColumn("TIM_CODE", typeof(string)));
            dtUren.Columns.Add(new DataColumn("TIM_DATE", typeof(DateTime)));
            dtUren.Columns.Add(new DataColumn("TIM_DESC", typeof(string)));
            dtUren.Columns.Add(new DataColumn("WEEK_NR", typeof(int)));
            dtUren.Columns.Add(new DataColumn("WEEK_YEAR", typeof(int)));
            dtUren.Columns.Add(new DataColumn("WRK_CODE", typeof(string)));
            dtUren.Columns.Add(new DataColumn("DJ_PERNR", typeof(Int32)));

            Object[] ArrayLocateSearchArguments = new Object[2];
            if (WeekNumber == 0)
            {
                // Inclusive range: PeriodFrom 3 and PeriodTo 5 give "DJ_PERNR >= 3 and DJ_PERNR <=
                // 5". With both set to 0, only period 0 matches.
                ArrayLocateSearchArguments[0] = "DJ_PERNR >= " + PeriodFrom.ToString() + " and DJ_PERNR <= " + PeriodTo.ToString();
            }
            else
            {
                ArrayLocateSearchArguments[0] = "WEEK_NR = " + WeekNumber.ToString();
            }
            // The second locate argument is a table name inside the object, in the same way the
            // journal searches pass dj_page.
            ArrayLocateSearchArguments[1] = "TIM_HIST";
            Object TimLine = AvBusObject(Admin, "EH1T");
            Boolean Located = (bool)TimLine.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, TimLine, ArrayLocateSearchArguments);
            while (Located)
            {
                DataRow NewDataRow = dtUren.NewRow();
                NewDataRow["CNG_DATE"] = AvGetField(TimLine, "CNG_DATE");
                NewDataRow["CNG_NR"] = AvGetField(TimLine, "CNG_NR");
                NewDataRow["CNG_USR"] = AvGetField(TimLine, "CNG_USR");
                // An empty COST_CODE is replaced by PROJ_CODE, so the COST_CODE column is filled
                // whenever either code is present.
                string sCostCode = AvGetField(TimLine, "COST_CODE").ToString();
                if (sCostCode == "")
                {
                    NewDataRow["COST_CODE"] = AvGetField(TimLine, "PROJ_CODE");
                }
                else
                {
                    NewDataRow["COST_CODE"] = sCostCode;
                }
                NewDataRow["EMP_NR"] = AvGetField(TimLine, "EMP_NR");
                NewDataRow["EXT_DESC"] = AvGetField(TimLine, "EXT_DESC");
                NewDataRow["ITEM_AMT"] = AvGetField(TimLine, "ITEM_AMT");
                NewDataRow["ITEM_QTY"] = AvGetField(TimLine, "ITEM_QTY");
                NewDataRow["PROJ_CODE"] = AvGetField(TimLine, "PROJ_CODE");
                NewDataRow["PC_CODE"] = AvGetField(TimLine, "PC_CODE");
                NewDataRow["PX_PCHS"] = AvGetField(TimLine, "PX_PCHS");
                NewDataRow["PX_SELL"] = AvGetField(TimLine, "PX_SELL");
                NewDataRow["RAPP_YEAR"] = AvGetField(TimLine, "RAPP_YEAR");
                NewDataRow["REC_ID"] = AvGetField(TimLine, "REC_ID");
                NewDataRow["TG_CODE"] = AvGetField(TimLine, "TG_CODE");
                NewDataRow["TG_TYPE"] = AvGetField(TimLine, "TG_TYPE");
                NewDataRow["TIM_CODE"] = AvGetField(TimLine, "TIM_Code");
                NewDataRow["TIM_DATE"] = AvGetField(TimLine, "TIM_DATE");
                NewDataRow["TIM_DESC"] = AvGetField(TimLine, "TIM_DESC");
                NewDataRow["WEEK_NR"] = AvGetField(TimLine, "WEEK_NR");
                NewDataRow["WEEK_YEAR"] = AvGetField(TimLine, "WEEK_YEAR");
                NewDataRow["WRK_CODE"] = AvGetField(TimLine, "WRK_CODE");
                NewDataRow["DJ_PERNR"] = AvGetField(TimLine, "DJ_PERNR");
                dtUren.Rows.Add(NewDataRow);
                // locate_next continues with the criteria of the last locate, and the loop ends
                // when it returns false.
                Located = (bool)TimLine.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, TimLine, null);
            }
            return dtUren;
        }
        /// <summary>
        /// Copies hour lines from EH1, for major versions up to 7. The filter is picked in this
        /// order: a non-empty CostCode, else a non-empty Emp_Nr, else DJ_PERNR equal to Periode. A
        /// newer version returns null, not an empty table.
        /// </summary>
        public DataTable avKopieerTim_Line(Object Admin, string CostCode, Object oApp, int Periode, string Emp_Nr)
        {
            int intAVVersieNummer = Convert.ToInt32(AVVersieNummer().Substring(0, 2));
            if (intAVVersieNummer > 7)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Voor deze versie van AccountView is deze functie nog niet geschikt, neem contact op met Zendatix Consultancy.");
                return null;
            }
            Object TimLine = AvBusObject(Admin, "EH1");
            DataTable dtUren = new DataTable();
            dtUren.Columns.Add("emp_nr", typeof(string));
            dtUren.Columns.Add("cost_code", typeof(string));
            dtUren.Columns.Add("tim_date", typeof(DateTime));
            dtUren.Columns.Add("tim_code");
            dtUren.Columns.Add("item_qty");
            dtUren.Columns.Add("ext_desc");
            dtUren.Columns.Add("week_year");
            dtUren.Columns.Add("week_nr");
            dtUren.Columns.Add("dj_pernr", typeof(Int32));
            Object[] ArrayLocateSearchArguments = new Object[2];
            if (CostCode != "")
            {
                // The cost code is trimmed and put in quotes inside the brackets, e.g. "cost_code
                // = ['P100']".
                ArrayLocateSearchArguments[0] = "cost_code = ['" + CostCode.Trim() + "']";
            }
            else if (Emp_Nr != "")
            {
                // Employee numbers are right-aligned in ten characters for an exact == match, so
                // "42" becomes "emp_nr == [        42]".
                ArrayLocateSearchArguments[0] = "emp_nr == [" + Emp_Nr.PadLeft(10, ' ') + "]";
            }
            else
            {
                // With CostCode and Emp_Nr both empty and Periode 0, only lines of period 0 are
                // selected.
                ArrayLocateSearchArguments[0] = "DJ_PERNR == " + Periode.ToString();

            }
            ArrayLocateSearchArguments[1] = "TIM_LINE";
            Boolean Located = (bool)TimLine.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, TimLine, ArrayLocateSearchArguments);
            while (Located)
            {
                DataRow NewDataRow = dtUren.NewRow();
                NewDataRow["emp_nr"] = AvGetField(TimLine, "emp_nr");
                NewDataRow["cost_code"] = AvGetField(TimLine, "cost_code");
                NewDataRow["tim_date"] = AvGetField(TimLine, "tim_date");
                NewDataRow["tim_code"] = AvGetField(TimLine, "tim_code");
                NewDataRow["item_qty"] = AvGetField(TimLine, "item_qty");
                NewDataRow["ext_desc"] = AvGetField(TimLine, "ext_desc");
                NewDataRow["week_year"] = AvGetField(TimLine, "week_year");
                NewDataRow["week_nr"] = AvGetField(TimLine, "week_nr");
                NewDataRow["dj_pernr"] = AvGetField(TimLine, "dj_pernr");
                dtUren.Rows.Add(NewDataRow);
                Located = (bool)TimLine.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, TimLine, null);
            }
            return dtUren;
        }
        /// <summary>
        /// Copies EM2 headers, with seven qty columns each, for the given week. Works for major
        /// version 8 only; other versions return null after a message.
        /// </summary>
        public DataTable avKopieerTim_Hdr(Object Admin, int Week_nr, Object oApp)
        {
            int intAVVersieNummer = Convert.ToInt32(AVVersieNummer().Substring(0, 2));
            if (intAVVersieNummer != 8)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Voor deze versie van AccountView is deze functie nog niet geschikt, neem contact op met Zendatix Consultancy.");
                return null;
            }
            Object TimHdr = AvBusObject(Admin, "EM2");
            DataTable dtUren = new DataTable();
            dtUren.Columns.Add("emp_nr");
            dtUren.Columns.Add("hdr_desc");
            dtUren.Columns.Add("qty_01");
            dtUren.Columns.Add("qty_02");
            dtUren.Columns.Add("qty_03");
            dtUren.Columns.Add("qty_04");
            dtUren.Columns.Add("qty_05");
            dtUren.Columns.Add("qty_06");
            dtUren.Columns.Add("qty_07");
            dtUren.Columns.Add("week_nr");
            dtUren.Columns.Add("week_year");
            Object[] ArrayLocateSearchArguments = new Object[2];
            ArrayLocateSearchArguments[0] = "week_nr = " + Week_nr.ToString();
            ArrayLocateSearchArguments[1] = "tim_hdr";
            Boolean Located = (bool)TimHdr.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, TimHdr, ArrayLocateSearchArguments);
            while (Located)
            {
                DataRow NewDataRow = dtUren.NewRow();
                NewDataRow["emp_nr"] = AvGetField(TimHdr, "emp_nr");
                NewDataRow["hdr_desc"] = AvGetField(TimHdr, "hdr_desc");
                NewDataRow["qty_01"] = AvGetField(TimHdr, "qty_01");
                NewDataRow["qty_02"] = AvGetField(TimHdr, "qty_02");
                NewDataRow["qty_03"] = AvGetField(TimHdr, "qty_03");
                NewDataRow["qty_04"] = AvGetField(TimHdr, "qty_04");
                NewDataRow["qty_05"] = AvGetField(TimHdr, "qty_05");
                NewDataRow["qty_06"] = AvGetField(TimHdr, "qty_06");
                NewDataRow["qty_07"] = AvGetField(TimHdr, "qty_07");
                NewDataRow["week_year"] = AvGetField(TimHdr, "week_year");
                NewDataRow["week_nr"] = AvGetField(TimHdr, "week_nr");
                dtUren.Rows.Add(NewDataRow);
                // Here locate_next gets the search arguments again, while the other hour loops
                // pass no arguments.
                Located = (bool)TimHdr.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, TimHdr, ArrayLocateSearchArguments);
            }
            return dtUren;
        }
        /// <summary>
        /// Copies tim_code and tim_desc from TT1. An exception from move_first returns the empty
        /// table, and the while loop adds nothing when there is no first record.
        /// </summary>
        public DataTable AvKopieerTim_Type(Object Admin)
        {
            object oTT = AvBusObject(Admin , "TT1");
            DataTable dtTT1 = new DataTable();
            dtTT1.Columns.Add("tim_code", typeof(string));
            dtTT1.Columns.Add("tim_desc", typeof(string));
            Boolean Located = false;
            try
            {
                Located = (bool)oTT.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oTT, null);
            }
            catch
            {
                return dtTT1;
            }
            while (Located)
            {
                DataRow dr = dtTT1.NewRow();
                dr["tim_code"] = AvGetField(oTT, "TIM_CODE");
                dr["tim_desc"] = AvGetField(oTT, "TIM_DESC");
                dtTT1.Rows.Add(dr);
                Located = (bool)oTT.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oTT, null);
            }
            return dtTT1;
        }
        /// <summary>
        /// Copies the FS1 lines whose fs_code equals FS_CODE, with thirteen period columns Per_CY_0
        /// to Per_CY_12. It searches with locate on the fs_line table and continues with
        /// locate_next.
        /// </summary>
        public DataTable AvKopieerFS_LINE(Object Admin, string FS_CODE)
        {
            Object oLine = AvBusObject(Admin, "FS1");
            DataTable dtFS_LNE = new DataTable();
            dtFS_LNE.Columns.Add("fs_code", typeof(string));
            dtFS_LNE.Columns.Add("lead_code", typeof(string));
            dtFS_LNE.Columns.Add("Per_CY_0",typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_1", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_2", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_3", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_4", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_5", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_6", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_7", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_8", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_9", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_10", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_11", typeof(double));
            dtFS_LNE.Columns.Add("Per_CY_12", typeof(double));
            Object[] ArrayMoveFirstArguments = new Object[1];
            ArrayMoveFirstArguments[0] = "fs_line";
            Object[] ArrayLocateSearchArguments = new Object[2];
            // FS_CODE goes into the brackets as given, without trimming or padding.
            ArrayLocateSearchArguments[0] = "fs_code = [" + FS_CODE + "]";
            ArrayLocateSearchArguments[1] = "fs_line";
            Boolean Located = false;
            try
            {
                // An exception from locate returns the empty table; a false result simply skips
                // the loop.
                Located = (bool)oLine.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oLine, ArrayLocateSearchArguments);
            }
            catch
            {
                return dtFS_LNE;
            }
            while (Located)
            {
                DataRow dr = dtFS_LNE.NewRow();
                // The code fields are qualified with the fs_line table, while the period amounts
                // are requested without a prefix.
                dr["fs_code"] = AvGetField(oLine, "FS_LINE.FS_CODE");
                dr["lead_code"] = AvGetField(oLine, "FS_LINE.LEAD_CODE");
                dr["Per_CY_0"] = AvGetField(oLine, "PER_CY_0");
                dr["Per_CY_1"] = AvGetField(oLine, "PER_CY_1");
                dr["Per_CY_2"] = AvGetField(oLine, "PER_CY_2");
                dr["Per_CY_3"] = AvGetField(oLine, "PER_CY_3");
                dr["Per_CY_4"] = AvGetField(oLine, "PER_CY_4");
                dr["Per_CY_5"] = AvGetField(oLine, "PER_CY_5");
                dr["Per_CY_6"] = AvGetField(oLine, "PER_CY_6");
                dr["Per_CY_7"] = AvGetField(oLine, "PER_CY_7");
                dr["Per_CY_8"] = AvGetField(oLine, "PER_CY_8");
                dr["Per_CY_9"] = AvGetField(oLine, "PER_CY_9");
                dr["Per_CY_10"] = AvGetField(oLine, "PER_CY_10");
                dr["Per_CY_11"] = AvGetField(oLine, "PER_CY_11");
                dr["Per_CY_12"] = AvGetField(oLine, "PER_CY_12");
                dtFS_LNE.Rows.Add(dr);
                // locate_next here gets the table name alone as its argument.
                Located = (bool)oLine.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, oLine, ArrayMoveFirstArguments);
            }
            return dtFS_LNE;
        }
        /// <summary>
        /// Copies DJ_CODE, DJ_NAME and DJ_TYPE of every journal through AvKopieerAlgemeen, with
        /// Program.AV as the application and no module requirement.
        /// </summary>
        public DataTable AvKopieerDagboeken(Object Admin, string Adm_Code)
        {
            string[,] FieldNames ={
                {"DJ_CODE","System.String"},
                {"DJ_NAME","System.String"},
                {"DJ_TYPE","System.String"}};
            return AvKopieerAlgemeen(Admin, Adm_Code.Trim(), Program.AV, "DJ1", FieldNames, null);
        }
        /// <summary>
        /// Copies AH1 sales invoices. The act_ak module must be licensed on AVprog.
        /// </summary>
        public DataTable AvKopieerVerkoopFacturen(Object Admin, string Adm_Code,Object AVprog)
        {
            string[,] FieldNames = {
            {"ACCT_NR","System.String"},
            {"COMMENT1","System.String"},
            {"COMMENT2", "System.String"},
            {"COMMENT3", "System.String"},
            {"CPY_PRN", "System.String"},
            {"CPY_PRTYPE", "System.String"},
            {"DJ_CODE", "System.String"},
            {"DOC_NR", "System.String"},
            {"INV_NR", "System.String"},
            {"INV_DATE", "System.DateTime"},
            {"PROJ_CODE", "System.String"},
            {"REC_ID", "System.String"},
            {"RPL_INVD", "System.String"},
            {"RPL_INV", "System.String"},
            {"SUB_TOT", "System.Double"},
            {"VAT_TOT", "System.Double"},
            {"ORD_TOT", "System.Double"}};

            string[] module = { "act_ak" };
            return AvKopieerAlgemeen(Admin, Adm_Code, AVprog, "AH1", FieldNames, module);
        }
        /// <summary>
        /// Copies USRL document links. When the version string is exactly "0904", mod_spcm or
        /// mod_crm must be licensed, and AvKopieerAlgemeen accepts either one. Every other version
        /// skips the module check.
        /// </summary>
        public DataTable AvKopieerUSR_LINK(Object Admin, string Adm_Code)
        {
            string[,] FieldNames = {
                {"DOC_DESC","System.String"},
                {"INP_USR","System.String"},
                {"LINK_FILE","System.String"},
                {"LINK_TYPE","System.String"},
                {"PKEY_VLA","System.String"},
                {"REC_ID","System.String"},
                {"SRC_ID","System.String"},
                {"PKEY_DESC","System.String"},
                {"PKEY_VAL","System.String"},
                {"TBL_NAME","System.String"},
                {"CNG_USR","System.String"},
                {"INP_DATE","System.DateTime"}
            };
            if (AVVersieNummer() == "0904")
            {
                string[] module = { "mod_spcm", "mod_crm" };
                return AvKopieerAlgemeen(Admin, Adm_Code, Program.AV, "USRL", FieldNames, module);
            }
            else
            {
                return AvKopieerAlgemeen(Admin, Adm_Code, Program.AV, "USRL", FieldNames, null);
            }
        }
        public Object open_admin(Object oAv)
        {
            return null;
        }
        /// <summary>
        /// Met deze methode kunnen verschillende AccountViewbusinessobjecten worden geopend
        /// </summary>
        /// <param name="Admin"></param>
        /// <param name="BusinessObject"></param>
        /// <returns></returns>
        public Object AvBusObject(Object Admin, String BusinessObject)
        {
            // Asks the admin object for a business object by code. A null Admin throws
            // NullReferenceException. The returned object is not checked, so callers that can
            // receive null test it themselves, as AvKopieerContact does.
            Object[] oArgsOpenBusObj = new Object[1];
            oArgsOpenBusObj[0] = BusinessObject;
            return Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgsOpenBusObj);
        }
        /// <summary>
        /// Sets a named property on any automation object, passing one value argument.
        /// </summary>
        public void SetProperty(Object obj, String sProperty, Object oValue)
        {
            Object[] oArgs = new Object[1];
            oArgs[0] = oValue;
            obj.GetType().InvokeMember(sProperty, BindingFlags.SetProperty, null, obj, oArgs);
        }
        /// <summary>
        /// Reads a named property, passing oValue as its single index argument, and casts the
        /// result to String. A non-string result makes the cast throw.
        /// </summary>
        public String GetProperty(Object obj, String sProperty, Object oValue)
        {
            Object[] oArgs = new Object[1];
            oArgs[0] = oValue;
            return (String)obj.GetType().InvokeMember(sProperty, BindingFlags.GetProperty, null, obj, oArgs);
        }
        /// <summary>
        /// Returns the admin object's adm_code property, used in message texts.
        /// </summary>
        public string AvAdminNaam(Object Admin)
        {
            return (string)Admin.GetType().InvokeMember("adm_code", BindingFlags.GetProperty, null, Admin, null);
        }
        /// <summary>
        /// Logs in on an existing application object with the user name in upper case, while AvOpen
        /// passes the stored name unchanged. Returns false for a null application; exceptions from
        /// login are passed on to the caller.
        /// </summary>
        public Boolean AvLogin(Object oApp, string Gebruiker, string Password)
        {
            if (oApp == null)
            {
                return false;
            }
            object[] oArgsLogin = new Object[2];
            oArgsLogin[0] = Gebruiker.ToUpper();
            oArgsLogin[1] = Password;
            bool LoginGelukt = (bool)oApp.GetType().InvokeMember("login", BindingFlags.InvokeMethod, null, oApp, oArgsLogin);
            if (ZendatixUtil.Program.ZendatixMedewerker)
            {
                AVMsg_Last();
            }
            return LoginGelukt;
        }
        /// <summary>
        /// Logs out only when an application object is given; a null argument is ignored.
        /// </summary>
        public void AvLogout(Object oApp)
        {
            if (oApp != null)
            {
                oApp.GetType().InvokeMember("logout", BindingFlags.InvokeMethod, null, oApp, null);
            }
        }
        /// <summary>
        /// Inserts one value into user list GebruikersLijst on the UV1 object. No locate is done
        /// first, so the server's commit decides what happens with a value that already exists. A
        /// refused commit is cancelled and gives false.
        /// </summary>
        public Boolean AddGebruikersWaarde(Object Admin, string GebruikersLijst, string Waarde, string Omschrijving, Object AV)
        {
            Object oGW;
            Object[] oArgsOpenBusObj = new Object[1];
            oArgsOpenBusObj[0] = "UV1";
            oGW = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgsOpenBusObj);
            InvokeMethod(oGW, "record_insert");
            set_field(oGW, "UL_CODE", GebruikersLijst, AV);
            set_field(oGW, "UV_CODE", Waarde, AV);
            set_field(oGW, "UV_DESC", Omschrijving, AV);
            if (!InvokeMethod(oGW, "table_update"))
            {
                InvokeMethod(oGW, "cancel_update");
                return (false);
            }
            return true;
        }
        /// <summary>
        /// Finds the first two-digit suffix after ZoekCode that no CM1 contact uses. It tries
        /// ZoekCode01, ZoekCode02 and so on until locate fails, and returns that number. Example:
        /// with ABC01 and ABC02 present, it checks 01 (found), 02 (found), 03 (not found) and
        /// returns 3, one more than the run of existing numbers. A gap in the numbering stops the
        /// search early.
        /// </summary>
        public static int BepaalContactAantal(string ZoekCode, Object Admin)
        {
            Object oCM;
            Object[] oArgsOpenBusObj = new Object[1];
            bool NummerIsGevonden = true;
            oArgsOpenBusObj[0] = "CM1";
            oCM = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgsOpenBusObj);
            int AantalContacten = 0;
            while (NummerIsGevonden)
            {
                AantalContacten++;
                // PadLeft(2) plus replacing the space turns 3 into "03" and 12 into "12".
                string NieuwNummer = ZoekCode + AantalContacten.ToString().PadLeft(2).Substring(0, 2).Replace(" ", "0");
                object[] ArrayLocateSearchArguments = new Object[1];
                ArrayLocateSearchArguments[0] = "contact.sub_nr = [" + NieuwNummer + "]";
                NummerIsGevonden = (bool)oCM.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null,oCM,ArrayLocateSearchArguments);
            }
            return AantalContacten;
        }
        /// <summary>
        /// Returns the pc_code of the first GJ1 entry with invoice number Inv_Nr on an account of
        /// 8000 or higher, or a fixed fallback code when none is found. The account bound is a
        /// bracketed literal, so the comparison is evaluated by the server.
        /// </summary>
        public string ZoekPCCode(string Inv_Nr, Object Admin)
        {
            Object oTransact;
            Object[] oArgs = new Object[1];
            oArgs[0] = "GJ1";
            oTransact = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgs);
            Object[] ArrayLocateSearchArguments = new Object[1];
            ArrayLocateSearchArguments[0] = "transact.inv_nr = [" + Inv_Nr + "] AND transact.acct_nr >= [8000]";
            if ((bool)oTransact.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oTransact, ArrayLocateSearchArguments))
            {
                return AvGetField(oTransact, "pc_code").ToString();
            }
            return "TERP";
        }
        /// <summary>
        /// Calls a parameterless method by name and casts the result to bool. Used for
        /// record_insert, detail_insert, table_update and cancel_update. A null or non-boolean
        /// result makes the cast throw.
        /// </summary>
        public static bool InvokeMethod(object obj, string sProperty)
        {
            return (bool)obj.GetType().InvokeMember(sProperty, System.Reflection.BindingFlags.InvokeMethod,
                null, obj, null);
        }
        /// <summary>
        /// Inserts a line into the named detail table. Returns false instead of throwing when the
        /// call or the cast fails.
        /// </summary>
        private static Boolean detail_insert(ref Object obj, string DetailTabel)
        {
            Object[] oArgs = new Object[1];
            oArgs[0] = DetailTabel;
            Boolean Succes = false;
            try
            {
                Succes = (bool)obj.GetType().InvokeMember("detail_insert", System.Reflection.BindingFlags.InvokeMethod, null, obj, oArgs);
            }
            catch { }
            return Succes;
        }
        [Obsolete("Gebruik versie met AV object")]
        private void set_field(Object obj, string fieldname, Object oValue)
        {
            set_field(obj, fieldname, oValue, null);
        }
        /// <summary>
        /// Writes one field through the object's set_field method. When the server returns false,
        /// the field name, the value and the last server message are logged, and shown if enabled.
        /// Any exception, such as an unknown field or a failed cast, is swallowed by the outer
        /// catch, so callers never learn of it. A null value also ends silently: its ToString
        /// throws in the summary, the fallback message throws again, and the outer catch absorbs
        /// both.
        /// </summary>
        private void set_field(Object obj, string fieldname, Object oValue, Object AV)
        {
            Object[] oArgs = new Object[2];
            oArgs[0] = fieldname;
            oArgs[1] = oValue;
            try
            {
                // A false result means the server refused the value; a true result needs nothing
                // more.
                if (!(bool)obj.GetType().InvokeMember("set_field", BindingFlags.InvokeMethod, null, obj, oArgs))
                {
                    try
                    {
                        // The summary reads "field, value, message", e.g. "acct_nr, 1000, "
                        // followed by the server's last message.
                        string SamenvattingAV = oArgs[0].ToString() + ", " + oArgs[1].ToString() + ", " + AVMsg_Last();
                        if (ShowDebugMessages)
                        {
                            DebugMessages.Add(SamenvattingAV);
                        }
                        if (ShowMessageBoxes) { ZendatixUtil.ZendatixMessageBoxNew.Show(SamenvattingAV); }
                    }
                    catch (Exception ex)
                    {
                        ZendatixUtil.ZendatixMessageBoxNew.Show("Dit gaat dubbel fout, ook de foutmelding uit AccountView kan niet opgehaald worden\r\n"
                          + "set_field in AVClasses\r\n"
                          + "Fieldname:" + fieldname + ", value: " + oValue.ToString() +"\r\n" + ex.Message);
                    }
                }
               
            }
            catch
            { }
        }
        /// <summary>
        /// Adds or updates contacts on the object whose code is passed as AP1ofAR1. Each row is
        /// keyed by sub_nr, upper-cased, trimmed and padded to ten characters. Rows without
        /// src_code are skipped with a message. Existing contacts are updated and missing ones are
        /// inserted, and each row's InAV column, if present, records whether the commit succeeded.
        /// Returns the same table, or null when Admin is not a COM object or the object cannot be
        /// created.
        /// </summary>
        public DataTable AvAddContact(ref DataTable NewContacts, Object Admin, string AP1ofAR1 ,bool Meldingen, Object AV)
        {
            Object oOBI;
            Object[] oArgsOpenBusObj = new Object[1];
            // An Admin from a failed AvAdmin is a boxed false, whose ToString is False, so the
            // method stops here before any server call.
            if (Admin.ToString() != "System.__ComObject")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Admin is geen object, waarschuw Zendatix Consultancy");
                return null;
            }
            // Old notes are cleared on each call. This method reports its own failures in message
            // boxes, not in the table.
            AVMeldingen.Rows.Clear();
            try
            {       
                // The column is added once per instance. On later calls Add throws a
                // duplicate-name exception, which the empty catch absorbs.
                AVMeldingen.Columns.Add("Opmerking", typeof(string));
                if (Admin.ToString().ToLower() == "false") { return null; }
            }
            catch { }
            oArgsOpenBusObj[0] = AP1ofAR1;
            try
            {
                // An exception from create_object is reported and ends the method with null before
                // any row is touched.
                oOBI = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgsOpenBusObj);
            }
            catch
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Het is niet gelukt het " + AP1ofAR1 + "object aan te maken, probeer dit in AccountView zelf om te kijken wat het probleem is");
                return null;
            }
            for (int j = 0; j < NewContacts.Rows.Count; j++)
            {
                // Example: " abc12" becomes "ABC12     " (ten characters) for the first search.
                string sub_nr = NewContacts.Rows[j]["sub_nr"].ToString().ToUpper().Trim().PadRight(10,' ');
                if (NewContacts.Rows[j]["src_code"].ToString() == "")
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Er is geen verplichte zoekcode ingegeven voor debiteur " + NewContacts.Rows[j]["acct_name"].ToString()
                        + "(patient " + sub_nr.Trim() + "), wordt niet ingevoerd in AccountView");
                    continue;
                }
                Object[] ArrayLocateSearchArguments = new Object[1];
                ArrayLocateSearchArguments[0] = "Contact.sub_nr = [" + sub_nr + "]";
                // The padded form is tried first and the trimmed form second, so contacts stored
                // either way are found.
                bool Located = System.Convert.ToBoolean(oOBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oOBI, ArrayLocateSearchArguments));
                if (!Located)
                {
                    ArrayLocateSearchArguments[0] = "Contact.sub_nr = [" + sub_nr.Trim() + "]";
                    Located = System.Convert.ToBoolean(oOBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oOBI, ArrayLocateSearchArguments));
                }
                if (!Located)
                {
                    // A new record gets the trimmed number, not the padded form used for
                    // searching.
                    InvokeMethod(oOBI, "record_insert");
                    set_field(oOBI, "sub_nr", sub_nr.Trim(), AV);
                }
                // Every column except sub_nr is considered. The branches below decide by column
                // name and by the runtime type of the cell value, not by the column's DataType.
                for (int i = 0; i < NewContacts.Columns.Count ; i++)
                {
                    string sFieldName = NewContacts.Columns[i].ColumnName;
                    if (sFieldName != "sub_nr")
                    {
                        string sDataType = NewContacts.Rows[j][sFieldName].GetType().ToString();
                        // st_nr is always sent as text, even when empty; a DBNull cell becomes an
                        // empty string.
                        if (sFieldName == "st_nr")
                        {
                            set_field(oOBI, sFieldName, NewContacts.Rows[j][sFieldName].ToString() , AV);
                        }
                        else if (sFieldName.ToLower() == "acct_nr")
                        {
                            // The account number is written only for new contacts, so an existing
                            // contact's acct_nr is never changed here.
                            if (!Located)
                            {
                                set_field(oOBI, sFieldName, NewContacts.Rows[j][sFieldName].ToString(),AV);
                            }
                        }
                        else if (sDataType == "System.String")
                        {
                            // Empty strings are not written, so the server keeps its value. A
                            // single dash is the way to clear a field explicitly.
                            if (NewContacts.Rows[j][sFieldName].ToString() != "")
                            {
                                if (NewContacts.Rows[j][sFieldName].ToString() == "-")
                                { 
                                    set_field(oOBI, sFieldName, "", AV);
                                }
                                else if (sFieldName == "acct_name")
                                { set_field(oOBI, sFieldName, NewContacts.Rows[j][sFieldName], AV); }
                                else if (sFieldName == "acct_link")
                                { 
                                    // Acct_link niet vullen, stond al vele jaren in de code maar geen idee waarom
                                }
                                else if (sFieldName == "Adm_Code") { }
                                else if (sFieldName == "Onderneming") { }
                                else if (sFieldName == "Contact_Nr") { }
                                else { set_field(oOBI, sFieldName, NewContacts.Rows[j][sFieldName], AV); }
                            }
                            
                        }
                        else if (sDataType != "System.DBNull" && sFieldName != "Contact_Nr")
                        {
                            // Non-string values are sent as they are unless DBNull. Contact_Nr is
                            // excluded in both branches, and the string branch also leaves out
                            // acct_link, Adm_Code and Onderneming.
                            set_field(oOBI, sFieldName, NewContacts.Rows[j][sFieldName], AV);
                        }
                    }
                }
                // A failed commit whose message contains "Sleutelveld SUB_NR" is treated as
                // success: the row is marked InAV true, the pending record is cancelled and no
                // message is shown. This check runs only when Meldingen is true.
                if (!InvokeMethod(oOBI, "table_update"))
                {
                    if (Meldingen)
                    {
                        string Melding = AVMsg_Last();
                        if (Melding.IndexOf("Sleutelveld SUB_NR", 0) > -1)
                        {
                            // This InAV write is not inside a try, so when Meldingen is true and
                            // this message comes back, the table must have an InAV column.
                            NewContacts.Rows[j]["InAV"] = true;
                            InvokeMethod(oOBI, "cancel_update");
                            continue;
                        }
                        Melding = "Contact " + NewContacts.Rows[j]["ACCT_NAME"].ToString().Trim() + " " + NewContacts.Rows[j]["sub_nr"]?.ToString()
                            + " toevoegen niet gelukt \r\n" + Melding; 
                        ZendatixUtil.ZendatixMessageBoxNew.Show(Melding);
                    }
                    // Without Meldingen, every failure is cancelled and marked InAV false, with no
                    // message.
                    InvokeMethod(oOBI, "cancel_update");
                    try
                    {
                        // InAV is optional here: a missing column throws and the empty catch
                        // ignores it.
                        NewContacts.Rows[j]["InAV"] = false;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        NewContacts.Rows[j]["InAV"] = true;
                    }
                    catch
                    {
                    }
                }
            }
            return NewContacts;
        }
        /// <summary>
        /// Shorthand that also inserts records not found by key.
        /// </summary>
        public DataTable AvAddAlgemeen(DataTable NewDatatable, Object Admin, bool Meldingen,
            Object AV, string TeOpenenBusinessObject,string AvTableName, string AvKeyField)
        {
            return AvAddAlgemeen(NewDatatable, Admin, Meldingen, AV, TeOpenenBusinessObject, AvTableName, AvKeyField, true);
        }
        /// <summary>
        /// Upserts each row of NewDatatable into business object TeOpenenBusinessObject, matching
        /// on AvKeyField in table AvTableName. Found records are updated except for their key.
        /// Missing ones are inserted only when InvoegenNietBestaandeRecords is true; otherwise they
        /// are skipped and their InAV is left alone. If the table has no key column, no search is
        /// made and every row is inserted without a key. When Meldingen is set, failures become
        /// notes in AVMeldingen, shown in a print preview at the end.
        /// </summary>
        public DataTable AvAddAlgemeen(DataTable NewDatatable, Object Admin, bool Meldingen,
            Object AV, string TeOpenenBusinessObject, string AvTableName, string AvKeyField, bool InvoegenNietBestaandeRecords)
        {
            Object oOBI;
            Object[] oArgsOpenBusObj = new Object[1];
            AVMeldingen.Rows.Clear();
            try
            {
                AVMeldingen.Columns.Add("Opmerking", typeof(string));
            }
            catch { }
            oArgsOpenBusObj[0] = TeOpenenBusinessObject;
            // Not guarded: unlike AvAddContact, an exception from create_object here is passed on
            // to the caller.
            oOBI = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgsOpenBusObj);
            for(int i=0; i < NewDatatable.Rows.Count; i++)
            {
                Object[] ArrayLocateSearchArguments = new Object[1];
                bool LocatedOK = false;
                if (NewDatatable.Columns.Contains(AvKeyField))
                {
                    // The key is upper-cased and trimmed; key cost_code with value " p100" on
                    // table cost gives "cost.cost_code = [P100]".
                    ArrayLocateSearchArguments[0] = AvTableName + "." + AvKeyField + " = [" + NewDatatable.Rows[i][AvKeyField].ToString().ToUpper().Trim() + "]";
                    LocatedOK = System.Convert.ToBoolean(oOBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oOBI, ArrayLocateSearchArguments));
                }
                if (!LocatedOK)
                {
                    if (!InvoegenNietBestaandeRecords) { continue; }
                    InvokeMethod(oOBI, "record_insert");
                    if (NewDatatable.Columns.Contains(AvKeyField))
                    {
                        set_field(oOBI, AvKeyField, NewDatatable.Rows[i][AvKeyField].ToString().ToUpper().Trim(), AV);
                    }
                }
                for (int j = 0; j < NewDatatable.Columns.Count; j++)
                {
                    string sFieldName = NewDatatable.Columns[j].ColumnName;
                    // The key column is skipped for found records, comparing names
                    // case-insensitively. For new records it is sent again in this loop, so the
                    // raw cell value follows the upper-cased key set above.
                    if ((sFieldName.ToUpper() == AvKeyField.ToUpper() && LocatedOK))
                    {
                        continue;
                    }
                    string sDataType = NewDatatable.Rows[i][sFieldName].GetType().ToString();
                    // Same value rules as the contact import: empty strings and DBNull are
                    // skipped, a dash clears the field, and every other value is sent as it is.
                    if (sDataType == "System.String")
                    {
                        if (NewDatatable.Rows[i][sFieldName].ToString() != "")
                        {
                            if (NewDatatable.Rows[i][sFieldName].ToString() == "-")
                            {
                                set_field(oOBI, sFieldName, "", AV);
                            }
                            else
                            {
                                set_field(oOBI, sFieldName, NewDatatable.Rows[i][sFieldName], AV);
                            }
                        }

                    }
                    else if (sDataType != "System.DBNull")
                    {
                        set_field(oOBI, sFieldName, NewDatatable.Rows[i][sFieldName], AV);
                    }
                }
                if (!InvokeMethod(oOBI, "table_update"))
                {
                    if (Meldingen)
                    {
                        string pkey = "";
                        if (NewDatatable.Columns.Contains(AvKeyField))
                        {
                            pkey = NewDatatable.Rows[i][AvKeyField].ToString().Trim();
                        }
                        // The note names the table and the trimmed key, followed by the server's
                        // last message. AVMsg_Last is not inside a try here, so an exception from
                        // it ends the method.
                        string Melding = AvTableName + " " + pkey + " toevoegen/bijwerken niet gelukt \r\n" + AVMsg_Last();
                        DataRow dr = AVMeldingen.NewRow();
                        try
                        {
                            dr["Opmerking"] = Melding;
                            AVMeldingen.Rows.Add(dr);
                        }
                        catch { }
                    }
                    InvokeMethod(oOBI, "cancel_update");
                    try
                    {
                        NewDatatable.Rows[i]["InAV"] = false;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        NewDatatable.Rows[i]["InAV"] = true;
                    }
                    catch
                    {
                    }
                }
            }
            // Shows the collected notes in a modal preview, or nothing if no note was added.
            AfdrukkenAVMeldingen();
            return NewDatatable;
        }
        public bool AvAddLedger(object AV, Object Admin, string acct_nr, string acct_name, bool cost_mand,
            bool vat_mand, bool stat_selling, int norm_stat, bool rec_blk, bool acct_proj)
        {
            return true;
        }
        public bool AVDebiteurEmailAdres(Object Admin, string SUB_NR, int Email_Type, string EmailAdres)
        {
            object OBI = AvBusObject(Admin, "EML");
            return true;
        }
        /// <summary>
        /// Sets the electronic invoicing and reminder flags, the mail address and the attachment
        /// flag of debtor SUB_NR on AR1. EL_RE is written only when mod_re is licensed and EL_SI
        /// only when mod_si2 is; both checks use Program.AV. Returns false only when the debtor is
        /// not found. A failed commit is cancelled and the method still returns true.
        /// </summary>
        public bool AVDebiteurElectronischFactureren(Object Admin, string SUB_NR, Boolean ElectronischFactureren, Boolean ElectronischAanmanen, string EmailBus,
            Boolean BijlageBijvoegen = true)
        {
            object[] ArrayLocateSearchArguments = new Object[1];
            Boolean Factureren2 = AvBevatModule(Program.AV, "mod_si2");
            Boolean ModAanmanen = AvBevatModule(Program.AV, "mod_re");
            object OLINK = AvBusObject(Admin, "AR1");
            ArrayLocateSearchArguments[0] = "SUB_NR = [" + SUB_NR + "]";
            if (!System.Convert.ToBoolean(OLINK.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OLINK, ArrayLocateSearchArguments)))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Debiteur " + SUB_NR + " niet gevonden");
                return false;
            }
            if (ModAanmanen) { set_field(OLINK, "EL_RE", ElectronischAanmanen, Program.AV); }
            if (Factureren2) { set_field(OLINK, "EL_SI", ElectronischFactureren, Program.AV); }
            set_field(OLINK, "MAIL_BUS", EmailBus, Program.AV);
            set_field(OLINK, "INV_ANNEX", BijlageBijvoegen, Program.AV);
            if (!InvokeMethod(OLINK, "table_update"))
            {
                InvokeMethod(OLINK, "cancel_update");
            }              
            return true;
        }
        /// <summary>
        /// Projecten worden afgesloten die aan filter voldoen (zie functie kopieerProjects()
        /// </summary>
        /// <param name="oApp"></param>
        /// <param name="AV"></param>
        /// <param name="Admin"></param>
        /// <param name="NewStatus"></param>
        /// <param name="FilterExpressie"></param>
        /// <returns></returns>
        public bool AVProjectsAfgesloten(Object oApp, Object AV, Object Admin, int NewStatus, string FilterExpressie)
        {
            // AvKopieerProjects7 returns null when act_pj is missing or PJ1 cannot be used, and
            // the Rows access below then throws; Admin and AV must be live objects with that
            // module. The regular expression is not anchored: "24" matches P240 and X24, while
            // "^24" matches only codes starting with 24. An empty FilterExpressie selects every
            // project.
            DataTable dtPRNEW = AvKopieerProjects7(Admin, AV);
            Object oCC7 = AvBusObject(Admin, "PJ1");
            Object[] ArrayLocateSearchArguments = new Object[1];
            Regex rx = new Regex(FilterExpressie);
            for (int i = 0; i < dtPRNEW.Rows.Count; i++)
            {
                string ProjCode = dtPRNEW.Rows[i]["Proj_Code"].ToString();
                if (FilterExpressie == "" || rx.IsMatch(ProjCode))
                {
                    // Each matching project is located again on PJ1 so its status can be written.
                    // A project not found there is reported and skipped.
                    ArrayLocateSearchArguments[0] = "Projects.Proj_code = [" + dtPRNEW.Rows[i]["Proj_Code"]?.ToString() + "]";
                    if (!System.Convert.ToBoolean(oCC7.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oCC7, ArrayLocateSearchArguments)))
                    {
                        ZendatixUtil.ZendatixMessageBoxNew.Show("Project niet gevonden");
                        continue;
                    }
                    // Pro_stat is set to NewStatus. A refused commit is cancelled without a
                    // message and the loop continues; the method returns true whenever nothing
                    // throws.
                    set_field(oCC7, "Pro_stat", NewStatus, AV);
                    if (!InvokeMethod(oCC7, "table_update"))
                    {
                        InvokeMethod(oCC7, "cancel_update");
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Stores a project. Below major version 8 it uses CC1 and only updates a cost record found
        /// by Cost_code: no record is inserted, and a failed search only shows a message. From
        /// version 8 it uses PJ1 and inserts the project when locate fails. BeginDatum is not
        /// written.
        /// </summary>
        public bool AvAddProject(Object oApp,Object AV, Object Admin, string Proj_Code, string Proj_Desc, 
            int Pro_stat, int pct_fin, DateTime BeginDatum, DateTime EindDatum, int BB_Type, string Emp_Nr, string Sub_Nr, int Bud_Cost, int Bud_Proc)
        {
            Object oCC7;
            if (Convert.ToInt32(AVVersieNummer().Substring(0, 2)) < 8)
            {
                oCC7 = AvBusObject(Admin, "CC1");
                object[] ArrayLocateSearchArguments = new Object[1];
                ArrayLocateSearchArguments[0] = "Cost.Cost_code = [" + Proj_Code + "]";
                if (!System.Convert.ToBoolean(oCC7.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oCC7, ArrayLocateSearchArguments)))
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Project niet gevonden");
                }
                set_field(oCC7, "Cost_Desc", Proj_Desc,AV);
                set_field(oCC7, "Pro_stat", Pro_stat,AV);
                set_field(oCC7, "pct_fin", pct_fin,AV);
                set_field(oCC7, "bb_type", BB_Type,AV);
                set_field(oCC7, "bud_cost", Bud_Cost,AV);
                set_field(oCC7, "bud_proc", Bud_Proc,AV);
                set_field(oCC7, "emp_nr", Emp_Nr,AV);
                set_field(oCC7, "sub_nr", Sub_Nr,AV);
                // EindDatum equal to the sentinel value built here is taken as no end date and is
                // not written; any other value is written as given.
                if (EindDatum != new DateTime(1900, 1, 1))
                {
                    set_field(oCC7, "end_date", EindDatum,AV);
                }
            }
            else
            {
                oCC7 = AvBusObject(Admin, "PJ1");
                object[] ArrayLocateSearchArguments = new Object[1];
                ArrayLocateSearchArguments[0] = "Projects.Proj_code = [" + Proj_Code + "]";
                if (!System.Convert.ToBoolean(oCC7.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oCC7, ArrayLocateSearchArguments)))
                {
                    InvokeMethod(oCC7, "record_insert");
                    set_field(oCC7, "Proj_Code", Proj_Code,AV);
                }
                set_field(oCC7, "Proj_Desc", Proj_Desc, AV);
                set_field(oCC7, "Pro_stat", Pro_stat, AV);
                set_field(oCC7, "pct_fin", pct_fin, AV);
                set_field(oCC7, "bb_type", BB_Type, AV);
                set_field(oCC7, "bud_cost", Bud_Cost, AV);
                set_field(oCC7, "bud_proc", Bud_Proc, AV);
                set_field(oCC7, "emp_nr", Emp_Nr, AV);
                set_field(oCC7, "sub_nr", Sub_Nr, AV);
                if (EindDatum != new DateTime(1900, 1, 1))
                {
                    set_field(oCC7, "end_date", EindDatum, AV);
                }
            }
            // A failed commit is cancelled, the server message is shown (guarded against a failing
            // lookup), and false is returned.
            if (!InvokeMethod(oCC7, "table_update"))
            {
                InvokeMethod(oCC7, "cancel_update");
                try
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Project:  " + Proj_Code + " geeft in AV de volgende melding:\r\n" + AVMsg_Last());
                }
                catch { }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds one VAT code through AvAddTableData on VA1 in insert mode with error boxes on, and
        /// returns the single row's InAV flag. Codes longer than two characters are refused before
        /// any server call.
        /// </summary>
        public bool AvAddBTWCode(Object AV, Object Admin, string VAT_CODE, string VAT_NAME, string VAT_ACCT, int VAT_TYPE, int CALC_TYPE, string FRM_CODE)
        {
            DataTable dtCodes = new DataTable();
            dtCodes.Columns.Add("VAT_CODE", typeof(string));
            dtCodes.Columns.Add("VAT_NAME", typeof(string));
            dtCodes.Columns.Add("VAT_ACCT", typeof(string));
            dtCodes.Columns.Add("CALC_TYPE", typeof(int));
            dtCodes.Columns.Add("VAT_TYPE", typeof(int));
            dtCodes.Columns.Add("FRM_CODE", typeof(string));
            dtCodes.Columns.Add("InAV", typeof(Boolean));
            if (VAT_CODE.Length > 2)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De BTW code mag maximaal 2 tekens lang zijn, om te voorkomen dat onbedoeld een bestaande btw-code wordt overschreven is de procedure afgebroken");
                return false;
            }
            DataRow dr = dtCodes.NewRow();
            dr["VAT_CODE"] = VAT_CODE;
            dr["VAT_NAME"] = VAT_NAME;
            dr["VAT_ACCT"] = VAT_ACCT;
            dr["CALC_TYPE"] = CALC_TYPE;
            dr["VAT_TYPE"] = VAT_TYPE;
            dr["FRM_CODE"] = FRM_CODE;
            dr["InAV"] = false;
            dtCodes.Rows.Add(dr);
            // AvAddTableData sets InAV to true or false after the commit. The row starts as false,
            // so an early return after a failed insert also reports false.
            return (System.Convert.ToBoolean(AvAddTableData(dtCodes, AV, Admin, "VA1").Rows[0]["InAV"]));
        }
        /// <summary>
        /// Adds one ledger account through AvAddTableData on GL1 with error boxes off, and returns
        /// the row's InAV flag. Account numbers longer than ten characters are refused.
        /// </summary>
        public bool AvAddGrootboekrekening(Object AV, Object Admin, string acct_nr, string acct_name, int acct_type,
            int acct_link, int norm_stat, Boolean stat_selling)
        {
            DataTable dtGrootboek = new DataTable();
            dtGrootboek.Columns.Add("acct_nr", typeof(string));
            dtGrootboek.Columns.Add("acct_name", typeof(string));
            dtGrootboek.Columns.Add("acct_type", typeof(int));
            dtGrootboek.Columns.Add("acct_link", typeof(int));
            dtGrootboek.Columns.Add("norm_stat", typeof(int));
            dtGrootboek.Columns.Add("stat_selling", typeof(Boolean));
            dtGrootboek.Columns.Add("InAV", typeof(Boolean));
            if (acct_nr.Length > 10)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Het rekeningnummer mag maximaal 10 tekens lang zijn, procedure afgebroken");
                return false;
            }
            DataRow dr = dtGrootboek.NewRow();
            dr["acct_nr"] = acct_nr;
            dr["acct_name"] = acct_name;
            dr["acct_type"] = acct_type;
            dr["acct_link"] = acct_link;
            dr["norm_stat"] = norm_stat;
            dr["stat_selling"] = stat_selling;
            dr["InAV"] = false;
            dtGrootboek.Rows.Add(dr);
            return (System.Convert.ToBoolean(AvAddTableData(dtGrootboek, AV, Admin, "GL1",false).Rows[0]["InAV"]));
        }
        /// <summary>
        /// Shorthand that shows server errors in message boxes.
        /// </summary>
        public DataTable AvAddTableData(DataTable NweData, Object AV, Object Admin, string AVBusinessObject)
        {
            return AvAddTableData(NweData, AV, Admin, AVBusinessObject, true);
        }
        /// <summary>
        /// Voegt table data in AccountView toe.
        /// Hierbij worden de veldnamen in de tabel 1 op 1 vertaald naar de veldnamen in de Business Object 
        /// van AccountView. Als bijvoorbeeld de tabel naar een leverancier in AccountView moet worden toegevoegd
        /// is de AVBusinessObject 'APV' en naam van de kolommen voor rm_nr, name en address1 is dan:
        /// sub_nr, name en address1
        /// </summary>
        public DataTable AvAddTableData(DataTable NweData, Object AV, Object Admin, string AVBusinessObject, Boolean ToonFoutmeldingen)
        {
            // Forwards with an empty locate string, so every row is inserted as a new record.
            return AvAddTableData(NweData, AV, Admin, AVBusinessObject, ToonFoutmeldingen,"");
        }
        /// <summary>
        /// Writes each row of NweData to the business object as a new or a located record.
        /// LocateString picks the mode: empty means always insert; "tabel" (any case) takes a
        /// complete locate expression from each row's LocateString column; any other value is a
        /// column name searched as "NAME = [VALUE]". A found record is not changed: its existing
        /// non-empty values go into AVMelding and only the commit runs. The optional columns InAV,
        /// AVToegevoegd and AVMelding report each row's outcome. Returns the same table, or null
        /// when the object cannot be created.
        /// </summary>
        public DataTable AvAddTableData(DataTable NweData, Object AV, Object Admin, string AVBusinessObject, Boolean ToonFoutmeldingen, string LocateString)
        {
            Object oOBI;
            Object[] oArgsOpenBusObj = new Object[1];
            oArgsOpenBusObj[0] = AVBusinessObject;
            try
            {
                oOBI = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgsOpenBusObj);
            }
            catch
            {
                DebugMessages.Add("Business object " + AVBusinessObject + " niet kunnen openen");
                return null;
            }
            // Declared outside the loop. In insert mode it stays false for every row; in the
            // locate modes it is set for each row before it is used.
            bool Gevonden = false;
            for (int i = 0; i < NweData.Rows.Count; i++)
            {
                if (LocateString == "")
                {
                    try
                    {
                        // An exception from record_insert ends the method. Rows already processed
                        // keep their flags and later rows are left untouched.
                        InvokeMethod(oOBI, "record_insert");
                    }
                    catch
                    {
                        DebugMessages.Add("Locate opdracht business object " + AVBusinessObject + " niet gelukt, zit " + AVBusinessObject + " in de licentie? ");
                        DebugMessages.Add("Laatste melding AccountView:" + AVMsg_Last());
                        return NweData;
                    }
                }
                else
                {
                    Object[] ArrayLocateSearchArguments = new Object[1];
                    // LocateSearch kan een naam van een kolom zijn, als tabel in NweData Rows wordt geplaatst: - 
                    if (LocateString.ToLower() == "tabel")
                    {
                        // In table mode the whole expression comes from the row, upper-cased and
                        // trimmed, so a cell "acct_nr = [1000]" is sent as "ACCT_NR = [1000]".
                        ArrayLocateSearchArguments[0] = NweData.Rows[i]["LocateString"].ToString().ToUpper().Trim();
                    }
                    else
                    {
                        // Otherwise LocateString is both the field name and the column that holds
                        // the value, so column acct_nr with value " 1000" gives "acct_nr =
                        // [1000]".
                        ArrayLocateSearchArguments[0] = LocateString + " = [" + NweData.Rows[i][LocateString].ToString().ToUpper().Trim() + "]";
                    }
                    try
                    {
                        Gevonden = (bool)oOBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oOBI, ArrayLocateSearchArguments);
                    }
                    catch
                    {
                        DebugMessages.Add("Locate opdracht business object " + AVBusinessObject + " niet gelukt, zit " + AVBusinessObject + " in de licentie? ");
                        DebugMessages.Add("Laatste melding AccountView:" + AVMsg_Last());
                        return NweData;
                    }
                    if (Gevonden)
                    {
                        // For a found record, every column name is read back from the server.
                        // Non-empty values are joined as "field, value | " into AVMelding, so the
                        // caller can compare them with the new data.
                        string BestaandeGegevens = "Bestaande gegevens in AccountView: ";
                        for (int j = 0; j < NweData.Columns.Count; j++)
                        {
                            string sFieldName = NweData.Columns[j].ColumnName;
                            string sExistingValue = AvGetField(oOBI, sFieldName).ToString();
                            string sCombinedExistingValue = "";
                            if (sExistingValue != "")
                            {
                                sCombinedExistingValue = sFieldName + ", " + sExistingValue + " | ";
                            }
                            BestaandeGegevens = BestaandeGegevens + sCombinedExistingValue;
                        }
                        try
                        {
                            NweData.Rows[i]["AVMelding"] = BestaandeGegevens;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        InvokeMethod(oOBI, "record_insert");
                    }
                }
                // Field values are sent only for new records, and the LocateString column is never
                // sent. Empty strings, Guid values and DBNull are skipped; every other value goes
                // to set_field, which logs or swallows any refusal.
                for (int j = 0; j < NweData.Columns.Count; j++)
                {
                    string sFieldName = NweData.Columns[j].ColumnName;
                                  
                    if (!Gevonden && sFieldName.ToUpper().Trim() != "LOCATESTRING")
                    {
                        string sDataType = NweData.Rows[i][sFieldName].GetType().ToString();
                        if (sDataType == "System.String")
                        {
                            if ((string)NweData.Rows[i][sFieldName] != "")
                            {
                                set_field(oOBI, sFieldName, NweData.Rows[i][sFieldName], AV);
                            }
                        }
                        else if (sDataType != "System.Guid" && sDataType != "System.DBNull")
                        {
                            set_field(oOBI, sFieldName, NweData.Rows[i][sFieldName], AV);
                        }
                    }
                }

                // For a found record this commit carries no new field values, and the row is still
                // marked InAV true when it succeeds.
                if (!InvokeMethod(oOBI, "table_update"))
                {
                    InvokeMethod(oOBI, "cancel_update");
                    // Each optional column write has its own try, so a table with only some of
                    // InAV, AVToegevoegd and AVMelding still gets the ones it has.
                    try
                    {
                        string foutmelding = AVMsg_Last();
                        if (ToonFoutmeldingen)
                        {
                            ZendatixUtil.ZendatixMessageBoxNew.Show(foutmelding);
                        }
                        try
                        {
                            NweData.Rows[i]["InAV"] = false;
                        }
                        catch { }
                        try
                        {
                            NweData.Rows[i]["AVToegevoegd"] = false;
                        }
                        catch { }
                        try
                        {
                            NweData.Rows[i]["AVMelding"] = foutmelding;
                        }
                        catch { }                    
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        try
                        {
                            NweData.Rows[i]["InAV"] = true;
                        }
                        catch { }
                        try
                        {
                            NweData.Rows[i]["AVToegevoegd"] = true;
                        }
                        catch { }
                    }
                    catch { }
                }
            }
            return NweData;
        }
        /// <summary>
        /// Inserts header records with their detail lines. For each NweData row, a record is
        /// inserted and its non-empty columns are set. Then every NweDataDetail row whose
        /// KoppelVeld equals the header's value becomes a detail line, with field names written as
        /// DetailNaam.column. Both tables must have a KoppelVeld column, and the detail's link
        /// column is itself sent as a detail field. Returns the same header table, or null when
        /// record_insert throws.
        /// </summary>
        public DataTable AvAddTableDataDetail(ref DataTable NweData, ref DataTable NweDataDetail, Object oAV
            , Object AV, Object Admin, string AVBusinessObject, string DetailNaam, Boolean ToonFoutmeldingen, string KoppelVeld)
        {
            Object oOBI;
            Object[] oArgsOpenBusObj = new Object[1];
            oArgsOpenBusObj[0] = AVBusinessObject;
            // Not guarded: an exception from create_object is passed on to the caller.
            oOBI = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin, oArgsOpenBusObj);
            for (int i = 0; i < NweData.Rows.Count; i++)
            {
                DataRow[] dr;
                try
                {
                    if (!InvokeMethod(oOBI, "record_insert"))
                    {
                        DebugMessages.Add("Record insert niet gelukt");
                    }
                    
                }
                catch(Exception ex)
                {
                    DebugMessages.Add("Record insert geeft foutmelding: " + ex.Message);
                    return null;
                }
                for (int j = 0; j < NweData.Columns.Count; j++)
                {
                    string sFieldName = NweData.Columns[j].ColumnName;
                    string sDataType = NweData.Rows[i][sFieldName].GetType().ToString();
                    if (sDataType == "System.String")
                    {
                        if ((string)NweData.Rows[i][sFieldName] != "")
                        {
                            set_field(oOBI, sFieldName, NweData.Rows[i][sFieldName], oAV);
                        }
                    }
                    else if (sDataType != "System.DBNull")
                    {
                        set_field(oOBI, sFieldName, NweData.Rows[i][sFieldName], oAV);
                    }
                }
                // The link value is quoted with single quotes doubled for the Select filter, so
                // O'Hara becomes 'O''Hara'.
                dr = NweDataDetail.Select(KoppelVeld + " = '" + NweData.Rows[i][KoppelVeld].ToString().Replace("'", "''") + "'");
                for (int k = 0; k <= dr.GetUpperBound(0); k++)
                {
                    try
                    {
                        // AVToegevoegd is reset before each detail line and set again from the
                        // commit result below.
                        NweData.Rows[i]["AVToegevoegd"] = false;
                    }
                    catch { }
                    // A refused detail_insert is only logged; the field writes that follow still
                    // run.
                    if (!InvokeMethod(oOBI, "detail_insert"))
                    {
                        DebugMessages.Add("Detail insert is niet gelukt");
                    }
                    for (int j = 0; j < NweDataDetail.Columns.Count; j++)
                    {
                        string sFieldName = NweDataDetail.Columns[j].ColumnName;
                        // The runtime type of each detail cell decides: non-empty strings and any
                        // non-DBNull value are sent, while empty strings and DBNull are skipped.
                        string sDataType = dr[k][sFieldName].GetType().ToString();
                        string CombineFields = DetailNaam + "." + sFieldName;
                        if (sDataType == "System.String")
                        {
                            if ((string)dr[k][sFieldName] != "")
                            {
                                set_field(oOBI, CombineFields, dr[k][sFieldName], oAV);
                            }
                        }
                        else if (sDataType != "System.DBNull")
                        {
                            set_field(oOBI, CombineFields, dr[k][sFieldName], oAV);
                        }
                    }
                }
               
                // One commit per header, covering all of its lines.
                if (!InvokeMethod(oOBI, "table_update"))
                {
                    InvokeMethod(oOBI, "cancel_update");
                    string foutmelding;
                    try
                    {
                        AV.ToString();
                        foutmelding = AVMsg_Last();
                        // The message is the server text followed by the link column and its
                        // value, so the failed header can be identified.
                        foutmelding = foutmelding + KoppelVeld + " = '" + NweData.Rows[i][KoppelVeld].ToString() ;
                        DebugMessages.Add(foutmelding);
                        if (ToonFoutmeldingen)
                        {
                            ZendatixUtil.ZendatixMessageBoxNew.Show(foutmelding);
                        }
                        try
                        {
                            NweData.Rows[i]["InAV"] = false;
                        }
                        catch { }
                        try
                        {
                            NweData.Rows[i]["AVToegevoegd"] = false;
                        }
                        catch { }
                        try
                        {
                            NweData.Rows[i]["AVMelding"] = foutmelding;
                        }
                        catch { }
                    }
                    catch (Exception ex)
                    {
                        DebugMessages.Add("catch event in lobus.table_update = false");
                        DebugMessages.Add("Exception: " + ex.Message);
                    }
                }
                else
                {
                    string AvMelding = AVMsg_Last();
                    // The logged count is the size of the whole detail table, not the number of
                    // lines added for this header.
                    DebugMessages.Add("Insert gelukt, " + NweDataDetail.Rows.Count.ToString()
                        + " detailregels");
                    DebugMessages.Add("Laatste foutmelding AV: " + AvMelding);
                    try
                    {
                        try
                        {
                            NweData.Rows[i]["InAV"] = true;
                        }
                        catch { }
                        try
                        {
                            NweData.Rows[i]["AVToegevoegd"] = true;
                        }
                        catch { }
                    }
                    catch { }
                }
            }
            return NweData;
        }
        /// <summary>
        /// Returns an empty table laid out as a journal page header, for callers to fill.
        /// </summary>
        public static DataTable DefinieerDataTableDagBoekPagina(string SoortDagboek)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Sub_Nr", typeof(string));
            dt.Columns.Add("Period", typeof(int));
            dt.Columns.Add("Trn_date", typeof(DateTime));
            dt.Columns.Add("Proj_Code", typeof(string));
            dt.Columns.Add("Cost_Code", typeof(string));
            dt.Columns.Add("Inv_Nr", typeof(string));
            dt.Columns.Add("Ext_Desc", typeof(string));
            dt.Columns.Add("DJ_Code", typeof(string));
            dt.Columns.Add("Pagina", typeof(int));
            dt.Columns.Add("Page_nrv", typeof(Int64));
            return dt;
        }
        /// <summary>
        /// Definieert de datatable zodat deze overeenkomt met de namen in het DJ_Line business object
        /// </summary>
        public static DataTable DefinieerDataTableDagBoekRegel(string SoortDagboek)
        {
            // Returns an empty journal line table. When the first three letters of SoortDagboek
            // are "ink" in any case, as in "Inkoop", a Sub_Nr column is added; "Verkoop" gets
            // none. A SoortDagboek shorter than three characters makes Substring throw.
            DataTable dt = new DataTable();
            dt.Columns.Add("Pagina", typeof(int));
            dt.Columns.Add("Trn_date", typeof(DateTime));
            dt.Columns.Add("Proj_Code", typeof(string));
            dt.Columns.Add("Cost_Code", typeof(string));
            dt.Columns.Add("Inv_Nr", typeof(string));
            dt.Columns.Add("Acct_Nr", typeof(string));
            dt.Columns.Add("Trn_Desc", typeof(string));
            dt.Columns.Add("DJ_Code", typeof(string));
            dt.Columns.Add("Vat_Code", typeof(string));
            dt.Columns.Add("Amount", typeof(double));
            dt.Columns.Add("Page_nrv", typeof(Int64));
            if (SoortDagboek.Substring(0, 3).ToLower() == "ink")
            {
                dt.Columns.Add("Sub_Nr", typeof(string));
            }
            return dt;
        }
        /// <summary>
        /// Clears reminder information on every OI1 item: comment1 becomes null, rem_cnt 0 and
        /// rem_date a fixed date, and each record is committed on its own. Commit results are
        /// ignored. Returns false only when move_first throws, otherwise true. Because set_field's
        /// summary cannot format a null value, a refused comment1 write produces no message.
        /// </summary>
        public bool AvRemoveAanmaanInfo(Object Admin, Object AV)
        {
            Object Oi = AvBusObject(Admin, "OI1");
            Boolean Located = false;
            try
            {
                Located = (bool)Oi.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, Oi, null);
            }
            catch
            {
                return false;
            }
            // do/while: the first record is processed before the move_first result is checked.
            do
            {
                set_field(Oi, "comment1", null, AV);
                set_field(Oi, "rem_cnt", 0, AV);
                set_field(Oi, "rem_date", new DateTime(2010, 1, 1), AV);
                InvokeMethod(Oi, "table_update");
                Located = (bool)Oi.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, Oi, null);
            }
            while (Located);
            return true;
        }
        /// <summary>
        /// Copies PC1 cost types and requires acct_pc. ADM_CODE is in the list, so the copier fills
        /// it from Adm_Code instead of reading it. SUB_TYPE is declared as Int16, and a value that
        /// cannot be stored there is skipped by the copier's per-field try.
        /// </summary>
        public DataTable AvKopieerPC_Type(Object Admin, string Adm_Code, Object AV)
        {
            string[,] FieldNames ={
                {"ADM_CODE","System.String"},
                {"PC_CODE","System.String"},
                {"SUB_TYPE","System.Int16"},
                {"PC_DESC","System.String"},
                {"EXT_DESC","System.String"}
            };
            string[] module = { "acct_pc" };
            return AvKopieerAlgemeen(Admin, Adm_Code, AV, "PC1", FieldNames, module);
        }
        /// <summary>
        /// Copies the four TLT fields; requires act_cm.
        /// </summary>
        public DataTable AvKopieerTBL_LTYP(Object Admin, string Adm_Code, Object AV)
        {
            string[,] FieldNames ={
                {"ADM_CODE","System.String"},
                {"LINK_TABLE","System.String"},
                {"LINK_TYPE","System.String"},
                {"LINK_DESC","System.String"}
            };
            string[] module = { "act_cm" };
            return AvKopieerAlgemeen(Admin, Adm_Code, AV, "TLT", FieldNames, module);
        }
        /// <summary>
        /// Copies CC1 cost codes and descriptions; requires act_cc.
        /// </summary>
        public DataTable AvKopieerKostenplaatsen(Object Admin, string Adm_Code, Object AV)
        {
            string[,] FieldNames ={
                {"ADM_CODE","System.String"},
                {"COST_CODE","System.String"},
                {"COST_DESC","System.String"}
            };
            string[] module = { "act_cc" };
            return AvKopieerAlgemeen(Admin, Adm_Code, AV, "CC1", FieldNames, module);
        }
        /// <summary>
        /// Copies every DJ2 page through AvKopieerAlgemeen, then keeps only the pages of journal
        /// DagboekCode, comparing trimmed codes. dt.Select() returns an array snapshot, so removing
        /// rows inside the foreach does not disturb the loop.
        /// </summary>
        public DataTable AvKopieerDagboekBladzijden(Object Admin, string Adm_Code, Object AV, string DagboekCode)
        {
            string[,] FieldNames ={
                {"dj_code","System.String"},
                {"page_nrv","System.String"},
                {"sub_nr","System.String"},
                {"hdr_desc","System.String"}
            };
            DataTable dt = AvKopieerAlgemeen(Admin, Adm_Code, AV, "DJ2", FieldNames, null);
            foreach (DataRow dr in dt.Select())
            {
                if (dr["dj_code"].ToString().Trim() != DagboekCode.Trim()) { dt.Rows.Remove(dr); }
            }
            return dt;
        }
        /// <summary>
        /// Copies six WP2 fields, all as strings, with no module check.
        /// </summary>
        public DataTable AvKopieerCRS_TRLB(Object Admin, string Adm_Code, Object AV)
        {
            string[,] FieldNames ={
                {"ACCT_NR","System.String"},
                {"LINE_DESC","System.String"},
                {"LINE_TYPE","System.String"},
                {"MND_PER","System.String"},
                {"PER_AAN_CY","System.String"},
                {"TRN_PER","System.String"}
            };
            return AvKopieerAlgemeen(Admin, Adm_Code, AV, "WP2", FieldNames, null);
        }
        public DataTable AvKopieerLeadGL(Object Admin, string Adm_Code, Object AV)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ACCT_NR", typeof(string));
            dt.Columns.Add("LEAD_CODE", typeof(string));
            Object OBI = AvBusObject(Admin, "LE1");

            Object[] ArrayLocateSearchArguments = new Object[2];
            ArrayLocateSearchArguments[1] = "GL_LEAD";

            Object[] ArrayLocateSearchArguments1 = new Object[1];
            ArrayLocateSearchArguments1[0] = "LEAD_CODE = [" + "VW10" + "]";
            bool Located = (bool)OBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OBI, ArrayLocateSearchArguments1);

            ArrayLocateSearchArguments[0] = "Lead_Code = ['" + AvGetField(OBI, "Lead_Code").ToString().Trim() + "']";
            Located = (bool)OBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OBI, ArrayLocateSearchArguments);
            while (Located)
            {
                Located = (bool)OBI.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, OBI, ArrayLocateSearchArguments);
            }
            return dt;
        }
        /// <summary>
        /// Copies LE1 lead codes with twelve period amounts. The copier converts System.Double
        /// entries explicitly, so an empty or non-numeric value leaves that cell DBNull.
        /// </summary>
        public DataTable AvKopieerLead(Object Admin, string Adm_Code, Object AV)
        {
            string[,] FieldNames ={
                {"LEAD_CODE","System.String"},
                {"LEAD_DESC","System.String"},
                {"PER_CY_1","System.Double"},
                {"PER_CY_2","System.Double"},
                {"PER_CY_3","System.Double"},
                {"PER_CY_4","System.Double"},
                {"PER_CY_5","System.Double"},
                {"PER_CY_6","System.Double"},
                {"PER_CY_7","System.Double"},
                {"PER_CY_8","System.Double"},
                {"PER_CY_9","System.Double"},
                {"PER_CY_10","System.Double"},
                {"PER_CY_11","System.Double"},
                {"PER_CY_12","System.Double"}
            };
            return AvKopieerAlgemeen(Admin, Adm_Code, AV, "LE1", FieldNames, null);
        }
        /// <summary>
        /// Copies EML mail addresses with relation number and mail type.
        /// </summary>
        public DataTable avKopieerEmail(Object Admin, string Adm_Code, Object AV)
        {
            string[,] FieldNames ={
                {"TO_EMAIL","System.String"},
                {"SUB_NR","System.String"},
                {"MAIL_TYPE","System.Int32"}
            };
            return AvKopieerAlgemeen(Admin, Adm_Code, AV, "EML", FieldNames, null);
        }
        /// <summary>
        /// Copies a few EH1T fields (employee, input and hour dates, quantity, project); requires
        /// act_pj.
        /// </summary>
        public DataTable AvKopieerUrenHistorie(Object Admin, string Adm_Code, Object AV)
        {
            string[,] FieldNames ={
                {"EMP_NR","System.String"},
                {"INP_DATE","System.DateTime"},
                {"ITEM_QTY","System.Double"},
                {"TIM_DATE","System.DateTime"},
                {"PROJ_CODE","System.String"}
            };
            string[] module = { "act_pj" };
            return AvKopieerAlgemeen(Admin, Adm_Code, AV, "EH1T", FieldNames, module);
        }
        /// <summary>
        /// Shared copier: builds a typed table from the name/type pairs, reads every record of the
        /// named business object and fills each column by field name. Module lists alternatives,
        /// and one licensed module is enough. An adm_code column is always present and filled from
        /// Adm_Code. Returns an empty table when no module is licensed, when move_first throws, or
        /// when it reports no first record.
        /// </summary>
        private DataTable AvKopieerAlgemeen(Object Admin, string Adm_Code, Object AV, string NaamBusinessObject, string[,] Veldnamen, string[] Module)
        {
            if (Module != null)
            {
                Boolean BevatModule = false;
                for (int i = 0; i <= Module.GetUpperBound(0); i++)
                {
                    // Every listed module is queried, even after a match; the message names only
                    // the first entry.
                    if (AvBevatModule(AV, Module[i])) { BevatModule = true; }
                }
                if (!BevatModule)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("AccountView module " + Module[0] + " (of een alternatief) is noodzakelijk voor deze functie, bewerking afgebroken");
                    return new DataTable();
                }
            }
            Object oObj = AvBusObject(Admin, NaamBusinessObject);
            DataTable dt = new DataTable();
            Boolean AdmCodeAanwezig = false;
            for (int i = 0; i <= Veldnamen.GetUpperBound(0); i++)
            {
                string sDatatype = Veldnamen[i, 1];
                DataColumn Kolom = new DataColumn(Veldnamen[i, 0]);
                // Type.GetType resolves the full type name, so "System.Int32" becomes Int32.
                Kolom.DataType = System.Type.GetType(sDatatype);
                dt.Columns.Add(Kolom);
                if (Veldnamen[i, 0].ToLower() == "adm_code") { AdmCodeAanwezig = true; }
            }
            if (!AdmCodeAanwezig)
            {
                // Added when the list lacks it, so every result has an administration code column.
                dt.Columns.Add(new DataColumn("adm_code", typeof(string)));
                AdmCodeAanwezig = true;
            }
            Boolean EersteRowBeschikbaar = false;
            try
            {
                // When move_first throws, the exception and the server message are shown only with
                // the medewerker flag, and the typed but empty table is returned.
                EersteRowBeschikbaar = (bool)oObj.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oObj, null);
            }
            catch (Exception ex)
            {
                if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show(ex.Message);
                    ZendatixUtil.ZendatixMessageBoxNew.Show(AVMsg_Last());
                }
                return dt;
            }
            // A false first move returns the empty table, with a message only in debug or
            // medewerker mode.
            if (!EersteRowBeschikbaar)
            {
                if (ZendatixUtil.Program.ZendatixMedewerker || Program.ShowDebugMessages)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Move_First niet gelukt op object " + NaamBusinessObject + ", lege tabel wordt geretourneerd");
                }
                return dt;
            }
            do
            {
                DataRow dr = dt.NewRow();
                if (AdmCodeAanwezig)
                {
                    // DataTable column lookup ignores case when there is no exact match, so
                    // ADM_CODE finds the column whether it was declared ADM_CODE or adm_code.
                    dr["ADM_CODE"] = Adm_Code;
                }
                for (int i = 0; i <= Veldnamen.GetUpperBound(0); i++)
                {
                    try
                    {
                        // Fields named adm_code are not read from the server; the parameter value
                        // set above stays.
                        if (Veldnamen[i, 0].ToLower() != "adm_code")
                        {
                            if (Veldnamen[i, 1] == "System.Double")
                            {
                                // Double fields are converted explicitly. An empty string from
                                // AvGetField throws here, and the catch leaves the cell DBNull.
                                // Other types depend on the DataRow accepting the value.
                                dr[Veldnamen[i, 0]] = Convert.ToDouble(AvGetField(oObj, Veldnamen[i, 0]));
                            }
                            else
                            {
                                dr[Veldnamen[i, 0]] = AvGetField(oObj, Veldnamen[i, 0]);
                            }
                        }
                    }
                    catch { }
                }
                dt.Rows.Add(dr);
                // move_next is not inside a try, so an exception there ends the copy and is passed
                // on to the caller.
                EersteRowBeschikbaar = (bool)oObj.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oObj, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies reminder data of every OI1 item (invoice, relation, comment, count, date, block
        /// flag, credit days), filling adm_code from the parameter. An exception from move_first
        /// returns the empty table.
        /// </summary>
        public DataTable AvKopieerAanmaanInfo(Object Admin, string Adm_code, Object AV)
        {
            Object oOBI = AvBusObject(Admin, "OI1");
            DataTable dt = new DataTable();
            dt.Columns.Add("inv_nr", typeof(string));
            dt.Columns.Add("sub_nr", typeof(string));
            dt.Columns.Add("comment1", typeof(string));
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("rem_cnt", typeof(int));
            dt.Columns.Add("rem_date", typeof(DateTime));
            dt.Columns.Add("pg_blk", typeof(bool));
            dt.Columns.Add("cred_days", typeof(int));
            Boolean EersteRowBeschikbaar = false;
            try
            {
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oOBI, null);
            }
            catch
            {
                return dt;
            }
            ArrayList LijstVelden = new ArrayList(7);
            LijstVelden.Add("inv_nr");
            LijstVelden.Add("sub_nr");
            LijstVelden.Add("comment1");
            LijstVelden.Add("rem_cnt");
            LijstVelden.Add("rem_date");
            LijstVelden.Add("pg_blk");
            LijstVelden.Add("cred_days");
            do
            {
                DataRow dr = dt.NewRow();
                dr["adm_code"] = Adm_code;
                // Each assignment has its own try, so a value that cannot be stored leaves only
                // that one cell DBNull.
                for (int i = 0; i < LijstVelden.Capacity; i++)
                {
                    try
                    {
                        dr[LijstVelden[i].ToString()] = AvGetField(oOBI, LijstVelden[i].ToString());
                    }
                    catch { }
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oOBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies AK1 articles (code, group, description, VAT code). Requires act_ak and returns
        /// null without it. The object is created before the module check.
        /// </summary>
        public DataTable AvKopieerArtikelen(Object Admin, string Adm_code, Object AV)
        {
            Object oOBI = AvBusObject(Admin, "AK1");
            DataTable dt = new DataTable();
            if (!AvBevatModule(AV, "act_ak"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Module act_ak is noodzakelijk voor deze functie, bewerking afgebroken");
                return null;
            }
            dt.Columns.Add("art_code", typeof(string));
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("art_desc1", typeof(string));
            dt.Columns.Add("ag_code", typeof(string));
            dt.Columns.Add("vat_sell", typeof(string));
            Boolean EersteRowBeschikbaar = false;
            try
            {
                if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("AVKopieerArtikelen, move_first op object " + oOBI.ToString());
                }
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oOBI, null);
            }
            catch
            {
                return dt;
            }
            ArrayList LijstVelden = new ArrayList(11);
            LijstVelden.Add("art_code");
            LijstVelden.Add("ag_code");
            LijstVelden.Add("art_desc1");
            LijstVelden.Add("vat_sell");

            do
            {
                DataRow dr = dt.NewRow();
                dr["adm_code"] = Adm_code;
                for (int i = 0; i < LijstVelden.Capacity; i++)
                {
                    try
                    {
                        dr[LijstVelden[i].ToString()] = AvGetField(oOBI, LijstVelden[i].ToString());
                    }
                    catch { }
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oOBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies TT1 hour types. The tim_grp column and field are included only when mod_emc is
        /// licensed, which is checked twice on AV.
        /// </summary>
        public DataTable AvKopieerUursoorten(Object Admin, string Adm_code, Object AV)
        {
            Object OUrt = AvBusObject(Admin, "TT1");
            DataTable dt = new DataTable();
            if (AvBevatModule(AV, "mod_emc"))
            {
                dt.Columns.Add("tim_grp", typeof(string));
            }
            dt.Columns.Add("ag_code", typeof(string));
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("ext_desc", typeof(string));
            dt.Columns.Add("pc_code", typeof(string));
            dt.Columns.Add("rec_blk", typeof(bool));
            dt.Columns.Add("tg_code", typeof(string));
            dt.Columns.Add("tg_type", typeof(int));
            dt.Columns.Add("tim_code", typeof(string));
            dt.Columns.Add("tim_con", typeof(bool));
            dt.Columns.Add("tim_desc", typeof(string));
            dt.Columns.Add("tim_jour", typeof(bool));
            dt.Columns.Add("tim_prod", typeof(bool));
            Boolean EersteRowBeschikbaar = false;
            try
            {
                EersteRowBeschikbaar = (bool)OUrt.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OUrt, null);
            }
            catch
            {
                return dt;
            }
            ArrayList LijstVelden = new ArrayList(11);
            LijstVelden.Add("ext_desc");
            LijstVelden.Add("ag_code");
            LijstVelden.Add("pc_code");
            LijstVelden.Add("rec_blk");
            LijstVelden.Add("tg_code");
            LijstVelden.Add("tg_type");
            LijstVelden.Add("tim_code");
            LijstVelden.Add("tim_con");
            LijstVelden.Add("tim_desc");
            LijstVelden.Add("tim_jour");
            LijstVelden.Add("tim_prod");
            if (AvBevatModule(AV, "mod_emc"))
            {
                LijstVelden.Capacity += 1;
                LijstVelden.Add("tim_grp");
            }

            do
            {
                DataRow dr = dt.NewRow();
                dr["adm_code"] = Adm_code;
                for (int i = 0; i < LijstVelden.Capacity; i++)
                {
                    try
                    {
                        dr[LijstVelden[i].ToString()] = AvGetField(OUrt, LijstVelden[i].ToString());
                    }
                    catch { }
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)OUrt.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, OUrt, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies AG1 article groups. acct_sell and rec_dsso are included only with mod_si1, and
        /// rec_dspo only with mod_po. Each field is read inside a try, so a field that cannot be
        /// stored is skipped.
        /// </summary>
        public DataTable AvKopieerArtikelgroepen(Object Admin, string Adm_code, Object AV)
        {
            Object oAG = AvBusObject(Admin, "AG1");
            DataTable dt = new DataTable();
            if (AvBevatModule(AV, "mod_si1"))
            {
                dt.Columns.Add("rec_dsso", typeof(bool));
                dt.Columns.Add("acct_sell", typeof(string));
            }
            if (AvBevatModule(AV, "mod_po"))
            {
                dt.Columns.Add("rec_dspo", typeof(bool));
            }
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("ag_code", typeof(string));
            dt.Columns.Add("ag_desc", typeof(string));
            Boolean EersteRowBeschikbaar = false;
            try
            {
                EersteRowBeschikbaar = (bool)oAG.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oAG, null);
            }
            catch
            {
                return dt;
            }
            ArrayList LijstVelden = new ArrayList(2);
            LijstVelden.Add("ag_code");
            LijstVelden.Add("ag_desc");
            if (AvBevatModule(AV, "mod_si1"))
            {
                LijstVelden.Capacity += 2;
                LijstVelden.Add("acct_sell");
                LijstVelden.Add("rec_dsso");
            }
            if (AvBevatModule(AV, "mod_po"))
            {
                LijstVelden.Capacity += 1;
                LijstVelden.Add("rec_dspo");
            }

            do
            {
                DataRow dr = dt.NewRow();
                dr["adm_code"] = Adm_code;   
                for (int i = 0; i <= LijstVelden.Capacity; i++)
                {
                    try
                    {
                        dr[LijstVelden[i].ToString()] = AvGetField(oAG, LijstVelden[i].ToString());
                    }
                    catch { }
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oAG.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oAG, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies five TG1 fields per record, plus adm_code from the parameter.
        /// </summary>
        public DataTable AvKopieerUurStatistiekGroepen(Object Admin, string Adm_code)
        {
            Object oOBI = AvBusObject(Admin, "TG1");
            DataTable dt = new DataTable();
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("tg_code", typeof(string));
            dt.Columns.Add("tg_desc", typeof(string));
            dt.Columns.Add("row_order", typeof(int));
            dt.Columns.Add("cpy_bal", typeof(bool));
            dt.Columns.Add("rec_blk", typeof(bool));
            Boolean EersteRowBeschikbaar;
            try
            {
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oOBI, null);
            }
            catch
            {
                return dt;
            }
            do            
            {               
                DataRow dr = dt.NewRow();
                dr["adm_code"] = Adm_code;
                string[] ArrayVelden ={ "tg_code", "tg_desc", "row_order", "cpy_bal", "rec_blk" };
                for (int i = 0; i <= ArrayVelden.GetUpperBound(0); i++)
                {
                    try
                    {
                        dr[ArrayVelden[i]] = AvGetField(oOBI, ArrayVelden[i]);
                    }
                    catch { }
                }             
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oOBI, null);
            } 
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies TTG groups with code, description and type, plus adm_code.
        /// </summary>
        public DataTable AvKopieerUursoortGroepen(Object Admin, string Adm_code)
        {
            Object oTtg = AvBusObject(Admin, "TTG");
            DataTable dt = new DataTable();
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("tg_code", typeof(string));
            dt.Columns.Add("tg_desc", typeof(string));
            dt.Columns.Add("tg_type", typeof(int));
            Boolean EersteRowBeschikbaar;
            try
            {
                EersteRowBeschikbaar = (bool)oTtg.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oTtg, null);
            }
            catch
            {
                return dt;
            }
            do
            {
                DataRow dr = dt.NewRow();
                dr["adm_code"] = Adm_code;
                string[] ArrayVelden ={ "tg_code", "tg_desc", "tg_type" };
                for (int i = 0; i <= ArrayVelden.GetUpperBound(0); i++)
                {
                    try
                    {
                        dr[ArrayVelden[i]] = AvGetField(oTtg, ArrayVelden[i]);
                    }
                    catch { }
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oTtg.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oTtg, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies WP1 lines with line_desc, acct_nr and the three amounts open_cy, mut_cy and
        /// bal_cy as decimals.
        /// </summary>
        public DataTable AvKopieerTRL_BAL(Object Admin, string Adm_code)
        {
            Object oObj = AvBusObject(Admin, "WP1");
            DataTable dtTa1 = new DataTable();
            dtTa1.Columns.Add("adm_code", typeof(string));
            dtTa1.Columns.Add("line_desc", typeof(string));
            dtTa1.Columns.Add("acct_nr", typeof(string));
            dtTa1.Columns.Add("open_cy", typeof(decimal));
            dtTa1.Columns.Add("mut_cy", typeof(decimal));
            dtTa1.Columns.Add("bal_cy", typeof(decimal));
            Boolean EersteRowBeschikbaar;
            try
            {
                EersteRowBeschikbaar = (bool)oObj.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oObj, null);
            }
            catch
            {
                return dtTa1;
            }
            do
            {
                DataRow dr = dtTa1.NewRow();
                dr["adm_code"] = Adm_code;
                string[] ArrayVelden ={ "line_desc", "acct_nr", "open_cy", "mut_cy", "bal_cy" };
                for (int i = 0; i <= ArrayVelden.GetUpperBound(0); i++)
                {
                    try
                    {
                        dr[ArrayVelden[i]] = AvGetField(oObj, ArrayVelden[i]);
                    }
                    catch { }
                }
                dtTa1.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oObj.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oObj, null);
            }
            while (EersteRowBeschikbaar);
            return dtTa1;
        }
        /// <summary>
        /// Copies PC1 cost types with description, sub type and report level, plus adm_code.
        /// </summary>
        public DataTable AvKopieerKostenSoorten(Object Admin, string Adm_code)
        {
            Object oPC = AvBusObject(Admin, "PC1");
            DataTable dt = new DataTable();
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("ext_desc", typeof(string));
            dt.Columns.Add("pc_code", typeof(string));
            dt.Columns.Add("pc_desc", typeof(string));
            dt.Columns.Add("sub_type", typeof(int));
            dt.Columns.Add("rep_level", typeof(int));
            Boolean EersteRowBeschikbaar;
            try
            {
                EersteRowBeschikbaar = (bool)oPC.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oPC, null);
            }
            catch
            {
                return dt;
            }
            do
            {
                DataRow dr = dt.NewRow();
                dr["adm_code"] = Adm_code;
                string[] ArrayVelden ={ "ext_desc", "pc_code", "pc_desc", "sub_type", "rep_level"};
                for (int i = 0; i <= ArrayVelden.GetUpperBound(0); i++)
                {
                    try
                    {
                        dr[ArrayVelden[i]] = AvGetField(oPC, ArrayVelden[i]);
                    }
                    catch { }
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oPC.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, oPC, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        [Obsolete("Gebruik ZoekProjectInJournaal")]
        public DataTable ZoekInJournaal(Object Admin, DataTable Projecten, string DagboekCodeVerkoop)
        {
            // Replaced method: shows a message and returns null without searching.
            ZendatixUtil.ZendatixMessageBoxNew.Show("Functie is vervangen door ZoekProjectInJournaal, waarschuw Zendatix Consultancy");
            return null;
        }
        /// <summary>
        /// For each row of Projecten, finds the first GJ1 entry of that project in journal
        /// DagboekCodeVerkoop and writes its inv_nr and trn_date back into the row. Projecten must
        /// have PROJ_CODE, INV_NR and TRN_DATE columns. A project that is not found gets a note in
        /// AVMelding when that column exists. Returns the same table.
        /// </summary>
        public DataTable ZoekProjectInJournaal(Object Admin, DataTable Projecten, string DagboekCodeVerkoop)
        {
            Object OGJ = AvBusObject(Admin, "GJ1");
            for (int i = 0; i < Projecten.Rows.Count; i++)
            {
                Object[] ArrayLocateSearchArguments = new Object[1];
                // The project code is right-padded to ten characters for the exact == match, so
                // "P12" becomes "P12       ".
                ArrayLocateSearchArguments[0] = "PROJ_CODE == [" + Projecten.Rows[i]["PROJ_CODE"].ToString().PadRight(10) + "] "
                    + "and dj_code = [" + DagboekCodeVerkoop + "]";
                if ((bool)OGJ.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OGJ, ArrayLocateSearchArguments))
                {
                    Projecten.Rows[i]["INV_NR"] = AvGetField(OGJ, "inv_nr");
                    Projecten.Rows[i]["TRN_DATE"] = AvGetField(OGJ, "trn_date");
                }
                else
                {
                    try { Projecten.Rows[i]["AVMelding"] = "Project niet gevonden in verkoopboek"; } catch { }
                }
            }
            return Projecten;
        }
        /// <summary>
        /// Returns whether AR1 has a contact with this number. locate gets two arguments, and the
        /// second stays null.
        /// </summary>
        public Boolean ZoekDebiteur(Object Admin, string DebiteurCode)
        {
            Object OAR = AvBusObject(Admin, "AR1");
            Object[] ArrayLocateSearchArguments = new Object[2];
            ArrayLocateSearchArguments[0] = "contact.sub_nr = [" + DebiteurCode + "]";
            return ((bool)OAR.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OAR, ArrayLocateSearchArguments));
        }
       /// <summary>
       /// Returns all GJ1 entries on page DagboekBladzijde of journal DagboekCode. The page number
       /// is right-aligned in ten characters, so 42 becomes "        42". Amounts and codes are
       /// kept as text; TRN_DATE is converted and throws on a non-date.
       /// </summary>
       public DataTable ZoekBoekingInJournaal(Object Admin, string DagboekCode, int DagboekBladzijde)
        {
            Object OGJ = AvBusObject(Admin, "GJ1");
            DataTable Incasso = new DataTable();
            Incasso.Columns.Add(new DataColumn("PAGE_NR", typeof(string)));
            Incasso.Columns.Add(new DataColumn("ACCT_NR", typeof(string)));
            Incasso.Columns.Add(new DataColumn("AMOUNT", typeof(string)));
            Incasso.Columns.Add(new DataColumn("SUB_NR", typeof(string)));
            Incasso.Columns.Add(new DataColumn("INV_NR", typeof(string)));
            Incasso.Columns.Add(new DataColumn("TRN_DATE", typeof(DateTime)));
            string Bladzijde = DagboekBladzijde.ToString().PadLeft(10, ' ');
            Object[] ArrayLocateSearchArguments = new Object[1];
            ArrayLocateSearchArguments[0] = "PAGE_NR == [" + Bladzijde + "] "
                + "and dj_code = [" + DagboekCode + "]";
            bool Located = (bool)OGJ.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OGJ, ArrayLocateSearchArguments);
            if (Located)
            {
                while (Located == true)
                {
                    DataRow dr = Incasso.NewRow();
                    dr["PAGE_NR"] = AvGetField(OGJ, "PAGE_NR").ToString();
                    dr["ACCT_NR"] = AvGetField(OGJ, "ACCT_NR").ToString();
                    dr["AMOUNT"] = AvGetField(OGJ, "AMOUNT").ToString();
                    dr["SUB_NR"] = AvGetField(OGJ, "SUB_NR").ToString();
                    dr["INV_NR"] = AvGetField(OGJ, "INV_NR").ToString();
                    dr["TRN_DATE"] = Convert.ToDateTime(AvGetField(OGJ, "TRN_DATE"));
                    Incasso.Rows.Add(dr);
                    Located = (bool)OGJ.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, OGJ, null);
                }
            }
            return Incasso;
        }
        /// <summary>
        /// Copies EM1 employees with address, contract, phone and postal fields. With
        /// ExclEmployeesOut, a row is kept only when its date_out cell is still DBNull, meaning no
        /// leaving date could be stored; otherwise every row is added.
        /// </summary>
        public DataTable AvKopieerEmployee(Object Admin, string Adm_code, bool ExclEmployeesOut, Boolean mod_em)
        {
            Object oEM = AvBusObject(Admin, "EM1");
            DataTable dtMedewerkers = new DataTable();
            dtMedewerkers.Columns.Add("adm_code", typeof(string));
            dtMedewerkers.Columns.Add("ad_name", typeof(string));
            dtMedewerkers.Columns.Add("emp_nr", typeof(string));
            dtMedewerkers.Columns.Add("fst_name", typeof(string));
            dtMedewerkers.Columns.Add("fst_init", typeof(string));
            dtMedewerkers.Columns.Add("address1", typeof(string));
            dtMedewerkers.Columns.Add("city", typeof(string));
            dtMedewerkers.Columns.Add("post_code", typeof(string));
            dtMedewerkers.Columns.Add("comment1", typeof(string));
            dtMedewerkers.Columns.Add("position", typeof(string));
            dtMedewerkers.Columns.Add("Date_Birth", typeof(DateTime));
            dtMedewerkers.Columns.Add("Date_in", typeof(DateTime));
            dtMedewerkers.Columns.Add("Date_out", typeof(DateTime));
            dtMedewerkers.Columns.Add("con_t_01", typeof(double));
            dtMedewerkers.Columns.Add("con_t_02", typeof(double));
            dtMedewerkers.Columns.Add("con_t_03", typeof(double));
            dtMedewerkers.Columns.Add("con_t_04", typeof(double));
            dtMedewerkers.Columns.Add("con_t_05", typeof(double));
            dtMedewerkers.Columns.Add("con_t_06", typeof(double));
            dtMedewerkers.Columns.Add("con_t_07", typeof(double));
            dtMedewerkers.Columns.Add("con_time", typeof(double));
            dtMedewerkers.Columns.Add("own_hours", typeof(string));
            dtMedewerkers.Columns.Add("dflt_time", typeof(string));
            dtMedewerkers.Columns.Add("tel_bus", typeof(string));
            dtMedewerkers.Columns.Add("tel_mob", typeof(string));
            dtMedewerkers.Columns.Add("tel_priv", typeof(string));
            dtMedewerkers.Columns.Add("st_street", typeof(string));
            dtMedewerkers.Columns.Add("st_nr", typeof(string));
            dtMedewerkers.Columns.Add("st_extra", typeof(string));
            dtMedewerkers.Columns.Add("po_code", typeof(string));
            dtMedewerkers.Columns.Add("po_city", typeof(string));
            dtMedewerkers.Columns.Add("po_box", typeof(string));
            Boolean FirstRowAvailable = false;
            try
            {
                FirstRowAvailable = (bool)oEM.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, 
                    null, oEM, null);
            }
            catch
            {
                return dtMedewerkers;
            }
            do
            {
                DataRow dr = dtMedewerkers.NewRow();
                dr["adm_code"] = Adm_code;
                // The names are lower case while some columns are mixed case, such as Date_Birth;
                // the case-insensitive column lookup maps them. Each field has its own try.
                string[] arrayVelden ={ "ad_name", "emp_nr", "fst_name", "fst_init", "address1",
                                        "city", "post_code", "comment1", "position", 
                                        "date_birth", "date_in", "date_out", "con_t_01",
                                        "con_t_02","con_t_03","con_t_04","con_t_05","con_t_06","con_t_07",
                                    "own_hours", "dflt_time", "con_time", "tel_bus", "tel_mob", "tel_priv",
                                        "st_street", "st_nr", "st_extra", "po_code", "po_city", "po_box"};
                for (int i = 0; i <= arrayVelden.GetUpperBound(0); i++)
                {
                    try
                    {
                        dr[arrayVelden[i]] = AvGetField(oEM, arrayVelden[i]);
                    }
                    catch { }
                }
                if (ExclEmployeesOut)
                {
                    if (dr["date_out"].GetType().ToString() == "System.DBNull")
                    {
                        dtMedewerkers.Rows.Add(dr);
                    }
                }
                else
                {
                    dtMedewerkers.Rows.Add(dr);
                }
                FirstRowAvailable = (bool)oEM.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oEM, null);
            }
            while (FirstRowAvailable);
            return dtMedewerkers;
        }
        /// <summary>
        /// Copies SI1 orders for major versions 8 and 9, skipping records whose ord_date is empty.
        /// With AlleOrders false, only orders whose trimmed Inv_Nr is empty are kept; otherwise all
        /// are kept. Requires mod_si1 and returns null without it.
        /// </summary>
        private DataTable AvKopieerSO9(Object Admin, bool AlleOrders, object AV)
        {
            // Convert.ToBoolean on a COM object throws, and that is ignored. Only the boxed false
            // from a failed AvAdmin converts, and then null is returned.
            try { if (!Convert.ToBoolean(Admin)) { return null; } } catch { }
            if (Admin == null)
            {
                return null;
            }
            if (!AvBevatModule(AV, "mod_si1"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De hiervoor benodigde module mod_si1 (Sales orders) ontbreekt, neem contact op met Zendatix Consultancy");
                return null;
            }
            Object oSO = AvBusObject(Admin, "SI1");
            DataTable dtOrder = new DataTable();
            dtOrder.Columns.Add("Ord_Date", typeof(DateTime));
            dtOrder.Columns.Add("Rpl_Inv", typeof(string));
            dtOrder.Columns.Add("Sub_Tot", typeof(string));
            dtOrder.Columns.Add("Cost_Code", typeof(string));
            dtOrder.Columns.Add("Proj_Code", typeof(string));
            dtOrder.Columns.Add("Ord_Nr", typeof(string));
            dtOrder.Columns.Add("Doc_Nr", typeof(string));
            dtOrder.Columns.Add("Inv_Nr", typeof(string));
            dtOrder.Columns.Add("Comment2", typeof(string));
            dtOrder.Columns.Add("Comment3", typeof(string));
            dtOrder.Columns.Add("Ord_keep", typeof(Boolean));
            Boolean FirstRowAvailable = (bool)oSO.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oSO, null);
            do
            {
                if (AvGetField(oSO, "ord_date").ToString() != "")
                {
                    DataRow NewDataRow = dtOrder.NewRow();
                    NewDataRow["Rpl_Inv"] = AvGetField(oSO, "rpl_inv");
                    string OrdTot = AvGetField(oSO, "sub_tot").ToString();
                    if (OrdTot != "")
                    {
                        // The sub total text is parsed with the current culture; a non-numeric
                        // text throws out of the method.
                        NewDataRow["Sub_Tot"] = Convert.ToDouble(OrdTot, System.Globalization.CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        NewDataRow["Sub_Tot"] = 0;
                    }
                    NewDataRow["Cost_Code"] = AvGetField(oSO, "cost_code");
                    NewDataRow["Proj_Code"] = AvGetField(oSO, "proj_code");
                    NewDataRow["Ord_Date"] = AvGetField(oSO, "ord_date");
                    NewDataRow["Ord_Nr"] = AvGetField(oSO, "ord_nr");
                    NewDataRow["Doc_Nr"] = AvGetField(oSO, "doc_nr");
                    NewDataRow["Inv_Nr"] = AvGetField(oSO, "inv_nr");
                    NewDataRow["Sub_Tot"] = AvGetField(oSO, "sub_tot");
                    NewDataRow["Comment2"] = AvGetField(oSO, "comment2");
                    NewDataRow["Comment3"] = AvGetField(oSO, "comment3");
                    NewDataRow["Ord_keep"] = AvGetField(oSO, "ord_keep");
                    if (!AlleOrders)
                    {
                        if (NewDataRow["Inv_Nr"].ToString().Trim() == "")
                        {
                            dtOrder.Rows.Add(NewDataRow);
                        }
                    }
                    else
                    {
                        dtOrder.Rows.Add(NewDataRow);
                    }
                }
                FirstRowAvailable = (bool)oSO.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oSO, null);
            }
            while (FirstRowAvailable);
            return dtOrder;
        }
        /// <summary>
        /// Copies sales orders. Major versions 8 and 9 go to AvKopieerSO9 on SI1; older versions
        /// read SO1 and need mod_so. On the older path, AlleOrders false keeps orders whose Inv_Nr
        /// is not empty, and reading starts at the object's current record with no move_first.
        /// </summary>
        public DataTable AvKopieerSO(Object Admin, bool AlleOrders, Object AV)
        {
            int intAVVersieNummer = Convert.ToInt32(AVVersieNummer().Substring(0, 2));
            if (intAVVersieNummer == 8 || intAVVersieNummer == 9)
            {
                return AvKopieerSO9(Admin, AlleOrders, AV);
            }
            try { if (!Convert.ToBoolean(Admin)) { return null; } } catch { }
            if (Admin == null)
            {
                return null;
            }
            if (!AvBevatModule(AV, "mod_so"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De hiervoor benodigde module mod_so (Sales orders) ontbreekt, neem contact op met Zendatix Consultancy");
                return null;
            }
            Object oSO = AvBusObject(Admin, "SO1");
            DataTable dtOrder = new DataTable();
            DataColumn NewDTColumn = new DataColumn("Ord_Date", typeof(DateTime)); dtOrder.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Rpl_Inv", typeof(string)); dtOrder.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Sub_Tot", typeof(double)); dtOrder.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Cost_Code", typeof(string)); dtOrder.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Ord_Nr", typeof(string)); dtOrder.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Inv_Nr", typeof(string)); dtOrder.Columns.Add(NewDTColumn);
            dtOrder.Columns.Add("Comment2");
            dtOrder.Columns.Add("Comment3");
            Boolean FirstRowAvailable = true;
            do
            {
                if (AvGetField(oSO, "ord_date").ToString() != "")
                {
                    DataRow NewDataRow = dtOrder.NewRow();
                    NewDataRow["Rpl_Inv"] = AvGetField(oSO, "rpl_inv");
                    string OrdTot = AvGetField(oSO, "sub_tot").ToString();
                    if (OrdTot != "")
                    {
                        NewDataRow["Sub_Tot"] = Convert.ToDouble(OrdTot);
                    }
                    else
                    {
                        NewDataRow["Sub_Tot"] = 0;
                    }
                    NewDataRow["Cost_Code"] = AvGetField(oSO, "cost_code");
                    NewDataRow["Ord_Date"] = AvGetField(oSO, "ord_date");
                    NewDataRow["Ord_Nr"] = AvGetField(oSO, "ord_nr");
                    NewDataRow["Inv_Nr"] = AvGetField(oSO, "inv_nr");
                    NewDataRow["Sub_Tot"] = AvGetField(oSO, "sub_tot");
                    NewDataRow["Comment2"] = AvGetField(oSO, "comment2");
                    NewDataRow["Comment3"] = AvGetField(oSO, "comment3");
                    if (!AlleOrders)
                    {
                        if (NewDataRow["Inv_Nr"].ToString() != "")
                        {
                            dtOrder.Rows.Add(NewDataRow);
                        }
                    }
                    else
                    {
                        dtOrder.Rows.Add(NewDataRow);
                    }
                }
                FirstRowAvailable = (bool)oSO.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oSO, null);
            }
            while (FirstRowAvailable);
            return dtOrder;
        }
        /// <summary>
        /// Copies the lines of sales order OrderNummer, for major versions 6, 7 and 9. "-1" returns
        /// the empty table without a message; "0" returns it after a message. The order is located
        /// by ord_nr first, then its lines are located in soi_line by the order's doc_nr and
        /// followed with locate_next. Each row gets OrderNummer as given.
        /// </summary>
        public DataTable AvKopieerSOLine(Object Admin, string OrderNummer, object AV)
        {
            DataTable dtSOI = new DataTable();
            dtSOI.Columns.Add("ord_nr");
            dtSOI.Columns.Add("Art_Code");
            dtSOI.Columns.Add("Art_Desc1");
            dtSOI.Columns.Add("Art_Qty");
            dtSOI.Columns.Add("Art_Px");
            dtSOI.Columns.Add("Art_Amt");
            dtSOI.Columns.Add("Amt_Inv_Gr");
            dtSOI.Columns.Add("PC_Code");
            int intAVVersieNummer = Convert.ToInt32(AVVersieNummer().Substring(0, 2));
            if (intAVVersieNummer != 6 && intAVVersieNummer != 7 && intAVVersieNummer != 9)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Functie AVKopieerSOLine is nog niet getest met deze versie van AccountView, " +
                    "neem contact op met Zendatix Consultancy.");
                return dtSOI;
            }
            if (OrderNummer.Trim() == "-1" ) { return dtSOI; }
            if (OrderNummer.Trim() == "0")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De methode alle verkooporderregels werkt nog niet, een lege tabel wordt teruggegeven");
                return dtSOI; 
            }

            Object oSO;
            // Versions below 8 use SO1; the others use SI1.
            if (intAVVersieNummer < 8)
            {
                oSO = AvBusObject(Admin, "SO1");            
            }
            else
            {
                oSO = AvBusObject(Admin, "SI1");
            }
            Object[] ArrayLocateSearchArguments = new Object[2];
            if (intAVVersieNummer == 9)
            {
                // Only version 9 names the soi_line table in the line search; for versions 6 and 7
                // the second argument stays null.
                ArrayLocateSearchArguments[1] = "soi_line";
            }
            Object[] ArrayLocateSearchArguments1 = new Object[1];
            ArrayLocateSearchArguments1[0] = "soi_line";
            Object[] ArraySearchArguments = new Object[1];
            if (intAVVersieNummer == 9)
            {
                ArraySearchArguments[0] = "ord_nr = [" + OrderNummer.Trim() + "]";
            }
            else
            {
                ArraySearchArguments[0] = "ord_nr = [" + OrderNummer.Trim() + "]";
            }
            bool Located = (bool)oSO.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oSO, ArraySearchArguments);
            // The line search uses the doc_nr of the record that is current after the first
            // locate.
            ArrayLocateSearchArguments[0] = "doc_nr = [" + AvGetField(oSO, "doc_nr")?.ToString() + "]";
             Located = (bool)oSO.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, oSO, ArrayLocateSearchArguments);
            while (Located)
            {
                DataRow NewDataRow = dtSOI.NewRow();
                NewDataRow["ord_nr"] = OrderNummer;
                NewDataRow["Art_Code"] = AvGetField(oSO, "soi_line.art_code");
                NewDataRow["Art_Desc1"] = AvGetField(oSO, "soi_line.art_Desc1");
                NewDataRow["Art_Qty"] = AvGetField(oSO, "soi_line.art_qty");
                NewDataRow["Art_Px"] = AvGetField(oSO, "soi_line.art_px");
                NewDataRow["Amt_Inv_Gr"] = AvGetField(oSO, "soi_line.amt_inv_gr");
                NewDataRow["Art_Amt"] = AvGetField(oSO, "soi_line.art_amt");
                NewDataRow["PC_Code"] = AvGetField(oSO, "soi_line.pc_code");
                dtSOI.Rows.Add(NewDataRow);
                // locate_next continues with the line criteria, and its argument names the
                // soi_line table for every version.
                Located = (bool)oSO.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, oSO, ArrayLocateSearchArguments1);
            }
            return dtSOI;
        }
        /// <summary>
        /// Produceert een lege FA_Hdr tabel
        /// </summary>
        /// <param name="Admin"></param>
        /// <returns></returns>
        public DataTable AvKopieerFA_Hdr(Object Admin)
        {
            return new DataTable();
        }
        /// <summary>
        /// Copies GL1 ledger accounts. Returns null for a null Admin or for the boxed false from a
        /// failed AvAdmin, whose ToString is "False". ledgercode repeats acct_nr and LedgerType
        /// repeats acct_link, which are the two columns AvBoekBank looks up. With AlleenSelling,
        /// only accounts whose stat_sell is true are kept.
        /// </summary>
        public DataTable AvKopieerLedger(Object Admin, Boolean AlleenSelling)
        {
            if (Admin == null)
            {
                return null;
            }
            try { if (Admin.ToString() == "False") { return null; } } catch { }
            Object OBI = AvBusObject(Admin, "GL1");
            DataTable dt = new DataTable();
            dt.Columns.Add("acct_nr", typeof(string));
            dt.Columns.Add("ledgercode", typeof(string));
            dt.Columns.Add("Acct_name", typeof(string));
            dt.Columns.Add("Acct_Type", typeof(int));
            dt.Columns.Add("Stat_Sell", typeof(Boolean));
            dt.Columns.Add("rec_blk", typeof(int));
            dt.Columns.Add("acct_bal", typeof(double));
            dt.Columns.Add("cost_mand", typeof(Boolean));
            dt.Columns.Add("vat_mand", typeof(Boolean));
            dt.Columns.Add("norm_stat", typeof(int));
            dt.Columns.Add("acct_proj", typeof(Boolean));
            dt.Columns.Add("acct_link", typeof(int));
            dt.Columns.Add("LedgerType", typeof(int));
            dt.Columns.Add("cost_code", typeof(string));
            dt.Columns.Add("pc_code", typeof(string));
            dt.Columns.Add("vat_code", typeof(string));
            // Not inside a try, so an exception from move_first is passed on to the caller. The
            // do/while reads one record before that result is checked.
            Boolean EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OBI, null);
            DataRow dr;
            do
            {
                dr = dt.NewRow();
                dr["acct_nr"] = AvGetField(OBI, "acct_nr");
                dr["ledgercode"] = AvGetField(OBI, "acct_nr");
                dr["acct_name"] = AvGetField(OBI, "acct_name");
                dr["Acct_type"] = AvGetField(OBI, "acct_type");
                dr["stat_sell"] = AvGetField(OBI, "stat_sell");
                dr["rec_blk"] = AvGetField(OBI, "rec_blk");
                dr["acct_bal"] = AvGetField(OBI, "acct_bal");
                dr["cost_mand"] = AvGetField(OBI, "cost_mand");
                dr["vat_mand"] = AvGetField(OBI, "vat_mand");
                dr["norm_stat"] = AvGetField(OBI, "norm_stat");
                dr["acct_proj"] = AvGetField(OBI, "acct_proj");
                dr["acct_link"] = AvGetField(OBI, "acct_link");
                dr["LedgerType"] = AvGetField(OBI, "acct_link");
                dr["cost_code"] = AvGetField(OBI, "cost_code");
                dr["pc_code"] = AvGetField(OBI, "pc_code");
                dr["vat_code"] = AvGetField(OBI, "vat_code");
                if (AlleenSelling)
                {
                    // The cast needs stat_sell to hold a boolean; a DBNull cell makes it throw.
                    if ((bool)dr["stat_sell"] == true)
                    {
                        dt.Rows.Add(dr);
                    }
                }
                else
                {
                    dt.Rows.Add(dr);
                }
                EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, OBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Uses a fixed administration code as the adm_code of every row.
        /// </summary>
        public DataTable AvKopieerContact(Object Admin, string AVObject)
        {
            return AvKopieerContact(Admin, AVObject, "ONB");
        }
        /// <summary>
        /// Copies contacts from the given business object, reading every field with a contact.
        /// prefix. Returns null when the object cannot be created. EL_SI and INV_ANNEX are read
        /// only for AR1 with mod_si2 licensed, and EL_RE only for AR1 with mod_re; both checks use
        /// Program.AV. Every row gets Adm_code.
        /// </summary>
        public DataTable AvKopieerContact(Object Admin, string AVObject, string Adm_code)
        {
            Object OBI = AvBusObject(Admin, AVObject);
            if (OBI == null) { return null; }
            DataTable dt = new DataTable();
            DataColumn Kolom = new DataColumn();
            // MaxLength 10 makes the DataRow reject longer account numbers with an exception,
            // which is not caught here.
            Kolom.MaxLength = 10;
            Kolom.Caption = "acct_nr";
            Kolom.ColumnName = "acct_nr";
            Kolom.DataType = typeof(string);
            dt.Columns.Add(Kolom);
            dt.Columns.Add(new DataColumn("Acct_name", typeof(string)));
            dt.Columns.Add(new DataColumn("Acct_Link", typeof(string)));
            dt.Columns.Add(new DataColumn("Address1", typeof(string)));
            dt.Columns.Add(new DataColumn("Bank_Acct", typeof(string)));
            dt.Columns.Add(new DataColumn("City", typeof(string)));
            dt.Columns.Add(new DataColumn("Comment1", typeof(string)));
            dt.Columns.Add(new DataColumn("Fax_Bus", typeof(string)));
            dt.Columns.Add(new DataColumn("Post_code", typeof(string)));
            dt.Columns.Add(new DataColumn("Po_Box", typeof(string)));
            dt.Columns.Add(new DataColumn("Po_City", typeof(string)));
            dt.Columns.Add(new DataColumn("Po_Code", typeof(string)));
            dt.Columns.Add(new DataColumn("SRC_Code", typeof(string)));
            dt.Columns.Add(new DataColumn("sub_Nr", typeof(string)));
            dt.Columns.Add(new DataColumn("Tel_Bus", typeof(string)));
            dt.Columns.Add(new DataColumn("Tel_Mob", typeof(string)));
            dt.Columns.Add(new DataColumn("Mail_Bus", typeof(string)));
            dt.Columns.Add(new DataColumn("Rpl_grp", typeof(string)));
            dt.Columns.Add(new DataColumn("SIC_code", typeof(string)));
            dt.Columns.Add(new DataColumn("adm_code", typeof(string)));
            dt.Columns.Add(new DataColumn("main_cont", typeof(string)));
            dt.Columns.Add(new DataColumn("disc_code", typeof(string)));
            dt.Columns.Add(new DataColumn("adm_cont", typeof(string)));
            dt.Columns.Add(new DataColumn("adm_name", typeof(string)));
            dt.Columns.Add(new DataColumn("st_extra", typeof(string)));
            dt.Columns.Add(new DataColumn("st_nr", typeof(string)));
            dt.Columns.Add(new DataColumn("st_street", typeof(string)));
            dt.Columns.Add(new DataColumn("pg_blk", typeof(bool)));
            dt.Columns.Add(new DataColumn("lnk_acct", typeof(string)));
            dt.Columns.Add(new DataColumn("vat_code", typeof(string)));
            dt.Columns.Add(new DataColumn("EL_SI", typeof(bool)));
            dt.Columns.Add(new DataColumn("EL_RE", typeof(bool)));
            dt.Columns.Add(new DataColumn("INV_ANNEX", typeof(bool)));

            Boolean EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OBI, null);

            Boolean kolomSIbestaat = false;
            // Both module flags are worked out once before the loop, from Program.AV rather than
            // from the admin's application.
            if (AvBevatModule(Program.AV, "mod_si2"))
            {
                kolomSIbestaat = true;
                if (Program.ShowDebugMessages) { ZendatixUtil.ZendatixMessageBoxNew.Show("Module facturatie 2 aangetroffen"); }
            }
            Boolean kolomAANbestaat = false;
            if (AvBevatModule(Program.AV, "mod_re"))
            {
                kolomAANbestaat = true;
                if (Program.ShowDebugMessages) { ZendatixUtil.ZendatixMessageBoxNew.Show("Module Aanmaningen aangetroffen"); }
            }

            do
            {
                DataRow dr = dt.NewRow();
                dr["acct_nr"] = AvGetField(OBI, "contact.acct_nr");
                dr["acct_name"] = AvGetField(OBI, "contact.acct_name");
                dr["Acct_link"] = AvGetField(OBI, "contact.acct_link");
                dr["Address1"] = AvGetField(OBI, "contact.Address1");
                dr["Bank_Acct"] = AvGetField(OBI, "contact.Bank_Acct");
                dr["city"] = AvGetField(OBI, "contact.city");
                dr["Comment1"] = AvGetField(OBI, "contact.Comment1");
                dr["Fax_Bus"] = AvGetField(OBI, "contact.Fax_Bus");
                dr["Mail_Bus"] = AvGetField(OBI, "contact.MAIL_BUS");
                dr["Post_Code"] = AvGetField(OBI, "contact.Post_code");
                dr["PO_Box"] = AvGetField(OBI, "contact.PO_Box");
                dr["PO_City"] = AvGetField(OBI, "contact.PO_City");
                dr["PO_Code"] = AvGetField(OBI, "contact.PO_Code");
                dr["SRC_Code"] = AvGetField(OBI, "contact.SRC_Code");
                dr["Sub_Nr"] = AvGetField(OBI, "contact.Sub_Nr");
                dr["Tel_Bus"] = AvGetField(OBI, "contact.Tel_Bus");
                dr["Tel_Mob"] = AvGetField(OBI, "contact.Tel_Mob");
                dr["Rpl_grp"] = AvGetField(OBI, "contact.Rpl_grp");
                dr["SIC_code"] = AvGetField(OBI, "contact.SIC_Code");
                dr["main_cont"] = AvGetField(OBI, "contact.main_cont");
                // The columns adm_name and adm_cont are filled from the fields admin_name and
                // admin_cont.
                dr["adm_name"] = AvGetField(OBI, "contact.admin_name");
                dr["disc_code"] = AvGetField(OBI, "contact.disc_code");
                dr["adm_cont"] = AvGetField(OBI, "contact.admin_cont");
                dr["st_street"] = AvGetField(OBI, "contact.st_street");
                dr["st_nr"] = AvGetField(OBI, "contact.st_nr");
                dr["st_extra"] = AvGetField(OBI, "contact.st_extra");
                dr["pg_blk"] = AvGetField(OBI, "contact.pg_blk");
                dr["lnk_acct"] = AvGetField(OBI, "contact.lnk_acct");
                dr["vat_code"] = AvGetField(OBI, "contact.vat_code");
                if (kolomSIbestaat && AVObject.ToLower() == "ar1")
                {
                    dr["EL_SI"] = AvGetField(OBI, "contact.EL_SI");
                    dr["INV_ANNEX"] = AvGetField(OBI, "contact.INV_ANNEX");
                }
                if (kolomAANbestaat && AVObject.ToLowerInvariant() == "ar1")
                {
                    dr["EL_RE"] = AvGetField(OBI, "contact.EL_RE");
                }
                dr["adm_code"] = Adm_code;
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, OBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        public DataTable AvKopieerTransact(Object oApp, Object Admin)
        {
            // "0000" means no account filter; together with an empty cost code, the core method
            // reads every journal entry.
            return AvKopieerTransact(oApp, Admin, "0000");
        }
        public DataTable AvKopieerTransact(Object oApp, Object Admin, string Acct_nr)
        {
            return AvKopieerTransact(oApp, Admin, Acct_nr,"");
        }
        /// <summary>
        /// Runs one search per account number and merges the results. The tables have no primary
        /// key, so Merge appends the rows.
        /// </summary>
        public DataTable AvKopieerTransact(Object oApp, Object Admin, string[] Acct_nr)
        {
            DataTable Detail = AvKopieerTransact(oApp, Admin, Acct_nr[0],"");
            for (int i = 1; i <= Acct_nr.GetUpperBound(0); i++)
            {
                DataTable Detail2 = AvKopieerTransact(oApp, Admin, Acct_nr[i], "");
                Detail.Merge(Detail2);
            }
            return Detail;
        }
        /// <summary>
        /// Dummy only gives this overload a different signature from the account overload. It
        /// selects the cost-code filter with no account filter.
        /// </summary>
        public DataTable AvKopieerTransact(Object oApp, Object Admin, string Cost_Code, int Dummy)
        {
            return AvKopieerTransact(oApp, Admin, "0000", Cost_Code);
        }
        /// <summary>
        /// Copies GJ1 entries in one of four modes. Account "0000" with an empty cost code reads
        /// everything with move_first/move_next. Cost code "*" from version 8 sets a proj_code
        /// filter and also scans. Any other cost code locates by cost_code, and any account other
        /// than "0000" locates by acct_nr. From version 8 a proj_code column is added and filled.
        /// </summary>
        private DataTable AvKopieerTransact(Object oApp, Object Admin, string Acct_nr, string Cost_Code)
        {
            Object OBI = AvBusObject(Admin, "GJ1");
            DataTable dt = new DataTable();
            // Parsed once; the same number decides both the extra column and the filter mode.
            int intAVVersieNummer = Convert.ToInt32(AVVersieNummer().Substring(0, 2));
            DataColumn DJCode = new DataColumn("DJ_Code", typeof(string));
            dt.Columns.Add(DJCode);
            dt.Columns.Add("page_nr", typeof(string));
            dt.Columns.Add("period", typeof(int));
            dt.Columns.Add("trn_date", typeof(DateTime));
            dt.Columns.Add("acct_nr", typeof(string));
            dt.Columns.Add("sub_nr", typeof(string));
            dt.Columns.Add("inv_nr", typeof(string));
            dt.Columns.Add("trn_desc", typeof(string));
            dt.Columns.Add("vat_code", typeof(string));
            dt.Columns.Add("cost_code", typeof(string));
            dt.Columns.Add("pc_code", typeof(string));
            dt.Columns.Add("Amount", typeof(double));
            dt.Columns.Add("adm_code", typeof(string));
            dt.Columns.Add("client_code", typeof(string));
            dt.Columns.Add("rec_id", typeof(string));
            dt.Columns.Add("cng_date", typeof(DateTime));
            dt.Columns.Add("dj_code", typeof(string));
            if (intAVVersieNummer > 7) { dt.Columns.Add("proj_code", typeof(string)); }
            Boolean fisnext;
            if (Acct_nr == "0000")
            {
                if (Cost_Code == "")
                {                    
                    fisnext = (bool)OBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OBI, null);
                }
                else if (Cost_Code == "*" && intAVVersieNummer > 7)
                {
                    object[] sSearchStr = new Object[1];
                    // A set_filter failure is ignored, and the scan then covers every entry.
                    sSearchStr[0] = "proj_code like '*'";
                    try
                    {
                        fisnext = (bool)OBI.GetType().InvokeMember("set_filter", BindingFlags.InvokeMethod, null, OBI, sSearchStr);
                    }
                    catch { }
                    fisnext = (bool)OBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OBI, null);
                }
                else
                {
                    Object[] ArrayLocateSearchArguments = new Object[1];
                    ArrayLocateSearchArguments[0] = "cost_code = [" + Cost_Code + "]";
                    fisnext = (bool)OBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OBI, ArrayLocateSearchArguments);
                }
            }
            else
            {
                Object[] ArrayLocateSearchArguments = new Object[1]; 
                ArrayLocateSearchArguments[0] = "acct_nr = [" + Acct_nr + "]";
                fisnext = (bool)OBI.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OBI, ArrayLocateSearchArguments);
            }
            while (fisnext)
            {
                DataRow dr = dt.NewRow();
                dr["DJ_Code"] = AvGetField(OBI, "dj_code");
                dr["cost_code"] = AvGetField(OBI, "cost_code");
                dr["pc_code"] = AvGetField(OBI, "pc_code");
                dr["page_nr"] = AvGetField(OBI, "page_nr");
                dr["period"] = AvGetField(OBI, "period");
                dr["trn_date"] = AvGetField(OBI, "trn_date");
                dr["acct_nr"] = AvGetField(OBI, "acct_nr");
                dr["inv_nr"] = AvGetField(OBI, "inv_nr");
                dr["sub_nr"] = AvGetField(OBI, "sub_nr");
                dr["trn_desc"] = AvGetField(OBI, "trn_desc");
                dr["vat_code"] = AvGetField(OBI, "vat_code");
                dr["amount"] = AvGetField(OBI, "amount");
                dr["rec_id"] = AvGetField(OBI, "rec_id");
                dr["dj_code"] = AvGetField(OBI, "dj_code");
                if (intAVVersieNummer > 7) { dr["proj_code"] = AvGetField(OBI, "proj_code"); }
                dt.Rows.Add(dr);          
                // Scan modes advance with move_next and search modes with locate_next. For cost
                // code "*" before version 8, the search above used locate while this step uses
                // move_next.
                if (Acct_nr == "0000" && (Cost_Code == "" ||  Cost_Code == "*"))
                {
                    fisnext = (bool)OBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, null, OBI, null);
                }
                else
                {
                    fisnext = (bool)OBI.GetType().InvokeMember("locate_next", BindingFlags.InvokeMethod, null, OBI, null);
                }
            }
            return dt;
        }
        /// <summary>
        /// In DataTable Cost worden veldnamen conform access code gezet
        /// </summary>
        /// <param name="Admin"></param>
        /// <returns></returns>
        public DataTable AvKopieerCost(Object Admin)
        {
            // Copies every CC1 cost record. beg_date and end_date are converted only when their
            // text is not empty, so empty dates stay DBNull.
            Object OBI = AvBusObject(Admin, "CC1");
            DataTable dt = new DataTable();
            DataColumn NewDTColumn;
            NewDTColumn = new DataColumn("BB_Type", typeof(Int32));
            dt.Columns.Add(NewDTColumn);
            // Create new DataColumn, set DataType,
            // ColumnName and add to DataTable.    
            NewDTColumn = new DataColumn("Comment", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            // Create third column.
            NewDTColumn = new DataColumn("Cost_code", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            // Create new DataColumn, set DataType, 
            NewDTColumn = new DataColumn("Cost_Desc", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            // Create fourth column.
            NewDTColumn = new DataColumn("Ext_Desc", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Ext_Proj", typeof(bool));
            dt.Columns.Add(NewDTColumn);
            // Create new DataColumn, set DataType, 
            /*ColumnName and add to DataTable.*/
            NewDTColumn = new DataColumn("Proj_Type", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Pro_Stat", typeof(int));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Sub_Nr", typeof(string));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Act_Cost", typeof(double));
            dt.Columns.Add(NewDTColumn);

            // Create new DataColumn, set DataType, 
            /*ColumnName and add to DataTable.*/
            NewDTColumn = new DataColumn("Act_Proc", typeof(double));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Pct_fin", typeof(int));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Emp_Nr", typeof(string));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Beg_Date", typeof(DateTime));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("End_Date", typeof(DateTime));
            dt.Columns.Add(NewDTColumn);

            // do/while: the first record is read before the move_first result is examined.
            Boolean EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OBI, null);

            DataRow dr;
            do
            {
                dr = dt.NewRow();
                dr["bb_type"] = AvGetField(OBI, "bb_type");
                dr["comment"] = AvGetField(OBI, "comment");
                dr["cost_code"] = AvGetField(OBI, "cost_code");
                dr["cost_desc"] = AvGetField(OBI, "cost_desc");
                dr["ext_desc"] = AvGetField(OBI, "ext_desc");
                dr["ext_proj"] = AvGetField(OBI, "ext_proj");
                dr["proj_type"] = AvGetField(OBI, "proj_type");
                dr["pro_stat"] = AvGetField(OBI, "pro_stat");
                dr["sub_nr"] = AvGetField(OBI, "sub_nr");
                dr["act_cost"] = AvGetField(OBI, "act_cost");
                dr["act_proc"] = AvGetField(OBI, "act_proc");
                dr["pct_fin"] = AvGetField(OBI, "pct_fin");
                dr["emp_nr"] = AvGetField(OBI, "emp_nr");
                Object TestDat = AvGetField(OBI, "beg_date");
                if (TestDat.ToString() != "")
                {
                    dr["beg_date"] = Convert.ToDateTime(TestDat);
                }
                TestDat = AvGetField(OBI, "end_date");
                if (TestDat.ToString() != "")
                {
                    dr["end_date"] = Convert.ToDateTime(TestDat);
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod, 
                    null, OBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        public DataTable AvKopieerProjectJournaal(Object Admin, Object AV, string ADM_CODE)
        {
            if (!AvBevatModule(AV, "mod_pjact") && !AvBevatModule(AV, "mod_prj1"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De hiervoor benodigde module ontbreekt, neem contact op met Zendatix Consultancy");
                return null;
            }
            ZendatixUtil.ZendatixMessageBoxNew.Show("Functie nog afmaken!");
            string[,] FieldNames ={
                {"PROJ_CODE","System.String"},
                {"TRN_DATE","System.DateTime"},
                {"","System.Int32"},
                {"AG_CODE","System.String"},
                {"DPT_CODE","System.String"},
                {"EMP_GRP","System.String"},
                {"INV_DESC","System.String"},
                {"ITEM_DESC","System.String"},
                {"JOUR_ACCT","System.String"},
                {"JOUR_PC","System.String"},
                {"JOUR_PER","System.String"},
                {"LINK_ID","System.String"},
                {"EMP_NR","System.String"}
            };
            string[] module = { "mod_prj1" };
            return (AvKopieerAlgemeen(Admin, ADM_CODE, AV, "pjm", FieldNames, module));
        }
        /// <summary>
        /// Copies PJ1 projects with a wide set of columns. Requires act_pj and returns null without
        /// it, when PJ1 is null, or when move_first throws. proj_desc, inp_usr and ext_desc pass
        /// through the utility's EscapeQuotes before storage. An empty beg_date gets a fixed
        /// default date, while an empty end_date stays DBNull. AVProjectsAfgesloten reads its
        /// project list from here.
        /// </summary>
        public DataTable AvKopieerProjects7(Object Admin, Object AV)
        {
            string avlicencenaam = AVLicenceName(AV);
            if (!AvBevatModule(AV, "act_pj"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De voor kopieren van projecten benodigde module ontbreekt (of administratiecode niet gevonden), neem contact op met Zendatix Consultancy");
                return null;
            }
            Object oOBI = AvBusObject(Admin, "PJ1");
            if (oOBI == null)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Verbinding met AccountView niet gelukt, object PJ1 is niet aangemaakt");
                return null;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("ACCT_NAME", typeof(string)));
            dt.Columns.Add(new DataColumn("ACT_COST", typeof(double)));
            dt.Columns.Add(new DataColumn("ACT_DIFF", typeof(double)));
            dt.Columns.Add(new DataColumn("ACT_PROC", typeof(double)));
            dt.Columns.Add(new DataColumn("ADV_AMT", typeof(double)));
            dt.Columns.Add(new DataColumn("BB_TYPE", typeof(int)));
            dt.Columns.Add(new DataColumn("BEG_DATE", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("BEG_PER", typeof(int)));
            dt.Columns.Add(new DataColumn("BUD_COST", typeof(double)));
            dt.Columns.Add(new DataColumn("BUD_PROC", typeof(double)));
            dt.Columns.Add(new DataColumn("COMMENT", typeof(string)));
            dt.Columns.Add(new DataColumn("BV_PCT", typeof(double)));
            dt.Columns.Add(new DataColumn("CALC_NOTE", typeof(double)));
            dt.Columns.Add(new DataColumn("CNG_DATE", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("CNG_NR", typeof(int)));
            dt.Columns.Add(new DataColumn("CNG_USR", typeof(double)));
            dt.Columns.Add(new DataColumn("COBLI_AMT", typeof(double)));
            dt.Columns.Add(new DataColumn("COST_OBLI", typeof(double)));
            dt.Columns.Add(new DataColumn("DTS_CALC", typeof(string)));
            dt.Columns.Add(new DataColumn("EMP_NR", typeof(string)));
            dt.Columns.Add(new DataColumn("EMP_NAME", typeof(string)));
            dt.Columns.Add(new DataColumn("END_DATE", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("END_PER", typeof(int)));
            dt.Columns.Add(new DataColumn("EXT_DESC", typeof(string)));
            dt.Columns.Add(new DataColumn("FIN_DATE", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("INP_DATE", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("INP_USR", typeof(string)));
            dt.Columns.Add(new DataColumn("INV_AMT", typeof(double)));
            dt.Columns.Add(new DataColumn("INV_METH", typeof(string)));
            dt.Columns.Add(new DataColumn("LB_PCT", typeof(double)));
            dt.Columns.Add(new DataColumn("MIN_INV", typeof(double)));
            dt.Columns.Add(new DataColumn("OMA_COST", typeof(double)));
            dt.Columns.Add(new DataColumn("OMA_PROC", typeof(double)));
            dt.Columns.Add(new DataColumn("PG_CODE", typeof(string)));
            dt.Columns.Add(new DataColumn("PROJ_CODE", typeof(string)));
            dt.Columns.Add(new DataColumn("PROJ_DESC", typeof(string)));
            dt.Columns.Add(new DataColumn("PROJ_TYPE", typeof(string)));
            dt.Columns.Add(new DataColumn("PRO_STAT", typeof(int)));
            dt.Columns.Add(new DataColumn("SUB_NR", typeof(string)));
            Boolean EersteRowBeschikbaar = false;
            try
            {
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oOBI, null);
            }
            catch (Exception ex)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Kopieren projecten is niet gelukt, waarschijnlijk is aanmaken Bussiness object PJ1 niet gelukt\r\n " + ex.Message);
                return null;
            }
            do
            {
                DataRow dr = dt.NewRow();
                dr["ACCT_NAME"] = AvGetField(oOBI, "acct_name");
                dr["ACT_COST"] = AvGetField(oOBI, "act_cost");
                dr["BEG_PER"] = AvGetField(oOBI, "beg_per");
                dr["EMP_NAME"] = AvGetField(oOBI, "emp_name");
                dr["COMMENT"] = AvGetField(oOBI, "comment");
                dr["PROJ_CODE"] = AvGetField(oOBI, "proj_code");
                dr["PG_CODE"] = AvGetField(oOBI, "proj_code");
                dr["PROJ_DESC"] = ZendatixUtil.Formulieren.EscapeQuotes(AvGetField(oOBI, "proj_desc").ToString());
                dr["INP_USR"] = ZendatixUtil.Formulieren.EscapeQuotes(AvGetField(oOBI, "inp_usr").ToString());
                dr["EXT_DESC"] = ZendatixUtil.Formulieren.EscapeQuotes(AvGetField(oOBI, "ext_desc").ToString());
                dr["PROJ_TYPE"] = AvGetField(oOBI, "proj_type");
                dr["PRO_STAT"] = AvGetField(oOBI, "pro_stat");
                dr["SUB_NR"] = AvGetField(oOBI, "sub_nr");
                dr["BB_TYPE"] = AvGetField(oOBI, "bb_type");
                dr["BUD_COST"] = AvGetField(oOBI, "act_cost");
                dr["BUD_PROC"] = AvGetField(oOBI, "act_proc");
                dr["EMP_NR"] = AvGetField(oOBI, "emp_nr");
                Object TestDat = AvGetField(oOBI, "beg_date");
                if (TestDat.ToString() != "")
                {
                    dr["BEG_DATE"] = Convert.ToDateTime(TestDat);
                }
                else
                {
                    dr["BEG_DATE"] = new DateTime(2013,1,1);
                }
                TestDat = AvGetField(oOBI, "end_date");
                if (TestDat.ToString() != "")
                {
                    dr["END_DATE"] = Convert.ToDateTime(TestDat);

                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oOBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Copies projects in a layout with both naming schemes. Below major version 8 it returns
        /// AvKopieerCost, which needs act_cc. From version 8 it reads PJ1, which needs act_pj, and
        /// fills cost_code and cost_desc with the same values as proj_code and proj_desc. Returns
        /// an empty table when the module is missing or move_first throws.
        /// </summary>
        public DataTable AvKopieerProjects(Object Admin, Object AV)
        {
            string AccountViewVersie = AVVersieNummer();
            if (ZendatixUtil.Program.ZendatixMedewerker)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("AV versie " + AccountViewVersie);
            }
            int intAVVersieNummer = Convert.ToInt32(AccountViewVersie.Substring(0, 2));
            if (intAVVersieNummer < 8)
            {
                if (!AvBevatModule(AV, "act_cc"))
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("De hiervoor benodigde module act_cc ontbreekt, neem contact op met Zendatix Consultancy");
                    return new DataTable();
                }
                return AvKopieerCost(Admin);
            }
            if (!AvBevatModule(AV, "act_pj"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("De hiervoor benodigde module act_pj ontbreekt, neem contact op met Zendatix Consultancy");
                return new DataTable();
            }
            Object oOBI = AvBusObject(Admin, "PJ1");
            DataTable dt = new DataTable();
            DataColumn NewDTColumn;
            NewDTColumn = new DataColumn("BB_Type", typeof(Int32));
            dt.Columns.Add(NewDTColumn);
            // Create new DataColumn, set DataType,
            // ColumnName and add to DataTable.    
            NewDTColumn = new DataColumn("Comment", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            // Create third column.
            NewDTColumn = new DataColumn("proj_code", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            dt.Columns.Add(new DataColumn("cost_code", typeof(string)));
            dt.Columns.Add(new DataColumn("cost_desc", typeof(string)));
            // Create new DataColumn, set DataType, 
            NewDTColumn = new DataColumn("proj_Desc", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            // Create fourth column.
            NewDTColumn = new DataColumn("Ext_Desc", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            // Create new DataColumn, set DataType, 
            /*ColumnName and add to DataTable.*/
            NewDTColumn = new DataColumn("Proj_Type", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Pro_Stat", typeof(int));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Sub_Nr", typeof(string));
            dt.Columns.Add(NewDTColumn);
            dt.Columns.Add(new DataColumn("Act_Cost", typeof(double)));
            dt.Columns.Add(new DataColumn("Act_Proc", typeof(double)));
            dt.Columns.Add(new DataColumn("Pct_fin", typeof(int)));
            dt.Columns.Add(new DataColumn("Emp_Nr", typeof(string)));
            dt.Columns.Add(new DataColumn("Beg_Date", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("End_Date", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("CNG_DATE", typeof(DateTime)));

            Boolean EersteRowBeschikbaar = true;
            Boolean Log = true;
            try
            {
                if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Straks move_first op projecten, object " + oOBI.ToString());

                }
                 EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, 
                     null, oOBI, null);
                    if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("move_first heeft geen foutmelding gegeven, resultaat is: " + EersteRowBeschikbaar.ToString());
                }
            }
            catch (Exception ex)
            {
                // A move_first failure is reported twice: mailed synchronously through the utility
                // library with the stack trace, and shown to the user with the last server
                // message.
                string foutmelding = AVMsg_Last();
                string Foutmelding2 = "In VelmeVoClasses is in module AVKopieerProjects is bij move_first de volgende fout opgetreden:\r\n"
                        + ex.Message + "\r\n\r\nLaatste foutmelding AccountView:\r\n" + foutmelding
                        + "\r\n\r\nStacktrace:\r\n" + Environment.StackTrace;
                ZendatixUtil.EMail.MailToZendatixSync("AVKopieerProjects in " + Program.AVAdministratie + " foutmelding bij " + Program.AVGebruiker,
                    Foutmelding2);
                ZendatixUtil.ZendatixMessageBoxNew.Show("Het gaat mis bij het zoeken naar het eerste project, waarschuw Zendatix Consultancy\r\n\r\n" +
                    "Laatste foutmelding AccountView (hoeft hier niets mee te maken te hebben):\r\n" + foutmelding);
                return dt;
            }
            do
            {
                DataRow dr = dt.NewRow();
                dr["bb_type"] = AvGetField(oOBI, "bb_type");
                dr["comment"] = AvGetField(oOBI, "comment");
                dr["proj_code"] = AvGetField(oOBI, "proj_code").ToString().Trim();
                dr["cost_code"] = AvGetField(oOBI, "proj_code").ToString().Trim();
                dr["proj_desc"] = AvGetField(oOBI, "proj_desc");
                dr["cost_desc"] = AvGetField(oOBI, "proj_desc");
                dr["ext_desc"] = AvGetField(oOBI, "ext_desc");
                dr["proj_type"] = AvGetField(oOBI, "proj_type");
                dr["pro_stat"] = AvGetField(oOBI, "pro_stat");
                dr["sub_nr"] = AvGetField(oOBI, "sub_nr");
                dr["act_cost"] = AvGetField(oOBI, "act_cost");
                dr["act_proc"] = AvGetField(oOBI, "act_proc");
                dr["pct_fin"] = AvGetField(oOBI, "pct_fin");
                dr["emp_nr"] = AvGetField(oOBI, "emp_nr");
                Object oDat = new Object();
                try
                {
                    // Each date is converted in its own try. A non-date shows a message naming the
                    // project, and the row keeps DBNull for that date.
                    oDat = AvGetField(oOBI, "beg_date");
                    if (oDat.ToString() != "")
                    {
                        dr["beg_date"] = Convert.ToDateTime(oDat);
                    }
                }
                catch (Exception ex)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Bij project " + dr["proj_code"]?.ToString() + 
                        " is begindatum niet als geldige datum herkend, er staat nu: " + oDat.ToString()
                        + "\r\n" + ex.Message);
                }
                try
                {
                    oDat = AvGetField(oOBI, "end_date");
                    if (oDat.ToString() != "")
                    {
                        dr["end_date"] = Convert.ToDateTime(oDat);
                    }
                }
                catch (Exception ex)
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Bij project " + dr["proj_code"]?.ToString() +
                        " is einddatum niet als geldige datum herkend, er staat nu: " + oDat.ToString() + "\r\n" +
                        ex.Message);
                }
                // Starts as today and is overwritten only when the server's cng_date converts.
                dr["CNG_DATE"] = DateTime.Today;
                try { dr["CNG_DATE"] = Convert.ToDateTime(AvGetField(oOBI, "cng_date")); }
                catch { }
                if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    // With the medewerker flag, the first row is shown column by column once; Log
                    // stops this for later rows.
                    if (Log)
                    {
                        string Msg = "Geprobeerd wordt een row met de volgende info toe te voegen: ";
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            Msg = Msg + "\r\n" + dt.Columns[i].ColumnName + "\t\t" + dr[i].ToString();
                        }
                        ZendatixUtil.ZendatixMessageBoxNew.Show(Msg);
                        Log = false;
                    }
                }
                dt.Rows.Add(dr);
                try
                {
                    // An exception from move_next ends the loop after mailing the error, and the
                    // rows read so far are returned.
                    EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oOBI, null);
                }
                catch (Exception ex)
                {
                    EersteRowBeschikbaar = false;
                    string Foutmelding2 = "In VelmeVoClasses is in module AVKopieerProjects bij move_next de volgende fout opgetreden:\r\n"
                        + ex.Message + "\r\n\r\nStacktrace:\r\n" + Environment.StackTrace;
                    ZendatixUtil.EMail.MailToZendatixSync("AVKopieerProjects in " + Program.AVAdministratie + " foutmelding bij " + Program.AVGebruiker,
                    Foutmelding2);
                }
            }
            while (EersteRowBeschikbaar);
            if (ZendatixUtil.Program.ZendatixMedewerker)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Er zijn " + dt.Rows.Count.ToString() + " projecten uit AccountView gelezen");
            }
            return dt;
        }
        /// <summary>
        /// Copies OI1 open items whose cred_show equals Crediteuren and whose item_bal is not zero.
        /// RegelNr numbers the kept rows from 0 in read order, so three kept items get 0, 1 and 2,
        /// whatever records were skipped between them. A trn_date that does not convert becomes
        /// today.
        /// </summary>
        public DataTable AvKopieerOpenItem(Object Admin, Object AV, Boolean Crediteuren)
        {

            // A COM admin object makes Convert.ToBoolean throw, and that is ignored; only a boxed
            // false returns null.
            try { if (!Convert.ToBoolean(Admin)) { return null; } }
            catch { }
            Object OBI = AvBusObject(Admin, "OI1");
            DataTable dt = new DataTable();
            DataColumn SUB_NRCode;
            SUB_NRCode = new DataColumn("Sub_Nr", typeof(string));
            dt.Columns.Add(SUB_NRCode);
            // Create fourth column.
            DataColumn ColInv_nr;
            ColInv_nr = new DataColumn("Inv_Nr", typeof(string));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(ColInv_nr);
            DataColumn ColTrn_Date;
            ColTrn_Date = new DataColumn("Trn_Date", typeof(DateTime));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(ColTrn_Date);
            DataColumn ColItem_Bal;
            ColItem_Bal = new DataColumn("Item_Bal", typeof(double));
            // Add the Column to the DataColumnCollection.
            dt.Columns.Add(ColItem_Bal);
            DataColumn ColRegelNr;
            ColRegelNr = new DataColumn("RegelNr", typeof(int));
            dt.Columns.Add(ColRegelNr);
            DataColumn ColOmschr;
            ColOmschr = new DataColumn("trn_desc", typeof(string));
            dt.Columns.Add(ColOmschr);
            DataColumn ColAmt_pay;
            ColAmt_pay = new DataColumn("Amt_Pay", typeof(double));
            dt.Columns.Add(ColAmt_pay);
            DataColumn Colrem_date;
            Colrem_date = new DataColumn("rem_date", typeof(string));
            dt.Columns.Add(Colrem_date);
            DataColumn ColRem_cnt;
            ColRem_cnt = new DataColumn("rem_cnt", typeof(int));
            dt.Columns.Add(ColRem_cnt);
            DataColumn ColComment1;
            ColComment1 = new DataColumn("Comment1", typeof(string));
            dt.Columns.Add(ColComment1);
            dt.Columns.Add(new DataColumn("Dr_Amt", typeof(double)));
            dt.Columns.Add(new DataColumn("Cr_Amt", typeof(double)));
            dt.Columns.Add(new DataColumn("Item_Rec", typeof(double)));
            dt.Columns.Add(new DataColumn("Cred_Days", typeof(int)));
            int RegelNr = 0;
            Boolean EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OBI, null);
            do
            {
                if (Convert.ToBoolean(AvGetField(OBI, "cred_show")) == Crediteuren && Convert.ToDouble(AvGetField(OBI, "item_bal").ToString())  != 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["Sub_Nr"] = AvGetField(OBI, "sub_nr");
                    dr["Inv_Nr"] = AvGetField(OBI, "inv_nr");
                    Object Datum = AvGetField(OBI, "trn_date");
                    DateTime TrnDatum;
                    try
                    {
                        TrnDatum = Convert.ToDateTime(Datum);
                        dr["Trn_Date"] = TrnDatum;
                    }
                    catch
                    {
                        dr["Trn_Date"] = DateTime.Today;
                    }
                    dr["Item_Bal"] = AvGetField(OBI, "item_bal");
                    dr["amt_pay"] = AvGetField(OBI, "amt_pay");
                    dr["trn_desc"] = AvGetField(OBI, "trn_desc");
                    // rem_date is kept as text in a string column, unlike the DateTime column in
                    // AvKopieerAanmaanInfo.
                    dr["rem_date"] = AvGetField(OBI, "rem_date");
                    dr["rem_cnt"] = AvGetField(OBI, "rem_cnt");
                    dr["Comment1"] = AvGetField(OBI, "Comment1");
                    dr["dr_amt"] = AvGetField(OBI, "dr_amt");
                    dr["cr_amt"] = AvGetField(OBI, "cr_amt");
                    dr["item_rec"] = AvGetField(OBI, "item_rec");
                    dr["cred_days"] = AvGetField(OBI, "cred_days");
                    // Post-increment: the row gets the current number, then the counter moves on.
                    dr["RegelNr"] = RegelNr++;
                    dt.Rows.Add(dr);
                }
                EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, OBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Writes reminder count, date and note back to OI1 for every row with a non-empty rem_cnt,
        /// matching items by Inv_nr. Returns false only for a null Admin.
        /// </summary>
        public bool AvZetAanmaningsInformatie(Object Admin, DataTable AanmaningsInformatie, Object AV)
        {
            if (Admin == null) { return false; }
            Object oOpenItem = AvBusObject(Admin, "OI1");
            for (int i = 0; i < AanmaningsInformatie.Rows.Count; i++)
            {
                if (AanmaningsInformatie.Rows[i]["rem_cnt"].ToString() != "")
                {
                    AvZetAanmaningsInformatie(oOpenItem, AanmaningsInformatie.Rows[i]["Inv_nr"].ToString(),
                        Convert.ToInt32(AanmaningsInformatie.Rows[i]["rem_cnt"]), AanmaningsInformatie.Rows[i]["Comment1"].ToString(),
                        AanmaningsInformatie.Rows[i]["rem_date"].ToString(), AV);
                }
            }
            return true;
        }
        /// <summary>
        /// Locates the item by its trimmed invoice number. When it is found, rem_cnt is set,
        /// rem_date is set only when the count is above 0, the note is set and the record is
        /// committed; a failed commit shows a message. Returns true whether or not the item was
        /// found.
        /// </summary>
        private Boolean AvZetAanmaningsInformatie(Object OpenItem, string FactuurNummer,
            int AantalKerenAangemaand, string Notitie,
            string DatumLaatsteAanmaning, Object AV)
        {
            string SearchKey = "INV_NR = [" + FactuurNummer.Trim() + "]";
            Object[] Zoek = new Object[1];
            Zoek[0] = SearchKey;
            if ((bool)OpenItem.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, OpenItem,
                Zoek))
            {
                string Inv_Nr = AvGetField(OpenItem, "Inv_nr").ToString();
                set_field(OpenItem, "openitem.Rem_cnt", AantalKerenAangemaand, AV);
                if (AantalKerenAangemaand > 0)
                {
                    // The date text is parsed with the current culture; an empty or invalid text
                    // throws out of the method.
                    set_field(OpenItem, "openitem.Rem_date", Convert.ToDateTime(DatumLaatsteAanmaning), AV);
                }
                set_field(OpenItem, "openitem.Comment1", Notitie, AV);
                if (!InvokeMethod(OpenItem, "table_update"))
                {
                    ZendatixUtil.ZendatixMessageBoxNew.Show("Aanmaningsinformatie factuur " + Inv_Nr + " niet kunnen zetten.");
                }
            }
            return true;
        }
        /// <summary>
        /// Copies seven AC1 fields for every record.
        /// </summary>
        public DataTable AvKopieerAction(Object Admin)
        {
            Object OBI = AvBusObject(Admin, "AC1");
            DataTable dt = new DataTable();
            DataColumn NewDTColumn;
            NewDTColumn = new DataColumn("Act_Code", typeof(string));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Sub_Nr", typeof(string));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Emp_nr", typeof(string));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Area_Main", typeof(string));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Area_Sub", typeof(string));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("act_stat", typeof(int));
            dt.Columns.Add(NewDTColumn);
            NewDTColumn = new DataColumn("Act_abs", typeof(string));
            dt.Columns.Add(NewDTColumn);
            Boolean EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, OBI, null);
            do
            {
                DataRow dr;
                dr = dt.NewRow();
                dr["act_code"] = AvGetField(OBI, "act_code");
                dr["sub_nr"] = AvGetField(OBI, "sub_nr");
                dr["emp_nr"] = AvGetField(OBI, "emp_nr");
                dr["area_main"] = AvGetField(OBI, "area_main");
                dr["area_sub"] = AvGetField(OBI, "area_sub");
                dr["act_stat"] = AvGetField(OBI, "act_stat");
                dr["act_abs"] = AvGetField(OBI, "act_abs");
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)OBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, OBI, null);
            }
            while (EersteRowBeschikbaar);
            return dt;
        }
        /// <summary>
        /// Het ophalen van een specifiek velden uit AccountView
        /// </summary>
        /// <param name="BusObj"></param>
        /// <param name="fieldname"></param>
        /// <returns></returns>
        public object AvGetField(object BusObj, string fieldname)
        {
            // Any exception from get_field, including the one from a null BusObj, gives an empty
            // string. Callers cannot tell a failed read from an empty value, so they test
            // ToString() != "".
            Object result;
            Object[] oArgsGetField = new Object[1];
            oArgsGetField[0] = fieldname;
            try
            {
                result = BusObj.GetType().InvokeMember("get_field", BindingFlags.InvokeMethod, null, BusObj, oArgsGetField);
            }
            catch
            {
                result = "";
            }
            return result;
        }
        /// <summary>
        /// Aanroep van methode Locate
        /// </summary>
        /// <param name="BusObj"></param>
        /// <param name="zoekstring"></param>
        /// <returns></returns>
        public bool AvLocate(object BusObj, string zoekstring)
        {
            // Single-argument locate that returns the server's boolean result.
            object[] oArgsLocate = new Object[1];
            oArgsLocate[0] = zoekstring;
            return (bool)BusObj.GetType().InvokeMember("locate", BindingFlags.InvokeMethod, null, BusObj, oArgsLocate);
        }
        /// <summary>
        /// Copies PJ1 projects whose code starts with ProjCode, using the filter "PROJ_CODE like
        /// 'P1*'" for ProjCode P1. A failing set_filter is ignored, and the scan then returns all
        /// projects. Each column name is also the field name read from the server. Requires act_pj.
        /// </summary>
        public DataTable dtAVProjects(Object AV, Object Admin, string ProjCode)
        {
            if (!AvBevatModule(AV, "act_pj"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Uw AccountView licentie bevat niet de projectenmodule, neem contact op met Zendatix Consultancy");
                return null;
            }
            Object oOBI = AvBusObject(Admin, "PJ1");
            DataTable dt = new DataTable();
            DataColumn New1;
            New1 = new DataColumn("PROJ_CODE", typeof(string));
            dt.Columns.Add(New1);
            New1 = new DataColumn("PROJ_DESC", typeof(string));
            dt.Columns.Add(New1);
            New1 = new DataColumn("SUB_NR", typeof(string));
            dt.Columns.Add(New1);
            New1 = new DataColumn("PROJ_TYPE", typeof(string));
            dt.Columns.Add(New1);
            New1 = new DataColumn("EMP_NR", typeof(string));
            dt.Columns.Add(New1);
            New1 = new DataColumn("COMMENT", typeof(string));
            dt.Columns.Add(New1);
            New1 = new DataColumn("PRO_STAT", typeof(System.Byte));
            dt.Columns.Add(New1);
            New1 = new DataColumn("PCT_FIN", typeof(System.Single));
            dt.Columns.Add(New1);
            New1 = new DataColumn("BEG_DATE", typeof(DateTime));
            dt.Columns.Add(New1);
            Object[] oArgsSetFilter = new Object[1];
            oArgsSetFilter[0] = "PROJ_CODE like '" + ProjCode + "*'";
            try
            {
                oOBI.GetType().InvokeMember("set_filter", BindingFlags.InvokeMethod, null, oOBI, oArgsSetFilter);
            }
            catch
            {
            }
            Boolean EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oOBI, null);
            while (EersteRowBeschikbaar)
            {
                DataRow dr;
                dr = dt.NewRow();
                for (int a = 0; a < dt.Columns.Count; a++)
                {
                    dr[a] = AvGetField(oOBI, dt.Columns[a].ColumnName);
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oOBI, null);
            }
            return dt;
        }
        /// <summary>
        /// Copies SUB_NR and ACCT_NAME of CM1 contacts whose number contains Sub_Nr. The second
        /// assignment replaces the first, so the filter sent is AT('x',CONTACT.SUB_NR) &gt; 0 for
        /// Sub_Nr x. In xBase syntax AT returns the position of the first text within the second,
        /// so the filter is true wherever x occurs.
        /// </summary>
        public DataTable dtAVContacts(Object AV, Object Admin, string Sub_Nr)
        {
            Object oOBI = AvBusObject(Admin, "CM1");
            DataTable dt = new DataTable();
            DataColumn New1;
            New1 = new DataColumn("SUB_NR", typeof(string));
            dt.Columns.Add(New1);
            New1 = new DataColumn("ACCT_NAME", typeof(string));
            dt.Columns.Add(New1);
            Object[] oArgsSetFilter = new Object[1];
            oArgsSetFilter[0] = "SUB_NR = '" + Sub_Nr + "*'";
            oArgsSetFilter[0] = "AT('" + Sub_Nr + "',CONTACT.SUB_NR) > 0";
            // Unlike dtAVProjects, a set_filter failure here is not caught and is passed on to the
            // caller.
            oOBI.GetType().InvokeMember("set_filter", BindingFlags.InvokeMethod, null, oOBI, oArgsSetFilter);
            Boolean EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_first", BindingFlags.InvokeMethod, null, oOBI, null);
            while (EersteRowBeschikbaar)
            {
                DataRow dr;
                dr = dt.NewRow();
                for (int a = 0; a < dt.Columns.Count; a++)
                {
                    dr[a] = AvGetField(oOBI, dt.Columns[a].ColumnName);
                }
                dt.Rows.Add(dr);
                EersteRowBeschikbaar = (bool)oOBI.GetType().InvokeMember("move_next", BindingFlags.InvokeMethod,
                    null, oOBI, null);
            }
            return dt;
        }
        /// <summary>
        /// Adds a USRL document link for the record given by tbl_name and pkey_val, with file, type
        /// and descriptions, and src_id set to the literal text .F.. A failed commit shows two
        /// messages, is cancelled and returns false.
        /// </summary>
        public Boolean AVAddDocument(Object AV, Object Admin, string tbl_name, string pkey_val,
            string link_file, string type_file, string pkey_desc, string doc_desc, string tbl_desc)
        {
            Object oObj;
            Object[] oArgsOpenBusObj = new Object[1];
            oArgsOpenBusObj[0] = "USRL";
            oObj = Admin.GetType().InvokeMember("create_object", BindingFlags.InvokeMethod, null, Admin,
                oArgsOpenBusObj);
            InvokeMethod(oObj, "record_insert");
            set_field(oObj, "tbl_name", tbl_name, AV);
            set_field(oObj, "pkey_val", pkey_val, AV);
            set_field(oObj, "link_file", link_file, AV);
            set_field(oObj, "pkey_desc", pkey_desc, AV);
            set_field(oObj, "doc_desc", doc_desc, AV);
            set_field(oObj, "tbl_desc", tbl_desc, AV);
            set_field(oObj, "src_id", ".F.", AV);
            set_field(oObj, "type_file", type_file, AV);
            if (!InvokeMethod(oObj, "table_update"))
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Documentkoppeling " + pkey_desc + "  toevoegen niet gelukt");
                ZendatixUtil.ZendatixMessageBoxNew.Show(AVMsg_Last());
                InvokeMethod(oObj, "cancel_update");
                return false;
            }
            return true;
        }
    }
}
