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
        [Fact] public void SheetChosenOnTheImportScreenFillsTheTab() => AppHost.Run(GetType(), nameof(SheetChosenOnTheImportScreenFillsTheTabCase));
        [Fact] public void BatchImportFillsTheTabsNamedBySheetsAndRecordsTheOthers() => AppHost.Run(GetType(), nameof(BatchImportFillsTheTabsNamedBySheetsAndRecordsTheOthersCase));
        [Fact] public void ContextMenuBatchImportImportsEachChosenTable() => AppHost.Run(GetType(), nameof(ContextMenuBatchImportImportsEachChosenTableCase));
        [Fact] public void SummarySheetChosenThroughSelectSheetIsStoredAndShownAsPdf() => AppHost.Run(GetType(), nameof(SummarySheetChosenThroughSelectSheetIsStoredAndShownAsPdfCase));
        [Fact] public void ExportedSectionWorkbookHidesTheTenderBillThatBatchImportGivesBack() => AppHost.Run(GetType(), nameof(ExportedSectionWorkbookHidesTheTenderBillThatBatchImportGivesBackCase));

        static readonly string[][] BidBill =
        {
            new[] { "序号", "项目编码", "项目名称", "项目特征描述", "计量单位", "工程量", "综合单价", "合价" },
            new[] { "1", "010101001001", "平整场地", "一类土", "m2", "120.5", "3.5", "421.75" },
            new[] { "2", "010101002001", "挖一般土方", "三类土", "m3", "86", "25", "2150" }
        };

        static readonly string[][] Measures =
        {
            new[] { "序号", "项目编码", "项目名称", "计算基础", "费率（%）", "金额（元）" },
            new[] { "1", "011707001001", "安全文明施工费", "分部分项合计", "2.5", "64.29" }
        };

        static readonly string[][] Other = { new[] { "说明" }, new[] { "本表不导入" } };

        static string Temp(string ext) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);

        static TabControl Tabs(MainForm main) => Ui.Get<TabControl>(main, "tabControl1");

        static DataGridView Grid(MainForm main, string tab) => (DataGridView)Tabs(main).TabPages.Cast<TabPage>().First(t => t.Text == tab).Controls[0];

        public static void SheetChosenOnTheImportScreenFillsTheTabCase()
        {
            ConvertContext ctx = Projects.NewProject();
            string[][] bill = Projects.BillSheet.Concat(new[] { new[] { "3", "0101", "编码不全", "", "m", "1" } }).ToArray();
            string xls = Projects.Workbook(("说明", Other), ("分部分项工程量清单", bill), ("措施项目清单", Measures));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            string[] sheets = null, types = null;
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
                    sheets = sheet.Items.Cast<string>().Prepend((string)sheet.SelectedItem).ToArray();
                    DataTable rows = (DataTable)Ui.Get<DataGridView>(screen, "dataGridView1").DataSource;
                    types = rows.Rows.Cast<DataRow>().Select(r => r["FF"].ToString()).ToArray();
                    screen.btnImport_Click(null, null);
                });
            };

            typeof(MainForm).GetMethod("btnImportExcel_Click").Invoke(main, new object[] { null, EventArgs.Empty });

            Assert.Equal(new[] { "分部分项工程量清单", "说明", "分部分项工程量清单", "措施项目清单" }, sheets);
            Assert.Equal(new[] { "-1", "-1", "1", "1", "-1" }, types);
            Assert.EndsWith("第5行项目编码不为空，但由于编码不符合规范，将被识别为无效行，请确认！\n", Ui.Messages[Ui.Messages.Count - 2]);
            Assert.Equal("成功导入2条数据！", Ui.Messages.Last());
            Assert.Equal(new object[] { "平整场地", "挖一般土方" }, Grid(main, "分部分项工程量清单").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["项目名称"].Value));
            Assert.Equal(0, Tabs(main).TabPages[0].ImageIndex);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from Frame_AttachStorage where AttachGuid='zbqd-01' and AttachFileName='DW*0101' and CliengTag='" + xls + "'"));
        }

        public static void BatchImportFillsTheTabsNamedBySheetsAndRecordsTheOthersCase()
        {
            ConvertContext ctx = Projects.BidProject();
            string xls = Projects.Workbook(("表-08 分部分项工程量清单计价表", BidBill), ("措施项目清单计价表", Measures), ("其他", Other));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, xls);

            main.GenPL();

            Assert.Equal("导入成功！", Ui.Messages.Last());
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and DanWeiGuid='TB001' and Lb='1'"));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_TB_Csxm1Mx where DanWeiGCNo='0101' and MeasureItemName='安全文明施工费'"));
            Assert.Equal(2, Grid(main, "分部分项工程量清单计价表").Rows.Count);
            Assert.Equal(0, Tabs(main).TabPages[0].ImageIndex);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZBInfoMx where Attribute1='0101' and BookMarkName='工程量清单计价汇总表\n单项工程汇总表'"));
        }
    

        public static void ExportedSectionWorkbookHidesTheTenderBillThatBatchImportGivesBackCase()
        {
            ConvertContext ctx = Projects.NewProject("1", "3");
            Projects.ImportBill(ctx, "zbqd-03", "0101", "土建");
            ctx.SaveBinFile("zbqd-03", Projects.Workbook(("分部分项工程量清单计价表", BidBill), ("措施项目清单计价表", Measures)), "DW*0101");
            string bill = Temp(".xml"), compressed = Temp(".qd");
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
            string xls = Path.Combine(folder, "综合楼工程.xls");
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook(new MemoryStream(File.ReadAllBytes(xls)));
            int hidden = book.GetSheetIndex("AlvorioZtb");
            Assert.True(book.IsSheetVeryHidden(hidden));
            NPOI.SS.UserModel.ISheet pieces = book.GetSheetAt(hidden);
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(compressed)),
                string.Concat(Enumerable.Range(0, pieces.LastRowNum + 1).Select(r => pieces.GetRow(r).GetCell(0).StringCellValue)));
            Assert.Equal("分部分项工程量清单计价表", book.GetSheetName(0));

            Projects.Select(main, "DW*0101");
            Ui.OnDialog = f => Ui.ChooseFile(f, xls);
            main.GenPL();

            Assert.Equal("导入成功！", Ui.Messages.Last());
            Assert.Equal(File.ReadAllBytes(bill), File.ReadAllBytes(Path.Combine(Application.StartupPath, "清单")));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0101' and QuFeiLB='1' and length(MacAdress)=" + Convert.ToBase64String(File.ReadAllBytes(compressed)).Length));
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and Lb='1'"));
        }
    

        public static void ContextMenuBatchImportImportsEachChosenTableCase()
        {
            ConvertContext ctx = Projects.BidProject();
            string xls = Projects.Workbook(("分部分项工程量清单计价表", BidBill), ("措施项目清单计价表", Measures), ("其他", Other));
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            string[] tables = null;
            Ui.OnDialog = f =>
            {
                if (f is BatchImportSet set)
                {
                    tables = set.dtInfo.Cast<DataRowView>().Select(r => r["TableName"] + ":" + r["ExcelPath"]).ToArray();
                    set.DialogResult = DialogResult.OK;
                }
                else Ui.ChooseFile(f, xls);
            };

            typeof(MainForm).GetMethod("menuItemBatchImport_Click").Invoke(main, new object[] { null, EventArgs.Empty });

            Assert.Equal(new[] { "分部分项工程量清单计价表:" + xls, "措施项目清单计价表:" + xls }, tables);
            Assert.Equal("    导入完成：\r\n分部分项工程量清单计价表：成功导入2条数据！\r\n措施项目清单计价表：成功导入1条数据！\r\n", Ui.Messages.Last());
            Assert.Equal(2, Grid(main, "分部分项工程量清单计价表").Rows.Count);
            Assert.Equal(1, Grid(main, "措施项目清单计价表").Rows.Count);
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from Frame_AttachStorage where AttachFileName='DW*0101' and CliengTag='" + xls + "'"));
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
            Assert.True(save.Visible);
            Assert.Equal("导入", save.Text);
            string sheet = null;
            Ui.OnDialog = f =>
            {
                if (f is SelectSheet select)
                    Ui.WhenShown(select, () =>
                    {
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
            Assert.Contains(string.Concat("土建  2571.75".Select(c => ((int)c).ToString("X4"))), File.ReadAllText(show.PDF.FileName));
            Projects.Select(main, "DW*0102");
            Assert.Equal("", show.PDF.FileName);
            Projects.Select(main, "DW*0101");
            Assert.StartsWith("%PDF", File.ReadAllText(show.PDF.FileName));
            Assert.Equal(0, tab.ImageIndex);
        }
    }
}
