using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs a test method in a child process started from a copy of the app folder (working folder
    /// there too), as the program runs: the code finds Area.ini, the region plug-in and the stand-in
    /// DLLs through Application.StartupPath, which in the test host points at the test platform.
    /// </summary>
    public static class AppHost
    {
        static readonly Lazy<string> folder = new Lazy<string>(MakeFolder);

        /// <summary>The copy of the app folder the child runs in.</summary>
        public static string Folder => folder.Value;

        static string MakeFolder()
        {
            string testBin = AppDomain.CurrentDomain.BaseDirectory;
            string app = Path.GetFullPath(Path.Combine(testBin, "..", "..", "..", "app"));
            string dir = Path.Combine(Path.GetTempPath(), "galnenix-app-" + Guid.NewGuid().ToString("N"));
            Copy(app, dir, true);
            Copy(testBin, dir, false);
            File.Copy(Path.Combine(testBin, "Driver", "Driver.exe"), Path.Combine(dir, "Driver.exe"), true);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(dir, true);
            return dir;
        }

        static void Copy(string from, string to, bool overwrite)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
            {
                string target = Path.Combine(to, Path.GetFileName(f));
                if (overwrite || !File.Exists(target)) File.Copy(f, target, true);
            }
            if (!overwrite) return;
            foreach (string d in Directory.GetDirectories(from))
            {
                Copy(d, Path.Combine(to, Path.GetFileName(d)), true);
            }
        }

        /// <summary>Runs type.method (a public method without parameters) in the app folder copy.</summary>
        public static void Run(Type type, string method)
        {
            var psi = new ProcessStartInfo("mono", "Driver.exe Tests " + type.FullName + " " + method)
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["PATH"] = Folder + ":" + Environment.GetEnvironmentVariable("PATH");
            // Mono's file dialogs rewrite ~/.recently-used and ~/.mono/mwf_config unlocked; children running at
            // once left it half-written, and then every later Open button failed and its dialog never closed.
            psi.EnvironmentVariables["HOME"] = Directory.CreateDirectory(Path.Combine(Folder, "home", Guid.NewGuid().ToString("N"))).FullName;
            using (Process p = Process.Start(psi))
            {
                var output = p.StandardOutput.ReadToEndAsync();
                var error = p.StandardError.ReadToEndAsync();
                if (!p.WaitForExit(180000))
                {
                    // Mono prints every thread's stack on SIGQUIT, so the failure shows where it hung.
                    Process.Start("kill", "-QUIT " + p.Id).WaitForExit();
                    p.WaitForExit(5000);
                    p.Kill();
                    p.WaitForExit();
                    Assert.True(false, type.Name + "." + method + " did not end within 3 minutes:\n" + error.Result + output.Result);
                }
                Assert.True(p.ExitCode == 0, type.Name + "." + method + " failed:\n" + error.Result + output.Result);
            }
        }
    }
}
