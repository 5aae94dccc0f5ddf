/*
 * Drives Excel import and export of bill tables through the import screen ExcelImport, the batch
 * imports GenPL, Pldrbtn_Click and menuItemBatchImport_Click, the PDF table tab and the section
 * export GenDC. It also calls CheckData2, CheckData3, CheckData, CheckData4 and ImportTable
 * directly. A sheet is read into a table with columns F1, F2 ..., and a mapping row above it gives
 * each column the number of the header it matched, or 0. Row typing then fills column FF, and
 * ImportTable stores the typed rows. The helpers build these pieces by hand or from workbooks, and
 * ProjectType is shared state set before each typing call.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalneNix;
using GalneNix.Bizlogic;
using Xunit;

namespace Tests.Tool
{
    /// <summary>Excel import into a table, a unit and from the context menu, the section workbook export and the PDF tables, as the user and the host run them.</summary>
    public class ExcelImportTests
    {
        /// <summary>
        /// Each of these facts passes this type and the name of its static case method below to
        /// AppHost.Run.
        /// </summary>
        [Fact] public void SheetChosenOnTheImportScreenFillsTheTab() => AppHost.Run(GetType(), nameof(SheetChosenOnTheImportScreenFillsTheTabCase));
        [Fact] public void ProvisionalSumRowTakesTheBillItemsChosenInSelectQd() => AppHost.Run(GetType(), nameof(ProvisionalSumRowTakesTheBillItemsChosenInSelectQdCase));
        [Fact] public void BatchImportFillsTheTabsNamedBySheetsAndRecordsTheOthers() => AppHost.Run(GetType(), nameof(BatchImportFillsTheTabsNamedBySheetsAndRecordsTheOthersCase));
        [Fact] public void ContextMenuBatchImportImportsEachChosenTable() => AppHost.Run(GetType(), nameof(ContextMenuBatchImportImportsEachChosenTableCase));
        [Fact] public void SummarySheetChosenThroughSelectSheetIsStoredAndShownAsPdf() => AppHost.Run(GetType(), nameof(SummarySheetChosenThroughSelectSheetIsStoredAndShownAsPdfCase));
        [Fact] public void FailedBatchImportRollsTheUnitBack() => AppHost.Run(GetType(), nameof(FailedBatchImportRollsTheUnitBackCase));
        [Fact] public void BadHeaderIsKeptAsAnErrorRowListedInTheFormatPanel() => AppHost.Run(GetType(), nameof(BadHeaderIsKeptAsAnErrorRowListedInTheFormatPanelCase));
        [Fact] public void BatchHeadersMatchByCleanedNameAliasAndAuditedSubColumnMissingOnesByPosition() => AppHost.Run(GetType(), nameof(BatchHeadersMatchByCleanedNameAliasAndAuditedSubColumnMissingOnesByPositionCase));
        [Fact] public void BatchRowsAreTypedAndCategoriesNoRowHasAreReported() => AppHost.Run(GetType(), nameof(BatchRowsAreTypedAndCategoriesNoRowHasAreReportedCase));
        [Fact] public void ImportScreenMatchesHeadersByCleanedNameTheLastMatchWinning() => AppHost.Run(GetType(), nameof(ImportScreenMatchesHeadersByCleanedNameTheLastMatchWinningCase));
        [Fact] public void ImportScreenTypesDetailTotalAndInstallationRowsByTheirOwnKeywords() => AppHost.Run(GetType(), nameof(ImportScreenTypesDetailTotalAndInstallationRowsByTheirOwnKeywordsCase));
        [Fact] public void BatchSummaryRowsTakeTheirOwnCategoriesAndMeasureRowsNumberUnderTheirItem() => AppHost.Run(GetType(), nameof(BatchSummaryRowsTakeTheirOwnCategoriesAndMeasureRowsNumberUnderTheirItemCase));
        [Fact] public void GroupedHeaderIsFoundOnEveryCall() => AppHost.Run(GetType(), nameof(GroupedHeaderIsFoundOnEveryCallCase));
        [Fact] public void BatchImportIntoAUnitWithAPdfTableSucceeds() => AppHost.Run(GetType(), nameof(BatchImportIntoAUnitWithAPdfTableSucceedsCase));
        [Fact] public void WorkbookBytesReadAfterAnotherWorkbookAndFormattedTextCellsKeepTheirValues() => AppHost.Run(GetType(), nameof(WorkbookBytesReadAfterAnotherWorkbookAndFormattedTextCellsKeepTheirValuesCase));
        [Fact] public void ImportTableSkipsUntypedRowsAndFillsEachTargetWithItsFields() => AppHost.Run(GetType(), nameof(ImportTableSkipsUntypedRowsAndFillsEachTargetWithItsFieldsCase));
        [Fact] public void ExportedSectionWorkbookHidesTheTenderBillThatBatchImportGivesBack() => AppHost.Run(GetType(), nameof(ExportedSectionWorkbookHidesTheTenderBillThatBatchImportGivesBackCase));
        [Fact] public void BatchImportOfTwoFilesImportsEachSheetOnceAndListsTheTabsNeitherFilled() => AppHost.Run(GetType(), nameof(BatchImportOfTwoFilesImportsEachSheetOnceAndListsTheTabsNeitherFilledCase));
        [Fact] public void ImportScreenTypesEachRowByItsMostSpecificName() => AppHost.Run(GetType(), nameof(ImportScreenTypesEachRowByItsMostSpecificNameCase));
        [Fact] public void ImportScreenNumbersEachHeadingAfterItsSiblings() => AppHost.Run(GetType(), nameof(ImportScreenNumbersEachHeadingAfterItsSiblingsCase));
        [Fact] public void PriceRowsUpdateTheirBillItemWhicheverPriceColumnsTheSheetHas() => AppHost.Run(GetType(), nameof(PriceRowsUpdateTheirBillItemWhicheverPriceColumnsTheSheetHasCase));
        [Fact] public void BatchImportOfSeveralFilesImportsEachSheetOnce() => AppHost.Run(GetType(), nameof(BatchImportOfSeveralFilesImportsEachSheetOnceCase));
        [Fact] public void BatchRowTypingTagsSubtotalsAndPricingRowsAndAppendsTheMissingCategories() => AppHost.Run(GetType(), nameof(BatchRowTypingTagsSubtotalsAndPricingRowsAndAppendsTheMissingCategoriesCase));
        [Fact] public void BatchHeadersSharingANameAreMappedAndAMissingOnePlacedAfterThem() => AppHost.Run(GetType(), nameof(BatchHeadersSharingANameAreMappedAndAMissingOnePlacedAfterThemCase));
        [Fact] public void ImportScreenTypesRowsWithAHeaderUnmappedAndTypesThemAgain() => AppHost.Run(GetType(), nameof(ImportScreenTypesRowsWithAHeaderUnmappedAndTypesThemAgainCase));

        [Fact]
        public void SheetsAreReadWithSmallNumbersMergedAndWrittenOverAnOlderFile()
        {
            // Two sheets, each with a title row and a row holding 0.00006.
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            foreach (string name in new[] { "材料1", "材料2" })
            {
                NPOI.SS.UserModel.ISheet sheet = book.CreateSheet(name);
                sheet.CreateRow(0).CreateCell(0).SetCellValue(name);
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(1);
                row.CreateCell(0).SetCellValue("损耗率");
                row.CreateCell(1).SetCellValue(0.00006);
            }
            var bytes = new MemoryStream();
            book.Write(bytes);
            string xls = Temp(".xls");
            // The target file starts as zeros twice the workbook's length: an older, longer file
            // to be written over.
            File.WriteAllBytes(xls, new byte[bytes.Length * 2]);
            var excel = new ImportExcelData();

            // InitWorkbook with bytes and a path writes the bytes to that path; the assertion
            // below shows the file ends up as exactly those bytes, without the old file's extra
            // length.
            excel.InitWorkbook(bytes.ToArray(), xls);
            // Reading a list of sheets gives one table with each sheet's rows in list order.
            DataTable both = excel.ExcelToDataTable(new System.Collections.Generic.List<string> { "材料1", "材料2" });

            Assert.Equal(bytes.ToArray(), File.ReadAllBytes(xls));
            // Title rows have an empty F2, and 0.00006 reads back as 0.0001, rounded to four
            // places.
            Assert.Equal(new[] { "材料1:", "损耗率:0.0001", "材料2:", "损耗率:0.0001" }, both.Rows.Cast<DataRow>().Select(r => r["F1"] + ":" + r["F2"]));
        }

        /// <summary>
        /// A header and two priced items, 120.5 × 3.5 = 421.75 and 86 × 25 = 2150, which sum to
        /// 2571.75.
        /// </summary>
        static readonly string[][] BidBill =
        {
            new[] { "序号", "项目编码", "项目名称", "项目特征描述", "计量单位", "工程量", "综合单价", "合价" },
            new[] { "1", "010101001001", "平整场地", "一类土", "m2", "120.5", "3.5", "421.75" },
            new[] { "2", "010101002001", "挖一般土方", "三类土", "m3", "86", "25", "2150" }
        };

        /// <summary>
        /// One measure at 2.5% of the bill total: 2571.75 × 0.025 = 64.29375, stated as 64.29.
        /// </summary>
        static readonly string[][] Measures =
        {
            new[] { "序号", "项目编码", "项目名称", "计算基础", "费率（%）", "金额（元）" },
            new[] { "1", "011707001001", "安全文明施工费", "分部分项合计", "2.5", "64.29" }
        };

        /// <summary>
        /// A one-column sheet that matches no table.
        /// </summary>
        static readonly string[][] Other = { new[] { "说明" }, new[] { "本表不导入" } };

        /// <summary>
        /// Each call gives a new GUID-named path in the temp folder, so files from different steps
        /// never collide.
        /// </summary>
        static string Temp(string ext) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);

        /// <summary>A sheet of these rows as the program reads it (columns F1, F2 ...).</summary>
        static DataTable Sheet(params string[][] rows)
        {
            var excel = new ImportExcelData();
            // Each call builds a new workbook file with the rows on a sheet named 表 and reads that
            // sheet back.
            excel.InitWorkbook(Projects.Workbook(("表", rows)));
            return excel.ExcelToDataTable("表");
        }

        /// <summary>A sheet read as the batch import reads it: the mapping row CheckData3 fills put first, then the type column.</summary>
        static DataTable Mapped(MainForm main, DataView header, params string[][] rows)
        {
            DataTable sheet = Sheet(rows);
            DataRow mapping = sheet.NewRow();
            // CheckData3 is found by name through reflection and fills the mapping from the
            // sheet's header cells, with an empty target table name.
            main.GetType().GetMethod("CheckData3").Invoke(main, new object[] { sheet, mapping, header, "" });
            // The mapping row goes above the sheet rows, the shape CheckData reads, and FF is
            // added empty for it to fill.
            sheet.Rows.InsertAt(mapping, 0);
            sheet.Columns.Add("FF");
            return sheet;
        }

        /// <summary>A click on the grid's cell, as the mouse gives it.</summary>
        static void Click(DataGridView grid, int column, int row) =>
            typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(column, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });

        /// <summary>The item chosen in the grid's combo cell, as the user picks it from the list.</summary>
        static void Choose(DataGridView grid, int column, int row, string item)
        {
            grid.CurrentCell = grid[column, row];
            // Editing the current combo cell exposes its ComboBox as EditingControl.
            grid.BeginEdit(true);
            var box = (ComboBox)grid.EditingControl;
            // FindStringExact returns -1 for an item not in the list, which clears the choice
            // instead of throwing.
            box.SelectedIndex = box.FindStringExact(item);
            // EndEdit commits the chosen item to the cell's value.
            grid.EndEdit();
        }

        /// <summary>A table's header cells, as GetTableHeaderInfo gives them: all in the first header row and shown, "name:column" or "name" in columns 1, 2 ...</summary>
        static DataView Headers(params string[] cells)
        {
            var header = new DataTable();
            header.Columns.Add("CellName");
            foreach (string column in new[] { "Row", "Col", "Colspan", "ShowLength", "CellOrderNum" }) header.Columns.Add(column, typeof(int));
            // Each cell becomes a row in header row 1 with colspan 1 and a shown width of 10.
            // "name:column" sets the column, a plain name takes its 1-based position, and
            // CellOrderNum is always the position. For example, "序号:1" and "清单项目名称:2" give columns
            // 1 and 2.
            for (int c = 0; c < cells.Length; c++) header.Rows.Add(cells[c].Split(':')[0], 1, cells[c].Contains(":") ? int.Parse(cells[c].Split(':')[1]) : c + 1, 1, 10, c + 1);
            return header.DefaultView;
        }

        static TabControl Tabs(MainForm main) => Ui.Get<TabControl>(main, "tabControl1");

        /// <summary>Sheet rows under the mapping row (column i holding header i+1, "0" where no header), with the type column FF.</summary>
        static DataTable Typed(string[] mapping, params string[][] rows)
        {
            DataTable sheet = new DataTable();
            // F(i+1) sits under mapping[i], so a mapping of "1", "0" maps F1 to header 1 and
            // leaves F2 unmapped.
            for (int c = 1; c <= mapping.Length; c++) sheet.Columns.Add("F" + c);
            sheet.Columns.Add("FF");
            // FF starts empty in every row, the mapping row included, and each data row needs as
            // many cells as the mapping.
            sheet.Rows.Add(mapping.Concat(new[] { "" }).ToArray());
            foreach (string[] row in rows) sheet.Rows.Add(row.Concat(new[] { "" }).ToArray());
            return sheet;
        }

        /// <summary>A table's configuration row: its target table, name, row types and where.</summary>
        static DataView TableInfo(string table, string name, string texts, string codes, string where = "")
        {
            DataTable info = new DataTable();
            foreach (string column in new[] { "SaveDateTable", "TableName", "ListText", "ListLb", "Where", "StartField" }) info.Columns.Add(column);
            // ListText and ListLb pair by position: in the ProjectType 3 case below, 人工, 人工小计 and
            // 人工标题 take 1, 4 and 7.
            info.Rows.Add(table, name, texts, codes, where, "1");
            return info.DefaultView;
        }

        /// <summary>
        /// The grid is the first control on the tab with that text; First throws if no tab has it.
        /// </summary>
        static DataGridView Grid(MainForm main, string tab) => (DataGridView)Tabs(main).TabPages.Cast<TabPage>().First(t => t.Text == tab).Controls[0];

        public static void SheetChosenOnTheImportScreenFillsTheTabCase()
        {
            ConvertContext ctx = Projects.NewProject();
            // An extra row whose set code 0101 does not conform, and a header whose sixth cell is
            // 数量, so that the quantity column cannot be matched by name.
            string[][] bill = Projects.BillSheet.Concat(new[] { new[] { "3", "0101", "编码不全", "", "m", "1" } }).ToArray();
            bill[0] = bill[0].Take(5).Concat(new[] { "数量" }).ToArray();
            string xls = Projects.Workbook(("说明", Other), ("分部分项工程量清单", bill), ("措施项目清单", Measures));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            string[] sheets = null, types = null, shown = null;
            // Any dialog other than the import screen is answered with the workbook's path, and
            // the screen is handled once it is shown.
            Ui.OnDialog = f =>
            {
                if (!(f is ExcelImport screen))
                {
                    Ui.ChooseFile(f, xls);
                    return;
                }
                Ui.WhenShown(screen, () =>
                {
                    ComboBox sheet = Ui.Get<ComboBox>(screen, "comboBox1");
                    // The selected sheet is put first, then every sheet in workbook order: the
                    // screen selects the bill sheet although 说明 comes before it.
                    sheets = sheet.Items.Cast<string>().Prepend((string)sheet.SelectedItem).ToArray();
                    DataGridView grid = Ui.Get<DataGridView>(screen, "dataGridView1");
                    types = ((DataTable)grid.DataSource).Rows.Cast<DataRow>().Select(r => r["FF"].ToString()).ToArray();
                    // In the mapping row, grid column 3 shows 项目名称 and column 6, the 数量 column,
                    // shows 无效行 for lack of a match; column 0 of row 2 shows the row type 清单项目.
                    shown = new[] { grid[3, 0].FormattedValue, grid[6, 0].FormattedValue, grid[0, 2].FormattedValue }.Select(v => v.ToString()).ToArray();
                    // The quantity column is mapped to 工程量 by hand, and row 3, the other row typed
                    // 1, is marked 无效行, so that only one row imports.
                    Choose(grid, 6, 0, "工程量");
                    Click(grid, 0, 3);
                    Choose(grid, 0, 3, "无效行");
                    screen.btnImport_Click(null, null);
                });
            };

            typeof(MainForm).GetMethod("btnImportExcel_Click").Invoke(main, new object[] { null, EventArgs.Empty });

            Assert.Equal(new[] { "分部分项工程量清单", "说明", "分部分项工程量清单", "措施项目清单" }, sheets);
            // The added row at the end is typed -1 although its code is set; the warning before
            // the last message names it as row 5, counting from 1.
            Assert.Equal(new[] { "-1", "-1", "1", "1", "-1" }, types);
            Assert.Equal(new[] { "项目名称", "无效行", "清单项目" }, shown);
            Assert.EndsWith("第5行项目编码不为空，但由于编码不符合规范，将被识别为无效行，请确认！\n", Ui.Messages[Ui.Messages.Count - 2]);
            Assert.Equal("成功导入1条数据！", Ui.Messages.Last());
            // The quantity 120.5 comes from the column mapped by hand.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_QingDanItem where DanWeiGCNo='0101' and QingDanName='平整场地' and Quantity=120.5 and Lb='1'"));
            Assert.Equal(new object[] { "平整场地" }, Grid(main, "分部分项工程量清单").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["项目名称"].Value));
            Assert.Equal(0, Tabs(main).TabPages[0].ImageIndex);
            // The workbook's path is recorded against the table zbqd-01 and the unit DW*0101.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from Frame_AttachStorage where AttachGuid='zbqd-01' and AttachFileName='DW*0101' and CliengTag='" + xls + "'"));
        }

        public static void ProvisionalSumRowTakesTheBillItemsChosenInSelectQdCase()
        {
            // A bid project with two bid items under TB001 in unit 0101, which selectQd offers as
            // "code name".
            ConvertContext ctx = Projects.NewProject("2", "2");
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ctx.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            db.ExecuteNonQuery("insert into PingBiao_TB_QingDanItem (BiaoDuanGuid,DanWeiGuid,DanWeiGCNo,QingDanNO,QingDanName) values ('BiaoDuanGuid','TB001','0101','010101001001','平整场地')");
            db.ExecuteNonQuery("insert into PingBiao_TB_QingDanItem (BiaoDuanGuid,DanWeiGuid,DanWeiGCNo,QingDanNO,QingDanName) values ('BiaoDuanGuid','TB001','0101','010606001001','钢梁')");
            db.CloseConn();
            string xls = Projects.Workbook(("专业工程暂估价表", new[] { new[] { "序号", "子目名称", "金额" }, new[] { "1", "钢结构专业工程", "50000" }, new[] { "2", "幕墙专业工程", "80000" } }));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            string[] offered = null;
            Ui.OnDialog = f =>
            {
                // selectQd is matched by type name, and checking index 1 picks 钢梁 before OK.
                if (f.GetType().Name == "selectQd")
                {
                    CheckedListBox items = Ui.Get<CheckedListBox>(f, "listItems");
                    offered = items.Items.Cast<string>().ToArray();
                    items.SetItemChecked(1, true);
                    f.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                }
                else if (f is ExcelImport screen)
                    Ui.WhenShown(screen, () =>
                    {
                        DataGridView grid = Ui.Get<DataGridView>(screen, "dataGridView1");
                        // Column 0 of the screen's grid is the btnCho button column, and clicking
                        // it on row 2 opens selectQd for that row.
                        Assert.Equal("btnCho", grid.Columns[0].Name);
                        Click(grid, 0, 2);
                        // Row 1 is set to 无效行, and both sum rows still import below.
                        Choose(grid, 1, 1, "无效行");
                        screen.btnImport_Click(null, null);
                    });
                else Ui.ChooseFile(f, xls);
            };

            typeof(MainForm).GetMethod("btnImportExcel_Click").Invoke(main, new object[] { null, EventArgs.Empty });

            Assert.Equal(new[] { "010101001001 平整场地", "010606001001 钢梁" }, offered);
            Assert.Equal("成功导入2条数据！", Ui.Messages.Last());
            // Only the clicked row, 钢结构专业工程, gets the chosen code in QingDanNOs; 幕墙专业工程 stays
            // without one.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_ZhuanYeGCZGJMX where DanWeiGCNo='0101' and Zmmc='钢结构专业工程' and QingDanNOs='010606001001' and JE=50000"));
            Assert.Equal(new object[] { "010606001001", "" }, Grid(main, "专业工程暂估价表").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["对应清单"].Value));
        }

        public static void BatchImportFillsTheTabsNamedBySheetsAndRecordsTheOthersCase()
        {
            ConvertContext ctx = Projects.BidProject();
            // The bill sheet name has a prefix before the tab name, the summary sheet carries
            // {PDF}, and 其他 matches no tab.
            string xls = Projects.Workbook(("表-08 分部分项工程量清单计价表", BidBill), ("措施项目清单计价表", Measures), ("单项工程汇总表{PDF}", Other), ("其他", Other));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, xls);

            main.GenPL();

            Assert.Equal("导入成功！", Ui.Messages.Last());
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and DanWeiGuid='TB001' and Lb='1'"));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_Csxm1Mx where DanWeiGCNo='0101' and MeasureItemName='安全文明施工费'"));
            Assert.Equal(2, Grid(main, "分部分项工程量清单计价表").Rows.Count);
            Assert.Equal(0, Tabs(main).TabPages[0].ImageIndex);
            // The tab with no sheet, 工程量清单计价汇总表, is recorded for unit 0101 and listed in the
            // bottom panel as having no data, while the {PDF} summary sheet is not listed.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZBInfoMx where Attribute1='0101' and BookMarkName='工程量清单计价汇总表'"));
            Assert.Equal(new[] { "工程量清单计价汇总表：未导入数据" }, main.dockPanelSideBottom.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
        }

        public static void FailedBatchImportRollsTheUnitBackCase()
        {
            ConvertContext ctx = Projects.BidProject();
            string xls = Projects.Workbook(("分部分项工程量清单计价表", BidBill), ("措施项目清单计价表", Measures));
            string damaged = Temp(".xls");
            File.WriteAllText(damaged, "not a workbook");
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            // Two paths in one quoted, space-separated string, the second one a text file that is
            // not a workbook.
            Ui.OnDialog = f => Ui.ChooseFile(f, "\"" + xls + "\" \"" + damaged + "\"");

            main.GenPL();

            Assert.Equal(new[] { "导入成功！", "导入失败！" }, Ui.Messages);
            // The first file reports success and the second failure, yet both tables end up empty
            // for 0101: the failure undoes the first file's rows too.
            Assert.Equal(0, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101'"));
            Assert.Equal(0, Projects.Count(ctx, "select count(*) from PingBiao_TB_Csxm1Mx where DanWeiGCNo='0101'"));
        }


        public static void BatchImportOfSeveralFilesImportsEachSheetOnceCase()
        {
            ConvertContext ctx = Projects.BidProject();
            string bill = Projects.Workbook(("分部分项工程量清单计价表", BidBill)), measures = Projects.Workbook(("措施项目清单计价表", Measures));
            // The window is built and shown directly instead of through Projects.Open.
            var main = new MainForm(ctx.CurrentProjectFilePath);
            Ui.Show(main);
            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, "\"" + bill + "\" \"" + measures + "\"");

            main.Pldrbtn_Click(null, EventArgs.Empty);

            // Each file is imported once: two success messages, and 平整场地 stored a single time.
            Assert.Equal(new[] { "导入成功！", "导入成功！" }, Ui.Messages);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and QingDanName='平整场地'"));
        }

        public static void BatchRowTypingTagsSubtotalsAndPricingRowsAndAppendsTheMissingCategoriesCase()
        {
            // Row typing reads ProjectType from the shared context, so it is set before each call.
            ConvertContext.Instance.ProjectType = "9";
            var main = new MainForm();
            DataTable pricing = Typed(new[] { "1", "2" }, new[] { "010101001001", "平整场地" }, new[] { "", "人工费" });
            main.CheckData(pricing, Headers("编码", "名称"), TableInfo("PingBiao_TB_QingDanItemDEZJ", "综合单价分析表", "清单,定额", "1,2"));
            // The mapping row stays empty, the coded item is 清单 (1), and the uncoded 人工费 row is
            // -1. A row typed B is appended.
            Assert.Equal(new[] { "", "1", "-1", "B" }, pricing.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()));
            // The appended row's first cell names the category that no row has, 定额.
            Assert.Equal("综合单价分析表中未对应到数据的类别如下:\n定额;", pricing.Rows[3][0]);

            ConvertContext.Instance.ProjectType = "3";
            DataTable work = Typed(new[] { "1", "2" }, new[] { "", "人工" }, new[] { "1", "普工" }, new[] { "", "人工小计" });
            main.CheckData(work, Headers("序号", "名称"), TableInfo("PingBiao_TB_LxgzMx", "零星工作项目表", "人工,人工小计,人工标题", "1,4,7"));
            // The uncoded 人工 is the title (7), 普工 with a number is 1, and 人工小计 is 4.
            Assert.Equal(new[] { "", "7", "1", "4" }, work.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()));
        }

        public static void BatchHeadersSharingANameAreMappedAndAMissingOnePlacedAfterThemCase()
        {
            var main = new MainForm();
            DataTable sheet = Sheet(new[] { "序号", "金额", "金额", "计量单位" }, new[] { "1", "100", "200", "m2" });
            DataRow mapping = sheet.NewRow();

            // The last argument is true, and the names of headers with no column come back
            // comma-terminated.
            string missing = main.CheckData2(sheet, mapping, Headers("序号", "金额", "金额", "单位"), true);

            Assert.Equal("单位,", missing);
            // The two 金额 columns take headers 2 and 3 in order. 计量单位 matches no header by name and
            // is placed at 4, after them, where 单位 sits.
            Assert.Equal(new[] { "1", "2", "3", "4" }, mapping.ItemArray.Select(v => v.ToString()));
        }

        public static void ImportScreenTypesRowsWithAHeaderUnmappedAndTypesThemAgainCase()
        {
            // The screen is built directly and given ProjectType 2, its headers and its table
            // without any workbook.
            var screen = new ExcelImport { ProjectType = "2", HeaderTbl = Headers("章次", "金额") };
            screen.tableInfo = TableInfo("PingBiao_TB_QdFb", "投标报价汇总表", "", "");
            // Mapping "0" leaves F1 unmapped, so the 章次 header has no column.
            DataTable summary = Typed(new[] { "0", "2" }, new[] { "第100章 总则", "1000" });
            screen.CheckData(summary);
            // With 章次 unmapped, no row is typed, the chapter row included.
            Assert.Equal(new[] { "", "" }, summary.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()));

            screen.HeaderTbl = Headers("子目号", "子目名称");
            screen.tableInfo = TableInfo("PingBiao_TB_QingDanItem", "工程量清单", "", "", "Xmbm='tb1'");
            DataTable bill = Typed(new[] { "1", "2" }, new[] { "100", "" }, new[] { "101", "通则" }, new[] { "-a", "保险费" });
            screen.CheckData(bill);
            // Typing a second time must give the same result as typing once.
            screen.CheckData(bill);
            // The rows for codes 100, 101 and -a are typed 0, 1 and 2. Each row's Parent_Qdbm, a
            // column the typing adds, is the code of the row above it.
            Assert.Equal(new[] { "", "0", "1", "2" }, bill.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()));
            Assert.Equal(new[] { "", "", "100", "101" }, bill.Rows.Cast<DataRow>().Select(r => r["Parent_Qdbm"].ToString()));
        }

        public static void ExportedSectionWorkbookHidesTheTenderBillThatBatchImportGivesBackCase()
        {
            ConvertContext ctx = Projects.NewProject("1", "3");
            // The tender bill for 0101 and a workbook stored against zbqd-03 for that unit make up
            // the section to export.
            Projects.ImportBill(ctx, "zbqd-03", "0101", "土建");
            ctx.SaveBinFile("zbqd-03", Projects.Workbook(("分部分项工程量清单计价表", BidBill)), "DW*0101");
            string bill = Temp(".xml"), compressed = Temp(".qd");
            // The exported bill is written to a file and compressed to a .qd file, which is given
            // to Form_ChooseFileTB with a .etcp path before OK.
            File.WriteAllBytes(bill, ctx.ExortEco());
            DelSole.DotZLibCompressor.DotZLib.Compress(bill, compressed);
            var choose = (GalneNix.UI.Form_ChooseFileTB)new GalneNix.Bizlogic.Common().GetFrm("Form_ChooseFileTB");
            Ui.Get<TextBox>(choose, "ItemCodesTX").Text = compressed;
            Ui.Get<TextBox>(choose, "ItemNameTX").Text = Temp(".etcp");
            choose.OK_Btn_Click(null, null);
            MainForm main = Projects.Open(ctx);
            string folder = Directory.CreateDirectory(Temp("")).FullName;
            Ui.OnDialog = f => Ui.ChooseFile(f, folder);

            main.GenDC();

            Assert.Equal("导出成功！", Ui.Messages.Last());
            // The exported workbook is found as 综合楼工程.xls in the chosen folder.
            string xls = Path.Combine(folder, "综合楼工程.xls");
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook(new MemoryStream(File.ReadAllBytes(xls)));
            var again = new MemoryStream();
            book.Write(again);
            // Writing the loaded workbook again gives a stream of the same length as the file.
            Assert.Equal(again.Length, new FileInfo(xls).Length);
            int hidden = book.GetSheetIndex("AlvorioZtb");
            // The compressed bill is kept in a very hidden sheet as base64 text, split over the
            // first cells of rows 0 to LastRowNum.
            Assert.True(book.IsSheetVeryHidden(hidden));
            NPOI.SS.UserModel.ISheet pieces = book.GetSheetAt(hidden);
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(compressed)),
                string.Concat(Enumerable.Range(0, pieces.LastRowNum + 1).Select(r => pieces.GetRow(r).GetCell(0).StringCellValue)));
            // The visible bill sheet comes first, ahead of the hidden one.
            Assert.Equal("分部分项工程量清单计价表", book.GetSheetName(0));

            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, xls);
            main.GenPL();

            Assert.Equal("导入成功！", Ui.Messages.Last());
            // Importing the exported workbook writes the bill to a file named 清单 in the startup
            // folder, byte for byte the exported XML.
            Assert.Equal(File.ReadAllBytes(bill), File.ReadAllBytes(Path.Combine(Application.StartupPath, "清单")));
            // Unit 0101's MacAdress holds the base64 text, since its length equals that of the
            // compressed file's base64.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0101' and QuFeiLB='1' and length(MacAdress)=" + Convert.ToBase64String(File.ReadAllBytes(compressed)).Length));
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and Lb='1'"));

            // Two exported workbooks at once: the second one's hidden bill replaces the first one's.
            string copy = Temp(".xls");
            File.Copy(xls, copy);
            Ui.OnDialog = f => Ui.ChooseFile(f, "\"" + xls + "\" \"" + copy + "\"");
            main.GenPL();

            // Both copies carry the same bill, so the compressed bytes end up in the startup
            // folder and 0101 still has a single unit row.
            Assert.Equal(File.ReadAllBytes(compressed), File.ReadAllBytes(Path.Combine(Application.StartupPath, "AlvorioTb")));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0101' and length(MacAdress)=" + Convert.ToBase64String(File.ReadAllBytes(compressed)).Length));
        }
    

        public static void BatchImportOfTwoFilesImportsEachSheetOnceAndListsTheTabsNeitherFilledCase()
        {
            // A bid project made through the new-project dialog: its units are stored under the bidder TB001.
            ConvertContext ctx = Projects.NewProject("2", "3");
            string bills = Projects.Workbook(("分部分项工程量清单计价表", BidBill)), measures = Projects.Workbook(("措施项目清单计价表", Measures));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, "\"" + bills + "\" \"" + measures + "\"");

            main.GenPL();

            Assert.Equal(new[] { "导入成功！", "导入成功！" }, Ui.Messages);
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and Lb='1'"));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_Csxm1Mx where DanWeiGCNo='0101'"));
            // Sheets from both files count, so only the two tabs that neither file fills are
            // listed.
            Assert.Equal(new[] { "工程量清单计价汇总表：未导入数据", "单项工程汇总表：未导入数据" }, main.dockPanelSideBottom.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
        }

        public static void ContextMenuBatchImportImportsEachChosenTableCase()
        {
            ConvertContext ctx = Projects.BidProject();
            string xls = Projects.Workbook(("分部分项工程量清单计价表", BidBill), ("措施项目清单计价表", Measures), ("单项工程汇总表{PDF}", Other), ("其他", Other));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            string[] tables = null;
            Ui.OnDialog = f =>
            {
                if (f is BatchImportSet set)
                {
                    // BatchImportSet is answered OK at once, after its dtInfo rows are read as
                    // "TableName:ExcelPath".
                    tables = set.dtInfo.Cast<DataRowView>().Select(r => r["TableName"] + ":" + r["ExcelPath"]).ToArray();
                    set.DialogResult = DialogResult.OK;
                }
                else Ui.ChooseFile(f, xls);
            };

            typeof(MainForm).GetMethod("menuItemBatchImport_Click").Invoke(main, new object[] { null, EventArgs.Empty });

            // The {PDF} sheet is listed under its table name 单项工程汇总表, and 其他 is left out.
            Assert.Equal(new[] { "分部分项工程量清单计价表:" + xls, "措施项目清单计价表:" + xls, "单项工程汇总表:" + xls }, tables);
            // The closing message gives each table's import count, in the order of the list.
            Assert.Equal("    导入完成：\r\n分部分项工程量清单计价表：成功导入2条数据！\r\n措施项目清单计价表：成功导入1条数据！\r\n单项工程汇总表：成功导入1条数据！\r\n", Ui.Messages.Last());
            Assert.Equal(2, Grid(main, "分部分项工程量清单计价表").Rows.Count);
            Assert.Equal(1, Grid(main, "措施项目清单计价表").Rows.Count);
            var pdf = (GalneNix.Component.FileShowCtl)Tabs(main).TabPages.Cast<TabPage>().Single(t => t.Text == "单项工程汇总表").Controls[0];
            // The PDF's text holds each character of 本表不导入 as four uppercase hex digits of its
            // UTF-16 code.
            Assert.Contains(string.Concat("本表不导入".Select(c => ((int)c).ToString("X4"))), File.ReadAllText(pdf.PDF.FileName));
            // There is one attachment row per imported table, each with the workbook's path.
            Assert.Equal(3, Projects.Count(ctx, "select count(*) from Frame_AttachStorage where AttachFileName='DW*0101' and CliengTag='" + xls + "'"));
        }
    

        public static void SummarySheetChosenThroughSelectSheetIsStoredAndShownAsPdfCase()
        {
            ConvertContext ctx = Projects.NewProject();
            string xls = Projects.Workbook(("分部分项工程量清单", Projects.BillSheet), ("单项工程汇总表{PDF}", new[] { new[] { "单项工程名称", "金额" }, new[] { "土建", "2571.75" } }));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            TabPage tab = Tabs(main).TabPages.Cast<TabPage>().Single(t => t.Text == "单项工程汇总表");
            var show = Assert.IsType<GalneNix.Component.FileShowCtl>(tab.Controls[0]);
            Tabs(main).SelectedTab = tab;
            Ui.Pump();
            Control save = Ui.Get<Control>(main, "btnSave");
            // With the PDF tab selected, btnSave is visible and reads 导入.
            Assert.True(save.Visible);
            Assert.Equal("导入", save.Text);
            string sheet = null;
            Ui.OnDialog = f =>
            {
                if (f is SelectSheet select)
                    Ui.WhenShown(select, () =>
                    {
                        // SelectSheet's selected item is read as shown, then OK accepts it.
                        sheet = (string)Ui.Get<ComboBox>(select, "comboBox1").SelectedItem;
                        select.btnOK_Click(null, null);
                    });
                else Ui.ChooseFile(f, xls);
            };

            typeof(MainForm).GetMethod("btnSave_Click").Invoke(main, new object[] { save, EventArgs.Empty });

            Assert.Equal("单项工程汇总表{PDF}", sheet);
            Assert.Equal("成功导入", Ui.Messages.Last());
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from QingDan_ZTB_Pdffile where TableGuid='单项工程汇总表' and DanWeiGCNo='0101'"));
            Assert.Equal(0, tab.ImageIndex);
            // The cells 土建 and 2571.75 come out separated by two spaces, each character as four
            // hex digits.
            Assert.Contains(string.Concat("土建  2571.75".Select(c => ((int)c).ToString("X4"))), File.ReadAllText(show.PDF.FileName));
            Projects.Select(main, "DW*0102");
            // The other unit has no stored table, so the viewer's FileName is empty; going back to
            // 0101 loads a PDF file again.
            Assert.Equal("", show.PDF.FileName);
            Projects.Select(main, "DW*0101");
            Assert.StartsWith("%PDF", File.ReadAllText(show.PDF.FileName));
            Assert.Equal(0, tab.ImageIndex);

            // OK on a workbook with no PDF sheet to choose keeps the stored table.
            string plain = Projects.Workbook(("分部分项工程量清单", Projects.BillSheet));
            Ui.OnDialog = f =>
            {
                // OK is pressed on a workbook that has no PDF sheet to choose.
                if (f is SelectSheet select) Ui.WhenShown(select, () => select.btnOK_Click(null, null));
                else Ui.ChooseFile(f, plain);
            };
            Tabs(main).SelectedTab = tab;
            typeof(MainForm).GetMethod("btnSave_Click").Invoke(main, new object[] { save, EventArgs.Empty });
            Assert.StartsWith("导入失败！", Ui.Messages.Last());
            // The import fails, and the earlier stored table for 0101 remains.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from QingDan_ZTB_Pdffile where TableGuid='单项工程汇总表' and DanWeiGCNo='0101'"));
        }
    

        public static void BadHeaderIsKeptAsAnErrorRowListedInTheFormatPanelCase()
        {
            ConvertContext ctx = Projects.BidProject();
            // The bill without its fourth column, 项目特征描述.
            string[][] bill = BidBill.Select(r => r.Where((c, i) => i != 3).ToArray()).ToArray();
            string xls = Projects.Workbook(("分部分项工程量清单计价表", bill));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, xls);

            main.GenPL();

            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and Lb='1'"));
            // Besides the two items, the sheet's header is kept as one row with Lb A.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and Lb='A'"));
            // The format panel names the header with no column, 项目特征描述, followed by a semicolon.
            Assert.Equal(new[] { "项目特征描述;" }, main.dockPanelSideBottom2.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
            // The grid shows only the two items.
            Assert.Equal(2, Grid(main, "分部分项工程量清单计价表").Rows.Count);
        }

        public static void BatchHeadersMatchByCleanedNameAliasAndAuditedSubColumnMissingOnesByPositionCase()
        {
            ConvertContext ctx = Projects.BidProject();
            var main = (MainForm)new GalneNix.Bizlogic.Common().GetFrm("MainForm", new[] { ctx.CurrentProjectFilePath });
            // The header has a line break in 项目\n编码 and a unit suffix in 综合单价（元）, and 合价 is split
            // into 送审 and 审定 on the row below.
            DataTable sheet = Sheet(
                new[] { "序号", "项目\n编码", "项目名称", "单位", "工程量", "综合单价（元）", "合价", "", "" },
                new[] { "", "", "", "", "", "", "送审", "审定", "" },
                new[] { "1", "010101001001", "平整场地", "m2", "120.5", "3.5", "400", "421.75", "" });
            DataRow mapping = sheet.NewRow();

            // It returns the name of the header that has no column, here without a trailing comma.
            object missing = main.GetType().GetMethod("CheckData3").Invoke(main, new object[] { sheet, mapping, ctx.GetTableHeaderInfo("tbqd-03"), "PingBiao_TB_QingDanItem" });

            Assert.Equal("项目特征描述", missing);
            // The sheet columns map as 序号 1, 项目编码 2, 项目名称 3, 单位 5, 工程量 6 and 综合单价 7. Under 合价, the
            // 送审 column gets 0 and the 审定 column 8; the empty last column gets 0.
            Assert.Equal(new[] { "1", "2", "3", "5", "6", "7", "0", "8", "0" }, mapping.ItemArray.Select(v => v.ToString()));
        }

        public static void BatchRowsAreTypedAndCategoriesNoRowHasAreReportedCase()
        {
            ConvertContext ctx = Projects.BidProject();
            var main = (MainForm)new GalneNix.Bizlogic.Common().GetFrm("MainForm", new[] { ctx.CurrentProjectFilePath });
            // The bill gets a 小计 row of 2571.75, the measures only a 合计 row, and the summary three
            // cost rows.
            DataTable bill = Mapped(main, ctx.GetTableHeaderInfo("tbqd-03"), BidBill.Concat(new[] { new[] { "", "", "小计", "", "", "", "", "2571.75" } }).ToArray());
            DataTable measures = Mapped(main, ctx.GetTableHeaderInfo("tbcs-03"), Measures[0], new[] { "", "", "合计", "", "", "64.29" });
            DataTable summary = Mapped(main, ctx.GetTableHeaderInfo("tbhz-03"), new[] { "序号", "工程项目名称", "金额（元）" },
                new[] { "1", "工程造价", "150" }, new[] { "2", "其他费用（在工程造价内）", "100" }, new[] { "3", "其他费用（不在工程造价内）", "50" });

            main.CheckData(bill, ctx.GetTableHeaderInfo("tbqd-03"), ctx.GetTableInfo("tbqd-03"));
            main.CheckData(measures, ctx.GetTableHeaderInfo("tbcs-03"), ctx.GetTableInfo("tbcs-03"));
            main.CheckData(summary, ctx.GetTableHeaderInfo("tbhz-03"), ctx.GetTableInfo("tbhz-03"));

            // Bill: the header row is -1, the two items are 1 and 小计 is -1.
            Assert.Equal(new[] { "", "-1", "1", "1", "-1" }, bill.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()));
            // Measures: the header and 合计 are both -1, so no row has the category 措施项目, and a B
            // row reports it.
            Assert.Equal(new[] { "", "-1", "-1", "B" }, measures.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()));
            // Summary: 工程造价 is 6, the cost inside it 7 and the cost outside it 8, followed by a B
            // row.
            Assert.Equal(new[] { "", "-1", "6", "7", "8", "B" }, summary.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()));
            Assert.Equal("措施项目清单计价表中未对应到数据的类别如下:\n措施项目;", measures.Rows[3][0]);
        }

        public static void ImportScreenMatchesHeadersByCleanedNameTheLastMatchWinningCase()
        {
            ConvertContext ctx = Projects.NewProject();
            var screen = (ExcelImport)new GalneNix.Bizlogic.Common().GetFrm("ExcelImport");
            screen.HeaderTbl = ctx.GetTableHeaderInfo("zbqd-01");
            DataTable sheet = Sheet(new[] { "序号", "项目编码", "项目名称（含规格）", "计量 单位", "工程量", "备注" },
                new[] { "1", "010101001001", "平整场地", "m2", "120.5", "项目编码" });
            DataRow mapping = sheet.NewRow();

            screen.CheckData2(sheet, mapping);

            // 项目名称（含规格） matches 3 without its bracketed part, and 计量 单位 matches 5 without the
            // space. 项目编码 matches 2 in F2 and again in the 备注 column; the later match wins, so F2
            // is left at 0.
            Assert.Equal(new[] { "1", "0", "3", "5", "6", "2" }, mapping.ItemArray.Select(v => v.ToString()));
        }

        public static void ImportScreenTypesEachRowByItsMostSpecificNameCase()
        {
            ConvertContext ctx = Projects.NewProject("2", "3");
            var screen = (ExcelImport)new GalneNix.Bizlogic.Common().GetFrm("ExcelImport");
            // The rows named, under the name header given, in a table of tbhz-03's layout saved to table.
            string[] Types(string projectType, string table, string nameHeader, params string[] names)
            {
                screen.ProjectType = projectType;
                screen.tableInfo = ctx.GetTableInfo("tbhz-03");
                // Each call reloads tbhz-03's info and headers, then changes the target table and
                // the name of the second header.
                screen.tableInfo.Table.Rows[0]["SaveDateTable"] = table;
                screen.HeaderTbl = ctx.GetTableHeaderInfo("tbhz-03");
                screen.HeaderTbl.Table.Rows[1]["CellName"] = nameHeader;
                // Row 0 maps columns 1 to 3, and each name follows in its own row with a number
                // and 100.
                DataTable sheet = Sheet(names.Select((n, i) => new[] { (i + 1).ToString(), n, "100" }).Prepend(new[] { "1", "2", "3" }).ToArray());
                sheet.Columns.Add("FF");
                screen.CheckData(sheet);
                return sheet.Rows.Cast<DataRow>().Skip(1).Select(r => r["FF"].ToString()).ToArray();
            }

            Assert.Equal(new[] { "6", "7", "8" }, Types("3", "PingBiao_TB_FywjMx", "工程项目名称", "工程造价", "其他费用（在工程造价内）", "其他费用（不在工程造价内）"));
            // 施工技术措施项目费 contains 措施项目费 yet gets its own 122, not 12.
            Assert.Equal(new[] { "12", "122" }, Types("1", "PingBiao_TB_FywjMx", "费用项目", "措施项目费", "施工技术措施项目费"));
            // In the material table, 钢材 is 11 and 未计价材料 is 13.
            Assert.Equal(new[] { "11", "13" }, Types("1", "PingBiao_TB_CaiLiaoZGMX", "材料名称", "钢材", "未计价材料"));
        }

        public static void ImportScreenNumbersEachHeadingAfterItsSiblingsCase()
        {
            ConvertContext ctx = Projects.NewProject("1", "3");
            // The code goes in F1 and the name in F3, with the other cells empty.
            string[] Row(string no, string name) => new[] { no, "", name, "", "", "" };
            var screen = (ExcelImport)new GalneNix.Bizlogic.Common().GetFrm("ExcelImport");
            screen.ProjectType = "3";
            screen.TableGuid = "zbqd-03";
            // Headings 1, 1.1, 1.1.1, 1.1.2 and 1.2 come first, then the bill's item row.
            screen.ExcelPath = Projects.Workbook(("分部分项工程量清单", new[] { Projects.BillSheet[0], Row("1", "土建"), Row("1.1", "基础"), Row("1.1.1", "土方"),
                Row("1.1.2", "垫层"), Row("1.2", "主体"), Projects.BillSheet[1] }));
            screen.DanWeiGCNo = "0101";
            screen.DanWeiGCName = "土建";
            Ui.Watch();

            screen.ImportExcel(true);

            DataTable rows = (DataTable)Ui.Get<DataGridView>(screen, "dataGridView1").DataSource;
            // The item after heading 1.2 is numbered 1.2.1, after its siblings; rows with no FJSGZ
            // are left out.
            Assert.Equal(new[] { "1", "1.1", "1.1.1", "1.1.2", "1.2", "1.2.1" }, rows.Rows.Cast<DataRow>().Select(r => r["FJSGZ"].ToString()).Where(n => n != ""));
        }

        public static void PriceRowsUpdateTheirBillItemWhicheverPriceColumnsTheSheetHasCase()
        {
            ConvertContext ctx = Projects.NewProject("2", "3");
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ctx.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // One stored bid item whose Jsgz is the code 010101001001 with A- in front.
            db.ExecuteNonQuery("insert into PingBiao_TB_QingDanItem (BiaoDuanGuid,DanWeiGuid,DanWeiGCNo,DanWeiGCName,Jsgz) values ('BiaoDuanGuid','TB001','0101','土建','A-010101001001')");
            db.CloseConn();
            // The code and material price columns of a price sheet (no 税费 column), and its one price row.
            DataTable header = ctx.GetTableHeaderInfo("tbqd-03").Table.Clone();
            foreach (string cell in new[] { "编码", "主材费" })
            {
                DataRow h = header.NewRow();
                h["CellName"] = cell;
                h["Row"] = 1;
                // The two headers sit in header row 1 at columns 1 and 2.
                h["Col"] = (header.Rows.Count + 1).ToString();
                h["ShowLength"] = 100;
                header.Rows.Add(h);
            }
            DataTable rows = new DataTable();
            foreach (string column in new[] { "F1", "F2", "FF" }) rows.Columns.Add(column);
            rows.Rows.Add("1", "2", "");
            // The price row is typed 4 and carries the code and 35.5.
            rows.Rows.Add("010101001001", "35.5", "4");
            const string table = "PingBiao_TB_QingDanItemRCJHL";

            // The overload without serials sets MaterialUnitPrice of the one stored item to 35.5.
            ctx.ImportTable(rows, header, table, ctx.BiaoDuanGuid, ctx.DanWeiGuid, "0101", "土建", out string error, out int missing);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where MaterialUnitPrice=35.5"));
            rows.Rows[1]["F2"] = "40";
            // The overload with serials updates it as well, to 40.
            ctx.ImportTable(rows, header, table, ctx.BiaoDuanGuid, ctx.DanWeiGuid, "0101", "土建", out error, out missing, out string serials);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where MaterialUnitPrice=40"));
            // A sheet with none of the price columns changes nothing.
            header.Rows.RemoveAt(1);
            ctx.ImportTable(rows, header, table, ctx.BiaoDuanGuid, ctx.DanWeiGuid, "0101", "土建", out error, out missing);
            ctx.ImportTable(rows, header, table, ctx.BiaoDuanGuid, ctx.DanWeiGuid, "0101", "土建", out error, out missing, out serials);
            // Neither overload touches the price, which stays at 40.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where MaterialUnitPrice=40"));
        }

        public static void ImportScreenTypesDetailTotalAndInstallationRowsByTheirOwnKeywordsCase()
        {
            var screen = new ExcelImport(); // the tool's own screen, as a region without its plug-in has it
            string[] Types(string projectType, DataView info, DataView headers, string[] mapping, params string[][] rows)
            {
                screen.ProjectType = projectType;
                screen.tableInfo = info;
                screen.HeaderTbl = headers;
                DataTable sheet = Typed(mapping, rows);
                screen.CheckData(sheet);
                return sheet.Rows.Cast<DataRow>().Skip(1).Select(r => r["FF"].ToString()).ToArray();
            }

            // Each name and its 明细 row get their own types, 1 and 1.1 through 4 and 4.1.
            Assert.Equal(new[] { "1", "1.1", "2", "2.1", "3", "3.1", "4", "4.1" }, Types("1", TableInfo("PingBiao_TB_OtherItem", "", "", ""), Headers("序号:1", "清单项目名称:2"), new[] { "1", "2" },
                new[] { "1", "暂列金额" }, new[] { "1.1", "暂列金额明细" }, new[] { "2", "专业工程暂估价" }, new[] { "2.1", "专业工程暂估价明细" },
                new[] { "3", "计日工" }, new[] { "3.1", "计日工明细" }, new[] { "4", "总承包服务费" }, new[] { "4.1", "总承包服务费明细" }));
            // 建筑工程 is 1.1, 安装工程 1.2, 工程造价 6, the cost inside it 7 and the cost outside it 8.
            Assert.Equal(new[] { "1.1", "1.2", "6", "7", "8" }, Types("1", TableInfo("PingBiao_TB_FywjMx", "", "", ""), Headers("序号:1", "汇总内容:2"), new[] { "1", "2" },
                new[] { "1", "建筑工程" }, new[] { "2", "安装工程" }, new[] { "3", "工程造价" }, new[] { "4", "其他费用（在工程造价内）" }, new[] { "5", "其他费用（不在工程造价内）" }));
            // 钢筋 is 0 and 合计 is -1.
            Assert.Equal(new[] { "0", "-1" }, Types("1", TableInfo("PingBiao_TB_FbrgyclMx", "", "", ""), Headers("序号:1", "材料名称:2"), new[] { "1", "2" }, new[] { "1", "钢筋" }, new[] { "2", "合计" }));
            // Mapping "0" leaves the 子目名称 column unmapped, so neither row is typed.
            Assert.Equal(new[] { "", "" }, Types("2", TableInfo("PingBiao_TB_JiRiGMX", "计日工（劳务）", "", ""), Headers("编号:1", "子目名称:2"), new[] { "1", "0" }, new[] { "1", "普工" }, new[] { "2", "技工" }));
        }

        public static void BatchSummaryRowsTakeTheirOwnCategoriesAndMeasureRowsNumberUnderTheirItemCase()
        {
            var main = new MainForm(); // the tool's own window, as a region without its plug-in has it
            string[] Types(string projectType, DataView info, DataView headers, params string[][] rows)
            {
                ConvertContext.Instance.ProjectType = projectType;
                // The mapping runs from 1 to n over the n cells of the first row.
                DataTable sheet = Typed(rows[0].Select((_, c) => (c + 1).ToString()).ToArray(), rows);
                main.CheckData(sheet, headers, info);
                // A row typed "B" after the sheet rows reports the categories no row has.
                return sheet.Rows.Cast<DataRow>().Skip(1).Select(r => r["FF"].ToString()).Where(t => t != "B").ToArray();
            }

            // 金属结构及安装工程 contains 安装工程 yet gets its own 1.21.
            Assert.Equal(new[] { "1.2", "1.21", "6", "7", "8" }, Types("3", TableInfo("PingBiao_TB_FywjMx", "", "", ""), Headers("组 号:1", "项目分组名称:2"),
                new[] { "1", "安装工程" }, new[] { "2", "金属结构及安装工程" }, new[] { "3", "工程造价" }, new[] { "4", "其他费用（在工程造价内）" }, new[] { "5", "其他费用（不在工程造价内）" }));
            // Under ProjectType 4, 清单小计 is 1 and 合计 is 11.
            Assert.Equal(new[] { "1", "11" }, Types("4", TableInfo("PingBiao_TB_FywjMx", "", "", ""), Headers("汇总内容:1"), new[] { "清单小计" }, new[] { "合计" }));
            // Under ProjectType 5, in the tender table, 措施项目 is 2, 安全生产措施费 3.1 and 其他 3.6; the two
            // other costs are 5 and 6.
            Assert.Equal(new[] { "2", "3.1", "3.6", "5", "6" }, Types("5", TableInfo("PingBiao_ZB_FywjMx", "", "", ""), Headers("项目名称:1"),
                new[] { "措施项目" }, new[] { "安全生产措施费" }, new[] { "其他" }, new[] { "其他费用（在工程造价内）" }, new[] { "其他费用（不在工程造价内）" }));
            // 清单小计 is 1, the longer 清单小计中的材料、工程设备暂估价 is 2 and 合计 is 11.
            Assert.Equal(new[] { "1", "2", "11" }, Types("9", TableInfo("PingBiao_TB_FywjMx", "", "", ""), Headers("汇总内容:1"),
                new[] { "清单小计" }, new[] { "清单小计中的材料、工程设备暂估价" }, new[] { "合计" }));

            ConvertContext.Instance.ProjectType = "1";
            DataTable measures = Typed(new[] { "1" }, new[] { "1" }, new[] { "5" }, new[] { "5" }, new[] { "2" }, new[] { "5" });
            // Each row's type is its own F1 value: 1, 5, 5, 2, 5.
            foreach (DataRow row in measures.Rows.Cast<DataRow>().Skip(1)) row["FF"] = row["F1"];
            main.CheckData4(measures, "PingBiao_ZB_MeasureItem_Main", "", null);
            // CheckData4 numbers type 5 rows under the row before them: 1, then 1.1 and 1.2, then
            // 2 and 2.1.
            Assert.Equal(new[] { "1", "1.1", "1.2", "2", "2.1" }, measures.Rows.Cast<DataRow>().Skip(1).Select(r => r["FB"].ToString()));
        }

        public static void GroupedHeaderIsFoundOnEveryCallCase()
        {
            DataView header = Headers("单价:5", "金额:6");
            // 人工费 sits in header row 2 at column 5 and spans 2 columns, covering 5 and 6, with no
            // width shown and no CellOrderNum.
            header.Table.Rows.Add("人工费", 2, 5, 2, 0);

            // The same lookup made twice must find 6 both times, the 金额 column within 人工费's span.
            int[] found = { ConvertContext.Instance.GetColIndex("人工费*金额", null, header), ConvertContext.Instance.GetColIndex("人工费*金额", null, header) };

            Assert.Equal(new[] { 6, 6 }, found);
        }

        public static void BatchImportIntoAUnitWithAPdfTableSucceedsCase()
        {
            ConvertContext ctx = Projects.NewProject();
            string bill = Projects.Workbook(("分部分项工程量清单", Projects.BillSheet));
            var main = new MainForm(ctx.CurrentProjectFilePath); // the tool's own window, as a region without its plug-in has it
            Ui.Show(main);
            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, bill);

            main.Pldrbtn_Click(null, EventArgs.Empty);

            Assert.Equal(new[] { "导入成功！" }, Ui.Messages);
            // The unit's import still succeeds, and one ZBInfoMx row is recorded for 0101.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZBInfoMx where Attribute1='0101'"));
        }

        public static void WorkbookBytesReadAfterAnotherWorkbookAndFormattedTextCellsKeepTheirValuesCase()
        {
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            NPOI.SS.UserModel.ICellStyle twoPlaces = book.CreateCellStyle();
            twoPlaces.DataFormat = book.CreateDataFormat().GetFormat("0.00");
            NPOI.SS.UserModel.IRow row = book.CreateSheet("楼栋").CreateRow(0);
            row.CreateCell(0).SetCellValue("1-2号楼");
            row.CreateCell(1).SetCellValue(2.5);
            // Both cells get the format 0.00: the text 1-2号楼 and the number 2.5.
            row.Cells.ForEach(c => c.CellStyle = twoPlaces);
            var bytes = new MemoryStream();
            book.Write(bytes);
            var excel = new ImportExcelData();
            // An .xls workbook is read first, under another path, before the .xlsx bytes.
            excel.InitWorkbook(File.ReadAllBytes(Projects.Workbook(("说明", Other))), Temp(".xls"));

            excel.InitWorkbook(bytes.ToArray(), Temp(".xlsx"));

            // Only the second workbook's sheet is read: the text comes back unchanged, and 2.5
            // comes back in its format as 2.50.
            Assert.Equal(new object[] { "1-2号楼", "2.50" }, excel.ExcelToDataTable("楼栋", true).Rows[0].ItemArray);
        }

        public static void ImportTableSkipsUntypedRowsAndFillsEachTargetWithItsFieldsCase()
        {
            ConvertContext ctx = Projects.NewProject();
            DataTable header = new DataTable();
            foreach (string column in new[] { "CellName", "Row", "Col", "FieldName", "FieldType" }) header.Columns.Add(column);
            // FieldName gives one field per target: before the comma for the bill table, after it
            // for the measure table, and empty where that target has no field.
            header.Rows.Add("序号", "1", "1", "OrderNum,OrderNum", "0");
            header.Rows.Add("编码", "1", "2", "QingDanNO,MeasureItemID", "0");
            header.Rows.Add("清单名称", "1", "3", "QingDanName,", "0");
            header.Rows.Add("措施名称", "1", "4", ",MeasureItemName", "0");
            // Col F takes the row type column FF, stored as Lb in both targets.
            header.Rows.Add("行类型", "1", "F", "Lb,Lb", "0");
            DataTable rows = new DataTable();
            foreach (string column in new[] { "F1", "F2", "F3", "F4", "FF" }) rows.Columns.Add(column);
            // The mapping row puts F1 to F4 under headers 1 to 4.
            rows.Rows.Add("1", "2", "3", "4", "");
            rows.Rows.Add("1", "010101001001", "平整场地", "", "1");
            rows.Rows.Add("2", "011707001001", "安全文明施工", "安全文明施工费", "2");
            // A subtotal typed -1 and an untyped row, neither of which is stored.
            rows.Rows.Add("", "", "小计", "", "-1");
            rows.Rows.Add("3", "", "未分类", "", "");

            // Every typed row goes to the bill table, and rows of type 2 also go to the measure
            // table, as ",2:" sets.
            int count = ctx.ImportTable(rows, header, "PingBiao_ZB_QingDanItem,2:PingBiao_ZB_MeasureItem_Main", ctx.BiaoDuanGuid, ctx.DanWeiGuid, "0101", "土建", out string error, out int missing);

            // 3 = two bill rows (types 1 and 2) + one measure row.
            Assert.Equal(3, count);
            Assert.Equal("", error);
            Assert.Equal(0, missing);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_QingDanItem where DanWeiGCNo='0101' and OrderNum='1' and QingDanNO='010101001001' and QingDanName='平整场地' and Lb='1'"));
            // The type 2 row is stored in the bill table too, with Lb 2.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_QingDanItem where DanWeiGCNo='0101' and OrderNum='2' and QingDanName='安全文明施工' and Lb='2'"));
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_ZB_QingDanItem"));
            // In the measure table, it takes MeasureItemID from 编码 and MeasureItemName from 措施名称.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_MeasureItem_Main where DanWeiGCNo='0101' and MeasureItemID='011707001001' and MeasureItemName='安全文明施工费' and Lb='2'"));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_MeasureItem_Main"));
        }
    }
}
