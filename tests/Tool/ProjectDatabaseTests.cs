using System;
using System.Data;
using System.IO;
using System.Linq;
using GalneNix.Bizlogic;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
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

        /// <summary>A new tender project file with its section, as FormNewZB makes it.</summary>
        public static ConvertContext NewProject(string sysType = "1")
        {
            ConvertContext ctx = ConvertContext.Instance;
            Assert.Equal("ObraVan.ConvertContext", ctx.GetType().FullName);
            ctx.SysType = sysType;
            ctx.ProjectType = "1";
            ctx.DQInfo = "00";
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + (sysType == "1" ? ".ezcp" : ".etcp"));
            GalneNix.Bizlogic.Common.GenProjectFile(path);
            ctx.CurrentProjectFilePath = path;
            ctx.addDataToDB("XM-01", "综合楼工程", "某建设单位", "1");
            return ctx;
        }

        public static void NewProjectFileTakesTheSectionAndItsUnitsCase()
        {
            ConvertContext ctx = NewProject();
            ctx.AddGCToDB("01", "综合楼", "", "");
            ctx.AddGCToDB("0101", "土建", "1", "01");

            DataView section = ctx.GetBiaoDuanInfo();
            Assert.Equal("综合楼工程", section[0]["BiaoDuanName"]);
            Assert.Equal("XM-01", section[0]["BiaoDuanNo"]);
            DataView units = ctx.GetGCFromDB("order by Row_ID");
            Assert.Equal(new[] { "01", "0101" }, units.Cast<DataRowView>().Select(r => r["DanWeiGCNo"].ToString()));
            Assert.Equal("01", units[1]["Parent_No"]);
        }

        public static void SheetRowsImportedIntoATableAreReadBackAndClearedCase()
        {
            ConvertContext ctx = NewProject();
            ctx.AddGCToDB("0101", "土建", "1", "01");
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("分部分项工程量清单");
            string[][] cells =
            {
                new[] { "序号", "项目编码", "项目名称", "项目特征描述", "计量单位", "工程量" },
                new[] { "1", "010101001001", "平整场地", "一类土", "m2", "120.5" },
                new[] { "2", "010101002001", "挖一般土方", "三类土", "m3", "86" }
            };
            for (int r = 0; r < cells.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < cells[r].Length; c++) row.CreateCell(c).SetCellValue(cells[r][c]);
            }
            using (FileStream fs = File.Create(xls)) book.Write(fs);

            ImportExcelData excel = new ImportExcelData();
            excel.InitWorkbook(xls);
            DataTable dt = excel.ExcelToDataTable("分部分项工程量清单");
            dt.Columns.Add("FF");
            // The mapping row the import screen puts first: each sheet column's header column number.
            for (int c = 0; c < 6; c++) dt.Rows[0][c] = (c + 1).ToString();
            dt.Rows[1]["FF"] = "1";
            dt.Rows[2]["FF"] = "1";
            DataTable header = ctx.GetTableHeaderInfo("zbqd-01").Table;
            DataView info = ctx.GetTableInfo("zbqd-01");

            string error;
            int skipped;
            int count = ctx.ImportTable(dt, header, info[0]["SaveDateTable"].ToString(), ctx.BiaoDuanGuid, ctx.DanWeiGuid, "0101", "土建", out error, out skipped);

            Assert.Equal("", error);
            Assert.Equal(2, count);
            DataView rows = ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0101");
            Assert.Equal(new[] { "平整场地", "挖一般土方" }, rows.Cast<DataRowView>().Select(r => r["QingDanName"].ToString()));
            Assert.Equal(120.5m, Convert.ToDecimal(rows[0]["Quantity"]));
            Assert.Empty(ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0102"));

            ctx.ClearData("PingBiao_ZB_QingDanItem", "0101", "");
            Assert.Empty(ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0101"));
        }

        public static void TabsAndHeadersComeFromTheTableConfigurationCase()
        {
            ConvertContext ctx = NewProject();
            DataView tabs = ctx.GetForTabInfo();
            tabs.Sort = "OrderNum asc";
            Assert.Equal(new[] { "zbqd-01", "zbcs-01", "单项工程汇总表" }, tabs.Cast<DataRowView>().Select(r => r["TableGuid"].ToString()));
            Assert.Null(ctx.GetTableHeaderInfo("单项工程汇总表"));

            ctx.SysType = "2";
            DataView header = ctx.GetTableHeaderInfo("tbqd-01");
            header.RowFilter = "Row>1";
            Assert.Equal("金额（元）", header[0]["CellName"]);
        }

        public static void AccessSqlRunsAsWrittenWithPositionalParametersCase()
        {
            ConvertContext ctx = NewProject();
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ctx.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // Bound by position: the names don't match the placeholders, as OleDb allows.
            var insert = new System.Data.OleDb.OleDbCommand("insert into PingBiao_ZBInfoMx (BookMarkName,BiaoDuanGuid,Attribute1,Attribute2,MarkValue) values (?,@x,?,?,'1.0')", db.connection_oledb);
            insert.Parameters.AddWithValue("@b", "措施项目清单");
            insert.Parameters.AddWithValue("@a", "BiaoDuanGuid");
            insert.Parameters.AddWithValue("@c", "0101");
            insert.Parameters.AddWithValue("@d", "土建");
            insert.ExecuteNonQuery();

            Assert.Equal(1, db.ExecuteToInt("select count(*) from [PingBiao_ZBInfoMx] where Len(Attribute1)=4 and Attribute2='土建'"));
            Assert.Equal("措施项目清单", db.ExecuteToString("select BookMarkName from PingBiao_ZBInfoMx"));
            db.ExecuteNonQuery("delete * from PingBiao_ZBInfoMx where Attribute1='0101'");
            Assert.Equal(0, db.ExecuteToInt("select count(*) from PingBiao_ZBInfoMx"));
            Assert.ThrowsAny<Exception>(() => db.ExecuteNonQuery("select * from NoSuchTable"));
            db.CloseConn();
        }
    }
}
