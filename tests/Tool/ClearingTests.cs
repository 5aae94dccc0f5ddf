/*
 * Exercises bid clearing from end to end. Tender and bid bills are written as temporary XML and
 * imported into a project whose file is also its supplementary file. FhxCheck then checks them,
 * and Results reads the stored rows back for one bidder. Most cases are static methods that a
 * matching [Fact] hands to AppHost.Run by name; the update and export facts run directly. Cases
 * share state through ConvertContext.Instance, so DanWeiGuid is set before each import or check it
 * should apply to. Host calls are also replayed through the start executable under Mono.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GalneNix;
using GalneNix.Bizlogic;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Tests.Tool
{
    /// <summary>Bid clearing (the host's calls on the supplementary file and the clearing window), the project structure dialog and the software update.</summary>
    public class ClearingTests
    {
        /// <summary>
        /// Each of these facts passes this type and the name of its static case method below to
        /// AppHost.Run; the case bodies hold the steps and assertions.
        /// </summary>
        [Fact] public void BillsImportedIntoTheSupplementaryFileAreClearedAndTheResultsEmptied() => AppHost.Run(GetType(), nameof(BillsImportedIntoTheSupplementaryFileAreClearedAndTheResultsEmptiedCase));
        [Fact] public void ClearingWindowCountsTheBiddersResultsAndExportsThem() => AppHost.Run(GetType(), nameof(ClearingWindowCountsTheBiddersResultsAndExportsThemCase));
        [Fact] public void ExportedLongNumbersAndSheetsWithEmptyCellsReadBack() => AppHost.Run(GetType(), nameof(ExportedLongNumbersAndSheetsWithEmptyCellsReadBackCase));
        [Fact] public void ProjectStructureNamesAndNumbersAreSavedAndReadBack() => AppHost.Run(GetType(), nameof(ProjectStructureNamesAndNumbersAreSavedAndReadBackCase));
        [Fact] public void BillItemsDifferingFromTheTenderGetTheCodesOfTheirFields() => AppHost.Run(GetType(), nameof(BillItemsDifferingFromTheTenderGetTheCodesOfTheirFieldsCase));
        [Fact] public void MeasuresTotalsAndFeesAreCheckedToTheCent() => AppHost.Run(GetType(), nameof(MeasuresTotalsAndFeesAreCheckedToTheCentCase));
        [Fact] public void OtherBiddersResultsStayUntilTheirBidIsGone() => AppHost.Run(GetType(), nameof(OtherBiddersResultsStayUntilTheirBidIsGoneCase));
        [Fact] public void HostCallsThroughTheStartImportEachBiddersBidUnderItsName() => AppHost.Run(GetType(), nameof(HostCallsThroughTheStartImportEachBiddersBidUnderItsNameCase));

        [Fact]
        public void SoftUpdateChecksTheConfiguredAddressThenStartsTheUpdater()
        {
            string log = Path.Combine(AppHost.Folder, "SoftUpdate", "AlvorioSoftUpdateClient.log");
            // The log is removed first so that only a line written by this run can satisfy the
            // match below; File.Delete does nothing when the file is absent, so a first run works
            // too.
            File.Delete(log);
            var psi = new ProcessStartInfo("mono", "GalneNixStart.exe update Default") { WorkingDirectory = AppHost.Folder, UseShellExecute = false };
            // MONO_IOMAP=all makes Mono map backslashes and letter case in paths, as the start
            // executable's relative paths need on a case-sensitive file system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The process gets up to 60 seconds; if it is still running by then, the fact fails
            // rather than hangs.
            using (Process p = Process.Start(psi)) Assert.True(p.WaitForExit(60000));

            string config = Path.Combine(AppHost.Folder, "SoftUpdate", "UPconfig.xml");
            // The log must hold exactly one line: a first token, then -normal, -close with a
            // number followed by ,16,0, -version:1.0.0 and the configuration path as it stands,
            // unquoted, ending in a newline with or without a carriage return.
            Assert.Matches(@"^\S+ -normal -close:\d+,16,0 -version:1\.0\.0 " + Regex.Escape(config) + @"\r?\n$", File.ReadAllText(log));
        }

        [Fact]
        public void UpdaterGetsItsConfigAsOneArgumentFromAFolderWithASpace()
        {
            // The copy of the application folder gets a name containing a space, so the updater's
            // configuration path has a space in it; the GUID keeps parallel runs apart.
            string folder = Path.Combine(Path.GetTempPath(), "galnenix app " + Guid.NewGuid().ToString("N"));
            // Directories are made before files are copied because File.Copy does not create the
            // target folder; Replace swaps the application folder prefix for the copy's.
            foreach (string dir in Directory.GetDirectories(AppHost.Folder, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(dir.Replace(AppHost.Folder, folder));
            foreach (string file in Directory.GetFiles(AppHost.Folder, "*", SearchOption.AllDirectories)) File.Copy(file, file.Replace(AppHost.Folder, folder));
            try
            {
                var psi = new ProcessStartInfo("mono", "GalneNixStart.exe update Default") { WorkingDirectory = folder, UseShellExecute = false };
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process p = Process.Start(psi)) Assert.True(p.WaitForExit(60000));

                string log = File.ReadAllText(Path.Combine(folder, "SoftUpdate", "AlvorioSoftUpdateClient.log"));
                // Here the configuration path must be the last argument, wrapped in double quotes
                // so that it stays one argument despite the space, followed by the platform
                // newline.
                Assert.EndsWith(" \"" + Path.Combine(folder, "SoftUpdate", "UPconfig.xml") + "\"" + Environment.NewLine, log);
            }
            finally
            {
                // The copy is removed even when an assertion above fails, so the temp folder does
                // not fill with copies of the application.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExportedResultsKeepNumbersApartFromDatesAndGoOnOverANewSheet()
        {
            var results = new DataTable("清标结果");
            results.Columns.Add("检查项");
            results.Columns.Add("日期", typeof(DateTime));
            results.Columns.Add("金额", typeof(decimal));
            // One results row with a DateTime and a decimal, so the export has to tell a date cell
            // from a number cell.
            results.Rows.Add("清单符合性检查", new DateTime(2024, 5, 6), 421.75m);
            var items = new DataTable("清单");
            items.Columns.Add("序号", typeof(int));
            // 65600 rows are more than one .xls sheet can take (65536 rows at most), so the export
            // has to continue on another sheet.
            for (int i = 1; i <= 65600; i++) items.Rows.Add(i);
            var ds = new DataSet();
            ds.Tables.Add(results);
            ds.Tables.Add(items);

            var book = new HSSFWorkbook(ExportToExcel.Export(ds));

            // The first data row is read at row index 2, two rows below the top of the sheet; cell
            // 1 must carry a date format, and cell 2 must not.
            IRow row = book.GetSheet("清标结果").GetRow(2);
            Assert.True(DateUtil.IsCellDateFormatted(row.GetCell(1)));
            Assert.False(DateUtil.IsCellDateFormatted(row.GetCell(2)));
            Assert.Equal(421.75, row.GetCell(2).NumericCellValue);
            // Three sheets: one for the results and two for the item rows.
            Assert.Equal(3, book.NumberOfSheets);
            // Item 65600 lands on the third sheet at index 2 + 65600 − 65533 − 1 = 68: the first
            // items sheet took items 1 to 65533 from index 2, and the 67th item after them follows
            // the same two top rows.
            Assert.Equal(65600, book.GetSheetAt(2).GetRow(2 + 65600 - 65533 - 1).GetCell(0).NumericCellValue);
        }

        /// <summary>
        /// The tender bill has one title row with Lb 5 and three items, 回填方 among them.
        /// </summary>
        const string Tender =
            "<Table Name='PingBiao_ZB_QingDanItem'>" +
            "<Row QingDanName='土石方工程' Lb='5'/>" +
            "<Row QingDanNO='010101001001' QingDanName='平整场地' Xmtz='一类土' Unit='m2' Quantity='120.5' Lb='1'/>" +
            "<Row QingDanNO='010101002001' QingDanName='挖一般土方' Xmtz='三类土' Unit='m3' Quantity='86' Lb='1'/>" +
            "<Row QingDanNO='010103001001' QingDanName='回填方' Xmtz='夯填' Unit='m3' Quantity='40' Lb='1'/></Table>";

        /// <summary>
        /// In the bid, 平整场地 matches (120.5 × 5.2 = 626.6), and 挖一般土方 has unit m2 and quantity 80
        /// instead of m3 and 86 (80 × 30 = 2400). 回填方 is left out, and 挖沟槽土方 (12 × 20 = 240) is not
        /// in the tender.
        /// </summary>
        const string Bid =
            "<Table Name='PingBiao_TB_QingDanItem'>" +
            "<Row QingDanName='土石方工程' Lb='5'/>" +
            "<Row QingDanNO='010101001001' QingDanName='平整场地' Xmtz='一类土' Unit='m2' Quantity='120.5' ZongHeUnitPrice='5.2' ZongHeTotalPrice='626.6' Lb='1'/>" +
            "<Row QingDanNO='010101002001' QingDanName='挖一般土方' Xmtz='三类土' Unit='m2' Quantity='80' ZongHeUnitPrice='30' ZongHeTotalPrice='2400' Lb='1'/>" +
            "<Row QingDanNO='010101003001' QingDanName='挖沟槽土方' Xmtz='三类土' Unit='m3' Quantity='12' ZongHeUnitPrice='20' ZongHeTotalPrice='240' Lb='1'/></Table>";

        /// <summary>A bill file (the bill engine's format) of section BD001 with unit 0101 under 01 holding the tables.</summary>
        static string Bill(string kind, string tables)
        {
            // Each call writes a new file named by a fresh GUID, so bills never overwrite each
            // other; an empty tables string gives a bill with its section and units but no tables.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, "<QingDan Kind='" + kind + "' ProjectType='1' BiaoDuanType='1'><BiaoDuan BiaoDuanNo='BD001' BiaoDuanName='综合楼工程'/>" +
                "<DanWeiGC DanWeiGCNo='01' DanWeiGCName='综合楼' Parent_No=''/><DanWeiGC DanWeiGCNo='0101' DanWeiGCName='土建' Parent_No='01'>" + tables + "</DanWeiGC></QingDan>");
            return path;
        }

        /// <summary>A bid project open in the tool, its file also the supplementary file, the tender bill imported into it as the host does.</summary>
        static MainForm Supplementary(string tender)
        {
            ConvertContext ctx = Projects.NewProject("2");
            // Pointing BFCurrentProjectFilePath at the project file makes the project its own
            // supplementary file, so the rows written by the check land where Results reads them.
            ctx.BFCurrentProjectFilePath = ctx.CurrentProjectFilePath;
            MainForm main = Projects.Open(ctx);
            // The tender is imported with the second argument "00", and the case stops at once if
            // the import reports failure.
            Assert.True(main.ImportZBXml(Bill("ZB", tender), "00"));
            return main;
        }

        /// <summary>The bidder's results in a table as "item:ErrorType:ErrorContent:RightContent", in row order.</summary>
        static string[] Results(string table, string bidder = "TB001")
        {
            // The file is taken from the shared context, not passed in, so Results sees whichever
            // project the case last opened.
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ConvertContext.Instance.BFCurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // Rows are filtered by bidder and ordered by rowid, so the expected arrays follow the
            // order in which the rows were stored; a null field joins as an empty string.
            DataView dv = db.ExecuteDataView("select * from " + table + " where DanWeiGuid='" + bidder + "' order by rowid");
            db.CloseConn();
            return dv.Cast<DataRowView>().Select(r => r["QingDanNO"] + ":" + r["ErrorType"] + ":" + r["ErrorContent"] + ":" + r["RightContent"]).ToArray();
        }

        public static void BillsImportedIntoTheSupplementaryFileAreClearedAndTheResultsEmptiedCase()
        {
            MainForm main = Supplementary(Tender);
            ConvertContext ctx = ConvertContext.Instance;
            // Three items: the title row has no QingDanNO and falls outside the filter.
            Assert.Equal(3, Projects.Count(ctx, "select count(*) from PingBiao_ZB_QingDanItem where QingDanNO<>''"));

            Assert.True(main.ImportTBXml(Bill("TB", Bid)));
            // The bid goes under TB001 without DanWeiGuid being set, so TB001 is the context's
            // bidder on a new project; the extra item is stored even though the tender lacks it.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGuid='TB001' and QingDanNO='010101003001'"));
            Assert.True(main.FhxCheck());
            // Each result holds the bid's values in ErrorContent and the tender's in RightContent.
            // The wrong unit and quantity come as m2；80 against m3；86 with 3. The left-out 回填方 has
            // only the tender's name, with 8. The extra 挖沟槽土方 has only the bid's name, with 9.
            Assert.Equal(new[] { "010101002001:3:m2；80:m3；86", "010103001001:8::回填方", "010101003001:9:挖沟槽土方:" }, Results("PingBiao_Eval_QingDanAccordCheck"));

            main.ClearFhxCheck();
            // The count has no bidder filter, so ClearFhxCheck leaves no row for any bidder.
            Assert.Equal(0, Projects.Count(ctx, "select count(*) from PingBiao_Eval_QingDanAccordCheck"));
        }

        public static void ClearingWindowCountsTheBiddersResultsAndExportsThemCase()
        {
            ConvertContext ctx = Projects.NewProject("2");
            ctx.BFCurrentProjectFilePath = ctx.CurrentProjectFilePath;
            // Results are written straight into the tables, so the window is checked against
            // stored rows without any import or check.
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ctx.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // TB001 gets two identical rows and TB002 one.
            foreach (string bidder in new[] { "TB001", "TB001", "TB002" })
                db.ExecuteNonQuery("insert into PingBiao_Eval_QingDanAccordCheck (BiaoDuanGuid,DanWeiGuid,DanWeiGCNo,DanWeiGCName,QingDanNO,QingDanName,ErrorType,ErrorContent,RightContent) " +
                    "values ('BiaoDuanGuid','" + bidder + "','0101','土建','010101002001','挖一般土方','3','m2；80','m3；86')");
            // Two fee rows for TB001, with stated amounts 0.50 and 0.51 above the computed 300.
            db.ExecuteNonQuery("insert into PingBiao_Eval_QuFeiErrors (BiaoDuanGuid,DanWeiGuid,CalJE,TouBiaoJE) values ('BiaoDuanGuid','TB001',300,300.5),('BiaoDuanGuid','TB001',300,300.51)");
            db.CloseConn();

            QBMainForm form = (QBMainForm)new GalneNix.Bizlogic.Common().GetFrm("QBMainForm");
            Ui.Show(form);
            // TB001, the context's bidder, has two accord rows, matching the first label's 2条; the
            // other two labels read 1条 and 0条.
            Assert.Equal("2条", Ui.Get<LinkLabel>(form, "linkLabel34").Text);
            Assert.Equal("1条", Ui.Get<LinkLabel>(form, "linkLabel72").Text);
            Assert.Equal("0条", Ui.Get<LinkLabel>(form, "linkLabel45").Text);

            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            form.EptExcel(xls);
            // An export into a folder that does not exist must not throw: it is reported by a
            // failure message after the first export's success message.
            form.EptExcel(Path.Combine(Path.GetTempPath(), "no-such-folder", "清标结果.xls"));
            Assert.Equal(new[] { "清标结果导出完成！", "清标结果导出失败" }, Ui.Messages);
            HSSFWorkbook book = new HSSFWorkbook(File.OpenRead(xls));
            // The summary sheet shows 3 at row 2, column 1, and the check sheet's data rows 2 to 4
            // hold all three inserted rows, TB002's included, unlike the TB001 label.
            Assert.Equal("3", book.GetSheet("清标结果汇总表").GetRow(2).GetCell(1).ToString());
            ISheet items = book.GetSheet("清单符合性检查");
            Assert.Equal(4, items.LastRowNum);
            // The stored error type 3 is written out as the text 单位错误、数量错误, between the item's
            // name and its two contents.
            Assert.Equal(new[] { "0101", "土建", "010101002001", "挖一般土方", "单位错误、数量错误", "m2；80", "m3；86" }, items.GetRow(2).Cells.Select(c => c.ToString()));
        }

        public static void ExportedLongNumbersAndSheetsWithEmptyCellsReadBackCase()
        {
            DataTable table = new DataTable("清单");
            table.Columns.Add("编号", typeof(string));
            table.Columns.Add("数量", typeof(long));
            // 5000000000 is above Int32.MaxValue (2147483647), so it reads back whole only if the
            // long is neither cut down nor rounded.
            table.Rows.Add("A", 5000000000L);
            table.Rows.Add("B", 7L);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            ExportToExcel.Export(ds, xls);
            // The workbook is read from bytes already in memory, so File.Create below can replace
            // the file.
            HSSFWorkbook book = new HSSFWorkbook(new MemoryStream(File.ReadAllBytes(xls)));
            ISheet sheet = book.GetSheetAt(0);
            // The user empties a cell and leaves a row blank before the sheet is read back.
            sheet.GetRow(3).RemoveCell(sheet.GetRow(3).GetCell(1));
            sheet.CreateRow(5).CreateCell(0).SetCellValue("C");
            sheet.GetRow(5).CreateCell(1).SetCellValue(9);
            using (FileStream fs = File.Create(xls)) book.Write(fs);

            DataTable back = ExportToExcel.ExcelToDataTable(xls);

            // Rows read back in order: A keeps 5000000000, B's emptied cell gives an empty value,
            // the absent row 4 gives a row of empty values, and C keeps 9.
            Assert.Equal(new[] { "A:5000000000", "B:", ":", "C:9" }, back.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1]));
        }

        public static void ProjectStructureNamesAndNumbersAreSavedAndReadBackCase()
        {
            ConvertContext ctx = Projects.NewProject();
            Form dialog = (Form)new GalneNix.Bizlogic.Common().GetFrm("BuildProject");
            Ui.Show(dialog);
            // A new project already holds three structure rows before the dialog changes anything.
            Assert.Equal(3, Projects.Count(ctx, "select count(*) from PingBiao_PSCanS"));
            string[] fields = { "xmmc", "xmbh", "dxmc", "dxbh", "dwmc", "dwbh" };
            string[] values = { "综合楼工程", "XM-01", "综合楼", "DX-01", "土建", "DW-0101" };
            // Each textbox is found by its control name and given the value at the same index.
            for (int i = 0; i < fields.Length; i++) Ui.Get<TextBox>(dialog, fields[i]).Text = values[i];
            ((GalneNix.UI.BuildProject)dialog).OK_Btn_Click(dialog, EventArgs.Empty);

            // OK shows exactly one confirmation message, after which the dialog is closed and the
            // change is stored.
            Assert.Equal("请确认是否要更改工程信息!", Ui.Messages.Single());
            Assert.True(dialog.IsDisposed);
            // The dx values land in DanWeiGCName and DanWeiGCNo of a row whose DanWeiName is 2.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_PSCanS where DanWeiName='2' and DanWeiGCName='综合楼' and DanWeiGCNo='DX-01'"));
            Form again = (Form)new GalneNix.Bizlogic.Common().GetFrm("BuildProject");
            // A fresh dialog shows the six saved values again, in the order of fields.
            Assert.Equal(values, fields.Select(f => Ui.Get<TextBox>(again, f).Text));
            // The count is still three rows, so saving changed stored rows rather than adding new
            // ones.
            Assert.Equal(3, Projects.Count(ctx, "select count(*) from PingBiao_PSCanS"));
        }

        public static void BillItemsDifferingFromTheTenderGetTheCodesOfTheirFieldsCase()
        {
            // Item builds a bill item with Lb 1 and Title builds a title row with only a name and
            // Lb 5; both are built as XML text.
            string Item(string no, string name, string features, string unit, string quantity) =>
                "<Row QingDanNO='" + no + "' QingDanName='" + name + "' Xmtz='" + features + "' Unit='" + unit + "' Quantity='" + quantity + "' Lb='1'/>";
            string Title(string name) => "<Row QingDanName='" + name + "' Lb='5'/>";
            MainForm main = Supplementary("<Table Name='PingBiao_ZB_QingDanItem'>" + Title("土石方工程") + Title("砌筑工程") +
                Item("A", "平整场地", "一类土", "m2", "100") + Item("B", "挖土方", "三类土", "m3", "86") + Item("C", "回填方", "夯填", "m3", "40") +
                Item("D", "砖基础", "M5", "m3", "12") + Item("E", "砖墙", "M5", "m3", "30") + Item("F", "垫层", "C15", "m3", "2.5") +
                Item("G", "过梁", "C20", "m3", "1") + "</Table>");
            // Against the tender, the bid repeats the title 土石方工程, drops 砌筑工程 and adds 装饰工程. Among
            // the items, it renames A, changes B's features and quantity, and changes every field
            // of C but its code. It also changes D's unit, lists E twice, moves F's quantity by
            // 0.0000001, drops G and adds H.
            Assert.True(main.ImportTBXml(Bill("TB", "<Table Name='PingBiao_TB_QingDanItem'>" + Title("土石方工程") + Title("土石方工程") + Title("装饰工程") +
                Item("A", "场地平整", "一类土", "m2", "100") + Item("B", "挖土方", "二类土", "m3", "80") + Item("C", "填方", "松填", "m2", "41") +
                Item("D", "砖基础", "M5", "m2", "12") + Item("E", "砖墙", "M5", "m3", "30") + Item("E", "砖墙", "M5", "m3", "30") +
                Item("F", "垫层", "C15", "m3", "2.5000001") + Item("H", "圈梁", "C20", "m3", "3") + "</Table>")));
            Assert.True(main.FhxCheck());

            // Item results come first, in item order, and title results follow with text types. A
            // gets 5 with both names, B gets 16 with features and quantity joined by ；, and C gets
            // 10 with all four fields. D gets 6 with the units, the repeated E gets 18, G gets 8
            // and H gets 9. F's tiny quantity difference gives no row.
            Assert.Equal(new[]
            {
                "A:5:场地平整:平整场地", "B:16:二类土；80:三类土；86", "C:10:填方；松填；m2；41:回填方；夯填；m3；40", "D:6:m2:m3", "E:18:砖墙:",
                "G:8::过梁", "H:9:圈梁:", ":清单标题重复:土石方工程:", ":清单标题缺项目::砌筑工程", ":清单标题多项目:装饰工程:"
            }, Results("PingBiao_Eval_QingDanAccordCheck"));
        }

        public static void MeasuresTotalsAndFeesAreCheckedToTheCentCase()
        {
            // Only S1 carries a tender rate, 3.5, and S3 is a main measure that the bid will not
            // list.
            MainForm main = Supplementary(
                "<Table Name='PingBiao_ZB_QingDanItem'><Row QingDanNO='P1' QingDanName='平整场地' Unit='m2' Quantity='3' Lb='1'/><Row QingDanNO='P2' QingDanName='挖土方' Unit='m3' Quantity='2' Lb='1'/></Table>" +
                "<Table Name='PingBiao_ZB_MeasureItem'><Row MeasureItemID='M1' MeasureItemName='综合脚手架' Unit='m2' Quantity='100'/></Table>" +
                "<Table Name='PingBiao_ZB_MeasureItem_Main'><Row MeasureItemID='S1' MeasureItemName='安全文明施工费' Fl='3.5' Lb='0'/>" +
                "<Row MeasureItemID='S2' MeasureItemName='夜间施工增加费' Lb='1'/><Row MeasureItemID='S3' MeasureItemName='二次搬运费' Lb='3'/></Table>");
            // P1 costs 3 × 3.335 = 10.005 and is stated as 10.01, while P2 costs 2 × 1.5 = 3.00
            // but is stated as 3.5. M1 is listed twice, the second time at zero, and S1 applies
            // rate 3 to a base of 10000 for 300. The fee summary states 13.51, 999, 1550.3 and
            // 1600.
            Assert.True(main.ImportTBXml(Bill("TB",
                "<Table Name='PingBiao_TB_QingDanItem'><Row QingDanNO='P1' QingDanName='平整场地' Unit='m2' Quantity='3' ZongHeUnitPrice='3.335' ZongHeTotalPrice='10.01' Lb='1'/>" +
                "<Row QingDanNO='P2' QingDanName='挖土方' Unit='m3' Quantity='2' ZongHeUnitPrice='1.5' ZongHeTotalPrice='3.5' Lb='1'/></Table>" +
                "<Table Name='PingBiao_TB_MeasureItem'><Row MeasureItemID='M1' MeasureItemName='综合脚手架' Unit='m2' Quantity='100' ZongHeUnitPrice='12' ZongHeTotalPrice='1200'/>" +
                "<Row MeasureItemID='M1' MeasureItemName='综合脚手架' Unit='m2' Quantity='100' ZongHeUnitPrice='0' ZongHeTotalPrice='0'/></Table>" +
                "<Table Name='PingBiao_TB_Csxm1Mx'><Row MeasureItemID='S1' MeasureItemName='安全文明施工费' Jsjc='10000' Fl='3' JE='300' Lb='0'/>" +
                "<Row MeasureItemID='S2' MeasureItemName='夜间施工增加费' Jsjc='分部分项工程费' Fl='2' JE='50' Lb='1'/></Table>" +
                "<Table Name='PingBiao_TB_FywjMx'><Row OrderNum='1' Xmmc='分部分项工程' JE='13.51' Lb='1'/><Row OrderNum='1.1' Xmmc='建筑工程' JE='999' Lb='1.1'/>" +
                "<Row OrderNum='2' Xmmc='措施项目' JE='1550.3' Lb='2'/><Row OrderNum='6' Xmmc='工程造价' JE='1600' Lb='6'/></Table>")));
            Assert.True(main.FhxCheck());

            // The repeated M1 gives 19, and S3, which the bid lacks, gives 8 with the tender's
            // name.
            Assert.Equal(new[] { "M1:19:综合脚手架:", "S3:8::二次搬运费" }, Results("PingBiao_Eval_MeasureAccordCheck"));
            // Only P2's total is wrong: 3.50 is stated against 3.00 computed, both to two places,
            // while P1's 10.01 is accepted.
            Assert.Equal(new[] { "P2:合价不等于工程量×综合单价:3.50:3.00" }, Results("PingBiao_Eval_MathErrors"));
            // S1's rate of 3 differs from the tender's 3.5; S2 has no tender rate and gives no
            // row.
            Assert.Equal(new[] { "S1:费率与招标不符:3:3.5" }, Results("PingBiao_Eval_QuFeiCheck"));
            // The measures compute to 1200 + 0 + 300 + 50 = 1550.00, not the stated 1550.30. The
            // total computes from the stated sums of rows 1 and 2 to 13.51 + 1550.30 = 1563.81,
            // not 1600. Row 1 (10.01 + 3.5 = 13.51) is correct, and row 1.1 gives no row.
            Assert.Equal(new[] { "2:金额与计算金额不符:1550.30:1550.00", "6:金额与计算金额不符:1600.00:1563.81" }, Results("PingBiao_Eval_QuFeiErrors"));
        }

        public static void OtherBiddersResultsStayUntilTheirBidIsGoneCase()
        {
            MainForm main = Supplementary(Tender);
            ConvertContext ctx = ConvertContext.Instance;
            Assert.True(main.ImportTBXml(Bill("TB", Bid)));
            Assert.True(main.FhxCheck());
            // Switching the shared bidder makes the next import and check apply to TB002.
            ctx.DanWeiGuid = "TB002";
            // TB002's extra item states 250 for 12 × 20 = 240, which gives it one arithmetic
            // error.
            Assert.True(main.ImportTBXml(Bill("TB", Bid.Replace("ZongHeTotalPrice='240'", "ZongHeTotalPrice='250'"))));
            Assert.True(main.FhxCheck());
            // TB002's check leaves TB001's three results in place.
            Assert.Equal(3, Results("PingBiao_Eval_QingDanAccordCheck", "TB001").Length);
            Assert.Single(Results("PingBiao_Eval_MathErrors", "TB002"));

            ctx.DanWeiGuid = "TB001";
            // TB001's bid is replaced by a bill without tables, so TB001 has no items left.
            Assert.True(main.ImportTBXml(Bill("TB", "")));
            ctx.DanWeiGuid = "TB002";
            // A check run for TB002 removes the results of TB001, whose bid is now gone, and keeps
            // TB002's own three.
            Assert.True(main.FhxCheck());
            Assert.Empty(Results("PingBiao_Eval_QingDanAccordCheck", "TB001"));
            Assert.Equal(3, Results("PingBiao_Eval_QingDanAccordCheck", "TB002").Length);
        }

        /// <summary>Runs the start (GalneNixStart.exe) with a host call on the project, as the host does, until the call has answered.</summary>
        static void Start(params string[] args)
        {
            // The start runs under Mono with its standard output redirected so that the answer can
            // be read line by line.
            var psi = new ProcessStartInfo("mono", "GalneNixStart.exe " + string.Join(" ", args)) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                string line;
                // Lines are skipped until the first one containing ": ", which is taken as the
                // call's answer; if the output ends first, line is null and the assertion below
                // fails.
                while ((line = p.StandardOutput.ReadLine()) != null && !line.Contains(": ")) { }
                // The process is killed once the answer is read, rather than waited for.
                p.Kill();
                Assert.EndsWith(": True", line);
            }
        }

        public static void HostCallsThroughTheStartImportEachBiddersBidUnderItsNameCase()
        {
            ConvertContext ctx = Projects.NewProject("2");
            string bf = ctx.CurrentProjectFilePath;
            // Each call opens the same project file, sets BFCurrentProjectFilePath to it, and
            // after -- names the method and its arguments.
            Start("open", bf, "BFCurrentProjectFilePath=" + bf, "--", "ImportZBXml", Bill("ZB", Tender), "00");
            Start("open", bf, "BFCurrentProjectFilePath=" + bf, "--", "ImportTBXml", Bill("TB", Bid));
            // DanWeiGuid=TB002 before -- stores this bid under TB002, and replacing '12' changes
            // only the extra item's quantity, to 15.
            Start("open", bf, "BFCurrentProjectFilePath=" + bf, "DanWeiGuid=TB002", "--", "ImportTBXml", Bill("TB", Bid.Replace("'12'", "'15'")));

            // Each bidder's extra item keeps its own quantity: 12 for TB001 and 15 for TB002.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGuid='TB001' and QingDanNO='010101003001' and Quantity=12"));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGuid='TB002' and QingDanNO='010101003001' and Quantity=15"));
        }
    }
}
