// Stand-in for the maker's skinned control library (Alvorio.CtlSkin), which can't be had:
// small subclasses of the WinForms controls with the members the code uses.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Alvorio.CtlSkin
{
    /// <summary>Base of the maker's dialogs: a plain form.</summary>
    public class EpBaseFrom : Form
    {
    }

    /// <summary>Base of the maker's pop-up windows: a plain form.</summary>
    public class PopupBaseForm : Form
    {
        /// <summary>
        /// Mono leaves each message box owned by the window that showed it; released here, so that
        /// finalizing the box later does not lay out this closed window from the finalizer thread.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            foreach (Form owned in OwnedForms)
            {
                owned.Owner = null;
            }
        }
    }

    public class EpButton : Button
    {
        public EpButton()
        {
        }

        public EpButton(IContainer container)
        {
            container.Add(this);
        }
    }

    public class EpTabControl : TabControl
    {
    }

    public class EpDataGridView : DataGridView
    {
        /// <summary>The maker's grid look: light alternating rows, no row headers' width fuss.</summary>
        public void SetDefaultStyle()
        {
            BackgroundColor = Color.White;
            AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(240, 245, 250);
            ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(226, 234, 244);
            EnableHeadersVisualStyles = false;
        }
    }

    /// <summary>A horizontal rule of LineHeight pixels in LineColor.</summary>
    public class EpLine : Control
    {
        public EpLine()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color LineColor { get; set; } = Color.Gray;

        public int LineHeight { get; set; } = 1;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var brush = new SolidBrush(LineColor))
            {
                e.Graphics.FillRectangle(brush, 0, (Height - LineHeight) / 2, Width, LineHeight);
            }
        }
    }
}
