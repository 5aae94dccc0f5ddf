/*
 * Sends a form POST to a URL and returns the response body as one string. Each method joins the
 * Hashtable entries into "key=value" pairs separated by "&", writes them as the request body, then
 * reads the whole reply. The two methods differ in encodings and in failure handling.
 * PostAndGetHTML sends UTF-8 and decodes the reply as Shift_JIS. PostAndGetResult sends gb2312,
 * decodes UTF-8, and logs failures. No state is shared between calls.
 */
using System;
using System.Collections;
using System.Text;
using System.Net;
using System.IO;


namespace ZaldaLio.Common.Web
{
    public class PostWeb
    {

        public static string PostAndGetHTML(string targetURL, CookieContainer cc, Hashtable param)
        {

            HttpWebResponse rp;
            string paramStr = "";
            // Pairs come out in the Hashtable's enumeration order, which need not match insertion
            // order. A null value throws here. For example, {a:1, b:2} builds "a=1&b=2&".
            foreach (DictionaryEntry dr in param)
            {
                paramStr += dr.Key.ToString() + "=" + dr.Value.ToString() + "&";
            }

            // Drops the trailing "&". An empty table leaves "", which gives a zero-length body.
            if (paramStr.Length > 0) paramStr = paramStr.Substring(0, paramStr.Length - 1);


            byte[] requestCode = Encoding.GetEncoding("utf-8").GetBytes(paramStr);

            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(targetURL);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            // This is the byte count, not the character count. It must match what is written below
            // and be set before GetRequestStream.
            req.ContentLength = requestCode.Length;
            req.UserAgent = "Mozilla/4.0 (compatible)";

            Stream streamReq = req.GetRequestStream();
            streamReq.Write(requestCode, 0, requestCode.Length);
            // Closing the stream ends the body before GetResponse asks for the reply.
            streamReq.Close();

            try
            {
                rp = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException e)
            {
                // An HTTP error status still yields a page to read, so its body is returned like a
                // success. A failure with no response, such as a DNS error, is thrown on.
                if (e.Response == null) throw;
                rp = (HttpWebResponse)e.Response;
            }

            Stream stream = rp.GetResponseStream();
            // Any charset the server declares is ignored, and the bytes are always read as
            // Shift_JIS.
            string resutlStr = new StreamReader(stream, Encoding.GetEncoding("Shift_JIS")).ReadToEnd();

            stream.Close();

            return resutlStr;

        }


        /// <summary>
        /// Post的方式获取页面数据
        /// </summary>
        public static string PostAndGetResult(string targetURL, Hashtable param)
        {
            try
            {
                string paramStr = "";
                foreach (DictionaryEntry dr in param)
                {
                    paramStr = paramStr + dr.Key.ToString() + "=" + dr.Value.ToString() + "&";
                }
                if (paramStr.Length > 0)
                {
                    paramStr = paramStr.Substring(0, paramStr.Length - 1);
                }
                // Unlike PostAndGetHTML, the body is gb2312 bytes. ContentLength below counts
                // these bytes.
                byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(paramStr);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(targetURL);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = bytes.Length;
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                // An HTTP error status makes GetResponse throw. The catch below turns that into
                // null, so error pages are not returned from this method.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8")).ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and gives null, not text that reads like a reply.
                Error.ErrorMsg(ex);
                return null;
            }

        }

    }
}
