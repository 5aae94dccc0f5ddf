// Test helper: sets args[0] = args[1] in this program's .config, then prints what ConfigGetValue reads for args[0].
static class Program
{
    static void Main(string[] args)
    {
        System.Console.WriteLine(ZaldaLio.Common.AppSetting.ConfigGetValue(args[0]) ?? "");
        ZaldaLio.Common.AppSetting.ConfigSetValue(args[0], args[1]);
    }
}
