// Stand-in for the maker's bill engine (QDPDFWriterDlg.dll): the bill file it writes and reads, and the
// project file access the exports and imports share. A bill is plain XML (schema XSD/QingDan.xsd):
//
//   <QingDan Kind="ZB|TB|BD" ProjectType=".." BiaoDuanType="..">      tender, bid or control price bill
//     <BiaoDuan ..fields of the PingBiao_BiaoDuan row../>
//     <DanWeiGC DanWeiGCNo=".." DanWeiGCName=".." Parent_No=".." ..>   a PingBiao_ZB_DanWeiGC row, in Row_ID order
//       <Workbook>..base64..</Workbook>                                a tender bill's: the unit's Excel workbook, the last
//                                                                       stored (Frame_AttachStorage AttachFileName "DW*<no>")
//       <Table Name="PingBiao_ZB_QingDanItem">                         a bill table (Bill.Tables) ...
//         <Row OrderNum=".." QingDanNO=".." Quantity=".." ../>         ... and its rows of the unit, in row order
//       </Table>
//     </DanWeiGC>
//   </QingDan>
//
// Each field is an attribute named after its column; a NULL field is left out. Row_ID, BiaoDuanGuid (the
// importer gives its own section) and, in a Row, DanWeiGCNo (the enclosing unit's) are not written.
using System;
using StubShared;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using AccessEngine;

namespace QDPDFWriterDlg
{
    internal static class Bill
    {
        /// <summary>
        /// The bill tables: the tender table, the bid table that holds the same rows priced (fields matched by
        /// name), and the title printed for them.
        /// </summary>
        internal static readonly string[][] Tables =
        {
            new[] { "PingBiao_ZB_QingDanItem", "PingBiao_TB_QingDanItem", "分部分项工程量清单" },
            new[] { "PingBiao_ZB_MeasureItem_Main", "PingBiao_TB_Csxm1Mx", "措施项目清单" },
            new[] { "PingBiao_ZB_MeasureItem", "PingBiao_TB_MeasureItem", "单价措施项目清单" },
            new[] { null, "PingBiao_TB_FywjMx", "工程量清单计价汇总表" },
        };

        /// <summary>
        /// The bidder unit (DanWeiGuid) of a bid project made from a tender bill: the one the tool works on in bid
        /// mode (ConvertContext.SysType "2").
        /// </summary>
        internal const string BidUnit = "TB001";

        /// <summary>The Tables entry that names the table on either side, null for any other name.</summary>
        internal static string[] Entry(string table) => Tables.FirstOrDefault(t => table != null && (t[0] == table || t[1] == table));

        internal static string KindName(string kind) =>
            kind == "ZB" ? "招标工程量清单" : kind == "TB" ? "投标报价清单" : "招标控制价清单";

        internal static XElement Parse(byte[] bill) => XDocument.Load(new MemoryStream(bill)).Root;

        /// <summary>
        /// The section's bill from the project file: for a tender bill (danWeiGuid null) the tender tables, else the
        /// bid tables' rows of that bidder unit.
        /// </summary>
        internal static byte[] Export(string connStr, string biaoDuanGuid, string danWeiGuid, string kind, string projectType, string biaoDuanType)
        {
            var root = new XElement("QingDan", new XAttribute("Kind", kind), new XAttribute("ProjectType", projectType ?? ""),
                new XAttribute("BiaoDuanType", biaoDuanType ?? ""));
            int side = danWeiGuid == null ? 0 : 1;
            using (var conn = new AccessConnection(connStr))
            {
                conn.Open();
                root.Add(Select(conn, "BiaoDuan", "select * from PingBiao_BiaoDuan where BiaoDuanGuid=@p0", biaoDuanGuid));
                foreach (XElement unit in Select(conn, "DanWeiGC", "select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid=@p0 order by Row_ID", biaoDuanGuid))
                {
                    string no = (string)unit.Attribute("DanWeiGCNo") ?? "";
                    if (danWeiGuid == null)
                        using (DbCommand cmd = Sql.Command(conn, "select Content from Frame_AttachStorage where AttachFileName=@p0 and ContentType is null order by rowid desc", "DW*" + no))
                            if (cmd.ExecuteScalar() is byte[] book)
                                unit.Add(new XElement("Workbook", Convert.ToBase64String(book)));
                    foreach (string[] t in Tables.Where(t => t[side] != null))
                    {
                        // rowid is SQLite's row order (Row_ID where the table has one): the project files are SQLite files.
                        string sql = "select * from [" + t[side] + "] where BiaoDuanGuid=@p0 and DanWeiGCNo=@p1";
                        List<XElement> rows = danWeiGuid == null
                            ? Select(conn, "Row", sql + " order by rowid", biaoDuanGuid, no)
                            : Select(conn, "Row", sql + " and DanWeiGuid=@p2 order by rowid", biaoDuanGuid, no, danWeiGuid);
                        if (rows.Count > 0) unit.Add(new XElement("Table", new XAttribute("Name", t[side]), rows));
                    }
                    root.Add(unit);
                }
            }
            var ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                new XDocument(root).Save(w);
            return ms.ToArray();
        }

