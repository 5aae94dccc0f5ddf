// Stand-in for the error-report web service that ZaldaLio.Common's ErrorSender sends to through its
// ZTBTools_ErrorInfo proxy (SOAP 1.1, namespace http://tempuri.org/), which can't be had here: it answers
// the four calls on this machine and keeps what it gets in a folder, one folder per report:
//   <store>/<guid>/report.xml   the InsertErrorBasicInfo call as received
//   <store>/<guid>/<file name>  the project file, written chunk by chunk at each chunk's offset
//   <store>/<guid>/log.txt      the log
// Usage: mono ErrorReportService.exe [prefix, default http://127.0.0.1:8765/] [store folder, default ErrorReportStore]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

static class Program
{
    const string Ns = "http://tempuri.org/";
    static string store;

    static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
        store = Path.GetFullPath(args.Length > 1 ? args[1] : "ErrorReportStore");
        Directory.CreateDirectory(store);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Error-report service at " + prefix + ", store " + store);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Answer(context);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                context.Response.StatusCode = 500;
                context.Response.Close();
            }
        }
    }

    /// <summary>Carries out the call in the request's SOAP body and sends back its response element.</summary>
    static void Answer(HttpListenerContext context)
    {
        XmlDocument request = new XmlDocument();
        request.Load(context.Request.InputStream);
        XmlElement call = (XmlElement)request.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");
        string result = null;
        switch (call.LocalName)
        {
            case "InsertErrorBasicInfo":
                result = Guid.NewGuid().ToString();
                Directory.CreateDirectory(Path.Combine(store, result));
                XmlDocument report = new XmlDocument();
                report.AppendChild(report.ImportNode(call, true));
                report.Save(Path.Combine(store, result, "report.xml"));
                break;
            case "UploadStepPrjFileBytes":
                byte[] chunk = Convert.FromBase64String(Arg(call, "bytes"));
                using (FileStream fs = new FileStream(FilePath(call) + ".part", FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.Position = int.Parse(Arg(call, "offset"));
                    fs.Write(chunk, 0, chunk.Length);
                }
                Console.WriteLine(Arg(call, "guid") + ": " + chunk.Length + " bytes at " + Arg(call, "offset"));
                break;
            case "InsertPrjFile2Storage":
                string file = FilePath(call);
                if (File.Exists(file)) File.Delete(file);
                File.Move(file + ".part", file);
                break;
            case "SaveLogFile":
                File.WriteAllBytes(Path.Combine(ReportFolder(call), "log.txt"), Convert.FromBase64String(Arg(call, "bytes")));
                break;
            default:
                throw new InvalidOperationException("No such call: " + call.LocalName);
        }
        Console.WriteLine(call.LocalName + (result == null ? "" : " -> " + result));
        string reply = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
            "<" + call.LocalName + "Response xmlns=\"" + Ns + "\">" +
            (result == null ? "" : "<" + call.LocalName + "Result>" + result + "</" + call.LocalName + "Result>") +
            "</" + call.LocalName + "Response></soap:Body></soap:Envelope>";
        byte[] body = Encoding.UTF8.GetBytes(reply);
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    static string Arg(XmlElement call, string name)
    {
        return call[name, Ns].InnerText;
    }

    /// <summary>The folder of the report the call names; the report must have been opened by InsertErrorBasicInfo.</summary>
    static string ReportFolder(XmlElement call)
    {
        string folder = Path.Combine(store, Guid.Parse(Arg(call, "guid")).ToString());
        if (!Directory.Exists(folder)) throw new InvalidOperationException("No such report: " + Arg(call, "guid"));
        return folder;
    }

    static string FilePath(XmlElement call)
    {
        return Path.Combine(ReportFolder(call), Path.GetFileName(Arg(call, "fileName")));
    }
}
