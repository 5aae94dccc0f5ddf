// Stand-in for the maker's bid clearing library (Alvorio.PingBiao.QingBiao.dll): the checks of one bidder's bid bill
// against the section's tender bill, both in the supplementary project file, unit work by unit work (DanWeiGCNo).
// Rows of line type (Lb) -1 are invalid rows and take no part. Each finding is a row of a result table: the section,
// the bidder's DanWeiGuid, the unit work (its name from PingBiao_ZB_DanWeiGC), the item (QingDanNO, QingDanName),
// ErrorType, ErrorContent (the bid's value or values) and RightContent (the tender's, or the computed ones):
//
//   PingBiao_Eval_QingDanAccordCheck  bill items (PingBiao_TB_QingDanItem against PingBiao_ZB_QingDanItem) matched by
//       item code, in row order: the code QBMainForm.getqdfhxjc reads for the fields that differ (name, features,
//       unit, quantity), "8" missing, "9" extra, "18" a code the bid holds more often than the tender. Title rows
//       (Lb 5; 1-9 for project type 3) are matched by code, or by name where there is none (as they mostly come):
//       清单标题缺项目, 清单标题多项目, 清单标题重复, "5" name.
//   PingBiao_Eval_MeasureAccordCheck  unit-price measures (PingBiao_TB_MeasureItem against PingBiao_ZB_MeasureItem) as
//       bill items, "19" for one the bid repeats; total-price measures (PingBiao_TB_Csxm1Mx against
//       PingBiao_ZB_MeasureItem_Main) matched by code, or by name where there is none: "5" name, "8", "9", "18".
//   PingBiao_Eval_MathErrors  bid items and unit-price measures whose total is not quantity × unit price to the cent.
//   PingBiao_Eval_QuFeiCheck  total-price measures whose rate is not the rate the tender gives.
//   PingBiao_Eval_QuFeiErrors  amounts the bid states against those computed from it, CalJE and TouBiaoJE, where they
//       differ by a cent or more: a total-price measure whose base is a number (base × rate %), and the summary rows
//       (PingBiao_TB_FywjMx) of the items (Lb 1: their totals), the measures (Lb 2: the total-price amounts and the
//       unit-price totals) and the price (Lb 6: the summary rows of Lb 1-5 and 7).
//
// A project file holds no other-item or material rows, so PingBiao_Eval_OtherAccordCheck and PingBiao_Eve_Resource
// get none.
using System;
using StubShared;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace Alvorio.PingBiao.QingBiao
{
    internal class Checks
    {
        /// <summary>ErrorType of an item whose fields differ: index name 8 + features 4 + unit 2 + quantity 1.</summary>
        static readonly string[] Codes = { null, "7", "6", "3", "17", "16", "15", "12", "5", "4", "2", "1", "14", "13", "11", "10" };

        static readonly string[] ItemFields = { "QingDanName", "Xmtz", "Unit", "Quantity" };
        static readonly string[] MeasureFields = { "MeasureItemName", "Xmtz", "Unit", "Quantity" };
        static readonly string[] PriceParts = { "1", "2", "3", "4", "5", "7" };

        readonly DbConnection conn;
        readonly string section, bidder;
        readonly string[] titleLb;

        internal Checks(DbConnection conn, string section, string bidder, string projectType)
        {
            this.conn = conn;
            this.section = section;
            this.bidder = bidder;
            titleLb = projectType == "3" ? new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" } : new[] { "5" };
        }

        internal void Run()
        {
            DataTable zbItems = Tender("PingBiao_ZB_QingDanItem"), tbItems = Bid("PingBiao_TB_QingDanItem");
            DataTable zbUnit = Tender("PingBiao_ZB_MeasureItem"), tbUnit = Bid("PingBiao_TB_MeasureItem");
            DataTable zbTotal = Tender("PingBiao_ZB_MeasureItem_Main"), tbTotal = Bid("PingBiao_TB_Csxm1Mx");
            DataTable summary = Bid("PingBiao_TB_FywjMx");
            var all = new[] { zbItems, tbItems, zbUnit, tbUnit, zbTotal, tbTotal, summary };
            DataTable units = Tender("PingBiao_ZB_DanWeiGC");
            Execute(conn, "begin");
            try
            {
                foreach (string no in all.SelectMany(t => t.Rows.Cast<DataRow>()).Select(r => Text(r, "DanWeiGCNo")).Distinct().ToList())
                {
                    DataRow[] Of(DataTable t) => t.Rows.Cast<DataRow>().Where(r => Text(r, "DanWeiGCNo") == no && Text(r, "Lb") != "-1").ToArray();
                    string name = units.Select("DanWeiGCNo='" + no.Replace("'", "''") + "'").Concat(all.SelectMany(Of))
                        .Select(r => Text(r, "DanWeiGCName")).FirstOrDefault(n => n != "") ?? "";
                    var unit = new Unit { No = no, Name = name };
                    DataRow[] zbI = Of(zbItems), tbI = Of(tbItems);
                    DataRow[] zbU = Of(zbUnit), tbU = Of(tbUnit), zbT = Of(zbTotal), tbT = Of(tbTotal), sum = Of(summary);

                    const string items = "PingBiao_Eval_QingDanAccordCheck", measures = "PingBiao_Eval_MeasureAccordCheck";
                    Accord(items, unit, zbI.Where(r => !IsTitle(r)), tbI.Where(r => !IsTitle(r)), "QingDanNO", ItemFields, "8", "9", "18");
                    Accord(items, unit, zbI.Where(IsTitle), tbI.Where(IsTitle), "QingDanNO", new[] { "QingDanName" }, "清单标题缺项目", "清单标题多项目", "清单标题重复");
                    Accord(measures, unit, zbU, tbU, "MeasureItemID", MeasureFields, "8", "9", "19");
                    Accord(measures, unit, zbT, tbT, "MeasureItemID", new[] { "MeasureItemName" }, "8", "9", "18");

                    DataRow[] priced = tbI.Where(r => !IsTitle(r)).ToArray();
                    foreach (DataRow r in priced) Total(unit, r, "QingDanNO", "QingDanName");
                    foreach (DataRow r in tbU) Total(unit, r, "MeasureItemID", "MeasureItemName");

                    foreach (var (t, b) in Pairs(zbT, tbT, "MeasureItemID", "MeasureItemName"))
                        if (t != null && b != null && Dec(t["Fl"]) != null && !Same(t["Fl"], b["Fl"]))
                            Write("PingBiao_Eval_QuFeiCheck", unit, b, "MeasureItemID", "MeasureItemName", "费率与招标不符", Text(b, "Fl"), Text(t, "Fl"));

                    foreach (DataRow b in tbT)
                        if (Dec(b["Jsjc"]) is decimal basis && Dec(b["Fl"]) is decimal rate)
                            Amount(unit, b, "MeasureItemID", "MeasureItemName", basis * rate / 100);
                    decimal Sum(IEnumerable<DataRow> rows, string column) => rows.Sum(r => Dec(r[column]) ?? 0);
                    foreach (DataRow s in sum)
                    {
                        string lb = Text(s, "Lb");
                        if (lb == "1") Amount(unit, s, "OrderNum", "Xmmc", Sum(priced, "ZongHeTotalPrice"));
                        else if (lb == "2") Amount(unit, s, "OrderNum", "Xmmc", Sum(tbT, "JE") + Sum(tbU, "ZongHeTotalPrice"));
                        else if (lb == "6") Amount(unit, s, "OrderNum", "Xmmc", Sum(sum.Where(r => PriceParts.Contains(Text(r, "Lb"))), "JE"));
                    }
                }
            }
            catch
            {
                Execute(conn, "rollback");
                throw;
            }
            Execute(conn, "commit");
        }

        struct Unit
        {
            public string No, Name;
        }

        bool IsTitle(DataRow r) => titleLb.Contains(Text(r, "Lb"));

        /// <summary>
        /// Tender rows against bid rows, matched by key in row order: a tender row left over is missing from the bid, a
        /// bid row left over is repeated where the tender has its key and extra where not; a matched pair whose fields
        /// differ gets the code of those fields (fields[0] is the name).
        /// </summary>
        void Accord(string table, Unit unit, IEnumerable<DataRow> zb, IEnumerable<DataRow> tb, string id, string[] fields, string missing, string extra, string repeated)
        {
            DataRow[] tender = zb.ToArray();
            foreach (var (t, b) in Pairs(tender, tb.ToArray(), id, fields[0]))
            {
                if (b == null)
                    Write(table, unit, t, id, fields[0], missing, "", Text(t, fields[0]));
                else if (t == null)
                    Write(table, unit, b, id, fields[0], tender.Any(r => Key(r, id, fields[0]) == Key(b, id, fields[0])) ? repeated : extra, Text(b, fields[0]), "");
                else
                {
                    int bits = 0;
                    var error = new List<string>();
                    var right = new List<string>();
                    for (int i = 0; i < fields.Length; i++)
                        if (!Same(t[fields[i]], b[fields[i]]))
                        {
                            bits |= 8 >> i;
                            error.Add(Text(b, fields[i]));
                            right.Add(Text(t, fields[i]));
                        }
                    if (bits != 0) Write(table, unit, b, id, fields[0], Codes[bits], string.Join("；", error), string.Join("；", right));
                }
            }
        }

        /// <summary>The rows paired by key (the id column, else the name), keys in order of first appearance; null where one side has no more.</summary>
        static IEnumerable<(DataRow, DataRow)> Pairs(DataRow[] zb, DataRow[] tb, string id, string name)
        {
            ILookup<string, DataRow> tender = zb.ToLookup(r => Key(r, id, name)), bid = tb.ToLookup(r => Key(r, id, name));
            foreach (string key in zb.Concat(tb).Select(r => Key(r, id, name)).Where(k => k != "").Distinct().ToList())
            {
                DataRow[] t = tender[key].ToArray(), b = bid[key].ToArray();
                for (int i = 0; i < Math.Max(t.Length, b.Length); i++)
                    yield return (i < t.Length ? t[i] : null, i < b.Length ? b[i] : null);
            }
        }

        static string Key(DataRow r, string id, string name) => Text(r, id) != "" ? Text(r, id) : Text(r, name);

        /// <summary>A priced row whose total is not quantity × unit price, both rounded to the cent.</summary>
        void Total(Unit unit, DataRow r, string id, string name)
        {
            if (!(Dec(r["Quantity"]) is decimal q && Dec(r["ZongHeUnitPrice"]) is decimal p && Dec(r["ZongHeTotalPrice"]) is decimal total)) return;
            decimal right = Cent(q * p);
            if (right != Cent(total)) Write("PingBiao_Eval_MathErrors", unit, r, id, name, "合价不等于工程量×综合单价", Money(total), Money(right));
        }

        /// <summary>A stated amount (the row's JE) against the computed one.</summary>
        void Amount(Unit unit, DataRow r, string id, string name, decimal computed)
        {
            decimal stated = Cent(Dec(r["JE"]) ?? 0), cal = Cent(computed);
            if (stated != cal) Write("PingBiao_Eval_QuFeiErrors", unit, r, id, name, "金额与计算金额不符", Money(stated), Money(cal), cal, stated);
        }

        void Write(string table, Unit unit, DataRow r, string id, string name, string type, string error, string right, decimal? calJE = null, decimal? touBiaoJE = null)
        {
            var values = new List<object> { section, bidder, unit.No, unit.Name, Text(r, id), Text(r, name), type, error, right };
            string columns = "BiaoDuanGuid,DanWeiGuid,DanWeiGCNo,DanWeiGCName,QingDanNO,QingDanName,ErrorType,ErrorContent,RightContent";
            if (calJE != null)
            {
                columns += ",CalJE,TouBiaoJE";
                values.Add((double)calJE.Value);
                values.Add((double)touBiaoJE.Value);
            }
            Execute(conn, "insert into [" + table + "] (" + columns + ") values (" + string.Join(",", values.Select((v, i) => "@p" + i)) + ")", values.ToArray());
        }

        DataTable Tender(string table) => Select("select * from [" + table + "] where BiaoDuanGuid=@p0 order by rowid", section);

        DataTable Bid(string table) => Select("select * from [" + table + "] where BiaoDuanGuid=@p0 and DanWeiGuid=@p1 order by rowid", section, bidder);

        DataTable Select(string sql, params object[] values)
        {
            var table = new DataTable();
            using (DbCommand cmd = Sql.Command(conn, sql, values))
            using (DbDataReader r = cmd.ExecuteReader())
                table.Load(r);
            return table;
        }

        /// <summary>Equal as numbers (to six places) where both are numbers, else as trimmed text.</summary>
        static bool Same(object a, object b) =>
            Dec(a) is decimal x && Dec(b) is decimal y ? Math.Round(x, 6) == Math.Round(y, 6) : Text(a) == Text(b);

        static string Text(DataRow r, string column) => r.Table.Columns.Contains(column) ? Text(r[column]) : "";

        static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture).Trim();

        static decimal? Dec(object value)
        {
            if (value is double d) return (decimal)d;
            return decimal.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal n) ? n : (decimal?)null;
        }

        static decimal Cent(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);

        static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);


        internal static void Execute(DbConnection conn, string sql, params object[] values)
        {
            using (DbCommand cmd = Sql.Command(conn, sql, values))
                cmd.ExecuteNonQuery();
        }
    }
}
