/*
 * Checks the project file layer: ConvertContext's reads and writes of the Access project file and
 * DB's raw SQL. Each fact forwards to a static case method through AppHost.Run. Cases make files
 * with Projects.NewProject or Common.GenProjectFile and write through ConvertContext. They then
 * read back through its getters or through a fresh DB connection via Projects.Count.
 * ConvertContext.Instance is one shared object, so SysType or CurrentProjectFilePath set by a case
 * stays set.
 */
using System;
using System.Data;
using System.Linq;
using GalneNix.Bizlogic;
using Xunit;

namespace Tests.Tool
{
    /// <summary>
    /// The project file through ConvertContext and DB as the program joins them (ConvertContext.Instance
    /// is the region plug-in's), each case run in a copy of the app folder.
    /// </summary>
    public class ProjectDatabaseTests
    {
        [Fact] public void NewProjectFileTakesTheSectionAndItsUnits() => AppHost.Run(GetType(), nameof(NewProjectFileTakesTheSectionAndItsUnitsCase));
        [Fact] public void SheetRowsImportedIntoATableAreReadBackAndCleared() => AppHost.Run(GetType(), nameof(SheetRowsImportedIntoATableAreReadBackAndClearedCase));
        [Fact] public void TabsAndHeadersComeFromTheTableConfiguration() => AppHost.Run(GetType(), nameof(TabsAndHeadersComeFromTheTableConfigurationCase));
        [Fact] public void AccessSqlRunsAsWrittenWithPositionalParameters() => AppHost.Run(GetType(), nameof(AccessSqlRunsAsWrittenWithPositionalParametersCase));
        [Fact] public void UnitNamesAndSheetTextWithApostrophesAreFoundAndStoredAsTyped() => AppHost.Run(GetType(), nameof(UnitNamesAndSheetTextWithApostrophesAreFoundAndStoredAsTypedCase));
        [Fact] public void SectionListFileOf2016StoresTheSection() => AppHost.Run(GetType(), nameof(SectionListFileOf2016StoresTheSectionCase));

        /// <summary>
        /// Passing one unit replaces NewProject's default pair, so exactly two work rows exist.
        /// Ordered by Row_ID, single work 01 comes before unit 0101, and the unit points back to 01
        /// by Parent_No.
        /// </summary>
        public static void NewProjectFileTakesTheSectionAndItsUnitsCase()
        {
            ConvertContext ctx = Projects.NewProject(units: "0101:土建");

            DataView section = ctx.GetBiaoDuanInfo();
            // These are the fixed section values that NewProject passes to addDataToDB.
            Assert.Equal("综合楼工程", section[0]["BiaoDuanName"]);
            Assert.Equal("XM-01", section[0]["BiaoDuanNo"]);
            DataView units = ctx.GetGCFromDB("order by Row_ID");
            Assert.Equal(new[] { "01", "0101" }, units.Cast<DataRowView>().Select(r => r["DanWeiGCNo"].ToString()));
            Assert.Equal("01", units[1]["Parent_No"]);
        }

