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

        public static void NewProjectFileTakesTheSectionAndItsUnitsCase()
        {
            ConvertContext ctx = Projects.NewProject(units: "0101:土建");

            DataView section = ctx.GetBiaoDuanInfo();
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

            Assert.Equal(2, Projects.ImportBill(ctx, "zbqd-01", "0101", "土建"));
            DataView rows = ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0101");
            Assert.Equal(new[] { "平整场地", "挖一般土方" }, rows.Cast<DataRowView>().Select(r => r["QingDanName"].ToString()));
            Assert.Equal(120.5m, Convert.ToDecimal(rows[0]["Quantity"]));
            Assert.Empty(ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0102"));

            ctx.ClearData("PingBiao_ZB_QingDanItem", "0101", "");
            Assert.Empty(ctx.GetProjectData("PingBiao_ZB_QingDanItem", "", header, "0101"));
        }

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

            Assert.Equal(1, db.ExecuteToInt("select count(*) from [PingBiao_ZBInfoMx] where Len(Attribute1)=4 and Attribute2='土建'"));
            Assert.Equal("措施项目清单", db.ExecuteToString("select BookMarkName from PingBiao_ZBInfoMx"));
            db.ExecuteNonQuery("delete * from PingBiao_ZBInfoMx where Attribute1='0101'");
            Assert.Equal(0, db.ExecuteToInt("select count(*) from PingBiao_ZBInfoMx"));
            Assert.ThrowsAny<Exception>(() => db.ExecuteNonQuery("select * from NoSuchTable"));
            db.CloseConn();
        }
    }
}
