/*
 * Drives the tool's main window the way a user would and checks what it shows and what it saves.
 * Each fact passes its own type and the name of a static case method to AppHost.Run, which runs
 * that case. A case builds a project file through Projects, opens the window with Projects.Open
 * and picks tree nodes by tag. It then fires handlers by reflection through Click and checks
 * controls, Ui.Messages and counts read back from the project file. Every case works on
 * ConvertContext.Instance, so any field a case sets there stays set for whatever runs after it.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalneNix;
using GalneNix.Bizlogic;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests.Tool
{
    /// <summary>The tool's window (GalneNix.MainForm with the region plug-in's overrides) driven as a user drives it.</summary>
    public class MainFormTests
    {
        /// <summary>
        /// Each fact only forwards to the case method of the same name plus "Case". Those case
        /// methods are public and static so that they can be found by name.
        /// </summary>
        [Fact] public void OpenedProjectShowsSectionUnitsAndTheUnitsTabs() => AppHost.Run(GetType(), nameof(OpenedProjectShowsSectionUnitsAndTheUnitsTabsCase));
        [Fact] public void ProjectInformationIsValidatedThenSaved() => AppHost.Run(GetType(), nameof(ProjectInformationIsValidatedThenSavedCase));
        [Fact] public void ClearEmptiesATabOrTheWholeUnit() => AppHost.Run(GetType(), nameof(ClearEmptiesATabOrTheWholeUnitCase));
        [Fact] public void UnitsAreAddedAndDeletedButNotRepeatedOrLeftEmpty() => AppHost.Run(GetType(), nameof(UnitsAreAddedAndDeletedButNotRepeatedOrLeftEmptyCase));
        [Fact] public void ErrorPanelsDockAtTheBottomAndListTheUnitsMissingTablesAndFormatErrors() => AppHost.Run(GetType(), nameof(ErrorPanelsDockAtTheBottomAndListTheUnitsMissingTablesAndFormatErrorsCase));
        [Fact] public void WindowScalesShowsTheNoticeAndExits() => AppHost.Run(GetType(), nameof(WindowScalesShowsTheNoticeAndExitsCase));
        [Fact] public void ToolStripAndListViewScaleWithItemsAddedAfterTheyWereMeasured() => AppHost.Run(GetType(), nameof(ToolStripAndListViewScaleWithItemsAddedAfterTheyWereMeasuredCase));
        [Fact] public void RegionSwitchLoadsThePlugInItsFormsAndResources() => AppHost.Run(GetType(), nameof(RegionSwitchLoadsThePlugInItsFormsAndResourcesCase));

        /// <summary>
        /// The tab control whose pages are replaced whenever another tree node is selected.
        /// </summary>
        static TabControl Tabs(MainForm main) => Ui.Get<TabControl>(main, "tabControl1");

        /// <summary>
        /// Calls the named handler, public or private, with the window as sender and
        /// EventArgs.Empty. It then pumps messages so that asserts see the window after the
        /// handler's queued updates.
        /// </summary>
        static void Click(MainForm main, string handler)
        {
            // An unknown handler name makes GetMethod return null, so Invoke throws
            // NullReferenceException. An exception inside the handler arrives wrapped in
            // TargetInvocationException.
            typeof(MainForm).GetMethod(handler, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, System.EventArgs.Empty });
            Ui.Pump();
        }

        /// <summary>
        /// NewProject gives units 0101 and 0102, but only 0101 receives bill rows. This lets the
        /// tab icons be compared between a table with rows and one without.
        /// </summary>
        public static void OpenedProjectShowsSectionUnitsAndTheUnitsTabsCase()
        {
            ConvertContext ctx = Projects.NewProject();
            Projects.ImportBill(ctx, "zbqd-01", "0101", "土建");
            MainForm main = Projects.Open(ctx);

            Assert.Equal(ctx.GetSysName(), main.Text);
            TreeNode root = Ui.Get<TreeView>(main, "treeView1").Nodes[0];
            Assert.Equal("综合楼工程", root.Text);
            // root.Nodes[0] is single work 01, and its children are the units, shown as name(code)
            // in the order they were added.
            Assert.Equal(new[] { "土建(0101)", "安装(0102)" }, root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            // Before any unit is selected, the only tab checked is project information.
            Assert.Equal("工程信息", Tabs(main).TabPages[0].Text);

            // Selecting unit 0101 replaces the pages with that unit's three table tabs.
            Projects.Select(main, "DW*0101");
            TabPage[] tabs = Tabs(main).TabPages.Cast<TabPage>().ToArray();
            Assert.Equal(new[] { "分部分项工程量清单", "措施项目清单", "单项工程汇总表" }, tabs.Select(t => t.Text));
            DataGridView grid = (DataGridView)tabs[0].Controls[0];
            // The two rows are the two data rows of Projects.BillSheet, so the mapping row that
            // ImportBill writes is not among them.
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("平整场地", grid.Rows[0].Cells["项目名称"].Value);
            // Icon 0 is expected on the tab whose table has rows, and -1 on the measure tab, which
            // has none.
            Assert.Equal(0, tabs[0].ImageIndex);
            Assert.Equal(-1, tabs[1].ImageIndex);
        }

        /// <summary>
        /// Sets values straight in the info grid's DataTable and saves four times. Each of the
        /// first three saves breaks one rule: a non-numeric price, a date written with dots, then a
        /// guarantee type outside the listed codes.
        /// </summary>
        public static void ProjectInformationIsValidatedThenSavedCase()
        {
            ConvertContext ctx = Projects.NewProject("2", "3");
            // QDType is 1 while the window is built. It is changed to 2 only before the single
            // work node is selected.
            ctx.QDType = 1;
            MainForm main = Projects.Open(ctx);
            DataTable info = (DataTable)((DataGridView)Tabs(main).TabPages[0].Controls[0]).DataSource;
            // Matches on the start of Name because the shown names carry a unit or format hint
            // after the label, as in "投标总价(元)". First throws if no row matches.
            void Set(string name, string value) => info.Rows.Cast<DataRow>().First(r => r["Name"].ToString().StartsWith(name))["Value"] = value;

            Set("投标总价", "abc");
            Click(main, "btnSave_Click");
            Set("投标总价", "98000");
            Set("编制时间", "2016.08.08");
            Click(main, "btnSave_Click");
            Set("编制时间", "2016-08-08");
            Set("担保类型", "9");
            Click(main, "btnSave_Click");
            // None of the three rejected saves wrote a row.
            Assert.Equal(0, Projects.Count(ctx, "select count(*) from PingBiao_KaiBiaoTouBiao"));
            Set("担保类型", "2");
            Set("投标人", "某投标公司");
            Click(main, "btnSave_Click");

            // Ui.Messages keeps shown messages in order, and Take(3) covers the three rejected
            // saves.
            Assert.Equal(new[] { "投标总价(元)不是数字类型,请输入正确的字数！", "编制时间（格式：2016-08-08）不是正确的时间格式,请按照提示输入正确的时间！",
                "担保类型（1=支票2=电汇3=汇票4=现金0=其他）不是正确的值,请按照提示输入正确的值！" }, Ui.Messages.Take(3));
            // Count opens the file on its own connection, so this shows that the fourth save
            // reached the database with all three values.
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_KaiBiaoTouBiao where DanWeiName='某投标公司' and TouBiaoTotal=98000 and Dblx='2'"));

            ctx.QDType = 2;
            Projects.Select(main, "DX*01");
            // The DataTable is read again because selecting the node rebuilds the info tab.
            info = (DataTable)((DataGridView)Tabs(main).TabPages[0].Controls[0]).DataSource;
            Set("投标限价", "-5");
            Click(main, "btnSave_Click");
            // -5 is a valid number, so the message comes from the sign rule.
            Assert.Equal("投标限价（元）不能为负数", Ui.Messages.Last());
        }

        /// <summary>
        /// With both units imported, btnClear_Click on unit 0101 removes only that unit's rows.
        /// menuItemClear_Click on unit 0102 then leaves the whole table empty, so 0102's rows went
        /// as well.
        /// </summary>
        public static void ClearEmptiesATabOrTheWholeUnitCase()
        {
            ConvertContext ctx = Projects.NewProject();
            Projects.ImportBill(ctx, "zbqd-01", "0101", "土建");
            Projects.ImportBill(ctx, "zbqd-01", "0102", "安装");
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");

            Click(main, "btnClear_Click");
            Assert.Equal(0, Projects.Count(ctx, "select count(*) from PingBiao_ZB_QingDanItem where DanWeiGCNo='0101'"));
            // The first tab loses its data icon once its table is empty.
            Assert.Equal(-1, Tabs(main).TabPages[0].ImageIndex);

            Projects.Select(main, "DW*0102");
            Click(main, "menuItemClear_Click");
            Assert.Equal(0, Projects.Count(ctx, "select count(*) from PingBiao_ZB_QingDanItem"));
            Assert.Equal(-1, Tabs(main).TabPages[0].ImageIndex);
        }

        /// <summary>
        /// Deleting the last unit is refused. addDw_Click on unit 0101 adds unit "0101联合体" under
        /// 01, and a second add from 0101 is refused as a duplicate code. The same duplicate rule
        /// is then checked through the FormNewDw dialog, fetched by name.
        /// </summary>
        public static void UnitsAreAddedAndDeletedButNotRepeatedOrLeftEmptyCase()
        {
            ConvertContext ctx = Projects.NewProject(units: "0101:土建");
            MainForm main = Projects.Open(ctx);
            Projects.Select(main, "DW*0101");
            Click(main, "deleteDw_Click");
            Assert.Equal("仅有一个单位工程时，无法删除单位工程！", Ui.Messages.Last());

            Click(main, "addDw_Click");
            Assert.Equal(1, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0101联合体' and Parent_No='01'"));
            Projects.Select(main, "DW*0101");
            Click(main, "addDw_Click");
            Assert.Equal("单位编码有重复！", Ui.Messages.Last());

            Projects.Select(main, "DW*0101联合体");
            Click(main, "deleteDw_Click");
            Assert.Equal(0, Projects.Count(ctx, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0101联合体'"));
            // The unit dialog the host opens by name adds a unit under the current single work.
            ConvertContext.Instance.ProjectParent_No = "01";
            var dialog = (GalneNix.UI.FormNewDw)new GalneNix.Bizlogic.Common().GetFrm("FormNewDw");
            // Load and OK are called directly with null arguments, without showing the dialog.
            dialog.FormNewDw_Load(null, null);
            Ui.Get<TextBox>(dialog, "ItemCodesTX").Text = "0102";
            Ui.Get<TextBox>(dialog, "ItemNameTX").Text = "安装";
            dialog.OK_Btn_Click(null, null);
            Assert.Equal(1, Projects.Count(ConvertContext.Instance, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0102' and Parent_No='01'"));
            var again = (GalneNix.UI.FormNewDw)new GalneNix.Bizlogic.Common().GetFrm("FormNewDw");
            again.FormNewDw_Load(null, null);
            Ui.Get<TextBox>(again, "ItemCodesTX").Text = "0102";
            Ui.Get<TextBox>(again, "ItemNameTX").Text = "电气";
            // The same code 0102 under a new name is refused, and the count below shows that no
            // second row was written.
            again.OK_Btn_Click(null, null);
            Assert.Equal("单位编码有重复！", Ui.Messages.Last());
            Assert.Equal(1, Projects.Count(ConvertContext.Instance, "select count(*) from PingBiao_ZB_DanWeiGC where DanWeiGCNo='0102'"));

            // The window is rebuilt from the database to pick up the dialog's unit. Skip(1) drops
            // the root from the flattened tree, and "0101联合体" must be gone.
            main.showDataTree();
            Assert.Equal(new[] { "综合楼", "土建(0101)", "安装(0102)" }, Projects.Nodes(Ui.Get<TreeView>(main, "treeView1").Nodes).Skip(1).Select(n => n.Text));
        }

        /// <summary>
        /// Seeds two kinds of error straight into the file before opening. One row names tables
        /// with no imported data for unit 0101, and one row typed A holds a format error. Both
        /// bottom panels must start auto-hidden, list those errors for 0101 and be empty for 0102.
        /// </summary>
        public static void ErrorPanelsDockAtTheBottomAndListTheUnitsMissingTablesAndFormatErrorsCase()
        {
            ConvertContext ctx = Projects.NewProject();
            // IsYc is set before the window opens.
            ctx.IsYc = true;
            // Writes through a connection of its own and closes it before the window opens the
            // file.
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ctx.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // BookMarkName holds table names each followed by '\n'. The panel is expected to list
            // exactly two rows, one per name.
            db.ExecuteNonQuery("insert into PingBiao_ZBInfoMx (BookMarkName,BiaoDuanGuid,Attribute1,Attribute2,MarkValue) values ('措施项目清单\n单项工程汇总表\n','BiaoDuanGuid','0101','土建','1.0')");
            // A batch import keeps a sheet's format error as a row typed A in the table itself.
            db.ExecuteNonQuery("insert into PingBiao_ZB_QingDanItem (OrderNum,Lb,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName) values ('项目编码,工程量;','A','BiaoDuanGuid','0101','土建')");
            db.CloseConn();
            MainForm main = Projects.Open(ctx);

            Assert.Equal(DockState.DockBottomAutoHide, main.dockPanelSideBottom.DockState);
            Assert.Equal(DockState.DockBottomAutoHide, main.dockPanelSideBottom2.DockState);
            Assert.Equal("表格错误", main.dockPanelSideBottom.Text);
            Projects.Select(main, "DW*0101");
            // Cells[1] holds each error's text.
            Assert.Equal(new[] { "措施项目清单：未导入数据", "单项工程汇总表：未导入数据" },
                main.dockPanelSideBottom.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
            Assert.Equal("项目编码,工程量;", main.dockPanelSideBottom2.dataGridView1.Rows[0].Cells[1].Value);
            // The row typed A is not shown as a bill row.
            Assert.Empty(((DataGridView)Tabs(main).TabPages[0].Controls[0]).Rows.Cast<DataGridViewRow>());
            Projects.Select(main, "DW*0102");
            // Both panels are refilled on each selection, so unit 0102, which has no errors,
            // empties them.
            Assert.Equal(0, main.dockPanelSideBottom.dataGridView1.Rows.Count);
            Assert.Equal(0, main.dockPanelSideBottom2.dataGridView1.Rows.Count);
        }

        /// <summary>
        /// Checks that resizing rescales the toolbar and keeps the tree, the grid and the save
        /// button usable. It also checks that the timer shows the notice and that exit disposes the
        /// window.
        /// </summary>
        public static void WindowScalesShowsTheNoticeAndExitsCase()
        {
            ConvertContext ctx = Projects.NewProject();
            MainForm main = Projects.Open(ctx);
            // The client size can only be set in Normal state, so the window is taken out of its
            // opened state first.
            main.WindowState = FormWindowState.Normal;
            main.ClientSize = new System.Drawing.Size(1000, 600);
            Ui.Pump();
            Control toolbar = Ui.Get<Control>(main, "panel1");
            int width = toolbar.Width;
            main.ClientSize = new System.Drawing.Size(1500, 600);
            Ui.Pump();
            // Widening from 1000 to 1500 is 3/2. If panel1 measured 900 px, it must now be between
            // 1347 and 1353 px, allowing 3 px for rounding.
            Assert.InRange(toolbar.Width, width * 3 / 2 - 3, width * 3 / 2 + 3);
            main.ClientSize = new System.Drawing.Size(800, 460);
            Ui.Pump();
            Control tree = Ui.Get<Control>(main, "treeView1"), grid = Tabs(main).TabPages[0].Controls[0], save = Ui.Get<Control>(main, "btnSave");
            // At 800x460, Ui.At must give back each of the three controls itself.
            Assert.Equal(new[] { tree, grid, save }, new[] { Ui.At(tree), Ui.At(grid), Ui.At(save) });
            // The save button must not be squeezed below its preferred height or stretched past 60
            // px.
            Assert.InRange(save.Height, save.PreferredSize.Height, 60);

            // The private tick handler is called with nulls instead of waiting for the timer.
            typeof(MainForm).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, null });
            Assert.Equal("此软件未经测试，请勿发布使用！", Ui.Messages.Last());

            Click(main, "btnExit_Click");
            Assert.True(main.IsDisposed);
        }

        /// <summary>
        /// Two AutoSizeHelperEx objects measure a strip and a list at 400 px wide, and then one
        /// more item is added to each. At 800 px, the measured button and column double from 100 to
        /// 200 (100 × 800 / 400), while the column added afterwards keeps its own 50.
        /// </summary>
        public static void ToolStripAndListViewScaleWithItemsAddedAfterTheyWereMeasuredCase()
        {
            var strip = new ToolStrip { AutoSize = false, Size = new System.Drawing.Size(400, 30) };
            var open = new ToolStripButton("打开") { Name = "open", AutoSize = false, Width = 100 };
            strip.Items.Add(open);
            // The helper is built before the save button is added.
            var stripHelper = new AutoSizeTools.AutoSizeHelperEx(strip);
            strip.Items.Add(new ToolStripButton("保存") { Name = "save" });
            var list = new ListView { Width = 400 };
            list.Columns.Add("名称", 100);
            var listHelper = new AutoSizeTools.AutoSizeHelperEx(list);
            list.Columns.Add("单位", 50);

            strip.Width = 800;
            stripHelper.UpdateControls();
            list.Width = 800;
            listHelper.UpdateControls();

            Assert.Equal(200, open.Width);
            Assert.Equal(new[] { 200, 50 }, list.Columns.Cast<ColumnHeader>().Select(c => c.Width));
        }

        /// <summary>
        /// Asking GetFrm for a form in region "Default" loads the ObraVan plug-in from the Default
        /// folder and makes its ConvertContext the instance. Its paths, resources and table
        /// configuration all point into that plug-in. The start program is then run in this process
        /// with a tool window command, and a timer reads the opened window.
        /// </summary>
        public static void RegionSwitchLoadsThePlugInItsFormsAndResourcesCase()
        {
            object form = new GalneNix.Bizlogic.Common().GetFrm("FormNewZB", null, "Default");

            Assert.Equal("ObraVan.FormNewZB", form.GetType().FullName);
            ConvertContext ctx = ConvertContext.Instance;
            Assert.Equal("ObraVan.ConvertContext", ctx.GetType().FullName);
            // Backslashes are turned into slashes so that the suffix check holds for either
            // separator.
            Assert.EndsWith("/Default/ObraVan.dll", ctx.ExtDllFile.Replace('\\', '/'));
            Assert.EndsWith("/Default/QDPDFWriterDlg.dll", ctx.QDPDFWriterDllPath.Replace('\\', '/'));
            Assert.Equal("ObraVan.Properties.Resources", ctx.ResourceM.BaseName);
            Assert.Contains("<ConvertConfig>", ctx.TableInfo);

            // The start's `form MainForm <project> region=Default SysType=1`: its words reach the region's new context.
            ConvertContext tender = Projects.NewProject();
            Projects.ImportBill(tender, "zbqd-01", "0101", "土建");
            string title = null;
            int rows = -1;
            // A Forms timer ticks on the thread's message loop, so its handler only runs once the
            // start program is pumping messages inside Invoke below.
            Timer shown = new Timer { Interval = 200 };
            shown.Tick += (s, e) =>
            {
                MainForm main = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible);
                // Ticks before the window is shown just wait for the next 200 ms.
                if (main == null) return;
                // Stopped first so the check runs once.
                shown.Stop();
                title = main.Text;
                Projects.Select(main, "DW*0101");
                rows = ((DataGridView)Tabs(main).TabPages[0].Controls[0]).Rows.Count;
                // Closing the window ends the start program's loop, so Invoke returns.
                main.Close();
            };
            shown.Start();
            Assembly start = Assembly.LoadFrom(Path.Combine(Application.StartupPath, "GalneNixStart.exe"));
            // Main receives the arguments as one string array wrapped in the object array, and
            // must return 0.
            Assert.Equal(0, start.EntryPoint.Invoke(null, new object[] { new[] { "form", "MainForm", tender.CurrentProjectFilePath, "region=Default", "SysType=1" } }));
            Assert.StartsWith("新点招标清单转换工具", title);
            // Two rows, as in the opened project case, show that the project path given on the
            // command line was opened.
            Assert.Equal(2, rows);
        }
    }
}
