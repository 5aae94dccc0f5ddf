// Stand-in for the maker's PDF viewer control (Alvorio.Controls.BasePdf), a renderer that can't be
// had: a plain viewer that names the open document and its size.
using System.IO;
using System.Windows.Forms;

namespace Alvorio.Controls
{
    public enum FOXIT_VIEWMODE
    {
        SinglePage = 0,
        Continuous = 1,
        Facing = 2,
        ContinuousFacing = 3,
        FitWidth = 6
    }

    public class BasePdf : Control
    {
        private readonly Label info = new Label();

        public string FoxitReaderKey { get; set; }

        public string PDFType { get; set; }

        public FOXIT_VIEWMODE ViewMode { get; private set; }

        /// <summary>The document shown, "" when none.</summary>
        public string FileName { get; private set; } = "";

        public void InitPDF()
        {
            info.Dock = DockStyle.Fill;
            info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Controls.Add(info);
        }

        public void SetPDFViewMode(FOXIT_VIEWMODE mode)
        {
            ViewMode = mode;
        }

        public void OpenPDF(string path, bool copyNew)
        {
            FileName = File.Exists(path) ? path : "";
            info.Text = FileName == "" ? "" : "PDF: " + Path.GetFileName(path) + " (" + new FileInfo(path).Length + " bytes)";
        }

        public void ClosePDF()
        {
            FileName = "";
            info.Text = "";
        }
    }
}
