using System.Windows.Forms;

namespace ZaldaLio.Common
{
    /// <summary>
    /// 说明窗口：程序说明与版权
    /// </summary>
    public class MainDialog : Form
    {
        public MainDialog()
        {
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.Text = Properties.Resources.readme + "\r\n\r\n" + AppSetting.CopyRight;
            Controls.Add(label);
            ClientSize = new System.Drawing.Size(420, 240);
            StartPosition = FormStartPosition.CenterParent;
            Text = AppSetting.SystemName;
        }
    }
}