        // The rows as elements of that name, fields as attributes (see the top of the file for those left out).
        static List<XElement> Select(DbConnection conn, string name, string sql, params object[] values)
        {
            var skip = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Row_ID", "BiaoDuanGuid" };
            if (name == "Row") skip.Add("DanWeiGCNo");
            var list = new List<XElement>();
            using (DbCommand cmd = Sql.Command(conn, sql, values))
            using (DbDataReader r = cmd.ExecuteReader())
                while (r.Read())
                {
                    var e = new XElement(name);
                    for (int i = 0; i < r.FieldCount; i++)
                        if (!r.IsDBNull(i) && !skip.Contains(r.GetName(i)))
                            e.SetAttributeValue(r.GetName(i), r.GetValue(i) is double d ? d.ToString("R", CultureInfo.InvariantCulture)
                                : Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture));
                    list.Add(e);
                }
            return list;
        }


        internal static void Execute(DbConnection conn, string sql, params object[] values)
        {
            using (DbCommand cmd = Sql.Command(conn, sql, values))
                cmd.ExecuteNonQuery();
        }
    }

    /// <summary>Writes bill elements into a project file through the connection the caller opened.</summary>
    internal class ProjectWriter
    {
        readonly DbConnection conn;
        readonly Dictionary<string, string[]> columns = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        internal ProjectWriter(DbConnection conn) { this.conn = conn; }

        /// <summary>
        /// A row of the table from the element's attributes that name one of its columns, the given name/value
        /// pairs over them.
        /// </summary>
        internal void Insert(string table, XElement source, params string[] set)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (XAttribute a in source.Attributes()) values[a.Name.LocalName] = a.Value;
            for (int i = 0; i < set.Length; i += 2) values[set[i]] = set[i + 1] ?? "";
            string[] names = Columns(table).Where(values.ContainsKey).ToArray();
            Bill.Execute(conn, "insert into [" + table + "] ([" + string.Join("],[", names) + "]) values (" +
                string.Join(",", names.Select((n, i) => "@p" + i)) + ")", names.Select(n => (object)values[n]).ToArray());
        }

        /// <summary>
        /// Runs the writes as one transaction, one disk sync for the bill rather than one per row. Plain statements:
        /// the Access engine stand-in takes no BeginTransaction, and SQLite runs them on either connection.
        /// </summary>
        internal void Batch(Action write)
        {
            Bill.Execute(conn, "begin");
            try
            {
                write();
            }
            catch
            {
                Bill.Execute(conn, "rollback");
                throw;
            }
            Bill.Execute(conn, "commit");
        }

        /// <summary>Whether any of the tables holds a row of the section.</summary>
        internal bool Any(IEnumerable<string> tables, string biaoDuanGuid) =>
            tables.Any(t =>
            {
                using (DbCommand cmd = Sql.Command(conn, "select count(*) from [" + t + "] where BiaoDuanGuid=@p0", biaoDuanGuid))
                    return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            });

        string[] Columns(string table)
        {
            if (!columns.TryGetValue(table, out string[] names))
            {
                using (DbCommand cmd = Sql.Command(conn, "select * from [" + table + "] where 1=0"))
                using (DbDataReader r = cmd.ExecuteReader())
                    names = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray();
                columns[table] = names;
            }
            return names;
        }
    }
}
