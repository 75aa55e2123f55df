/*
 * Stand-in for ZendatixUtil.Excel, the maker's export helper (ZendatixUtil is not served by any
 * registry). The CSV is written as text; the .xls is written by NPOI.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ZendatixUtil
{
    public static class Excel
    {
        public static void ExportdtNaarCSV(string Bestand, DataTable Tabel, bool MetKoppen, char Scheiding)
        {
            using (StreamWriter schrijver = new StreamWriter(Bestand))
            {
                if (MetKoppen)
                {
                    schrijver.WriteLine(string.Join(Scheiding.ToString(), Tabel.Columns.Cast<DataColumn>().Select(k => k.ColumnName)));
                }
                foreach (DataRow rij in Tabel.Rows)
                {
                    schrijver.WriteLine(string.Join(Scheiding.ToString(), rij.ItemArray.Select(w => w.ToString())));
                }
            }
        }

        public static void exportToExcel(DataTable Tabel, string Bestand, bool MetKoppen)
        {
            HSSFWorkbook werkboek = new HSSFWorkbook();
            ISheet blad = werkboek.CreateSheet(string.IsNullOrEmpty(Tabel.TableName) ? "Blad1" : Tabel.TableName);
            int regel = 0;
            if (MetKoppen)
            {
                IRow koppen = blad.CreateRow(regel++);
                for (int k = 0; k < Tabel.Columns.Count; k++) { koppen.CreateCell(k).SetCellValue(Tabel.Columns[k].ColumnName); }
            }
            foreach (DataRow rij in Tabel.Rows)
            {
                IRow cellen = blad.CreateRow(regel++);
                for (int k = 0; k < Tabel.Columns.Count; k++)
                {
                    object waarde = rij[k];
                    ICell cel = cellen.CreateCell(k);
                    if (waarde is DateTime datum) { cel.SetCellValue(datum.ToShortDateString()); }
                    else if (waarde is IConvertible && !(waarde is string) && !(waarde is bool) && waarde != DBNull.Value) { cel.SetCellValue(Convert.ToDouble(waarde)); }
                    else { cel.SetCellValue(waarde.ToString()); }
                }
            }
            using (FileStream stroom = new FileStream(Bestand, FileMode.Create, FileAccess.Write))
            {
                werkboek.Write(stroom);
            }
        }
    }
}
