// Stand-in for the maker's bill engine (QDPDFWriterDlg.dll): writes a bill (format in Bill.cs) into a project
// file through the Database and open connection the caller hands in (the Access engine stand-in, or SQLite).
// GalneNix finds these members by reflection with exact parameter types (ConvertContext.importEco/ImportZBQD,
// MainForm.ImportZBXml/ImportZBXml2/ImportTBXml/ImportTBXml2): DelInfo first, then ImportEco.
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using QDPDFWriterDlg;

namespace QingDanImport
{
    /// <summary>Imports a tender bill: the section, its units and the tender tables' rows.</summary>
    public class ZBImport
    {
        /// <summary>The area the caller is in; the engine has one bill format for all areas.</summary>
        public string DQInfo { get; set; }

        /// <summary>Removes what ImportEco writes for the section: its row, its units and its tender tables' rows.</summary>
        public void DelInfo(string biaoDuanGuid, Database db, DbConnection conn)
        {
            foreach (string table in new[] { "PingBiao_BiaoDuan", "PingBiao_ZB_DanWeiGC" }.Concat(Bill.Tables.Select(t => t[0]).Where(t => t != null)))
                Bill.Execute(conn, "delete from [" + table + "] where BiaoDuanGuid=@p0", biaoDuanGuid);
        }

        /// <summary>
        /// Writes the bill under the given section guid, each table's rows into that table. A tender bill imported
        /// where the bid tables hold nothing of the section (a new bid project) also gives its rows to the bid tables,
        /// as the bidder unit Bill.BidUnit: the bid starts from the tender's items. A unit's workbook goes to its
        /// YearFlag (base64), the unit then of GCType "2" (a unit with its Excel bill, the one the section export takes).
        /// </summary>
        public void ImportEco(string biaoDuanGuid, byte[] bill, Database db, DbConnection conn, string projectType, string biaoDuanType)
        {
            XElement root = Bill.Parse(bill);
            var writer = new ProjectWriter(conn);
            bool toBid = (string)root.Attribute("Kind") == "ZB" && !writer.Any(Bill.Tables.Select(t => t[1]), biaoDuanGuid);
            writer.Batch(() =>
            {
                foreach (XElement section in root.Elements("BiaoDuan"))
                    writer.Insert("PingBiao_BiaoDuan", section, "BiaoDuanGuid", biaoDuanGuid);
                foreach (XElement unit in root.Elements("DanWeiGC"))
                {
                    string no = (string)unit.Attribute("DanWeiGCNo");
                    string book = (string)unit.Element("Workbook");
                    writer.Insert("PingBiao_ZB_DanWeiGC", unit, book == null ? new[] { "BiaoDuanGuid", biaoDuanGuid }
                        : new[] { "BiaoDuanGuid", biaoDuanGuid, "YearFlag", book, "GCType", "2" });
                    foreach (XElement table in unit.Elements("Table"))
                    {
                        string name = (string)table.Attribute("Name");
                        string[] entry = Bill.Entry(name);
                        if (entry == null) continue;
                        foreach (XElement row in table.Elements("Row"))
                        {
                            writer.Insert(name, row, "BiaoDuanGuid", biaoDuanGuid, "DanWeiGCNo", no);
                            if (toBid && entry[0] == name)
                                writer.Insert(entry[1], row, "BiaoDuanGuid", biaoDuanGuid, "DanWeiGCNo", no, "DanWeiGuid", Bill.BidUnit);
                        }
                    }
                }
            });
        }
    }

    /// <summary>Imports a bid bill for one bidder unit: its rows of the bid tables (a tender bill's rows go to the matching bid tables).</summary>
    public class TBImport
    {
        /// <summary>The area the caller is in; the engine has one bill format for all areas.</summary>
        public string DQInfo { get; set; }

        /// <summary>Removes the bidder unit's rows of the section from the bid tables.</summary>
        public void DelInfo(string biaoDuanGuid, string danWeiGuid, Database db, DbConnection conn)
        {
            foreach (string[] t in Bill.Tables)
                Bill.Execute(conn, "delete from [" + t[1] + "] where BiaoDuanGuid=@p0 and DanWeiGuid=@p1", biaoDuanGuid, danWeiGuid);
        }

        /// <summary>Writes the bill's rows into the bid tables under the given section and bidder unit.</summary>
        public void ImportEco(string biaoDuanGuid, string danWeiGuid, string danWeiName, byte[] bill, Database db, DbConnection conn, string projectType, string biaoDuanType)
        {
            var writer = new ProjectWriter(conn);
            writer.Batch(() =>
            {
                foreach (XElement unit in Bill.Parse(bill).Elements("DanWeiGC"))
                    foreach (XElement table in unit.Elements("Table"))
                    {
                        string[] entry = Bill.Entry((string)table.Attribute("Name"));
                        if (entry == null) continue;
                        foreach (XElement row in table.Elements("Row"))
                            writer.Insert(entry[1], row, "BiaoDuanGuid", biaoDuanGuid, "DanWeiGCNo", (string)unit.Attribute("DanWeiGCNo"), "DanWeiGuid", danWeiGuid);
                    }
            });
        }
    }
}
