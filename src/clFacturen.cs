/*
 * Prepares concept sales orders and their lines and, unless only preparation is requested, writes
 * them as one header-detail batch. After both tables pass the required-column checks in clAVUtil,
 * missing columns are added and filled from existing ones, and the line columns are reordered. The
 * write opens the session through clAVUtil and logs out in finally. Progress and errors go to this
 * class's own Foutmeldingen; clAVUtil.DebugBerichten is copied in when an open step fails.
 */
using System;
using System.Collections.Generic;
using System.Data;

using ZendatixUtil;

namespace VelmeVo
{
    public static class clFacturen
    {
        /// <summary>
        /// Passed to AvAddTableDataDetail; kept separately from clAVUtil.ToonFoutmeldingen.
        /// </summary>
        public static bool ToonFoutmeldingen = true;

        public static List<string> Foutmeldingen = new List<string>();

        /// <summary>
        /// Returns true after preparation alone when AlleenAanpassen is set, otherwise only when
        /// the write completes without an exception. Once the column checks pass, both tables are
        /// changed in place whatever the outcome.
        /// </summary>
        public static Boolean SchrijfConcepten(ref DataTable NieuweConcepten, ref DataTable NieuweConceptRegels, Boolean AlleenAanpassen)
        {
            bool retourstatus = false;
            string[] ConceptNamen = { "PROJ_CODE", "ORD_NR", "ORD_DATE", "SUB_NR", "PROJ_DESC", "EXT_DESC", "RPL_DEL" };
            string[] ConceptRegelNamen = { "ORD_NR", "ART_QTY", "ART_PX", "ART_AMT", "ART_CODE", "ART_DESC1" };

            if (clAVUtil.ControleerVerplichteVelden(ConceptNamen, NieuweConcepten, "NieuweConcepten") && clAVUtil.ControleerVerplichteVelden(ConceptRegelNamen, NieuweConceptRegels, "NieuweConceptRegels"))
            {
                Foutmeldingen.Add("Controle verplichte velden succesvol afgerond");
                clAVUtil.createField(NieuweConcepten, "RPL_INV", typeof(string));
                clAVUtil.createField(NieuweConcepten, "RPL_DEL", typeof(string));
                clAVUtil.createField(NieuweConcepten, "DEL_DATE", typeof(DateTime));
                clAVUtil.createField(NieuweConcepten, "INV_DATE", typeof(DateTime));
                clAVUtil.createField(NieuweConcepten, "DOC_NR", typeof(string));
                clAVUtil.createField(NieuweConcepten, "InAV", typeof(bool));
                clAVUtil.createField(NieuweConcepten, "AVToegevoegd", typeof(bool));
                clAVUtil.createField(NieuweConcepten, "AVMelding", typeof(string));
                // Each header copies its customer number into RPL_INV and RPL_DEL, its order date
                // into DEL_DATE and INV_DATE and its order number into DOC_NR, and starts with
                // both flags false. For example, ORD_NR 5001 with SUB_NR 20 gives DOC_NR 5001,
                // RPL_INV 20 and RPL_DEL 20.
                foreach (DataRow dtRow in NieuweConcepten.Rows)
                {
                    dtRow["RPL_INV"] = dtRow["SUB_NR"];
                    dtRow["RPL_DEL"] = dtRow["SUB_NR"];
                    dtRow["DEL_DATE"] = dtRow["ORD_DATE"];
                    dtRow["INV_DATE"] = dtRow["ORD_DATE"];
                    dtRow["DOC_NR"] = dtRow["ORD_NR"];
                    dtRow["InAV"] = false;
                    dtRow["AVToegevoegd"] = false;
                    // Uses Program.oAV directly, so oAV must already exist even when
                    // AlleenAanpassen is true; OpenAccountView is only called later.
                    Program.oAV.DebugMessages.Add("Project: " + dtRow["PROJ_CODE"].ToString() + ", Ordernummer: " + dtRow["ORD_NR"].ToString());                    
                }
                clAVUtil.createField(NieuweConceptRegels, "TINV_QTY", typeof(double));
                clAVUtil.createField(NieuweConceptRegels, "DOC_NR", typeof(string));
                // Moves ART_AMT to the last position, then ART_CODE to position 1 and DOC_NR to
                // position 2. SetOrdinal shifts the other columns, so the order of these three
                // calls determines the final layout.
                NieuweConceptRegels.Columns["ART_AMT"].SetOrdinal(NieuweConceptRegels.Columns.Count-1);
                NieuweConceptRegels.Columns["ART_CODE"].SetOrdinal(1);
                NieuweConceptRegels.Columns["DOC_NR"].SetOrdinal(2);
                Foutmeldingen.Add("Aanpassen tabellen succesvol afgerond");
                foreach (DataRow dtRow in NieuweConceptRegels.Rows)
                {
                    // Each line's TINV_QTY is set to its ART_QTY, and DOC_NR mirrors ORD_NR so
                    // that it matches the header's DOC_NR for the same order.
                    dtRow["TINV_QTY"] = dtRow["ART_QTY"];
                    dtRow["DOC_NR"] = dtRow["ORD_NR"];
                    Program.oAV.DebugMessages.Add("Ordernummer: " + dtRow["ORD_NR"].ToString() + ", aantal: " + dtRow["ART_QTY"].ToString() + ", prijs: " + dtRow["ART_PX"].ToString() + ", bedrag: " + dtRow["ART_AMT"].ToString());
                }

                if (!AlleenAanpassen)
                {
                    // On failure, clAVUtil.DebugBerichten is copied in so that a caller reading
                    // only this class's list can see those messages.
                    if (!clAVUtil.OpenAccountView())
                    {
                        Foutmeldingen.Add("Het is misgegaan in OpenAccountView");
                        for (int i = 0; i < clAVUtil.DebugBerichten.Count; i++)
                        {
                            Foutmeldingen.Add(clAVUtil.DebugBerichten[i]);
                        }
                        return retourstatus;
                    }
                    if (!clAVUtil.OpenAdministratie())
                    {
                        Foutmeldingen.Add("Het is misgegaan in OpenAdministratie");
                        for (int i = 0; i < clAVUtil.DebugBerichten.Count; i++)
                        {
                            Foutmeldingen.Add(clAVUtil.DebugBerichten[i]);
                        }
                        return retourstatus;
                    }
                    try
                    {
                        // Headers go to SI1 and lines to soi_line, with ORD_NR as the final
                        // argument; both tables are passed by ref so the call can replace them.
                        Program.oAV.AvAddTableDataDetail(ref NieuweConcepten, ref NieuweConceptRegels, Program.AV, Program.oAV, Program.Admin, "SI1", "soi_line", ToonFoutmeldingen, "ORD_NR");
                        retourstatus = true;
                    }
                    catch(Exception ex)
                    {
                        Foutmeldingen.Add("Een onverwachte fout is opgetreden, de omschrijving is: \r\n" + ex.Message);
                    }
                    finally
                    {
                        // Runs after success and after a caught error alike, so this message is
                        // added every time a write is attempted.
                        Foutmeldingen.Add("De finally instructie");
                        Program.oAV.AvLogout(Program.AV);
                    }
                }
                else
                {
                    return true;
                }
                
            }
            else
            {
                Foutmeldingen.Add("Verplichte velden niet gevuld, waarschuw Zendatix Consultancy");
            }

            return retourstatus;
        }
    }
    }
