/*
 * Both overloads end in a single File.AppendAllText call, so each message opens, appends to and
 * closes the log. The Exception overload logs ToString, which holds the type, message and stack
 * trace. A failed write is dropped silently rather than thrown.
 */
using System;
using System.IO;

namespace ZaldaLio.Common
{
    /// <summary>
    /// 错误日志：每条错误带时间追加到程序目录下的 Error.log
    /// </summary>
    public class Error
    {
        public static string LogFile
        {
            get { return Config.AppPath + "Error.log"; }
        }

        public static void ErrorMsg(string msg)
        {
            try
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine);
            }
            catch
            {
            }
        }

        public static void ErrorMsg(Exception ex)
        {
            ErrorMsg(ex.ToString());
        }
    }
}
