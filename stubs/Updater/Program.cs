// Stand-in for the maker's software updater (AlvorioSoftUpdateClient.exe), which UpdateThread.SoftUpdate starts as
// "AlvorioSoftUpdateClient.exe -normal|-automation -close:<main window handle>,16,0 -version:<Version> <config file>"
// once the network is up. There is no update server here: it adds a line to AlvorioSoftUpdateClient.log beside
// itself, the time and its arguments as it got them (one holding a space in double quotes), and ends.
using System;
using System.IO;
using System.Linq;

static class Program
{
    static void Main(string[] args)
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlvorioSoftUpdateClient.log");
        File.AppendAllText(log, DateTime.Now.ToString("s") + " " + string.Join(" ", args.Select(a => a.Contains(" ") ? "\"" + a + "\"" : a)) + Environment.NewLine);
    }
}
