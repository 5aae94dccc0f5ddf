/*
 * Tests the frmHomeBase shell window through Home, a subclass that supplies the tab control the
 * window opens modules into. Home also counts calls to the exit and hotkey hooks it overrides and
 * exposes the module table. Item and Tree walk the built ToolStrip menus by item text. Each case
 * builds a window, shows it, and drives menu items, module codes, closing or hotkeys directly. It
 * then checks tabs, dialog titles, message texts, counters and saved files.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZaldaLio.Common;
using ZaldaLio.Common.BaseForm;
using ZaldaLio.Common.Entity;

namespace Tests.Library
{
    /// <summary>
    /// The module shell window (frmHomeBase) with the library's menu XML and the example's modules, each case
    /// run in a copy of the app folder (PRCA.set, ZaldaLioExample.exe).
    /// </summary>
    public class HomeBaseTests
    {
        [Fact] public void ExampleWindowShowsTheVersionAndOpensModulesFromMenuAndToolbar() => AppHost.Run(GetType(), nameof(ExampleWindowShowsTheVersionAndOpensModulesFromMenuAndToolbarCase));
        [Fact] public void MenusAndToolbarFollowTheXml() => AppHost.Run(GetType(), nameof(MenusAndToolbarFollowTheXmlCase));
        [Fact] public void ModulesOpenInATabOrAsADialogByTheirTarget() => AppHost.Run(GetType(), nameof(ModulesOpenInATabOrAsADialogByTheirTargetCase));
        [Fact] public void FixedItemsDoTheirWorkAndNothingMore() => AppHost.Run(GetType(), nameof(FixedItemsDoTheirWorkAndNothingMoreCase));
        [Fact] public void LogoutAndClosingAskFirst() => AppHost.Run(GetType(), nameof(LogoutAndClosingAskFirstCase));
        [Fact] public void ActivationRunsTheProgramsHotKeysAndTheScreenshotKeySavesTheScreen() => AppHost.Run(GetType(), nameof(ActivationRunsTheProgramsHotKeysAndTheScreenshotKeySavesTheScreenCase));

        /// <summary>A program's main window: frmHomeBase with its tab host handed in; exits are counted instead of ending the process.</summary>
        public class Home : frmHomeBase
        {
            /// <summary>
            /// These counters take the place of the overridden hooks' effects, so a case can assert
            /// how often exit and hotkey handling ran while the test process keeps running.
            /// </summary>
            public int Exits, HotKeysOn, HotKeysOff;

            public Home()
            {
                // The tab host is set in the constructor, before the window is shown, because
                // modules with a tab target are opened into Parent_TabControl.
                Parent_TabControl = new TabControl { Dock = DockStyle.Bottom, Height = 200 };
                Controls.Add(Parent_TabControl);
            }

            /// <summary>
            /// A code missing from the Hashtable gives null, and the cast passes that null through
            /// unchanged.
            /// </summary>
            public EpModule Module(string code) => (EpModule)htAllMenuItems[code];
            public Hashtable Modules => htAllMenuItems;
            protected override void ExitApplication() => Exits++;
            protected override void ActivatedHotKey() => HotKeysOn++;
            protected override void LeaveHotKey() => HotKeysOff++;

            /// <summary>What the window's Activated and Leave events run (Mono raises Activated only under a window manager).</summary>
            public void ActivateAndLeave()
            {
                // Runs the same handlers the Activated and Leave events would, activation first.
                frmHome_Activated(this, EventArgs.Empty);
                frmHome_Leave(this, EventArgs.Empty);
            }

            public void HotKey(int id)
            {
                // Builds a message that carries id as its WParam and passes it straight to
                // WndProc, so the window's hotkey handling runs without any key being registered
                // or pressed.
                Message m = Message.Create(Handle, 0x0312, (IntPtr)id, IntPtr.Zero);
                WndProc(ref m);
            }
        }

        /// <summary>
        /// Walks path one menu level at a time by exact item text. First throws at any level that
        /// lacks the text, which fails the case at that step. An empty path returns null.
        /// </summary>
        static ToolStripMenuItem Item(ToolStrip menu, params string[] path)
        {
            ToolStripItemCollection items = menu.Items;
            ToolStripMenuItem item = null;
            foreach (string name in path)
            {
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text == name);
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>
        /// Renders an item as its text followed by its children in brackets, recursively, with "-"
        /// for separators. For example, a 皮肤 menu with two leaf items gives 皮肤[蓝色,灰色]. Any other
        /// item type throws on the cast.
        /// </summary>
        static string Tree(ToolStripItem item)
        {
            if (item is ToolStripSeparator) return "-";
            var menu = (ToolStripMenuItem)item;
            return menu.Text + (menu.DropDownItems.Count == 0 ? "" : "[" + string.Join(",", menu.DropDownItems.Cast<ToolStripItem>().Select(Tree)) + "]");
        }

        public static void ExampleWindowShowsTheVersionAndOpensModulesFromMenuAndToolbarCase()
        {
            // The example's main window is found by assembly and type name and built with its
            // parameterless constructor.
            var home = (frmHomeBase)Activator.CreateInstance(Assembly.Load("ZaldaLioExample").GetType("ZaldaLioExample.HomeForm"));
            // dialog keeps the type name and title of the last form passed to the OnDialog
            // callback; the callback then closes that form.
            string dialog = null;
            Ui.OnDialog = f => { dialog = f.GetType().Name + " " + f.Text; f.Close(); };
            Ui.Show(home);

            Assert.Equal("版本:1.0.0", home.uclblVer.Text);
            Assert.Equal("版本更新日期:2024-05-01", home.uclblVer.ToolTipText);

            // This item's module has a tab target, so the click adds and selects a page. Both the
            // page's Name and the type of the form it hosts must match the module class.
            Item(home.ucMainMenu, "系统", "工程").PerformClick();
            TabPage page = home.Parent_TabControl.SelectedTab;
            Assert.Equal("ProjectModule", page.Name);
            Assert.Equal("ProjectModule", page.Controls[0].GetType().Name);

            ((Button)home.navToolLeft.Controls.Cast<Control>().First(c => c.Text == "信息")).PerformClick();
            // The toolbar button opens InfoModule as a dialog rather than a tab.
            Assert.Equal("InfoModule 信息", dialog);
        }

        public static void MenusAndToolbarFollowTheXmlCase()
        {
            var home = new Home();

            // Each menu holds its own Modules in order, a nameless one is a separator, a Module in a Module a submenu.
            Assert.Equal(new[] { "系统[工程,系统信息,-,退出系统]", "工具[错误信息,检查更新,皮肤[蓝色,灰色],错误报告服务]" },
                home.ucMainMenu.Items.OfType<ToolStripMenuItem>().Where(i => i.Tag is EpModule).Select(Tree));
            // Modules under the root are the toolbar.
            Assert.Equal(new[] { "工程", "信息" }, home.navToolLeft.Controls.Cast<Control>().Select(c => c.Text));
            // Compares the whole key set of the module table, sorted ordinally so the expected
            // order does not depend on the current culture.
            Assert.Equal(new[] { "BlueSkin", "Error", "GraySkin", "Info", "Logout", "Project", "ServiceHttp", "Skins", "SoftUpdate", "System", "Tools" },
                home.Modules.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal));
            EpModule project = home.Module("Project");
            // This is the same assembly and class pair the FormsTests load case passes to
            // Reflect.GetFormObject.
            Assert.Equal("ZaldaLioExample", project.AssemblyName_Form);
            Assert.Equal("ZaldaLioExample.ProjectModule", project.FullClassName_Form);
            Assert.NotNull(Item(home.ucMainMenu, "系统", "工程").Image);
            // The menu item must also carry an image and the Ctrl+P shortcut.
            Assert.Equal(Keys.Control | Keys.P, Item(home.ucMainMenu, "系统", "工程").ShortcutKeys);
        }

        public static void ModulesOpenInATabOrAsADialogByTheirTargetCase()
        {
            var home = new Home();
            var dialogs = new System.Collections.Generic.List<string>();
            Ui.OnDialog = f => { dialogs.Add(f.GetType().Name + " " + f.Text); f.Close(); };
            Ui.Show(home);

            // Project opens a tab and Info opens a dialog. Another page is then added and
            // selected, and opening Project again must select page 0 again instead of adding a
            // third page. An unknown code must open nothing and show no message.
            home.OpenFormByModuleCode("Project", null);
            home.OpenFormByModuleCode("Info", null);
            home.Parent_TabControl.TabPages.Add(new TabPage("other"));
            home.Parent_TabControl.SelectedIndex = 1;
            home.OpenFormByModuleCode("Project", null);
            home.OpenFormByModuleCode("NoSuchCode", null);

            // 目标框="选项卡" opens a tab, once; any other, or none, a dialog titled with the module name.
            Assert.Equal(new[] { "InfoModule 系统信息" }, dialogs);
            Assert.Equal(2, home.Parent_TabControl.TabPages.Count);
            TabPage page = home.Parent_TabControl.TabPages[0];
            Assert.Same(page, home.Parent_TabControl.SelectedTab);
            // The tab text is the module name with two spaces on each side.
            Assert.Equal("  工程  ", page.Text);
            Form module = (Form)page.Controls[0];
            // The module form is embedded as a child control: it is not top-level and it fills its
            // page.
            Assert.False(module.TopLevel);
            Assert.Equal(DockStyle.Fill, module.Dock);
            Assert.Empty(Ui.Messages);
        }

        public static void FixedItemsDoTheirWorkAndNothingMoreCase()
        {
            // The error is logged before the window exists, so the error screen's log text must
            // already hold it when the Error item is clicked.
            Error.ErrorMsg("logged before the error screen");
            var home = new Home();
            string log = null;
            // The callback casts every dialog to frmError, so any other dialog appearing in this
            // case would throw at that cast.
            Ui.OnDialog = f => { log = f.Text + ": " + ((ZaldaLio.Common.SysForms.frmError)f).txtLog.Text; f.Close(); };
            Ui.Show(home);

            // Each fixed item does its own action. None of the three may open a module tab; the
            // updater item may only show its box.
            home.DoItemClick(home.Module("Error"));
            home.DoItemClick(home.Module("SoftUpdate"));
            home.DoItemClick(home.Module("BlueSkin"));

            Assert.StartsWith("错误信息: ", log);
            Assert.Contains("logged before the error screen", log);
            // No updater here: its box, and no module load after any of the three.
            Assert.Equal(new[] { "升级程序不存在,请将本程序的Bin目录下的upgrader文件夹拷贝到主程序目录下。" }, Ui.Messages);
            Assert.Equal(0, home.Parent_TabControl.TabPages.Count);
            Assert.Equal("BlueSkin", Ui.Get<string>(home, "_skinName"));
        }

        public static void LogoutAndClosingAskFirstCase()
        {
            var home = new Home();
            Ui.Show(home);

            // Each Logout asks once: Cancel must leave Exits unchanged and OK must raise it by
            // one. Closing follows the same pattern, and after Cancel the window must stay
            // undisposed.
            Ui.Answer = DialogResult.Cancel;
            home.DoItemClick(home.Module("Logout"));
            Assert.Equal(0, home.Exits);
            Ui.Answer = DialogResult.OK;
            home.DoItemClick(home.Module("Logout"));
            Assert.Equal(1, home.Exits);

            Ui.Answer = DialogResult.Cancel;
            home.Close();
            Ui.Pump();
            Assert.False(home.IsDisposed);
            Assert.Equal(1, home.Exits);
            Ui.Answer = DialogResult.OK;
            home.Close();
            Ui.Pump();
            Assert.True(home.IsDisposed);
            Assert.Equal(2, home.Exits);
            // The questions are recorded in order, the Logout question twice and then the closing
            // question twice, so a question is shown even when the answer is Cancel.
            Assert.Equal(new[] { "确定退出系统?", "确定退出系统?", "确认退出系统吗?", "确认退出系统吗?" }, Ui.Messages);
        }

        public static void ActivationRunsTheProgramsHotKeysAndTheScreenshotKeySavesTheScreenCase()
        {
            var home = new Home();
            Ui.Show(home);
            // Registering and releasing Ctrl+F12 (user32, absent under Mono) must not stop the program's own hotkeys.
            home.ActivateAndLeave();
            Assert.Equal(1, home.HotKeysOn);
            Assert.Equal(1, home.HotKeysOff);

            string capture = Path.Combine(Config.AppPath, "Capture");
            // The file count is taken first so that an earlier capture in the folder cannot
            // satisfy the check. The folder may not exist yet, which counts as zero.
            int before = Directory.Exists(capture) ? Directory.GetFiles(capture).Length : 0;
            // Hotkey id 100 must write exactly one new file into the Capture folder under the app
            // path.
            home.HotKey(100);
            // The newest jpeg by write time is taken as the new screenshot, and its pixel size
            // must equal the first screen's bounds.
            string shot = Directory.GetFiles(capture, "*.jpeg").OrderBy(f => File.GetLastWriteTime(f)).Last();
            Assert.Equal(before + 1, Directory.GetFiles(capture).Length);
            // The using block releases the image, since Image.FromFile keeps the file open until
            // the image is disposed.
            using (var image = System.Drawing.Image.FromFile(shot))
            {
                Assert.Equal(Screen.AllScreens[0].Bounds.Size, image.Size);
            }
        }
    }
}
