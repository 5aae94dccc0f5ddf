/*
 * Exercises PostWeb and RequestWeb over HTTP against an HttpListener on a loopback port. xUnit
 * creates a new instance for each test, so each test gets its own listener, served by a background
 * thread until Dispose closes it. The cases check posted forms and bodies echoed back and a
 * 10000-byte reply read through RequestWeb's stream. They also check an error page returned as
 * text and null for a refused connection. RequestWeb must throw WebException for a 404, a refused
 * port and a reply cut short.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using ZaldaLio.Common.Web;

namespace Tests.Library
{
    /// <summary>PostWeb and RequestWeb against a local HTTP server.</summary>
    public class WebTests : IDisposable
    {
        readonly HttpListener server = new HttpListener();
        readonly string url;

        /// <summary>
        /// /form answers "got " and the posted form as sent in GB2312, in UTF-8; /page the posted body as ASCII;
        /// /big 10000 bytes; anything else 404 with a page.
        /// </summary>
        public WebTests()
        {
            // The prefix ends in a slash, as HttpListener requires.
            url = "http://127.0.0.1:" + FreePort() + "/";
            server.Prefixes.Add(url);
            server.Start();
            new Thread(() =>
            {
                try
                {
                    while (true) Answer(server.GetContext());
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        static void Answer(HttpListenerContext context)
        {
            // A body of unknown length (ContentLength64 of -1) is treated as empty. Otherwise the
            // loop keeps reading until every declared byte has arrived, since one Read may return
            // fewer bytes.
            byte[] body = new byte[context.Request.ContentLength64 < 0 ? 0 : context.Request.ContentLength64];
            for (int read = 0; read < body.Length;) read += context.Request.InputStream.Read(body, read, body.Length - read);
            byte[] reply;
            switch (context.Request.Url.AbsolutePath)
            {
                // The posted bytes are decoded as GB2312, so the first assertion passes only if
                // PostWeb sends the form in that encoding. The reply goes back in UTF-8.
                case "/form": reply = Encoding.UTF8.GetBytes("got " + Encoding.GetEncoding("gb2312").GetString(body)); break;
                case "/page": reply = Encoding.ASCII.GetBytes("<html>" + Encoding.ASCII.GetString(body) + "</html>"); break;
                // Byte i holds i mod 251, so a missing or shifted byte changes the content.
                case "/big": reply = new byte[10000]; for (int i = 0; i < reply.Length; i++) reply[i] = (byte)(i % 251); break;
                default: context.Response.StatusCode = 404; reply = Encoding.ASCII.GetBytes("<html>no such page</html>"); break;
            }
            // The length is set before writing so the client knows exactly where the body ends.
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        static int FreePort()
        {
            // Port 0 lets the OS choose a free loopback port, and stopping the listener frees it
            // again. The number can then be reused for the server, or, left unused, give a port
            // where connections are refused.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        public void Dispose() => server.Close();

        [Fact]
        public void PostsAndRequestsGetTheServersReply()
        {
            Assert.Equal("got 工程=综合楼", PostWeb.PostAndGetResult(url + "form", new Hashtable { { "工程", "综合楼" } }));
            Assert.Equal("<html>a=1</html>", PostWeb.PostAndGetHTML(url + "page", new CookieContainer(), new Hashtable { { "a", "1" } }));

            // Longer than RequestWeb's 2 KB buffer: read in chained pieces.
            var copy = new MemoryStream();
            new RequestWeb(url + "big").WebStream.CopyTo(copy);
            Assert.Equal(10000, copy.Length);
            // The last byte must follow the pattern: 9999 mod 251 = 9999 − 39 × 251 = 210. A short
            // or misordered copy fails this check.
            Assert.Equal(9999 % 251, copy.ToArray()[9999]);
        }

        [Fact]
        public void ErrorPagesComeBackAsTextAndFailuresAsNull()
        {
            // An error status still gives its page; a failed request gives null (and is logged).
            Assert.Equal("<html>no such page</html>", PostWeb.PostAndGetHTML(url + "missing", new CookieContainer(), new Hashtable()));
            // A fresh FreePort number has no listener behind it, so the post cannot connect.
            string closed = "http://127.0.0.1:" + FreePort() + "/form";
            Assert.Null(PostWeb.PostAndGetResult(closed, new Hashtable { { "a", "1" } }));
        }

        [Fact]
        public void FailedDownloadsAreThrownNotGivenAsAnEmptyOrPartialCopy()
        {
            // Unlike PostWeb, RequestWeb throws from its constructor, both for the 404 page and
            // for a port with no listener.
            Assert.Throws<WebException>(() => new RequestWeb(url + "missing"));
            Assert.Throws<WebException>(() => new RequestWeb("http://127.0.0.1:" + FreePort() + "/big"));

            // A server that sends 4000 of 10000 bytes, then resets the connection.
            var reset = new TcpListener(IPAddress.Loopback, 0);
            reset.Start();
            new Thread(() =>
            {
                using (Socket s = reset.AcceptSocket())
                {
                    s.Receive(new byte[4096]);
                    // Declares 10000 bytes but sends only 4000, then waits so the client reads
                    // them. A zero linger time makes disposing the socket send a reset instead of
                    // a normal close.
                    s.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 10000\r\n\r\n" + new string(' ', 4000)));
                    Thread.Sleep(300);
                    s.LingerState = new LingerOption(true, 0);
                }
            }) { IsBackground = true }.Start();
            // The client must throw rather than hand back the 4000 bytes it received as if they
            // were the whole download.
            Assert.Throws<WebException>(() => new RequestWeb("http://127.0.0.1:" + ((IPEndPoint)reset.LocalEndpoint).Port + "/"));
            reset.Stop();
        }
    }
}
