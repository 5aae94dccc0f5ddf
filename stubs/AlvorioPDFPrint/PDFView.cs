// Stand-in for the maker's PDF preview window (AlvorioPDFPrint.PDFView): a plain window around the
// plain viewer control.
using System;
using System.Windows.Forms;
using Alvorio.Controls;

namespace AlvorioPDFPrint
{
    public class PDFView : Form
    {
        public readonly BasePdf Viewer = new BasePdf();

        public string PdfType { get; set; }

        public string PdfPath { get; set; }

        public PDFView()
        {
            Text = "打印预览";
            ClientSize = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            Viewer.Dock = DockStyle.Fill;
            Controls.Add(Viewer);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Viewer.PDFType = PdfType;
            Viewer.InitPDF();
            Viewer.OpenPDF(PdfPath, false);
        }
    }
}
