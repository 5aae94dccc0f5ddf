// The common library's example: the main window a program makes from ZaldaLio.Common. The menu and toolbar
// come from the library's MenuBar.xml; its two modules open in a tab (ProjectModule) and as a dialog
// (InfoModule). Started in the app folder, where PRCA.set and the config are.
using System;
using System.Drawing;
using System.Windows.Forms;
using ZaldaLio.Common;
using ZaldaLio.Common.BaseForm;
using ZaldaLio.Common.Interfaces;

namespace ZaldaLioExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new HomeForm());
        }
    }

    /// <summary>The main window: frmHomeBase with the tab host its modules open in.</summary>
    public class HomeForm : frmHomeBase
    {
        public HomeForm()
        {
            Text = "ZaldaLio 示例";
            navToolLeft.BackColor = navToolRight.BackColor = Color.FromArgb(39, 82, 123);
            TabControl tabs = new TabControl { ForeColor = Color.Black };
            int top = Controls["epLine1"].Bottom;
            tabs.SetBounds(0, top, ClientSize.Width, ucStatus.Top - top);
            tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(tabs);
            Parent_TabControl = tabs;
        }
    }

    /// <summary>A module opened in a tab: a project file and the error report that carries it.</summary>
    public class ProjectModule : Form, IModule
    {
        readonly TextBox txtFile = new TextBox { Name = "txtFile", Location = new Point(90, 20), Width = 400 };

        public ProjectModule()
        {
            Name = "ProjectModule";
            Controls.Add(new Label { Text = "工程文件：", Location = new Point(20, 23), AutoSize = true });
            Controls.Add(txtFile);
            Button send = new Button { Text = "发送错误报告", Location = new Point(90, 55), AutoSize = true };
            send.Click += (s, e) => SendReport();
            Controls.Add(send);
        }

        void SendReport()
        {
            Error.ErrorMsg("工程模块报告问题：" + txtFile.Text);
            new ErrorSender
            {
                ErrorInfo = "工程模块报告的问题",
                ProjectFilePath = txtFile.Text,
                SysNameAndVersion = "ZaldaLioExample " + AppSetting.SysOption.Version,
                LogFile = Error.LogFile
            }.ShowDialog();
        }

        public string DisplayInfo { get; set; } = "";
        public event EventHandler Exited;
        public event EventHandler Started;
        public bool CloseModule() { Close(); return true; }
        public void RunModule(params object[] parameters) { }
    }

    /// <summary>A module opened as a dialog: it fades in (frmOpacityForm) and shows the program's settings.</summary>
    public class InfoModule : frmOpacityForm, IModule
    {
        public InfoModule()
        {
            Name = "InfoModule";
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = "版本：" + AppSetting.SysOption.Version + "\r\n更新日期：" + AppSetting.SysOption.LastUpdateTime +
                    "\r\n错误报告服务：" + AppSetting.ConfigGetValue("ErrorReportUrl")
            });
            Button close = new Button { Text = "关闭", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(close);
            CancelButton = close;
        }

        public string DisplayInfo { get; set; } = "";
        public event EventHandler Exited;
        public event EventHandler Started;
        public bool CloseModule() { Close(); return true; }
        public void RunModule(params object[] parameters) { }
    }
}
