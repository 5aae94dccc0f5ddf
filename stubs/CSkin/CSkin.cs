// Stand-in for the CSkin skinned-control library, which is not served: plain WinForms subclasses
// that keep the skin properties the code sets and draw as the ordinary controls do.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CCWin
{
    public enum TitleType { None, EffectTitle, Title }

    /// <summary>A skinned main window; here a plain Form holding its caption and box settings.</summary>
    public class CCSkinMain : Form
    {
        public bool BackShade { get; set; }
        /// <summary>
        /// Only stored here: resizing follows FormBorderStyle as on any Form, whereas CSkin lets a
        /// borderless skinned window be resized from its edges when this is true.
        /// </summary>
        public bool CanResize { get; set; }
        public Color CaptionBackColorBottom { get; set; }
        public Color CaptionBackColorTop { get; set; }
        public Font CaptionFont { get; set; }
        public int CaptionHeight { get; set; }
        public Size CloseBoxSize { get; set; }
        public Image CloseDownBack { get; set; }
        public Image CloseMouseBack { get; set; }
        public Image CloseNormlBack { get; set; }
        public Color EffectBack { get; set; }
        public TitleType EffectCaption { get; set; }
        public Image MaxDownBack { get; set; }
        public Image MaxMouseBack { get; set; }
        public Image MaxNormlBack { get; set; }
        public Image MiniDownBack { get; set; }
        public Image MiniMouseBack { get; set; }
        public Image MiniNormlBack { get; set; }
        public Size MiniSize { get; set; }
        public Image RestoreDownBack { get; set; }
        public Image RestoreMouseBack { get; set; }
        public Image RestoreNormlBack { get; set; }
        public bool ShowBorder { get; set; }
        public bool ShowDrawIcon { get; set; }
        public double SkinOpacity { get; set; }
        public bool Special { get; set; }
        public Color TitleColor { get; set; }
        public Point TitleOffset { get; set; }
    }
}

namespace CCWin.SkinClass
{
    public enum RoundStyle { None, All, Left, Right, Top, Bottom }
}

namespace CCWin.SkinControl
{
    using CCWin.SkinClass;

    /// <summary>A skinned menu strip; here a MenuStrip holding its colour and radius settings.</summary>
    public class SkinMenuStrip : MenuStrip
    {
        public Color Arrow { get; set; }
        public Color Back { get; set; }
        public int BackRadius { get; set; }
        public Rectangle BackRectangle { get; set; }
        public Color Base { get; set; }
        public Color BaseFore { get; set; }
        public bool BaseForeAnamorphosis { get; set; }
        public int BaseForeAnamorphosisBorder { get; set; }
        public Color BaseForeAnamorphosisColor { get; set; }
        public Color BaseHoverFore { get; set; }
        public bool BaseItemAnamorphosis { get; set; }
        public Color BaseItemBorder { get; set; }
        public bool BaseItemBorderShow { get; set; }
        public Image BaseItemDown { get; set; }
        public Color BaseItemHover { get; set; }
        public Image BaseItemMouse { get; set; }
        public Color BaseItemPressed { get; set; }
        public int BaseItemRadius { get; set; }
        public RoundStyle BaseItemRadiusStyle { get; set; }
        public Color BaseItemSplitter { get; set; }
        public Color DropDownImageSeparator { get; set; }
        public Color Fore { get; set; }
        public Color HoverFore { get; set; }
        public bool ItemAnamorphosis { get; set; }
        public Color ItemBorder { get; set; }
        public bool ItemBorderShow { get; set; }
        public Color ItemHover { get; set; }
        public Color ItemPressed { get; set; }
        public int ItemRadius { get; set; }
        public RoundStyle ItemRadiusStyle { get; set; }
        public RoundStyle RadiusStyle { get; set; }
        public bool SkinAllColor { get; set; }
        public bool TitleAnamorphosis { get; set; }
        public Color TitleColor { get; set; }
        public int TitleRadius { get; set; }
        public RoundStyle TitleRadiusStyle { get; set; }
    }

    /// <summary>A skinned picture box; here a plain PictureBox.</summary>
    public class SkinPictureBox : PictureBox
    {
    }
}
