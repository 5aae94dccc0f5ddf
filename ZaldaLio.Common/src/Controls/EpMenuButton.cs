/*
 * Declares a toolbar button based on the WinForms Button, with its image placed above its caption,
 * and a bare control fixed at 10 by 44 pixels. Apart from Title, which reads and writes the
 * button's Text, every property here only stores a value: nothing in this class draws with the
 * colours or images or acts on the pressed flags.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZaldaLio.Common.Controls
{
    /// <summary>
    /// 工具栏按钮：图片在上、标题在下
    /// </summary>
    public class EpMenuButton : Button
    {
        public enum e_showbase { Yes, No }

        public int ImageOffset { get; set; }
        public bool IsPressed { get; set; }
        public bool KeepPress { get; set; }
        public Point MaxImageSize { get; set; }
        public Point MenuPos { get; set; }
        public e_showbase ShowBase { get; set; }
        public Color ColorBase { get; set; }
        public Color ColorBaseStroke { get; set; }
        public Color ColorOn { get; set; }
        public Color ColorOnStroke { get; set; }
        public Color ColorPress { get; set; }
        public Color ColorPressStroke { get; set; }
        public Image ClickImage { get; set; }
        public Image NormalImage { get; set; }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public EpMenuButton()
        {
            TextImageRelation = TextImageRelation.ImageAboveText;
        }
    }

    /// <summary>
    /// 工具栏上升级按钮旁的提示位
    /// </summary>
    public class EpTip : Control
    {
        public EpTip()
        {
            Size = new Size(10, 44);
        }
    }
}
