// The start: does the host program's part (the tender/bid tool that drives GalneNix) and no more.
// It gets the forms through Common.GetFrm, so the region plug-in's forms are used, calls
// StartZB/StartTB as the host does, and runs the window. Words after "--" name a MainForm method
// the host calls once the window shows (GenQD, GenPL, GenDC, FhxCheck, ImportZBXml ...), with its
// string arguments. Run it with the working folder at the app folder (Area.ini is read from it).
using System;
using System.Linq;
using System.Windows.Forms;
using GalneNix;
using GalneNix.Bizlogic;

static class Program
{
    const string Usage = "GalneNixStart zb <project file> <bill file> [project type] [section no] [section name] [owner]\n" +
        "GalneNixStart tb <tender bill> <project file> <bill file> [project type] [bill type 1|2] [region]\n" +
        "GalneNixStart open <project file> [1 tender|2 bid, by default from the extension .ezcp/.etcp]\n" +
        "GalneNixStart form <name> [args...] [region=<region>]\n" +
        "GalneNixStart update <region>\n" +
        "  ... -- <MainForm method> [args...]\n" +
        "IsYc anywhere before -- marks a budget project (ConvertContext.IsYc), as the host does.\n" +
        "Name=value before -- sets that text property of ConvertContext, as the host does before its call:\n" +
        "  BFCurrentProjectFilePath=<supplementary file>, CurrentProjectFilePath=<project file>, SysType=2, DanWeiGuid=<bidder>.";

    [STAThread]
    static int Main(string[] args)
    {
        int dashes = Array.IndexOf(args, "--");
        string[] call = dashes < 0 ? new string[0] : args.Skip(dashes + 1).ToArray();
        if (dashes >= 0) args = args.Take(dashes).ToArray();
        if (args.Contains("IsYc"))
        {
            ConvertContext.Instance.IsYc = true;
            args = args.Where(a => a != "IsYc").ToArray();
        }
        // The Name=value words, SysType first (setting it resets DanWeiGuid), applied after open's own SysType.
        string[] settings = args.Where(a => a.IndexOf('=') > 0 && typeof(ConvertContext).GetProperty(a.Remove(a.IndexOf('=')))?.PropertyType == typeof(string))
            .OrderBy(a => !a.StartsWith("SysType=")).ToArray();
        args = args.Where(a => !settings.Contains(a)).ToArray();
        if (args.Length < 2)
        {
            Console.Error.WriteLine(Usage);
            return 1;
        }
        string Arg(int i, string dflt) => args.Length > i ? args[i] : dflt;
        if (args[0] == "open") ConvertContext.Instance.SysType = Arg(2, args[1].EndsWith(".ezcp") ? "1" : "2");
        void Apply()
        {
            foreach (string word in settings)
                typeof(ConvertContext).GetProperty(word.Remove(word.IndexOf('='))).SetValue(ConvertContext.Instance, word.Substring(word.IndexOf('=') + 1));
        }
        Apply();
        Application.EnableVisualStyles();
        Common common = new Common();
        switch (args[0])
        {
            case "zb":
            {
                MainForm main = (MainForm)common.GetFrm("MainForm");
                if (!main.StartZB(Arg(4, "BD001"), Arg(5, "招标项目"), Arg(6, ""), Arg(3, "1"), "1", "00", args[1], "", Arg(2, "")))
                    return 2;
                return Run(main, call);
            }
            case "tb":
            {
                MainForm main = (MainForm)common.GetFrm("MainForm");
                if (!main.StartTB(args[1], "BD001", "投标项目", "", Arg(4, "1"), "1", "00", Arg(2, ""), "", Arg(3, ""), Arg(6, ""), int.Parse(Arg(5, "1"))))
                    return 2;
                return Run(main, call);
            }
            case "open":
                return Run((MainForm)common.GetFrm("MainForm", new[] { args[1] }), call);
            case "form":
            {
                string region = args.Skip(2).Where(a => a.StartsWith("region=")).Select(a => a.Substring(7)).FirstOrDefault() ?? "";
                string[] formArgs = args.Skip(2).Where(a => !a.StartsWith("region=")).ToArray();
                Form form = common.GetFrm(args[1], formArgs.Length > 0 ? formArgs : null, region) as Form;
                if (form == null) return 2;
                // GetFrm gave the region a new context: the words go on it too, before the window loads.
                if (region != "") Apply();
                Application.Run(form);
                return 0;
            }
            case "update":
            {
                // The host's software update, from its window once shown.
                Form host = new Form { Text = "GalneNixStart" };
                host.Shown += (s, e) => { new UpdateThread().SoftUpdate(true, args[1], host); host.Close(); };
                Application.Run(host);
                return 0;
            }
        }
        Console.Error.WriteLine(Usage);
        return 1;
    }

    static int Run(MainForm main, string[] call)
    {
        if (main == null) return 2;
        if (call.Length > 0)
        {
            main.Shown += (s, e) =>
            {
                var method = typeof(MainForm).GetMethods().First(m => m.Name == call[0] && m.GetParameters().Length >= call.Length - 1);
                object[] values = method.GetParameters().Select((p, i) => i + 1 < call.Length ? Convert.ChangeType(call[i + 1], p.ParameterType) : Type.Missing).ToArray();
                object result = method.Invoke(main, values);
                Console.WriteLine(call[0] + ": " + (result ?? "done"));
            };
        }
        Application.Run(main);
        return 0;
    }
}
