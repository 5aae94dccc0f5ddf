/*
 * Popup dialog that imports one Excel sheet as a PDF. On load it asks for an .xls workbook,
 * refuses it if the file is locked, and lists the sheets whose names contain "{PDF}". On OK it
 * prints the chosen sheet to a temporary PDF and imports that PDF under the unit project number
 * and name. Callers set DanWeiGCNo, DanWeiGCName and optionally SheetName; ExcelPath and PDFPath
 * are filled as the dialog runs.
 */
using Alvorio.Common;
using Alvorio.CtlSkin;
using GalneNix.Bizlogic;
using GalneNix.Properties;
using ZaldaLio.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GalneNix
{
  public class SelectSheet : PopupBaseForm
  {
    private string sheetName;
    private System.ComponentModel.IContainer components = null;
    private ComboBox comboBox1;
    private Label label1;
    private EpButton btnOK;
    private EpButton btnCanel;
    private OpenFileDialog openExcel;

    public SelectSheet()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Used only as a lock probe by isExcelOpen, paired with CloseHandle.
    /// </summary>
    [DllImport("kernel32.dll")]
    public static extern IntPtr _lopen(string _lpPathName, int iReadWrite);

    [DllImport("kernel32.dll")]
    public static extern bool CloseHandle(IntPtr hObject);

    public string DanWeiGCNo { get; set; }

    public string DanWeiGCName { get; set; }

    public string SheetName
    {
      get
      {
        return this.sheetName;
      }
      set
      {
        this.sheetName = value;
      }
    }

    public string ExcelPath { get; set; }

    public string PDFPath { get; set; }

    public virtual void SelectSheet_Load(object sender, EventArgs e)
    {
      if (this.openExcel.ShowDialog() != DialogResult.OK)
      {
        this.Close();
      }
      else
      {
        // A locked file leaves the dialog open with an empty list.
        if (!this.isExcelOpen(this.openExcel.FileName))
          return;
        this.ExcelPath = this.openExcel.FileName;
        DataTable allSheets = new ReadExcel().GetAllSheets(this.ExcelPath);
        object selectedItem = this.comboBox1.SelectedItem;
        // Sheets are listed only when the list is empty, so the load never adds duplicates.
        if (this.comboBox1.Items.Count != 0)
          return;
        foreach (DataRow row in allSheets.Rows)
        {
          // Sheet names come quoted and end in "$". For example, 'Cost{PDF}$' becomes Cost{PDF}$
          // and is listed as Cost{PDF}.
          string name = row["TABLE_NAME"].ToString().TrimEnd('\'').TrimStart('\'');
          if (name.EndsWith("$"))
          {
            if (name.Contains("{PDF}"))
              this.comboBox1.Items.Add(name.Remove(name.Length - 1));
          }
        }
        // If SheetName is not in the list, SelectedIndex stays -1 and the first sheet is chosen
        // instead.
        this.comboBox1.SelectedItem = this.SheetName;
        if (this.comboBox1.Items.Count <= 0 || this.comboBox1.SelectedIndex != -1)
          return;
        this.comboBox1.SelectedIndex = 0;
      }
    }

    public virtual bool isExcelOpen(string filename)
    {
      // Opening read-write with no sharing restriction fails while another process holds the file
      // open.
      IntPtr fileHandle = SelectSheet._lopen(filename, MainForm.OF_READWRITE | MainForm.OF_SHARE_DENY_NONE);
      if (fileHandle.ToInt32() == MainForm.HFILE_ERROR)
      {
        MsgBox.ShowWarning("文件已打开");
        return false;
      }
      SelectSheet.CloseHandle(fileHandle);
      return true;
    }

    public virtual void btnOK_Click(object sender, EventArgs e)
    {
      int count = 0;
      string errmsg = "";
      string tableName = "";
      string tableGuid = "";
      string tmpDir = Application.StartupPath + "\\tmp\\";
      if (!Directory.Exists(tmpDir))
        Directory.CreateDirectory(tmpDir);
      // A GUID file name keeps repeated imports from overwriting each other's PDFs.
      string pdfPath = tmpDir + Guid.NewGuid().ToString() + ".pdf";
      ConvertToPDF convertToPdf = new ConvertToPDF();
      if (this.comboBox1.SelectedItem != null)
      {
        string sheetName = this.comboBox1.SelectedItem.ToString();
        convertToPdf.ConvertExcel2PDF(this.ExcelPath, pdfPath, ConfigurationManager.AppSettings["PDFPrinterName"], sheetName);
      }
      // The conversion's only success signal is whether the PDF file appeared.
      if (System.IO.File.Exists(pdfPath))
        this.PDFPath = pdfPath;
      else
        this.PDFPath = "";
      // Earlier rows for this project are cleared only when a new PDF exists.
      if (this.PDFPath != "")
        ConvertContext.Instance.ClearData("QingDan_ZTB_Pdffile", this.DanWeiGCNo, "TableGuid='单项工程汇总表'");
      tableName = "QingDan_ZTB_Pdffile";
      tableGuid = "单项工程汇总表";
      count = ConvertContext.Instance.ImportPDF(this.PDFPath, tableName, tableGuid, ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, this.DanWeiGCNo, this.DanWeiGCName, out errmsg);
      // Success is judged by an empty error message, not by the returned count.
      MsgBox.ShowInformation(!string.IsNullOrEmpty(errmsg) ? "导入失败！出错信息:" + errmsg : "成功导入");
      // Setting DialogResult closes the modal dialog.
      this.DialogResult = DialogResult.OK;
    }

    public virtual void btnCanel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; the openExcel filter restricts the picker to .xls files.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.comboBox1 = new ComboBox();
      this.label1 = new Label();
      this.btnOK = new EpButton(this.components);
      this.btnCanel = new EpButton(this.components);
      this.openExcel = new OpenFileDialog();
      this.SuspendLayout();
      this.comboBox1.FormattingEnabled = true;
      this.comboBox1.Location = new Point(13, 40);
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.Size = new Size(349, 20);
      this.comboBox1.TabIndex = 0;
      this.label1.AutoSize = true;
      this.label1.Location = new Point(13, 22);
      this.label1.Name = "label1";
      this.label1.Size = new Size(131, 12);
      this.label1.TabIndex = 1;
      this.label1.Text = "请选择要导入的Sheet页";
      this.btnOK.Location = new Point(72, 85);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new Size(75, 23);
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "确定";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      this.btnCanel.Location = new Point(228, 85);
      this.btnCanel.Name = "btnCanel";
      this.btnCanel.Size = new Size(75, 23);
      this.btnCanel.TabIndex = 3;
      this.btnCanel.Text = "取消";
      this.btnCanel.UseVisualStyleBackColor = true;
      this.btnCanel.Click += new EventHandler(this.btnCanel_Click);
      this.openExcel.Filter = "Excel文件*.xls|*.xls";
      this.AutoScaleDimensions = new SizeF(6f, 12f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(374, 120);
      this.Controls.Add(this.btnCanel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.comboBox1);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectSheet";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "选择页面";
      this.Load += new EventHandler(this.SelectSheet_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