        public static void SheetRowsImportedIntoATableAreReadBackAndClearedCase()
        {
            ConvertContext ctx = Projects.NewProject();
            DataTable header = ctx.GetTableHeaderInfo("zbqd-01").Table;

            // 2 is the count of data rows written, so ImportBill's mapping row is not counted.
            Assert.Equal(2, Projects.ImportBill(ctx, "zbqd-01", "0101", "土建"));
            DataView rows = ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0101");
            Assert.Equal(new[] { "平整场地", "挖一般土方" }, rows.Cast<DataRowView>().Select(r => r["QingDanName"].ToString()));
            // The sheet holds the text "120.5", and it is read back as the number 120.5.
            Assert.Equal(120.5m, Convert.ToDecimal(rows[0]["Quantity"]));
            // Rows are filtered by unit code, so unit 0102 sees none of 0101's rows.
            Assert.Empty(ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0102"));

            ctx.ClearData("PingBiao_ZB_QingDanItem", "0101", "");
            Assert.Empty(ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0101"));
        }

        /// <summary>
        /// Reads the tab and header configuration: three tables in OrderNum order, of which the
        /// summary table has no header rows. With SysType "2", the bid bill header's rows after the
        /// first give "金额（元）" as the first cell.
        /// </summary>
        public static void TabsAndHeadersComeFromTheTableConfigurationCase()
        {
            ConvertContext ctx = Projects.NewProject();
            DataView tabs = ctx.GetForTabInfo();
            tabs.Sort = "OrderNum asc";
            Assert.Equal(new[] { "zbqd-01", "zbcs-01", "单项工程汇总表" }, tabs.Cast<DataRowView>().Select(r => r["TableGuid"].ToString()));
            Assert.Null(ctx.GetTableHeaderInfo("单项工程汇总表"));

            ctx.SysType = "2";
            DataView header = ctx.GetTableHeaderInfo("tbqd-01");
            header.RowFilter = "Row>1";
            Assert.Equal("金额（元）", header[0]["CellName"]);
        }

        /// <summary>
        /// A unit name containing an apostrophe is passed as typed to the lookups and to
        /// ImportTable. The count query doubles each apostrophe, as Access literals need, to prove
        /// that the stored text kept them.
        /// </summary>
        public static void UnitNamesAndSheetTextWithApostrophesAreFoundAndStoredAsTypedCase()
        {
            ConvertContext ctx = Projects.NewProject(units: "0101:L'型楼");
            Assert.Equal("0101", ctx.GetData("select * from PingBiao_ZB_DanWeiGC", "0101", "L'型楼")[0]["DanWeiGCNo"]);
            Assert.Single(ctx.GetDwInfo("select * from PingBiao_ZB_DanWeiGC", "0101", "L'型楼"));

            // A measure row (type 3) of the bill sheet goes to the measure table through the tool's own import.
            DataTable header = new DataTable(), sheet = new DataTable();
            // Each header row maps sheet column Col in header row Row to a table FieldName.
            foreach (string column in new[] { "CellName", "Row", "Col", "FieldName", "FieldType" }) header.Columns.Add(column);
            string[] fields = { "OrderNum", "QingDanNO", "QingDanName", "Xmtz", "GCType", "Unit", "Quantity", "HJBHF", "AQSGF", "Bz", "Hlb", "SummaryFlag" };
            for (int c = 1; c <= 12; c++)
            {
                // Columns 7 to 9, that is Quantity, HJBHF and AQSGF, get FieldType "1", and the
                // rest get "0".
                header.Rows.Add("列" + c, "1", c.ToString(), fields[c - 1], c >= 7 && c <= 9 ? "1" : "0");
                sheet.Columns.Add("F" + c);
            }
            sheet.Columns.Add("FF");
            // The first sheet row numbers the columns 1 to 12, as ImportBill's mapping row does.
            // FF is left blank in that row.
            sheet.Rows.Add("1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "");
            // FF "3" types this row as a measure item.
            sheet.Rows.Add("1", "011701001001", "综合脚手架(L'型)", "高度20m'以内", "", "m2", "800", "", "", "", "", "", "3");
            string error;
            int skipped;
            // A fresh ConvertContext does the import, given ctx's guids and unit. The target named
            // is the bill table, yet the count below reads the measure table of ctx's file.
            new ConvertContext().ImportTable(sheet, header, "PingBiao_ZB_QingDanItem", ctx.BiaoDuanGuid, ctx.DanWeiGuid, "0101", "L'型楼", out error, out skipped);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_MeasureItem where MeasureItemName='综合脚手架(L''型)' and Xmtz='高度20m''以内' and Quantity=800 and DanWeiGCName='L''型楼'"));
        }

        /// <summary>
        /// Writes a section list file whose root carries the 2016 version and imports it into an
        /// empty project file. The project number, name and tenderer from the XML must arrive in
        /// PingBiao_BiaoDuan.
        /// </summary>
        public static void SectionListFileOf2016StoresTheSectionCase()
        {
            string xml = System.IO.Path.GetTempFileName(), path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ezcp");
            System.IO.File.WriteAllText(xml, "<上海市工程量清单电子文件 版本号='1.1(2016)'><正文>" +
                "<项目基本信息><工程报建号>XM-16</工程报建号><工程名称>综合楼工程</工程名称></项目基本信息>" +
                "<清单文件编制属性信息><招标清单编制信息><招标-招标人>某建设单位</招标-招标人></招标清单编制信息></清单文件编制属性信息>" +
                "<工程量清单><单项工程><单项工程序号>01</单项工程序号><单项工程名称>综合楼</单项工程名称><单位工程><单位工程序号>0101</单位工程序号><单位工程名称>土建</单位工程名称>" +
                "<分部分项><分部分项专业工程清单><专业类别>建筑工程</专业类别></分部分项专业工程清单></分部分项></单位工程></单项工程></工程量清单></正文></上海市工程量清单电子文件>");
            GalneNix.Bizlogic.Common.GenProjectFile(path);

            ConvertContext.Instance.importEcoFJ(xml, path);

            // Set after the import because Count opens the file named here.
            ConvertContext.Instance.CurrentProjectFilePath = path;
            Assert.Equal(1, Projects.Count(ConvertContext.Instance, "select count(*) from PingBiao_BiaoDuan where BiaoDuanNo='XM-16' and BiaoDuanName='综合楼工程' and ZBR_UnitName='某建设单位'"));
        }

        /// <summary>
        /// Runs SQL through DB and a raw OleDb command on the project file.
        /// </summary>
        public static void AccessSqlRunsAsWrittenWithPositionalParametersCase()
        {
            ConvertContext ctx = Projects.NewProject();
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ctx.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // Bound by position: the names don't match the placeholders, as OleDb allows.
            var insert = new System.Data.OleDb.OleDbCommand("insert into PingBiao_ZBInfoMx (BookMarkName,BiaoDuanGuid,Attribute1,Attribute2,MarkValue) values (?,@x,?,?,'1.0')", db.connection_oledb);
            insert.Parameters.AddWithValue("@b", "措施项目清单");
            insert.Parameters.AddWithValue("@a", "BiaoDuanGuid");
            insert.Parameters.AddWithValue("@c", "0101");
            insert.Parameters.AddWithValue("@d", "土建");
            insert.ExecuteNonQuery();

            // Len = 4 shows that "0101" was stored as text with its leading zero.
            Assert.Equal(1, db.ExecuteToInt("select count(*) from [PingBiao_ZBInfoMx] where Len(Attribute1)=4 and Attribute2='土建'"));
            Assert.Equal("措施项目清单", db.ExecuteToString("select BookMarkName from PingBiao_ZBInfoMx"));
            // "delete *" is Access syntax and runs as written.
            db.ExecuteNonQuery("delete * from PingBiao_ZBInfoMx where Attribute1='0101'");
            Assert.Equal(0, db.ExecuteToInt("select count(*) from PingBiao_ZBInfoMx"));
            // An error from the provider is expected to come out of ExecuteNonQuery.
            Assert.ThrowsAny<Exception>(() => db.ExecuteNonQuery("select * from NoSuchTable"));
            db.CloseConn();
        }
    }
}
