/*
 * Each [Fact] runs its matching Case method in a child process through AppHost.Run. Beforehand,
 * Run writes the child's config with ErrorReportUrl aimed at a free loopback port. Inside the
 * child, Service starts ErrorReportService.exe on that URL, storing reports in its own folder.
 * Send fills in and submits the ErrorSender form. NextReport waits for the next report's folder,
 * and the case compares report.xml and the uploaded files there with what was sent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using ZaldaLio.Common;

namespace Tests.Library
{
    /// <summary>
    /// The error report (ErrorSender) sent to the stand-in error-report service, started on a free localhost
    /// port with ErrorReportUrl in the program's config pointing at it; each case in a copy of the app folder.
    /// </summary>
    public class ErrorSenderTests
    {
        [Fact] public void ReportProjectFileAndLogReachTheService() => Run(nameof(ReportProjectFileAndLogReachTheServiceCase));
        [Fact] public void NameAndPhoneAreRequiredAndKeptForNextTime() => Run(nameof(NameAndPhoneAreRequiredAndKeptForNextTimeCase));
        [Fact] public void ProjectFileGoesOnlyWithABugInChunksAtTheirOffsets() => Run(nameof(ProjectFileGoesOnlyWithABugInChunksAtTheirOffsetsCase));

        /// <summary>
        /// Runs the case with the program's config (the example's) in the app folder copy, its ErrorReportUrl set to
        /// a free localhost port; written before the case starts, as the config is read once per process.
        /// </summary>
        void Run(string method)
        {
            // Port 0 makes the system pick a free port. The listener is stopped at once so that
            // the service can bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var config = new XmlDocument();
            config.Load(Path.Combine(AppHost.Folder, "ZaldaLioExample.exe.config"));
            ((XmlElement)config.SelectSingleNode("//appSettings/add[@key='ErrorReportUrl']")).SetAttribute("value", "http://127.0.0.1:" + port + "/");
            // The child process is Driver.exe, so .NET loads Driver.exe.config as its
            // configuration. Starting from the example's config keeps its other settings.
            config.Save(Path.Combine(AppHost.Folder, "Driver.exe.config"));
            AppHost.Run(GetType(), method);
        }

        /// <summary>The stand-in service where ErrorReportUrl points, its store a new folder.</summary>
        sealed class Service : IDisposable
        {
            /// <summary>
            /// A new GUID folder per Service lets NextReport count only the reports of this case.
            /// </summary>
            public readonly string Store = Path.Combine(Config.AppPath, "error-store-" + Guid.NewGuid().ToString("N"));
            readonly Process process;

            public Service()
            {
                string url = AppSetting.ConfigGetValue("ErrorReportUrl");
                process = Process.Start(new ProcessStartInfo("mono", "ErrorReportService.exe " + url + " " + Store) { UseShellExecute = false, RedirectStandardOutput = true });
                // Waits for the service's first line of output before any report is sent.
                process.StandardOutput.ReadLine();
            }

            /// <summary>The folder of the next report received, once its log (sent last) has arrived.</summary>
            public string NextReport()
            {
                string[] logs;
                // Polls every 100 ms, up to 300 times (about 30 s), until there are more log.txt
                // files than reports already returned. For example, once one report has been
                // taken, it waits for a second log. After the 300th try it returns the newest
                // log's folder even if no new log has come.
                for (int i = 0; (logs = Directory.GetFiles(Store, "log.txt", SearchOption.AllDirectories)).Length == reports && i < 300; i++) Thread.Sleep(100);
                reports++;
                return Path.GetDirectoryName(logs.OrderBy(File.GetLastWriteTimeUtc).Last());
            }

            /// <summary>
            /// Counts the reports NextReport has already returned.
            /// </summary>
            int reports;

            public void Dispose()
            {
                // The service does not stop by itself, so it is killed when the case ends.
                process.Kill();
            }
        }

        /// <summary>
        /// Looks up a direct child control by its Name. An unknown name gives null.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls[name];

        /// <summary>Shows the sender as a program does (modal) and inside it fills the contacts, ticks the bug box and sends.</summary>
        static void Send(string projectFile, bool bug)
        {
            var sender = new ErrorSender { ErrorInfo = "工程文件打不开", ProjectFilePath = projectFile, SysNameAndVersion = "ZaldaLioExample 1.0.0", LogFile = Log };
            Ui.OnDialog = f =>
            {
                Find<TextBox>(f, "txtName").Text = "张伟";
                Find<TextBox>(f, "txtPhone").Text = "13800001111";
                Find<TextBox>(f, "txtOther").Text = "打开即出错";
                // The bug box decides the report. Ticked gives kind 系统BUG and carries the project
                // file; unticked gives 系统优化 and leaves the file out.
                Find<CheckBox>(f, "rbtnBug").Checked = bug;
                Find<Button>(f, "btnOK").PerformClick();
            };
            // ShowDialog returns only once the form has closed, so the report has been sent before
            // NextReport is called.
            sender.ShowDialog();
        }

        /// <summary>The program's log the report carries.</summary>
        static string Log
        {
            get
            {
                string log = Path.Combine(Config.AppPath, "report.log");
                // The log is written once and then reused, so the text compared with the report's
                // log.txt is exactly what was sent.
                if (!File.Exists(log)) File.WriteAllText(log, "2026-01-01 10:00:00 工程文件打不开\n");
                return log;
            }
        }

        static string ProjectFile(int length)
        {
            byte[] bytes = new byte[length];
            // Seeding with the length gives the same bytes for the same length, while the files of
            // different lengths differ.
            new Random(length).NextBytes(bytes);
            // Every file keeps the same name in its own GUID folder, because the service stores
            // the upload under that name and the test looks it up by it.
            string path = Path.Combine(Config.AppPath, Guid.NewGuid().ToString("N"), "综合楼.ezcp");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            return path;
        }

        public static void ReportProjectFileAndLogReachTheServiceCase()
        {
            using (var service = new Service())
            {
                string project = ProjectFile(300000);
                Send(project, true);

                string report = service.NextReport();
                var xml = new XmlDocument();
                xml.Load(Path.Combine(report, "report.xml"));
                // Fields are looked up by local name in the report's element namespace.
                string Field(string name) => xml.DocumentElement[name, "http://tempuri.org/"].InnerText;
                Assert.Equal("张伟", Field("name"));
                Assert.Equal("13800001111", Field("phone"));
                Assert.Equal("工程文件打不开", Field("errorInfo"));
                Assert.Equal("打开即出错", Field("description"));
                Assert.Equal("系统BUG", Field("kind"));
                Assert.Equal("ZaldaLioExample 1.0.0", Field("sysNameAndVersion"));
                // 300000 bytes is two full 131072-byte chunks plus 37856 bytes, so the bytes match
                // only if every chunk is put back at its offset.
                Assert.Equal(File.ReadAllBytes(project), File.ReadAllBytes(Path.Combine(report, "综合楼.ezcp")));
                Assert.Equal(File.ReadAllText(Log), File.ReadAllText(Path.Combine(report, "log.txt")));
            }
        }

        public static void NameAndPhoneAreRequiredAndKeptForNextTimeCase()
        {
            var sender = new ErrorSender { ErrorInfo = "x" };
            Ui.Show(sender);
            Find<TextBox>(sender, "txtName").Text = "";
            Find<TextBox>(sender, "txtPhone").Text = "";
            // Both fields are empty, so this click gives only the name message: each click stops
            // at the first missing field.
            Find<Button>(sender, "btnOK").PerformClick();
            Find<TextBox>(sender, "txtName").Text = "张伟";
            // With the name filled in, the same click now stops at the phone.
            Find<Button>(sender, "btnOK").PerformClick();
            Assert.Equal(new[] { "请您填写昵称！", "请您填写联系电话！" }, Ui.Messages);
            // A failed check leaves the form open.
            Assert.True(sender.Visible);

            Find<TextBox>(sender, "txtPhone").Text = "13800001111";
            Find<TextBox>(sender, "txtEmail").Text = "zw@example.com";
            Find<Button>(sender, "btnOK").PerformClick();
            Ui.Pump();
            // A complete send closes the form once its messages have been handled.
            Assert.False(sender.Visible);

            var next = new ErrorSender();
            Ui.Show(next);
            // A fresh ErrorSender comes up with the previous contacts, so they are kept outside
            // the instance.
            Assert.Equal("张伟", Find<TextBox>(next, "txtName").Text);
            Assert.Equal("13800001111", Find<TextBox>(next, "txtPhone").Text);
            Assert.Equal("zw@example.com", Find<TextBox>(next, "txtEmail").Text);
        }

        public static void ProjectFileGoesOnlyWithABugInChunksAtTheirOffsetsCase()
        {
            // Shorter than one 128 KB chunk, and exactly two chunks (the last read returns nothing); none without a bug.
            using (var service = new Service())
            {
                // 2 * 131072 = 262144 bytes is exactly two chunks.
                foreach (int length in new[] { 1000, 2 * 131072 })
                {
                    string project = ProjectFile(length);
                    Send(project, true);
                    Assert.Equal(File.ReadAllBytes(project), File.ReadAllBytes(Path.Combine(service.NextReport(), "综合楼.ezcp")));
                }
                Send(ProjectFile(1000), false);
                string report = service.NextReport();
                // Without a bug, only log.txt and report.xml arrive. They are sorted ordinally so
                // the compared order is fixed.
                Assert.Equal(new[] { "log.txt", "report.xml" }, Directory.GetFiles(report).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Contains("<kind>系统优化</kind>", File.ReadAllText(Path.Combine(report, "report.xml")));
            }
        }
    }
}
