/*
 * Reads the whole log once, when the form is built, into a read-only, scrollable box filling a 600
 * by 400 client area, so later writes to the log do not show. With no log file the box is empty.
 */
using System.IO;
using System.Windows.Forms;

namespace ZaldaLio.Common.SysForms
{
    /// <summary>
    /// 错误信息窗口：显示错误日志
    /// </summary>
    public class frmError : Form
    {
        public TextBox txtLog;

        public frmError()
        {
            txtLog = new TextBox();
            txtLog.Multiline = true;
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = ScrollBars.Both;
            txtLog.Dock = DockStyle.Fill;
            txtLog.Text = File.Exists(Error.LogFile) ? File.ReadAllText(Error.LogFile) : "";
            Controls.Add(txtLog);
            ClientSize = new System.Drawing.Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
