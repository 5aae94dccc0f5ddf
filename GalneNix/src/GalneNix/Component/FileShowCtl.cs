/*
 * Shows one file at a time in a viewer docked to fill this control. For file type "1", a PDF
 * viewer is created on first use from ConvertContext settings, shown, and then given the file to
 * open. ShowFile records the file name and type before building the viewer, and FileClose closes
 * the open PDF.
 */
using Alvorio.Controls;
using GalneNix.Bizlogic;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalneNix.Component
{
  public class FileShowCtl : UserControl
  {
    private Control showCtl;
    /// <summary>
    /// Created once and then reused for every later PDF; FileClose closes the document but keeps
    /// the viewer.
    /// </summary>
    public BasePdf PDF = null;
    /// <summary>
    /// Read only when the viewer is first created, so changing it later does not affect an existing
    /// viewer.
    /// </summary>
    public int PDFViewMode = 6;
    private IContainer components = null;

    public FileShowCtl()
    {
      this.InitializeComponent();
    }

    public string CurrentFileName { get; set; }

    public string CurrentFileType { get; set; }

    public Control ShowCtl
    {
      get
      {
        return this.showCtl;
      }
    }

    public Control InitSubCtl(string FileType)
    {
      // Any type other than "1" returns null and leaves showCtl and CurrentFileType as they were.
      if (FileType == "1")
      {
        if (this.PDF == null)
        {
          this.PDF = new BasePdf();
          this.PDF.FoxitReaderKey = ConvertContext.Instance.FoxitReaderKey;
          this.PDF.PDFType = ConvertContext.Instance.PDFType;
          this.PDF.InitPDF();
          this.PDF.SetPDFViewMode((FOXIT_VIEWMODE) this.PDFViewMode);
        }
        this.showCtl = this.PDF;
      }
      else
        return null;
      if (!this.Controls.Contains(this.showCtl) && this.showCtl != null)
      {
        this.showCtl.Dock = DockStyle.Fill;
        this.Controls.Add(this.showCtl);
      }
      // Hides every child first, so only the chosen viewer stays visible.
      foreach (Control control in this.Controls)
        control.Visible = false;
      this.showCtl.Visible = true;
      this.CurrentFileType = FileType;
      return this.showCtl;
    }

    public Control ShowFile(string FilePathName, string FileType, bool CopyNew = false)
    {
      this.CurrentFileName = FilePathName;
      // A .dwg name replaces the given type with "2", which InitSubCtl rejects, so nothing is
      // opened and the previous showCtl is returned.
      if (FilePathName.ToLower().EndsWith(".dwg"))
        FileType = "2";
      this.CurrentFileType = FileType;
      this.InitSubCtl(FileType);
      if (FileType == "1")
        this.PDF.OpenPDF(FilePathName, CopyNew);
      return this.showCtl;
    }

    public void FileClose()
    {
      // Does nothing if no PDF viewer has been created yet.
      if (this.PDF == null)
        return;
      this.PDF.ClosePDF();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      this.AutoScaleMode = AutoScaleMode.Font;
    }
  }
}
