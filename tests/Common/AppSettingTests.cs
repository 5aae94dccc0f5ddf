/*
 * Tests the settings helpers by round trips. Settings and styles are saved to a temporary file and
 * read back, INI keys are written and read per section, version strings are compared, and a
 * separate probe program's own .config is written and read. AppSetting.IniFileName, SysOption and
 * SkinStyle are static, so each test sets the ones it uses before calling Save, Read, SetStyle or
 * GetStyle.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;
using ZaldaLio.Common;

namespace Tests.Common
{
    public class AppSettingTests
    {
        /// <summary>
        /// Each call makes a new GUID-named folder, so no two tests share a file. The folder is not
        /// removed afterwards.
        /// </summary>
        static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "galnenix-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void SaveThenReadGivesBackTheSettingsInPrcaSet()
        {
            // Save and Read both go through AppSetting.IniFileName, so setting it first keeps the
            // whole round trip inside the temporary file.
            AppSetting.IniFileName = TempFile("PRCA.set");
            AppSetting.SysOption = new AppSetting.SystemOption
            {
                IsOnlyRun = "Y", IsAutoUpdate = "N", UpdateTime = "24", LogUrl = "x", EMail = "a@b.c",
                Version = "2.1.0", ServerUrl = "http://127.0.0.1/", LastUpdateTime = "2026-12-01", UpdateDownUrl = "old"
            };
            AppSetting.Save();
            // Swapping in an empty SystemOption before Read means the asserts below can only pass
            // on values Read loaded from the file.
            AppSetting.SysOption = new AppSetting.SystemOption();
            AppSetting.Read();

            Assert.Equal("Y", AppSetting.SysOption.IsOnlyRun);
            Assert.Equal("24", AppSetting.SysOption.UpdateTime);
            Assert.Equal("2.1.0", AppSetting.SysOption.Version);
            Assert.Equal("http://127.0.0.1/", AppSetting.SysOption.ServerUrl);
            Assert.Equal("2026-12-01", AppSetting.SysOption.LastUpdateTime);
            // UpdateDownUrl was saved as "old" but must come back empty, so the test requires that
            // this field does not survive Save and Read.
            Assert.Equal("", AppSetting.SysOption.UpdateDownUrl);
            // Save also leaves the version under section Version, key Version, where a plain
            // Utils.IniRead finds it.
            Assert.Equal("2.1.0", Utils.IniRead("Version", "Version", AppSetting.IniFileName));
        }

        [Fact]
        public void IniWriteReplacesAKeyInItsOwnSectionOnly()
        {
            string ini = TempFile("a.ini");
            Utils.IniWrite("A", "k", "1", ini);
            Utils.IniWrite("B", "k", "2", ini);
            Utils.IniWrite("A", "k", "3", ini);
            Utils.IniWrite("A", "j", "4", ini);

            Assert.Equal("3", Utils.IniRead("A", "k", ini));
            Assert.Equal("2", Utils.IniRead("B", "k", ini));
            Assert.Equal("4", Utils.IniRead("A", "j", ini));
            // A section that was never written reads as an empty string, not null.
            Assert.Equal("", Utils.IniRead("C", "k", ini));
            // Five lines means two section headers and three keys. Rewriting A's k replaced its
            // line instead of adding one, and B's k stayed separate.
            Assert.Equal(5, File.ReadAllLines(ini).Length);
        }

        [Fact]
        public void SetStyleThenGetStyleGivesBackTheColours()
        {
            string ini = TempFile("style.set");
            AppSetting.SkinStyle = new Style
            {
                SkinName = "Blue", BackColor = Color.Gainsboro, ForeCoor = Color.Black, SelectBackColor = Color.Navy,
                SelectForeColor = Color.White, RowColor = Color.Linen, BackGroupColor = Color.SteelBlue
            };
            // The style is stored under the name user1, and GetStyle with the same name finds it
            // again.
            AppSetting.SetStyle(ini, "user1");
            AppSetting.SkinStyle = new Style();
            AppSetting.GetStyle(ini, "user1");

            Assert.Equal("Blue", AppSetting.SkinStyle.SkinName);
            // Colours are compared through ToArgb because Color equality also compares the name
            // and known-colour state, which a colour read back from text need not keep.
            Assert.Equal(Color.Navy.ToArgb(), AppSetting.SkinStyle.SelectBackColor.ToArgb());
            Assert.Equal(Color.SteelBlue.ToArgb(), AppSetting.SkinStyle.BackGroupColor.ToArgb());
        }

        [Fact]
        public void CheckVersionComparesThePartsAsNumbers()
        {
            Assert.True(AppSetting.CheckVersion("1.0.2", "1.0.1"));
            // Parts are compared left to right: 1 equals 1, then 3 is greater than 2, so the
            // result is true even though the last part, 0, is smaller than 10.
            Assert.True(AppSetting.CheckVersion("1.3.0", "1.2.10"));
            Assert.False(AppSetting.CheckVersion("1.2.10", "1.3.0"));
            // CheckVersion is true only when the first version is strictly newer, so equal
            // versions give false, and so does an empty one.
            Assert.False(AppSetting.CheckVersion("1.0.1", "1.0.1"));
            Assert.False(AppSetting.CheckVersion("", "1.0"));
        }

        [Fact]
        public void ConfigSetValueWritesTheProgramsConfigThatConfigGetValueReads()
        {
            string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigProbe");
            string dir = Path.GetDirectoryName(TempFile("x"));
            // The probe and its .config are copied into a fresh folder, so every run starts from
            // the config values shipped with the probe.
            foreach (string f in Directory.GetFiles(src))
            {
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            }
            string exe = Path.Combine(dir, "ConfigProbe.exe");

            // Each probe run prints the value before it writes the new one. So the second run
            // printing 2.0.0 proves that the first run's write reached the .config file.
            Assert.Equal("1.0.0", Run(exe, "Version 2.0.0"));
            Assert.Equal("2.0.0", Run(exe, "Version 3.0.0"));
            // A key not yet in the config prints as empty, because ConfigProbe prints "" for null.
            // The next run shows that ConfigSetValue added the key.
            Assert.Equal("", Run(exe, "NewKey v"));
            Assert.Equal("v", Run(exe, "NewKey w"));
        }

        static string Run(string exe, string args)
        {
            // The exe path is quoted because the temporary folder may hold spaces. Output is read
            // to the end before WaitForExit, so a full pipe cannot block the child.
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }
    }
}
