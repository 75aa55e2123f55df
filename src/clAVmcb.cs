/*
 * Builds the fixed project-status choice list and passes it to Formulieren.MaakMcbAsync, together
 * with the form, the Voorbeeld text box, the tooltip and the name mcbProjectStatus. The list is an
 * in-memory table of nine numbered statuses, with Status named as the value column and
 * Omschrijving as the text column. The helper's result is returned unchanged.
 */
using ZendatixUtil;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using Edneeis.Controls;

namespace VelmeVo
{
    public static class clAVmcb
    {
        public async static Task<bool> mcbProjectStatusCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
		{
            // Status is typed Int32, so codes 1 to 9 are numeric rather than text.
            DataTable dtMac = new DataTable();
                dtMac.Columns.Add(new DataColumn("Status", typeof(Int32)));
                dtMac.Columns.Add(new DataColumn("Omschrijving", typeof(string)));
                dtMac.Rows.Add(1, "Aanvraag");
                dtMac.Rows.Add(2, "Offerte");
                dtMac.Rows.Add(3, "In portefeuille");
                dtMac.Rows.Add(4, "Lopend");
                dtMac.Rows.Add(5, "Onderbroken");
                dtMac.Rows.Add(6, "Doorlopend");
                dtMac.Rows.Add(7, "Afgesloten");
                dtMac.Rows.Add(8, "Vervallen offerte");
                dtMac.Rows.Add(9, "Financieel afgesloten");
			

			string[,] arrcolumnNames = { { "Status", "Status", "0" }, { "Omschrijving", "Omschrijving", "250" } };
			return await ZendatixUtil.Formulieren.MaakMcbAsync(Formulier, Voorbeeld, dtMac, "mcbProjectStatus", arrcolumnNames, "Status", "Omschrijving", ttHelpTekst);
		}
	}
}
