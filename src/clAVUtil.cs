/*
 * Acts as a static gateway to the accounting session held in the Program fields oAV, AV and Admin.
 * Each reader and writer first calls OpenAccountView, which creates oAV once, and most then call
 * OpenAdministratie to open the session AV and the administration Admin. Whenever a session is
 * opened, it is closed with AvLogout. Writers first check their required columns with
 * ControleerVerplichteVelden. Many problems are not thrown but appended to the shared
 * Foutmeldingen and DebugBerichten lists, which callers read after a false or null result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ZendatixUtil;

namespace VelmeVo
{
    public static class clAVUtil
    {
        /// <summary>
        /// Copied into oAV.ShowDebugMessages when oAV is created and again whenever the property
        /// below is set.
        /// </summary>
        private static bool _toonDebugBerichten = true;
        private static bool _toonFoutmeldingen = true;

        /// <summary>
        /// Shared by all methods and never cleared in this class, so messages accumulate across
        /// calls until a caller empties the list.
        /// </summary>
        public static List<string> Foutmeldingen = new List<string>();
        public static List<string> DebugBerichten = new List<string>();

		/// <summary>
		/// Lists the administrations without selecting one, so only the session AV is needed and
		/// OpenAdministratie is not called; returns null when OpenAccountView fails.
		/// </summary>
		public static DataTable LeesAdministratieCodes()
		{
			DataTable RetourTabel = null;
			if (OpenAccountView())
			{
				// Reuses an existing session; the session is opened here only when AV is null.
				if (Program.AV == null)
				{
					Program.AV = Program.oAV.AvOpen("Lordaro", false);
				}
				try
				{
					RetourTabel = Program.oAV.AdministratieLijst(Program.AV);
				}
				finally
				{
					// Logs out even when the listing throws; with no catch, the exception still
					// reaches the caller.
					Program.oAV.AvLogout(Program.AV);
				}
			}
			return RetourTabel;
		}
        /// <summary>
        /// Returns null if either open step fails, otherwise the table returned by
        /// AvKopieerArtikelen.
        /// </summary>
        public static DataTable LeesArtikelen()
        {
            DataTable ArtikelTabel = null;
            if (OpenAccountView() && OpenAdministratie())
            {
                try
                {
                    ArtikelTabel = Program.oAV.AvKopieerArtikelen(Program.Admin, "", Program.AV);
                }
                finally
                {
                    Program.oAV.AvLogout(Program.AV);
                }
            }
            return ArtikelTabel;
        }
        /// <summary>
        /// PROJ_CODE is required. INV_NR, TRN_DATE and AVMELDING are added when missing, before the
        /// journal search for the given sales journal code. Audits is replaced by the returned
        /// table, and the result is true only when that call returns without an exception.
        /// </summary>
        public static bool LeesFacturen(ref DataTable Audits, string VerkoopDagboekCode)
        {
            bool bRetourStatus = false;
            if (!Audits.Columns.Contains("PROJ_CODE"))
            {
                Foutmeldingen.Add("Veld PROJ_CODE is een verplicht veld, bewerking afgebroken");
            }
            else
            {
                if (OpenAccountView() && OpenAdministratie())
                {
                    createField(Audits, "INV_NR", typeof(string));
                    createField(Audits, "TRN_DATE", typeof(DateTime));
                    createField(Audits, "AVMELDING", typeof(string));
                    try
                    {
                        Audits = Program.oAV.ZoekProjectInJournaal(Program.Admin, Audits, VerkoopDagboekCode);
                        bRetourStatus = true;
                    }
                    finally
                    {
                        Program.oAV.AvLogout(Program.AV);
                    }
                }
            }
            return bRetourStatus;
		}

        /// <summary>
        /// Returns null if either open step fails; an exception from the copy still propagates
        /// after logout.
        /// </summary>
        public static DataTable LeesOpenFacturen()
        {
            DataTable OpenFacturen = null;
            if (OpenAccountView() && OpenAdministratie())
            {
                try
                {
                    OpenFacturen = Program.oAV.AvKopieerOpenItem(Program.Admin, Program.AV, false);
                }
                finally
                {
                    Program.oAV.AvLogout(Program.AV);
                }
            }
            return OpenFacturen;
        }

        /// <summary>
        /// Returns true unconditionally, so OpenAccountView always takes its first branch.
        /// </summary>
        public static Boolean IsAVOpComputer()
        {
			return true;
		}

        /// <summary>
        /// Requires AD_NAME and EMP_NR and writes the rows to table EM1, passing EMP_NR as the
        /// final argument. Exceptions are caught into Foutmeldingen, so false means a missing
        /// column, a failed open or a write error.
        /// </summary>
        public static Boolean SchrijfMedewerkers(ref DataTable dtMedewerkers)
        {
            string[] columnNames = { "AD_NAME", "EMP_NR" };
            bool goed = false;

            if (ControleerVerplichteVelden(columnNames, dtMedewerkers, "dtMedewerkers"))
            {
                if (OpenAccountView() && OpenAdministratie())
                {
                    try
                    {
                        Program.oAV.AvAddTableData(dtMedewerkers, Program.AV, Program.Admin, "EM1", ToonFoutmeldingen, "EMP_NR");
                        goed = true;
                    }
                    catch (Exception ex)
                    {
                        Foutmeldingen.Add("Een onverwachte fout is opgetreden, de omschrijving is: \r\n" + ex.Message);
                    }
                    finally
                    {
                        Program.oAV.AvLogout(Program.AV);
                    }
                }
            }
            return goed;
        }
        /// <summary>
        /// Writes customer rows to table AR1 after all twelve listed columns are found, passing
        /// SUB_NR as the final argument; errors are reported as in SchrijfMedewerkers.
        /// </summary>
        public static Boolean SchrijfDebiteuren(ref System.Data.DataTable NieuweDebiteuren)
        {
            bool retourstatus = false;
            string[] columnNames = { "ACCT_NR", "ACCT_NAME", "SUB_NR", "SRC_CODE", "PO_BOX", "PO_CITY", "PO_CODE", "ADDRESS1", "POST_CODE", "CITY", "ADMIN_NAME", "MAIL_BUS" };

            if (ControleerVerplichteVelden(columnNames, NieuweDebiteuren, "NieuweDebiteuren"))
            {
                if (OpenAccountView() && OpenAdministratie())
                {
                    try
                    {
                        Program.oAV.AvAddTableData(NieuweDebiteuren, Program.AV, Program.Admin, "AR1", ToonFoutmeldingen, "SUB_NR");
                        retourstatus = true;
                    }
                    catch (Exception ex)
                    {
                        Foutmeldingen.Add("Een onverwachte fout is opgetreden, de omschrijving is: \r\n" + ex.Message);
                    }
                    finally
                    {
                        Program.oAV.AvLogout(Program.AV);
                    }
                }
            }
            return retourstatus;
        }
        
        /// <summary>
        /// The setter also pushes the value into an existing oAV; if oAV does not exist yet,
        /// OpenAccountView copies the value when it creates it.
        /// </summary>
        public static Boolean ToonDebugBerichten
        {
            get { return _toonDebugBerichten; }
            set
            {
                _toonDebugBerichten = value;
                if (Program.oAV != null)
                {
                    Program.oAV.ShowDebugMessages = _toonDebugBerichten;
                }
            }
        }
        /// <summary>
        /// Only stored here; passed to each AvAddTableData call in this class.
        /// </summary>
        public static Boolean ToonFoutmeldingen
        {
            get { return _toonFoutmeldingen; }
            set { _toonFoutmeldingen = value; }
        }

        /// <summary>
        /// Checks every name instead of stopping at the first gap, so one call logs each missing
        /// column. For example, a table lacking both AD_NAME and EMP_NR yields two messages and
        /// false.
        /// </summary>
        public static bool ControleerVerplichteVelden(string[] VeldNamen, DataTable Tabel, string TabelNaam)
        {
            bool retourstatus = true;
            foreach (string VeldNaam in VeldNamen)
            {
                if (!Tabel.Columns.Contains(VeldNaam))
                {
                    retourstatus = false;
                    Foutmeldingen.Add("Veldnaam " + VeldNaam + " ontbreekt in tabel " + TabelNaam + "\r\nBewerking afgebroken");
                }
            }
            return retourstatus;
        }

		/// <summary>
		/// Adds the column only when it is absent; an existing column keeps its current type, even
		/// if that differs from VeldType.
		/// </summary>
		public static void createField(DataTable Tabel, string VeldNaam, Type VeldType)
		{
			if (!Tabel.Columns.Contains(VeldNaam))
			{
				Tabel.Columns.Add(VeldNaam, VeldType);
			}
		}

        /// <summary>
        /// Requires ten columns, including AVMELDING and AVTOEGEVOEGD. It writes to PJ1 only when
        /// the module act_pj is present, and NewAudits is replaced by the table the write returns.
        /// </summary>
        public static Boolean SchrijfAudits(ref System.Data.DataTable NewAudits)
        {
            bool retourstatus = false;
            string[] columnNames = { "PROJ_CODE", "BEG_DATE", "PROJ_DESC", "PROJ_TYPE", "SUB_NR", "BUD_COST", "BUD_PROC", "EMP_NR", "AVMELDING", "AVTOEGEVOEGD" };
            if (ControleerVerplichteVelden(columnNames, NewAudits, "NewAudits"))
            {
                if (OpenAccountView() && OpenAdministratie())
                {
                    // The session is logged out here because this early return lies outside the
                    // try block whose finally handles logout.
                    if (!Program.oAV.AvBevatModule(Program.AV, "act_pj"))
                    {
                        DebugBerichten.Add("Object PJ1 zit niet in de licentie, SchrijfAudits afgebroken");
                        Program.oAV.AvLogout(Program.AV);
                        return false;
                    }
                    // Creates COST_CODE and PRO_STAT if missing so that the loop below can fill
                    // them.
                    createField(NewAudits, "COST_CODE", typeof(string));
                    createField(NewAudits, "PRO_STAT", typeof(int));
                    for (int i = 0; i < NewAudits.Rows.Count; i++)
                    {
                        // A new column holds DBNull, whose ToString is empty, so such a row gets
                        // its project code as cost code and status 4. For example, PROJ_CODE P100
                        // becomes COST_CODE P100 with PRO_STAT 4, while rows that already have a
                        // cost code keep their PRO_STAT.
                        if (NewAudits.Rows[i]["COST_CODE"].ToString() == "")
                        {
                            NewAudits.Rows[i]["COST_CODE"] = NewAudits.Rows[i]["PROJ_CODE"].ToString();
                            NewAudits.Rows[i]["PRO_STAT"] = 4; //Voortgang,
                        }
                    }
                    try
                    {
                        NewAudits = Program.oAV.AvAddTableData(NewAudits, Program.AV, Program.Admin, "PJ1", ToonFoutmeldingen);
                        retourstatus = true;
                    }
                    catch (Exception ex)
                    {
                        Foutmeldingen.Add("Een onverwachte fout is opgetreden, de omschrijving is: \r\n" + ex.Message);
                    }
                    finally
                    {
                        Program.oAV.AvLogout(Program.AV);
                    }
                }
            }
            return retourstatus;
        }

        /// <summary>
        /// Creates Program.oAV once from the stored user name and password and reuses it
        /// afterwards. An empty name or password blocks creation and logs a message. The result
        /// only tells whether oAV exists; no session is opened here.
        /// </summary>
        public static Boolean OpenAccountView()
        {
            if (IsAVOpComputer())
            {
                if (Program.oAV == null)
                {
                    if ((Program.AVGebruiker == "") || (Program.AVWachtwoord == ""))
                    {
                        Foutmeldingen.Add("AccountView gebruiker en/of wachtwoord is nog niet ingesteld");
                        return false;
                    }
                    else
                    {
                        Program.oAV = new AccountView(Program.AVGebruiker, Program.AVWachtwoord, "Lordaro");
                        // Applies the current debug setting, because the property setter can only
                        // reach an oAV that already exists.
                        Program.oAV.ShowDebugMessages = _toonDebugBerichten;
                    }
                }
            }
            else
            {
                Foutmeldingen.Add("OpenAccountView, AccountView is niet aangetroffen op deze computer");
                return false;
            }
            if (Program.oAV == null)
            {
                Foutmeldingen.Add("Program.oAV == null, waarschuw Zendatix Consultancy");
            }
            return (Program.oAV != null);
        }

        /// <summary>
        /// Expects OpenAccountView to have created oAV. It makes sure session Program.AV is open
        /// and Program.Admin holds the administration named by Program.AVAdministratie, reporting
        /// stages through message boxes. Success means Admin's runtime type name is __ComObject; on
        /// failure the session is logged out and false is returned.
        /// </summary>
        public static Boolean OpenAdministratie()
        {
            // Program.oAV testen op VelmeVo.AccountView
            try
            {
                if (Program.oAV == null)
                {
                    ZendatixMessageBoxNew.Show("Programmeerfout, open eerst AccountView", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    return false;
                }

                // Takes this branch only when oAV.ToString() yields exactly this text; any other
                // value leads to the message in the else branch.
                if (Program.oAV.ToString() == "VelmeVo.AccountView")
                {
                    ZendatixMessageBoxNew.Show("Program.oAV.ToString() == VelmeVo.AccountView", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");

                    try
                    {
                        ZendatixMessageBoxNew.Show("Program.Admin wordt aangemaakt met " + Program.AVAdministratie, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");

                        // AV is opened and Admin created in this block only when AV is still null.
                        // An AvOpen failure is swallowed here, leaving AV null for the checks
                        // further down.
                        if (Program.AV == null)
                        {
                            try
                            {
                                Program.AV = Program.oAV.AvOpen("Lordaro", false);
                            }
                            catch { }
                            Program.Admin = Program.oAV.AvAdmin(Program.AV, Program.AVAdministratie);
                            // A COM object at this point ends the method with success, skipping
                            // the open and login steps below.
                            if (Program.Admin.GetType().Name == "__ComObject")
                            {
                                ZendatixMessageBoxNew.Show("Admin object is al een ComObject, vroegtijdig true terug gegeven", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                                // Admin is net geopend, klaar hier.
                                return true;
                            }
                        }
                    }
                    catch
                    {
                        ZendatixMessageBoxNew.Show("Program.oAV.AvAdmin(Program.AV, Program.AVAdministratie); niet gelukt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");

                    }
                }
                else
                {
                    ZendatixMessageBoxNew.Show("OpenAdministratie, de derde mogelijkheid. " + Program.oAV.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");

                }
            }
            catch
            {
                ZendatixMessageBoxNew.Show("OpenAdministratie, test op Program.oAV loopt verkeerd", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
            }

            // Als Program.AV NULL is, openen
            if (Program.AV == null)
            {
                try
                {
                    Program.AV = Program.oAV.AvOpen("Lordaro", false);
                }
                catch
                {
                    ZendatixMessageBoxNew.Show("SolnodorAV.clAVUtil.OpenAdministratie() Program.AV was Null, maar openen niet gelukt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
            }
            else
            {
                ZendatixMessageBoxNew.Show("SolnodorAV.clAVUtil.OpenAdministratie() Program.AV was niet geopend, proberen in te loggen met gebruiker: " + Program.AVGebruiker, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");

                Program.oAV.AvLogin(Program.AV, Program.AVGebruiker, Program.AVWachtwoord);
            }

            // Stops before AvAdmin, which would otherwise receive a null session.
            if (Program.AV == null)
            {
                ZendatixMessageBoxNew.Show("OpenAdministratie(): Program.AV is nog null", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return false;
            }

            // AvAdmin
            Program.Admin = Program.oAV.AvAdmin(Program.AV, Program.AVAdministratie);
            // Anything other than a COM object counts as failure, and the session is logged out
            // here because callers only log out after a successful open.
            if (Program.Admin.GetType().Name != "__ComObject")
            {
                Program.oAV.AvLogout(Program.AV);
            }
            return (Program.Admin.GetType().Name == "__ComObject");
        }
    }
}
