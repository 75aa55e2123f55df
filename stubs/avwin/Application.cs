/*
 * Stand-in for AccountView's automation server (ProgID avwin.Application), the host program that
 * this project drives and that can't be had here. It is not a rebuild: it keeps each administration
 * as a DataSet XML file <code>.xml (one table per business-object code, with its columns and key)
 * in the folder that the environment variable AVWIN_DATA names, so that AccountView.cs, clAVUtil and
 * clFacturen run against real data. Only the members that those callers invoke by reflection are
 * here, under the names (and case) they use. After logout no business object can be opened. The
 * licence manager refuses every module.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace avwin
{
    [ProgId("avwin.Application")]
    public class Application
    {
        internal bool ingelogd;

        public string msg_last { get; internal set; } = "";
        public string ver_nr { get { return "0900"; } }
        public object active_admin { get; private set; }
        public object license_manager { get; } = new LicenseManager();

        internal static string DataMap
        {
            get { return Environment.GetEnvironmentVariable("AVWIN_DATA") ?? Directory.GetCurrentDirectory(); }
        }

        /// <summary>Null for both arguments is the solo login; an empty user name is refused.</summary>
        public bool login(object gebruiker, object wachtwoord)
        {
            if (gebruiker != null && gebruiker.ToString().Trim() == "")
            {
                msg_last = "Inloggen niet gelukt: geen gebruikersnaam opgegeven";
                return false;
            }
            ingelogd = true;
            return true;
        }

        public void logout()
        {
            ingelogd = false;
        }

        public void open_admin(string code)
        {
            active_admin = null;
            string bestand = Path.Combine(DataMap, code + ".xml");
            if (!ingelogd)
            {
                msg_last = "Administratie " + code + " niet geopend: niet ingelogd";
                return;
            }
            if (!File.Exists(bestand))
            {
                msg_last = "Administratie " + code + " niet gevonden";
                return;
            }
            DataSet gegevens = new DataSet();
            gegevens.ReadXml(bestand, XmlReadMode.ReadSchema);
            active_admin = new __ComObject(this, code, gegevens, bestand);
        }

        /// <summary>Only the administration list (ADL): one row per data file in AVWIN_DATA.</summary>
        public object create_object(string code)
        {
            if (code.ToUpper() != "ADL")
            {
                msg_last = "Object " + code + " bestaat niet";
                throw new ArgumentException(msg_last);
            }
            DataTable lijst = new DataTable("ADL");
            lijst.Columns.Add("ADM_CODE", typeof(string));
            lijst.Columns.Add("ADM_DESC", typeof(string));
            lijst.Columns.Add("ADM_DIR", typeof(string));
            foreach (string bestand in Directory.GetFiles(DataMap, "*.xml"))
            {
                DataSet gegevens = new DataSet();
                gegevens.ReadXml(bestand, XmlReadMode.ReadSchema);
                lijst.Rows.Add(Path.GetFileNameWithoutExtension(bestand), gegevens.DataSetName, DataMap);
            }
            return new BusinessObject(this, null, lijst);
        }
    }

    public class LicenseManager
    {
        /// <summary>A licence stand-in: no module is ever licensed.</summary>
        [IndexerName("get_mod")]
        public bool this[string module] { get { return false; } }

        public string get_lic_name { get { return "Geen licentie"; } }
    }

    /// <summary>
    /// An opened administration. The callers test that it is a COM object (its type name and
    /// ToString), so the stand-in carries the name that such an object has.
    /// </summary>
    public class __ComObject
    {
        private readonly Application app;
        private readonly string bestand;
        internal readonly DataSet Gegevens;

        public string adm_code { get; }

        internal __ComObject(Application app, string code, DataSet gegevens, string bestand)
        {
            this.app = app;
            adm_code = code;
            Gegevens = gegevens;
            this.bestand = bestand;
        }

        public object create_object(string code)
        {
            if (!app.ingelogd)
            {
                app.msg_last = "Business object " + code + " niet geopend: niet ingelogd";
                throw new InvalidOperationException(app.msg_last);
            }
            DataTable tabel = Gegevens.Tables[code];
            if (tabel == null)
            {
                app.msg_last = "Business object " + code + " bestaat niet in administratie " + adm_code;
                throw new ArgumentException(app.msg_last);
            }
            return new BusinessObject(app, this, tabel);
        }

        internal void Bewaar()
        {
            Gegevens.AcceptChanges();
            Gegevens.WriteXml(bestand, XmlWriteMode.WriteSchema);
        }

        public override string ToString()
        {
            return "System.__ComObject";
        }
    }
}
