/*
 * Launches an external updater program and waits on it. SoftUpdate returns early when IsNetConnect
 * reports no connection. It then picks an updater executable and a config file from several
 * fallback locations and starts the updater with the main window's handle and the configured
 * version. IsNetConnect uses a ping to the configured update server on Unix and the WinInet
 * connected-state call elsewhere, and any exception counts as offline. While the updater runs,
 * SoftUpdate keeps pumping UI messages on the calling thread.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Net.NetworkInformation;
using System.Configuration;
using ZaldaLio.Common;

namespace GalneNix.Bizlogic
{
    public class UpdateThread
    {
        #region 自动更新

        private const int INTERNET_CONNECTION_MODEM = 0x1;
        private const int INTERNET_CONNECTION_LAN = 0x2;
        private const int INTERNET_CONNECTION_PROXY = 0x4;
        private const int INTERNET_CONNECTION_MODEM_BUSY = 0x8;
        /// <summary>
        /// The WinInet call reports whether the machine has a connection and writes connection-type
        /// flags into dwFlag.
        /// </summary>
        [DllImport("winInet.dll ")]
        public static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

        /// <summary>
        /// ShowDialog picks the updater's "-normal" or "-automation" mode and decides whether
        /// missing files raise an error box; when false, failures return silently.
        /// </summary>
        public void SoftUpdate(bool ShowDialog, string Area, Form mainfrm)
        {
            if (!IsNetConnect())
                return;//没有联网

            // The first candidate sits two folders above the startup folder; the SoftUpdate
            // subfolder is the fallback.
            string updateclient = Application.StartupPath + "\\..\\..\\SoftUpdate\\AlvorioSoftUpdateClient.exe";
            if (!File.Exists(updateclient))
            {
                updateclient = Application.StartupPath + "\\SoftUpdate\\AlvorioSoftUpdateClient.exe";
            }
            // The config file is looked for in SoftUpdate first, then in the startup folder
            // itself.
            string updateconfigfile = Application.StartupPath + "\\SoftUpdate\\UPconfig.xml";
            if(!File.Exists(updateconfigfile))
                updateconfigfile = Application.StartupPath + "\\UPconfig.xml";

            //查找旧版本
            if (!File.Exists(updateclient) || !File.Exists(updateconfigfile))
            {
                // If either file of the first pair is missing, both are swapped together for the
                // other updater and its config, even when one of them was found.
                updateclient = Application.StartupPath + "\\SoftUpdate\\MagicUpdateWizard.exe";
                updateconfigfile = Application.StartupPath + "\\ClientConfig.muc";
            }

            //找不到更新程序
            if (!File.Exists(updateclient))
            {
                if (ShowDialog)
                {
                    MsgBox.ShowError("更新程序不存在或已被删除!");
                }
                else
                {

                }
                return;
            }

            //未找到更新配置文件
            if (!File.Exists(updateconfigfile))
            {
                if (ShowDialog)
                {
                    MsgBox.ShowError("配置文件不存在或已被删除!");
                }
                else
                {

                }

                return;
            }

            //执行更新程序
            updateclient = updateclient.Replace('\\', Path.DirectorySeparatorChar); updateconfigfile = updateconfigfile.Replace('\\', Path.DirectorySeparatorChar); // off Windows: Mono takes a backslash in the arguments for an escape
            // Process.Start can return null when no new process is started, hence the check before
            // waiting.
            Process p = null;
            if(ShowDialog)
            {
                // The main window handle goes in -close. A missing Version setting concatenates as
                // empty text. The config path is quoted, so a path with spaces stays one argument.
                p = Process.Start(updateclient, "-normal -close:" + mainfrm.Handle.ToString() + ",16,0 -version:" + ConfigurationManager.AppSettings["Version"] + " \"" + updateconfigfile + "\"");
            }
            else
            {
                // Same arguments as the interactive branch, but in automation mode.
                p = Process.Start(updateclient, " -automation -close:" + mainfrm.Handle.ToString() + ",16,0 -version:" + ConfigurationManager.AppSettings["Version"] + " \"" + updateconfigfile + "\"");
            }


            if (p != null)
            {
                // The loop sleeps 10 ms and calls DoEvents so the form stays responsive. It ends
                // when the updater exits or the main form has been disposed, and until then the
                // caller is blocked.
                while (!p.HasExited && !mainfrm.IsDisposed)
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
            }
        }

        public static bool IsNetConnect()
        {
            try
            {
                int CONNECT_ANY = 0;

                // On Unix the ping check is used; elsewhere WinInet is called. CONNECT_ANY only
                // receives the flags and is not read afterwards.
                if (Environment.OSVersion.Platform == PlatformID.Unix ? new UpdateThread().NetWorkStatus() : InternetGetConnectedState(ref CONNECT_ANY, 0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any failure, such as a missing DLL or a ping error, is reported as no
                // connection.
                return false;
            }

        }

        public bool NetWorkStatus()
        {
            Ping ping = new Ping();

            PingOptions options = new PingOptions();
            // Use the default Ttl value which is 128,
            // but change the fragmentation behavior.
            options.DontFragment = true;

            string data = "";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            int timeout = 1000;
            // The host comes from the UpdateServer app setting. The ping waits at most 1000 ms and
            // sends an empty payload. An unresolvable or missing host makes Send throw, which
            // IsNetConnect turns into false.
            PingReply reply = ping.Send(ConfigurationManager.AppSettings["UpdateServer"], timeout, buffer, options);

            // Every status other than Success, including TimedOut, returns false.
            if (reply.Status == IPStatus.Success)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        #endregion
    }
}
