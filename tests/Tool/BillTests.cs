/*
 * Runs the tender-to-bid flow of the main form and checks the result in the project database and
 * the window. A tender project is started, its bill file generated, and a bid project started from
 * that bill. The database is checked with Projects.Count queries, and the window through its tree
 * and grid. TenderWithRows builds the shared starting point: a new project with imported rows and
 * a stored workbook, opened in MainForm. Other cases cover refusal to generate without a workbook,
 * unit names with apostrophes, a zip written over an existing file, and print preview with
 * burning.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalneNix;
using GalneNix.Bizlogic;
using Xunit;

namespace Tests.Tool
{
    /// <summary>New projects, bills generated from them and the bid projects made from those bills, as the host and the user run them.</summary>
    public class BillTests
    {
        [Fact] public void NewTenderProjectIsMadeThroughTheSectionDialog() => AppHost.Run(GetType(), nameof(NewTenderProjectIsMadeThroughTheSectionDialogCase));
        [Fact] public void GeneratedBillStartsABidProjectWithTheSameUnitsAndRows() => AppHost.Run(GetType(), nameof(GeneratedBillStartsABidProjectWithTheSameUnitsAndRowsCase));
        [Fact] public void ChosenCompressedTenderBillMakesABidProject() => AppHost.Run(GetType(), nameof(ChosenCompressedTenderBillMakesABidProjectCase));
        [Fact] public void GenerateIsRefusedWithoutAnImportedWorkbook() => AppHost.Run(GetType(), nameof(GenerateIsRefusedWithoutAnImportedWorkbookCase));
        [Fact] public void UnitsOfAListFileKeepNamesWithApostrophes() => AppHost.Run(GetType(), nameof(UnitsOfAListFileKeepNamesWithApostrophesCase));
        [Fact] public void ZipWrittenOverALargerFileHoldsOnlyItsOwnEntries() => AppHost.Run(GetType(), nameof(ZipWrittenOverALargerFileHoldsOnlyItsOwnEntriesCase));
        [Fact] public void PrintPreviewShowsThePdfAndBurnCopiesTheBill() => AppHost.Run(GetType(), nameof(PrintPreviewShowsThePdfAndBurnCopiesTheBillCase));

        /// <summary>
        /// Each call gives a new unique path in the temp folder with the given extension. With an
        /// empty extension the path serves as a folder name.
        /// </summary>
        static string Temp(string ext) => Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ext);

        /// <summary>A tender project with the bill rows imported into unit 0101 and its workbook stored, opened as the host starts it.</summary>
        static MainForm TenderWithRows(string qdPath)
        {
            ConvertContext ctx = Projects.NewProject();
            Projects.ImportBill(ctx, "zbqd-01", "0101", "土建");
            // The workbook is stored under the unit key DW*0101. Without it, generating the bill
            // is refused, as the refusal case shows.
            ctx.SaveBinFile("zbqd-01", Projects.Workbook(("清单", Projects.BillSheet)), "DW*0101");
            MainForm main = (MainForm)new GalneNix.Bizlogic.Common().GetFrm("MainForm");
            // StartZB's last argument is the path the bill is generated to. The project file is
            // the one NewProject created.
            Assert.True(main.StartZB("XM-01", "综合楼工程", "", "1", "1", "00", ctx.CurrentProjectFilePath, "", qdPath));
            Ui.Show(main);
            return main;
        }

        public static void NewTenderProjectIsMadeThroughTheSectionDialogCase()
        {
            string path = Temp(".ezcp");
            // The handler first presses OK with the dialog empty, which must produce the
            // empty-code message. It then fills in code, name, builder and three unit rows and
            // presses OK again.
            Ui.OnDialog = form =>
            {
                var dialog = (GalneNix.UI.FormNewZB)form;
                dialog.OK_Btn_Click(null, null);
                Ui.Get<TextBox>(dialog, "ItemCodesTX").Text = "XM-02";
                Ui.Get<TextBox>(dialog, "ItemNameTX").Text = "办公楼";
                Ui.Get<TextBox>(dialog, "JSDanWei").Text = "建设单位";
                var rows = Ui.Get<System.Data.DataView>(dialog, "dwgctbl").Table;
                // One section, 01, holds two units, 0101 and 0102, and the last column gives the
                // specialty. The query below checks that 0102 is stored with parent 01 and
                // specialty 3.
                rows.Rows.Add(null, "1", "01", "办公楼", "");
                rows.Rows.Add(null, "1.1", "0101", "土建", "1");
                rows.Rows.Add(null, "1.2", "0102", "安装", "3");
                dialog.OK_Btn_Click(null, null);
            };
            MainForm main = (MainForm)new GalneNix.Bizlogic.Common().GetFrm("MainForm");

            // Code and name are passed in empty, so their values come from the dialog. The first
            // message must be the complaint raised by the first, empty OK.
            Assert.True(main.StartZB("", "", "", "1", "1", "00", path, "", Temp(".qd")));
            Assert.Equal("项目编码：不能为空", Ui.Messages[0]);
            ConvertContext ctx = ConvertContext.Instance;
            Assert.Equal("办公楼", ctx.GetBiaoDuanInfo()[0]["BiaoDuanName"]);
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0102' and Parent_No='01' and SpecialtyName='3'"));
            Ui.Show(main);
            TreeNode section = Ui.Get<TreeView>(main, "treeView1").Nodes[0];
            Assert.Equal("办公楼", section.Text);
            // The first child of the section node holds the units, each shown as name(code).
            Assert.Equal(new[] { "土建(0101)", "安装(0102)" }, section.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            // Opened by name outside the host tool, the dialog also records the project in pList.mdb.
            ctx.IsFromZTBTool = false;
            ctx.CurrentProjectFilePath = Temp(".ezcp");
            // The count is taken first so the check needs exactly one new history entry from the
            // standalone dialog.
            int listed = ctx.GetHistoryProject().Count;
            var standalone = (GalneNix.UI.FormNewZB)new GalneNix.Bizlogic.Common().GetFrm("FormNewZB");
            standalone.ShowDialog();
            Assert.Equal(listed + 1, ctx.GetHistoryProject().Count);
        }

        public static void GeneratedBillStartsABidProjectWithTheSameUnitsAndRowsCase()
        {
            string bill = Temp(".xml");
            MainForm tender = TenderWithRows(bill);
            // GenQD writes the bill to the path given to StartZB, and that file must contain the
            // imported row text.
            tender.GenQD();
            Assert.Contains("平整场地", File.ReadAllText(bill));
            tender.Close();

            string bid = Temp(".etcp");
            MainForm main = (MainForm)new GalneNix.Bizlogic.Common().GetFrm("MainForm");
            // StartTB reads the generated bill and creates the bid project file at the bid path.
            Assert.True(main.StartTB(bill, "XM-01", "综合楼工程", "投标人", "1", "1", "00", bid, "", Temp(".qd")));
            Ui.Show(main);

            ConvertContext ctx = ConvertContext.Instance;
            Assert.Equal("2", ctx.SysType);
            // Skip(1) drops the first node in walk order. The rest must repeat the tender's
            // section and both units.
            Assert.Equal(new[] { "综合楼", "土建(0101)", "安装(0102)" }, Projects.Nodes(Ui.Get<TreeView>(main, "treeView1").Nodes).Skip(1).Select(n => n.Text));
            // Two bill rows must be stored for unit 0101 under the bid unit key TB001.
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101' and DanWeiGuid='TB001'"));
            Projects.Select(main, "DW*0101");
            // After the unit node is selected, the grid on the first tab must show the same two
            // rows.
            Assert.Equal(2, ((DataGridView)Ui.Get<TabControl>(main, "tabControl1").TabPages[0].Controls[0]).Rows.Count);
        }

        public static void ChosenCompressedTenderBillMakesABidProjectCase()
        {
            string bill = Temp(".xml");
            TenderWithRows(bill).GenQD();
            string compressed = Temp(".qd");
            // The bill is compressed before it is chosen, so the form must accept the compressed
            // file.
            DelSole.DotZLibCompressor.DotZLib.Compress(bill, compressed);
            string bid = Temp(".etcp");
            var form = (GalneNix.UI.Form_ChooseFileTB)new GalneNix.Bizlogic.Common().GetFrm("Form_ChooseFileTB");
            Ui.Get<TextBox>(form, "ItemCodesTX").Text = compressed;
            Ui.Get<TextBox>(form, "ItemNameTX").Text = bid;
            Ui.Get<ComboBox>(form, "comboBox1").SelectedItem = "招标控制价";

            // Calling the OK handler directly runs the import without showing the form, and the
            // handler itself must set DialogResult.
            form.OK_Btn_Click(null, null);

            Assert.Equal(DialogResult.OK, form.DialogResult);
            ConvertContext ctx = ConvertContext.Instance;
            Assert.Equal(bid, ctx.CurrentProjectFilePath);
            // Choosing 招标控制价 in comboBox1 must leave QDType at 2.
            Assert.Equal(2, ctx.QDType);
            // The compressed file is stored whole as the 招标清单 attachment: the stored content
            // length must equal the file's size.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from Frame_AttachStorage where AttachGuid='招标清单' and length(Content)=" + new FileInfo(compressed).Length));
            Assert.Equal(2, Projects.Count(ctx, "select count(*) from PingBiao_TB_QingDanItem where DanWeiGCNo='0101'"));
        }

        public static void GenerateIsRefusedWithoutAnImportedWorkbookCase()
        {
            ConvertContext ctx = Projects.NewProject();
            Projects.ImportBill(ctx, "zbqd-01", "0101", "土建");
            string bill = Temp(".xml");
            MainForm main = (MainForm)new GalneNix.Bizlogic.Common().GetFrm("MainForm");
            main.StartZB("XM-01", "综合楼工程", "", "1", "1", "00", ctx.CurrentProjectFilePath, "", bill);
            Ui.Show(main);

            main.GenQD();

            Assert.Equal("尚未导入excel清单，请导入excel后点击生成！！", Ui.Messages.Last());
            // When generation is refused, no bill file may be written.
            Assert.False(File.Exists(bill));
        }

        public static void UnitsOfAListFileKeepNamesWithApostrophesCase()
        {
            ConvertContext ctx = Projects.NewProject();
            string list = Temp(".xml");
            // Both the section name and the unit name contain an apostrophe and must be stored
            // unchanged. The queries below double each apostrophe, as SQL string literals require.
            File.WriteAllText(list, "<上海市工程量清单电子文件 版本号='1.1(2016)'><正文><项目基本信息><工程报建号>XM-02</工程报建号><工程名称>综合楼工程</工程名称></项目基本信息>" +
                "<清单文件编制属性信息><招标清单编制信息><招标-招标人>某建设单位</招标-招标人></招标清单编制信息></清单文件编制属性信息><工程量清单><单项工程><单项工程序号>02</单项工程序号>" +
                "<单项工程名称>King's Court</单项工程名称><单位工程><单位工程序号>0201</单位工程序号><单位工程名称>King's Court土建</单位工程名称>" +
                "<分部分项><分部分项专业工程清单><专业类别>1</专业类别></分部分项专业工程清单></分部分项></单位工程></单项工程></工程量清单></正文></上海市工程量清单电子文件>");

            ctx.importEcoFJ(list, ctx.CurrentProjectFilePath);

            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='02' and DanWeiGCName='King''s Court'"));
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0201' and DanWeiGCName='King''s Court土建' and SpecialtyName='1' and Gcmc='综合楼工程' and Parent_No='02'"));
        }

        public static void ZipWrittenOverALargerFileHoldsOnlyItsOwnEntriesCase()
        {
            // The trailing slash lets file and zip paths be joined by plain concatenation.
            string folder = Directory.CreateDirectory(Temp("")).FullName + "/";
            string file = folder + "bill.xml", zip = folder + "bill.zip";
            File.WriteAllText(file, "<QingDan/>");
            // The earlier archive holds one 100000-byte random entry, which barely compresses, so
            // the existing file is larger than the new zip will be. The fixed seed gives the same
            // data on every run.
            using (var earlier = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zip)))
            {
                byte[] data = new byte[100000];
                new System.Random(1).NextBytes(data);
                earlier.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("earlier.bin"));
                earlier.Write(data, 0, data.Length);
            }

            // The path in the Windows form the method asks for (a share name), which MONO_IOMAP maps back.
            Assert.Equal("", ConvertContext.MakeZipFile(folder, new System.Collections.ArrayList { file }, "\\" + zip.Replace('/', '\\'), 9, null, null));

            // The archive must list only bill.xml, with nothing left of the earlier entry.
            using (var read = new ICSharpCode.SharpZipLib.Zip.ZipFile(zip))
                Assert.Equal(new[] { "bill.xml" }, read.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(e => e.Name));
        }

        public static void PrintPreviewShowsThePdfAndBurnCopiesTheBillCase()
        {
            string bill = Temp(".qd"), read = Temp(".xml");
            // A file named 清单 is placed in the startup folder beforehand, so the checks below pass
            // only if the output comes from this project's data.
            File.WriteAllText(Path.Combine(Application.StartupPath, "清单"), "<QingDan/>"); // an earlier project's
            MainForm main = TenderWithRows(bill);
            main.GenQD();
            string pdf = null;
            string target = Path.GetDirectoryName(Temp(""));
            // A fresh, empty folder under temp serves as the burn target.
            Directory.CreateDirectory(target = Path.Combine(target, System.Guid.NewGuid().ToString("N")));
            // The handler serves two dialogs. The PDF viewer has its file read whole and is then
            // closed. Any other dialog is cast to the burn form, given the target folder and has
            // its burn handler run.
            Ui.OnDialog = form =>
            {
                if (form is AlvorioPDFPrint.PDFView view)
                {
                    pdf = File.ReadAllText(view.PdfPath);
                    view.Close();
                }
                else
                {
                    Ui.Get<TextBox>(form, "txtTarget").Text = target;
                    ((BurnFile)form).btnBurn_Click(null, null);
                }
            };

            // btnPrint_Click is looked up and invoked by name through reflection, so renaming it
            // breaks this case.
            typeof(MainForm).GetMethod("btnPrint_Click").Invoke(main, new object[] { null, null });
            // The PDF must contain 平整场地 written as four-digit uppercase hex character codes, one
            // per character.
            Assert.Contains(string.Concat("平整场地".Select(c => ((int)c).ToString("X4"))), pdf);
            // The generated bill is compressed, and decompressing it must give XML that contains
            // the project name.
            DelSole.DotZLibCompressor.DotZLib.Decompress(bill, read);
            Assert.Contains("综合楼工程", File.ReadAllText(read));
            Control burn = Ui.At(Ui.Get<Control>(main, "btnBurn"));
            // OnClick is protected, so it is called through reflection to raise Click on the
            // located control.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(burn, new object[] { System.EventArgs.Empty });
            // The burned copy must match the bill byte for byte and keep the bill's file name in
            // the target folder.
            Assert.Equal(File.ReadAllBytes(bill), File.ReadAllBytes(Path.Combine(target, Path.GetFileName(bill))));
            Assert.Equal("刻录成功！", Ui.Messages.Last());
        }
    }
}
