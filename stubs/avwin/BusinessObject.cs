/*
 * Stand-in for a business object of AccountView's automation server (see Application.cs): a
 * cursor over one table of the administration's DataSet, with its detail table (the child table of
 * the DataSet relation, such as soi_line or dj_line). Field names are case-insensitive and may
 * carry a table prefix; a prefix that names the detail table addresses the current detail row.
 * Changes are written to the data file by table_update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace avwin
{
    public class BusinessObject
    {
        private readonly Application app;
        private readonly __ComObject admin;
        private readonly DataTable kop;
        private DataRow huidig;
        private DataRow nieuw;
        private bool verwijderen;
        private DataRow huidigeRegel;
        private readonly List<DataRow> nieuweRegels = new List<DataRow>();
        private string filter;
        private string zoekExpressie;
        private DataTable zoekTabel;
        private string sleutelVeld;
        private object sleutelWaarde;

        internal BusinessObject(Application app, __ComObject admin, DataTable kop)
        {
            this.app = app;
            this.admin = admin;
            this.kop = kop;
        }

        // ---- navigation -------------------------------------------------------------------

        public bool move_first() { return ZetKop(Rijen().FirstOrDefault()); }
        public bool move_next() { return ZetKop(Volgende(Rijen(), huidig)); }

        public bool move_first(string detail)
        {
            DataTable regels = Detail(detail);
            if (regels == null) { return move_first(); }
            huidigeRegel = Regels(regels).FirstOrDefault();
            return huidigeRegel != null;
        }

        public bool move_next(string detail)
        {
            DataTable regels = Detail(detail);
            if (regels == null) { return move_next(); }
            huidigeRegel = Volgende(Regels(regels), huidigeRegel);
            return huidigeRegel != null;
        }

        public bool locate(string expressie) { return locate(expressie, null); }

        public bool locate(string expressie, string detail)
        {
            zoekExpressie = expressie;
            zoekTabel = Detail(detail);
            return Zoek(null);
        }

        public bool locate_next() { return Zoek(zoekTabel == null ? huidig : huidigeRegel); }
        public bool locate_next(string detail) { return locate_next(); }
        public bool locate_next(string expressie, string detail) { return locate_next(); }

        public bool set_filter(string expressie)
        {
            filter = expressie;
            return true;
        }

        /// <summary>Sets the key that new records (such as a journal's pages) are placed under.</summary>
        public bool set_key(object waarde, string veld, string volgorde)
        {
            sleutelVeld = Kolom(kop, veld)?.ColumnName;
            sleutelWaarde = waarde is string tekst ? tekst.Trim() : waarde;
            return sleutelVeld != null;
        }

        public bool Set_Key(object waarde, string veld, string volgorde) { return set_key(waarde, veld, volgorde); }

        // ---- fields -----------------------------------------------------------------------

        public object get_field(string naam)
        {
            DataRow rij = Rij(naam, out DataColumn kolom);
            if (rij == null || kolom == null) { throw new ArgumentException(app.msg_last); }
            object waarde = rij[kolom];
            if (waarde != DBNull.Value || kolom.DataType == typeof(DateTime)) { return waarde; }
            if (kolom.DataType == typeof(string)) { return ""; }
            return Activator.CreateInstance(kolom.DataType);
        }

        public bool set_field(string naam, object waarde)
        {
            if (waarde is object[] lijst && lijst.Length == 1) { waarde = lijst[0]; }
            DataRow rij = Rij(naam, out DataColumn kolom);
            if (rij == null || kolom == null) { return false; }
            try
            {
                if (waarde == null || waarde == DBNull.Value || (waarde is string leeg && leeg.Trim() == "" && kolom.DataType != typeof(string)))
                {
                    waarde = DBNull.Value;
                }
                else if (kolom.DataType == typeof(string))
                {
                    waarde = waarde.ToString();
                }
                else
                {
                    waarde = Convert.ChangeType(waarde, kolom.DataType, CultureInfo.CurrentCulture);
                }
                if (rij.RowState != DataRowState.Detached && !rij.HasVersion(DataRowVersion.Proposed)) { rij.BeginEdit(); }
                rij[kolom] = waarde;
                return true;
            }
            catch (Exception ex)
            {
                app.msg_last = "Veld " + naam.ToUpper() + ": waarde " + waarde + " niet toegestaan (" + ex.Message + ")";
                return false;
            }
        }

        // ---- changes ----------------------------------------------------------------------

        public bool record_insert()
        {
            cancel_update();
            nieuw = kop.NewRow();
            if (sleutelVeld != null) { nieuw[sleutelVeld] = sleutelWaarde; }
            return true;
        }

        public bool detail_insert() { return detail_insert(null); }

        public bool detail_insert(string detail)
        {
            DataTable regels = Detail(detail);
            if (regels == null)
            {
                app.msg_last = "Object " + kop.TableName + " heeft geen detailtabel " + detail;
                return false;
            }
            huidigeRegel = regels.NewRow();
            nieuweRegels.Add(huidigeRegel);
            return true;
        }

        public bool record_delete()
        {
            verwijderen = huidig != null;
            return verwijderen;
        }

        public bool table_update()
        {
            try
            {
                if (verwijderen)
                {
                    foreach (DataRelation relatie in kop.ChildRelations)
                    {
                        foreach (DataRow regel in huidig.GetChildRows(relatie)) { regel.Delete(); }
                    }
                    huidig.Delete();
                    huidig = null;
                    verwijderen = false;
                }
                DataRow rij = nieuw ?? huidig;
                if (rij != null)
                {
                    if (nieuw != null) { Nummer(nieuw); }
                    string fout = DubbeleSleutel(rij);
                    if (fout != null)
                    {
                        app.msg_last = fout;
                        return false;
                    }
                    if (nieuw != null)
                    {
                        kop.Rows.Add(nieuw);
                        huidig = nieuw;
                        nieuw = null;
                    }
                    else if (huidig.HasVersion(DataRowVersion.Proposed))
                    {
                        huidig.EndEdit();
                    }
                }
                foreach (DataRow regel in nieuweRegels)
                {
                    DataRelation relatie = kop.ChildRelations.Cast<DataRelation>().FirstOrDefault(r => r.ChildTable == regel.Table);
                    for (int i = 0; relatie != null && huidig != null && i < relatie.ParentColumns.Length; i++)
                    {
                        regel[relatie.ChildColumns[i]] = huidig[relatie.ParentColumns[i]];
                    }
                    regel.Table.Rows.Add(regel);
                }
                nieuweRegels.Clear();
                admin?.Bewaar();
                return true;
            }
            catch (Exception ex)
            {
                app.msg_last = ex.Message;
                return false;
            }
        }

        public bool cancel_update()
        {
            nieuw = null;
            verwijderen = false;
            nieuweRegels.Clear();
            if (huidig != null && huidig.RowState != DataRowState.Detached && huidig.HasVersion(DataRowVersion.Proposed)) { huidig.CancelEdit(); }
            return true;
        }

        // ---- helpers ----------------------------------------------------------------------

        private bool ZetKop(DataRow rij)
        {
            cancel_update();
            huidig = rij;
            huidigeRegel = null;
            return rij != null;
        }

        private static DataRow Volgende(List<DataRow> rijen, DataRow na)
        {
            int index = na == null ? -1 : rijen.IndexOf(na);
            return index >= 0 && index + 1 < rijen.Count ? rijen[index + 1] : null;
        }

        private List<DataRow> Rijen()
        {
            return Levend(kop).Where(r => filter == null || Voldoet(r, filter)).ToList();
        }

        /// <summary>The detail rows of the current record, or all of them when there is no link.</summary>
        private List<DataRow> Regels(DataTable regels)
        {
            DataRelation relatie = kop.ChildRelations.Cast<DataRelation>().FirstOrDefault(r => r.ChildTable == regels);
            if (relatie == null || huidig == null || huidig.RowState == DataRowState.Detached) { return Levend(regels).ToList(); }
            return huidig.GetChildRows(relatie).ToList();
        }

        private static IEnumerable<DataRow> Levend(DataTable tabel)
        {
            return tabel.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted);
        }

        private bool Zoek(DataRow na)
        {
            List<DataRow> rijen = zoekTabel == null ? Rijen() : Levend(zoekTabel).ToList();
            int start = na == null ? 0 : rijen.IndexOf(na) + 1;
            DataRow gevonden = rijen.Skip(Math.Max(start, 0)).FirstOrDefault(r => Voldoet(r, zoekExpressie));
            if (zoekTabel == null)
            {
                return ZetKop(gevonden);
            }
            huidigeRegel = gevonden;
            return gevonden != null;
        }

        /// <summary>A table of the administration other than this object's own is a detail table.</summary>
        private DataTable Detail(string naam)
        {
            if (naam == null) { return kop.ChildRelations.Count > 0 ? kop.ChildRelations[0].ChildTable : null; }
            DataTable tabel = kop.DataSet == null || !kop.DataSet.Tables.Contains(naam) ? null : kop.DataSet.Tables[naam];
            return tabel == kop ? null : tabel;
        }

        private static DataColumn Kolom(DataTable tabel, string naam)
        {
            string veld = naam.Substring(naam.LastIndexOf('.') + 1).Trim();
            return tabel.Columns.Contains(veld) ? tabel.Columns[veld] : null;
        }

        private DataRow Rij(string naam, out DataColumn kolom)
        {
            int punt = naam.LastIndexOf('.');
            DataTable detail = punt > 0 ? Detail(naam.Substring(0, punt)) : null;
            DataRow rij = detail != null ? huidigeRegel : nieuw ?? huidig;
            kolom = rij == null ? null : Kolom(rij.Table, naam);
            if (kolom == null && detail == null && huidigeRegel != null)
            {
                rij = huidigeRegel;
                kolom = Kolom(rij.Table, naam);
            }
            if (rij == null) { app.msg_last = "Geen actueel record in " + kop.TableName; }
            else if (kolom == null) { app.msg_last = "Veld " + naam.ToUpper() + " bestaat niet in " + kop.TableName; }
            return rij;
        }

        /// <summary>A new journal page gets the next page number of its journal.</summary>
        private void Nummer(DataRow rij)
        {
            if (!kop.Columns.Contains("PAGE_NRV") || rij["PAGE_NRV"] != DBNull.Value) { return; }
            long nummer = 1 + Levend(kop)
                .Where(r => r["PAGE_NRV"] != DBNull.Value && (sleutelVeld == null || Gelijk(r[sleutelVeld], rij[sleutelVeld])))
                .Select(r => Convert.ToInt64(r["PAGE_NRV"])).DefaultIfEmpty(0).Max();
            rij["PAGE_NRV"] = Convert.ChangeType(nummer, kop.Columns["PAGE_NRV"].DataType);
            if (kop.Columns.Contains("PAGE_NR") && rij["PAGE_NR"] == DBNull.Value)
            {
                rij["PAGE_NR"] = Convert.ChangeType(nummer, kop.Columns["PAGE_NR"].DataType);
            }
        }

        private string DubbeleSleutel(DataRow rij)
        {
            DataColumn[] sleutel = kop.PrimaryKey;
            if (sleutel.Length == 0) { return null; }
            bool dubbel = Levend(kop).Any(r => r != rij && sleutel.All(k => Gelijk(r[k], rij[k])));
            if (!dubbel) { return null; }
            return "Sleutelveld " + string.Join(", ", sleutel.Select(k => k.ColumnName.ToUpper()))
                + " met waarde " + string.Join(", ", sleutel.Select(k => rij[k].ToString().Trim())) + " bestaat al";
        }

        private static bool Gelijk(object a, object b)
        {
            if (a is string tekstA && b is string tekstB) { return string.Equals(tekstA.Trim(), tekstB.Trim(), StringComparison.OrdinalIgnoreCase); }
            return Equals(a, b);
        }

        // ---- expressions: field = [value], field == [value], >=, <=, like, AT('x',field) > 0, joined by and

        private static readonly Regex Voorwaarde = new Regex(@"^\s*(?<l>.+?)\s*(?<op>==|>=|<=|=|>|<|\blike\b)\s*(?<r>.*?)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex AtFunctie = new Regex(@"^AT\(\s*'(?<z>[^']*)'\s*,\s*(?<v>[^)]+)\)$", RegexOptions.IgnoreCase);

        private bool Voldoet(DataRow rij, string expressie)
        {
            foreach (string deel in Regex.Split(expressie, @"\s+and\s+", RegexOptions.IgnoreCase))
            {
                Match m = Voorwaarde.Match(deel);
                if (!m.Success)
                {
                    app.msg_last = "Expressie " + expressie + " is ongeldig";
                    throw new ArgumentException(app.msg_last);
                }
                string links = m.Groups["l"].Value.Trim(), op = m.Groups["op"].Value.ToLower(), rechts = Waarde(m.Groups["r"].Value);
                Match at = AtFunctie.Match(links);
                if (at.Success)
                {
                    string tekst = Veldwaarde(rij, at.Groups["v"].Value, out _).ToString();
                    int positie = tekst.IndexOf(at.Groups["z"].Value, StringComparison.OrdinalIgnoreCase) + 1;
                    if (!Klopt(op, positie.CompareTo(int.Parse(rechts, CultureInfo.InvariantCulture)))) { return false; }
                    continue;
                }
                object waarde = Veldwaarde(rij, links, out Type soort);
                if (op == "like")
                {
                    string tekst = waarde.ToString().Trim();
                    bool past = rechts.EndsWith("*") ? tekst.StartsWith(rechts.TrimEnd('*'), StringComparison.OrdinalIgnoreCase)
                                                     : string.Equals(tekst, rechts, StringComparison.OrdinalIgnoreCase);
                    if (!past) { return false; }
                    continue;
                }
                if (!Klopt(op, Vergelijk(waarde, rechts, soort))) { return false; }
            }
            return true;
        }

        private object Veldwaarde(DataRow rij, string naam, out Type soort)
        {
            DataColumn kolom = Kolom(rij.Table, naam);
            if (kolom == null)
            {
                app.msg_last = "Veld " + naam.ToUpper() + " bestaat niet in " + rij.Table.TableName;
                throw new ArgumentException(app.msg_last);
            }
            soort = kolom.DataType;
            object waarde = rij[kolom];
            if (waarde != DBNull.Value) { return waarde; }
            return soort == typeof(string) || soort == typeof(DateTime) ? (object)"" : Activator.CreateInstance(soort);
        }

        /// <summary>[value], [' value'], 'value' and 'value'* give the value itself.</summary>
        private static string Waarde(string tekst)
        {
            tekst = tekst.Trim();
            if (tekst.StartsWith("[") && tekst.EndsWith("]")) { tekst = tekst.Substring(1, tekst.Length - 2).Trim(); }
            return tekst.Replace("'", "").Trim();
        }

        private static int Vergelijk(object waarde, string tekst, Type soort)
        {
            if (soort == typeof(string) || waarde is string)
            {
                return string.Compare(waarde.ToString().Trim(), tekst, StringComparison.OrdinalIgnoreCase);
            }
            if (soort == typeof(bool))
            {
                bool waar = tekst.ToUpper() == ".T." || tekst.ToLower() == "true" || tekst == "1";
                return ((bool)waarde).CompareTo(waar);
            }
            if (soort == typeof(DateTime))
            {
                return ((DateTime)waarde).CompareTo(DateTime.Parse(tekst, CultureInfo.InvariantCulture));
            }
            return Convert.ToDecimal(waarde).CompareTo(decimal.Parse(tekst, CultureInfo.InvariantCulture));
        }

        private static bool Klopt(string op, int vergelijking)
        {
            switch (op)
            {
                case ">=": return vergelijking >= 0;
                case "<=": return vergelijking <= 0;
                case ">": return vergelijking > 0;
                case "<": return vergelijking < 0;
                default: return vergelijking == 0;
            }
        }
    }
}
