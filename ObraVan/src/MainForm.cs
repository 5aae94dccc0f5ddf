/*
 * Extends the converter's main form with three jobs: exporting the section's bill workbook,
 * batch-importing Excel files, and editing and generating project information. Export reads the
 * section's stored workbook and the 招标清单 attachment from the project database. It base64-encodes
 * the attachment into 2000-character pieces on a very hidden, protected sheet and copies the
 * workbook to a chosen folder. Batch import reverses this: when a chosen workbook carries that
 * sheet, the pieces are joined, decoded and decompressed into the 清单 file, and each worksheet
 * named like a tab goes through CheckData3 and CheckData before ImportTable. GenBtn_Click later
 * prefers that 清单 file while IsZjExcel is set, and otherwise asks ConvertContext.Instance for the
 * bytes, then validates and compresses them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GalneNix;
using GalneNix.Bizlogic;
using GalneNix.Properties;
using ZaldaLio.Common;
using Alvorio.CtlSkin;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Alvorio.WPF.ZaoJia.Common.Extensions;
using System.Data.OleDb;
namespace ObraVan
{
    /// <summary>
    /// Every method reads project settings, paths and GUIDs from the shared
    /// ConvertContext.Instance, so that context must be filled before the form is built and before
    /// any button is used.
    /// </summary>
    public class MainForm : GalneNix.MainForm
    {
        EpDataGridView dgv = new EpDataGridView();
        /// <summary>
        /// Sheet list of the workbook currently being scanned in Pldrbtn_Click; it is replaced for
        /// every selected file.
        /// </summary>
        protected DataTable sheets = null;
        /// <summary>
        /// Set only when an imported workbook contains the hidden data sheet. Pldrbtn_Click clears
        /// it at the start of each batch, and GenBtn_Click reads it to choose the decompressed 清单
        /// file over freshly exported bytes.
        /// </summary>
        private bool IsZjExcel = false;
        public MainForm()
        {
            // Export and batch import are offered only when SysType is not "1" and ProjectType is
            // not "2". In every other case the batch import button is hidden, while btnView keeps
            // whatever the base form set.
            if (ConvertContext.Instance.SysType != "1" && ConvertContext.Instance.ProjectType != "2")
            {
                btnView.Image = Resources.btndcbb;
                btnView.Visible = true;
                Pldrbtn.Visible = true;
            }
            else
            {
                Pldrbtn.Visible = false;
            }
        }

        /// <summary>
        /// this() runs first, so button visibility is decided from the context before
        /// CurrentProjectFilePath is replaced by ProjectPath.
        /// </summary>
        public MainForm(string ProjectPath): this()
        {
            ConvertContext.Instance.CurrentProjectFilePath = ProjectPath;
        }
        /// <summary>
        /// 匹配excel表头列
        /// </summary>
        /// <param name="excelTable">excel数据表</param>
        /// <param name="dr">单行数据</param>
        /// <param name="HeaderTbl">表头结构</param>
        /// <param name="TableName"></param>
        /// <returns>返回错误</returns>
        public virtual string CheckData3(DataTable excelTable, DataRow dr, DataView HeaderTbl, string TableName)
        {
            // Fills dr, a blank row shaped like excelTable, so that dr[Excel column index] holds
            // the template Col number found for that Excel column. It returns the CellName of
            // every first-row template header that could not be found, comma separated, or "" when
            // all matched. Pldrbtn_Click inserts dr as row 0, so later steps know which Excel
            // column feeds which template column.
            try
            {
                string errmsg = "";
                //第一行匹配excel表头
                string strCell = "";
                string A = "";
                string B = "";
                // _htC maps a template Col to the Excel position just after its match (match index
                // + 1), so a header that cannot be found can be placed right after its left
                // neighbour.
                Hashtable _htC = new Hashtable();
                //第一行
                HeaderTbl.RowFilter = "ShowLength>0 and Row=1";
                HeaderTbl.Sort = "Col asc";
                int k = 1;
                foreach (DataRowView dv in HeaderTbl)
                {
                    string CellName = dv["CellName"].ToString();
                    // Full-width brackets become ASCII before the regex strips every bracketed
                    // part, so a template name such as 金额（元） is compared as 金额. The same cleaning
                    // is applied to each cell below.
                    CellName = Regex.Replace(CellName.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", "");
                    string aliasName = "";
                    // Any header that mentions 单位 switches to alias mode, where a cell reading
                    // 计量单位 or just 单位 counts as a match. Every other header needs an exact match
                    // after cleaning.
                    if (CellName.Contains("单位"))
                        aliasName = "计量单位";
                    // matchCol is the chosen Excel column index, and -1 while nothing has matched. The
                    // scan visits every cell of every row and keeps overwriting matchCol, so the last
                    // matching cell in row-major order wins.
                    int matchCol = -1;
                    //每一行数据
                    for (int i = 0; i < excelTable.Rows.Count; i++)
                    {
                        DataRow row = excelTable.Rows[i];
                        for (int j = 0; j < excelTable.Columns.Count; j++)
                        {
                            // Cells in the column already chosen are not looked at again, so later
                            // rows of that same column cannot move matchCol.
                            if (j == matchCol)
                                continue;

                            strCell = row[excelTable.Columns[j].ToString()].ToString().Trim().Replace("（", "(").Replace("）", ")");
                            strCell = Regex.Replace(strCell.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", "");
                            // Line breaks, tabs and spaces are removed, so a wrapped heading such
                            // as "项目\n名称" compares equal to 项目名称.
                            strCell = strCell.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "");
                            if (aliasName == "")
                            {
                                if (strCell == CellName)
                                {
                                    // These three headings can sit over a two-level heading. The
                                    // next row is searched from the matched column rightwards,
                                    // stopping before the last column, for 审定, and matchCol moves to that
                                    // sub-column when it is found. Example: 合价 at column 5 with 审定
                                    // under column 7 gives matchCol = 7; with no 审定 found, matchCol stays 5.
                                    if (strCell == "合价" || strCell == "数量" || strCell == "结算金额")
                                    {
                                        int nn = j;
                                        matchCol = j;
                                        A = "";
                                        DataRow rowDS = excelTable.Rows[i + 1];
                                        for (int nnn = nn; nnn < excelTable.Columns.Count - 1; nnn++)
                                        {
                                            if (rowDS[excelTable.Columns[nnn].ToString()].ToString() == "审定")
                                            {
                                                matchCol = nnn;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        matchCol = j;
                                        A = "";
                                    }
                                }
                            }
                            else
                            {
                                // In alias mode a cell equal to 计量单位 matches directly here; a cell
                                // reading only 单位 is caught by the 计量单位 branch further down.
                                if (strCell == aliasName)
                                {
                                    matchCol = j;
                                    A = "";
                                }
                                else if (aliasName == "名称")
                                {
                                    string strx = "";
                                    if (strCell == "项目名称" || strCell == "名称及规格")
                                        strx = "名称";
                                    if (strx.Contains(aliasName))
                                    {
                                        matchCol = j;
                                    }
                                }
                                else if (aliasName == "合同/确认价")
                                {
                                    string strx = "";
                                    if (strCell == "合同单价")
                                        strx = "合同/确认价";
                                    if (strx.Contains(aliasName))
                                    {
                                        matchCol = j;
                                    }
                                }
                                else if (aliasName == "审定结算合价")
                                {
                                    if (strCell.Trim() == "审定")
                                    {
                                        int nn = j;
                                        matchCol = j;

                                        DataRow rowDS = excelTable.Rows[i + 1];
                                        for (int nnn = nn; nnn < excelTable.Columns.Count - 1; nnn++)
                                        {
                                            if (rowDS[excelTable.Columns[nnn].ToString()].ToString() == "合价")
                                            {
                                                matchCol = nnn;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (aliasName == "综合单价")
                                {
                                    string strx = "";
                                    if (strCell == "单价/费率")
                                        strx = "综合单价";
                                    if (strx.Contains(aliasName))
                                    {
                                        matchCol = j;
                                        A = "";

                                    }
                                }
                                else if (aliasName == "计量单位" || aliasName == "单位")
                                {
                                    string strx = "";
                                    // Maps the short heading 单位 onto 计量单位, so strx.Contains(aliasName)
                                    // holds and the column is taken.
                                    if (strCell == "单位")
                                        strx = "计量单位";
                                    if (strx.Contains(aliasName))
                                    {
                                        matchCol = j;
                                        A = "";
                                    }
                                }
                                else if (aliasName == "编码")
                                {
                                    string strx = "";
                                    if (strCell == "项目编码")
                                        strx = "编码";
                                    if (strx.Contains(aliasName))
                                    {
                                        matchCol = j;
                                        A = "";
                                    }
                                }
                                else if (aliasName == "结算数量" || aliasName == "合同单价" || aliasName == "结算合价")
                                {
                                    if (strCell.Contains(aliasName))
                                    {
                                        matchCol = j;
                                    }

                                }
                                else if (aliasName == "工程量")
                                {

                                    if (strCell == "工程数量")
                                    {
                                        int nn = j;
                                        matchCol = j;
                                        A = "";
                                        DataRow rowDS = excelTable.Rows[i + 1];
                                        for (int nnn = nn; nnn < excelTable.Columns.Count - 1; nnn++)
                                        {
                                            if (rowDS[excelTable.Columns[nnn].ToString()].ToString() == "审定")
                                            {
                                                matchCol = nnn;
                                                break;
                                            }
                                        }
                                    }
                                    else if (strCell == "数量")
                                    {
                                        matchCol = j;
                                        A = "";
                                    }

                                }
                                else if (aliasName == "结算金额")
                                {
                                    if (dv["CellName"].ToString() == "金额（元）" && strCell == "金额")
                                    {
                                        matchCol = j;

                                    }

                                }

                            }
                        }
                    }
                    // Found: the template Col is written into dr at that Excel column, and its
                    // position is recorded; the first position recorded for a Col is kept.
                    if (matchCol != -1)
                    {
                        dr[matchCol] = dv["Col"];
                        if (!_htC.ContainsKey(dv["Col"].ToString()))
                            _htC.Add(dv["Col"], matchCol + 1);
                    }
                    else
                    {
                        // Not found: Col is the previous template column number. Template Col 1 is
                        // pinned to Excel position 0. Otherwise, if _htC has an entry for the
                        // previous Col, this header goes one column to its right when that column
                        // exists. Example: Col 3 matched at index 4, so _htC holds 5; a missing
                        // Col 4 sets dr[5] = 4 and records 6 for a missing Col 5.
                        int Col = Convert.ToInt32(dv["Col"]) - 1;
                        if (Col == 0)
                        {
                            dr[0] = 1;
                            _htC.Add(dv["Col"], 1);
                        }
                        if (_htC.ContainsKey(Col.ToString()))
                        {
                            if (excelTable.Columns.Count - 1 >= Convert.ToInt32(_htC[Col.ToString()]))
                            {
                                dr[Convert.ToInt32(_htC[Col.ToString()])] = dv["Col"];
                            }
                            _htC.Add(dv["Col"], Convert.ToInt32(_htC[Col.ToString()]) + 1);
                        }
                        // A header placed by position is still reported, so the caller shows it as
                        // a missing column.
                        errmsg += dv["CellName"].ToString() + ",";

                    }

                    k++;
                }
                // Excel columns that no header claimed are set to 0, so in the mapping row 0 means
                // unmapped and every other entry is a Col number.
                for (int i = 0; i < excelTable.Columns.Count; i++)
                {
                    if (dr[i].ToString() == "")
                    {
                        dr[i] = 0;
                    }
                }
                return errmsg.TrimEnd(',');
            }
            catch (Exception ex)
            {
                // Exceptions are passed on unchanged; Pldrbtn_Click's handler then clears the
                // partial import.
                throw;
            }
        }
        public override void btnView_Click(object sender, EventArgs e)
        {
            // Exports the bill workbook in four steps. It asks for a target folder and writes the
            // section's stored workbook under a program-directory folder named after the first 标段.
            // It then embeds the 招标清单 attachment through ExcelLoadXml, copies the workbook to the
            // chosen folder as <标段 name>.xls, and deletes the working copy.
            string strpath = "";
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "请选择文件夹";
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                strpath = fbd.SelectedPath;
                string path = "";
                string strExcelPath = "";
                DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                // Only unit projects of GCType '2' that carry data in YearFlag can be exported;
                // without one the export stops with a warning.
                DataView dv = db.ExecuteDataView("Select * from  PingBiao_ZB_DanWeiGc where GCType='2' and YearFlag is not NULL");             
                DataView dw=db.ExecuteDataView("Select * from  PingBiao_ZB_DanWeiGc");
                int n = 0;
                string strBiaoDuan = "";
                if (dv.Count != 0)
                {
                    //先取得标段
                    DataView dvBiaoDuan = db.ExecuteDataView("Select * from  PingBiao_BiaoDuan");
                    // Only the first section row is used; its name names both the working folder
                    // and the exported file.
                    if (dvBiaoDuan.Count != 0)
                    {
                        strBiaoDuan = dvBiaoDuan[0]["BiaoDuanName"].ToString();
                        path = Application.StartupPath + "\\" + strBiaoDuan;
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                    foreach (DataRowView r in dv)
                    {

                        // n makes only the first qualifying unit project's workbook be written,
                        // even when several rows match.
                        if(n < 1)
                        {
                            //base64字符串转byte[]
                            byte[] bayStr = Convert.FromBase64String(r["YearFlag"].ToString());
                            // YearFlag holds the workbook as base64; the decoded bytes are written
                            // to <unit project name>.xls in the working folder.
                            if (bayStr != null)
                            {
                                strExcelPath = Path.Combine(path, r["DanWeiGCName"].ToString() + ".xls");
                                FileStream fs = new FileStream(strExcelPath, FileMode.Create, FileAccess.Write);
                                fs.Write(bayStr, 0, bayStr.Length);
                                fs.Dispose();
                                fs.Close();
                            }
                            n++;
                        }

                        

                    }
                    //外加标段excel信息.
                    DataView dv1 = db.ExecuteDataView("Select * from Frame_AttachStorage where AttachFileName='招标清单'");
                    // Each non-empty 招标清单 attachment is written to the same fixed file in the
                    // working folder, so the last one wins; ExcelLoadXml then reads that file.
                    foreach (DataRowView r in dv1)
                    {
                        byte[] f = r["Content"] as byte[];
                        if (f != null)
                        {
                            if (f.Length > 0)
                            {
                                File.WriteAllBytes(path + "\\AlvorioZtb", f);
                            }
                        }
                    }
                    // strExcelPath is the workbook written above; ExcelLoadXml rewrites it in
                    // place with the hidden data sheet before it is copied out.
                    ExcelLoadXml(strExcelPath, path + "\\AlvorioZtb", strpath);
                }
                else
                {
                    MsgBox.ShowWarning("此文件不正确！");
                    return;
                }
               
                string strname=Path.GetFileNameWithoutExtension(strExcelPath);
               
                // The target is created if missing and then overwritten by File.Copy with
                // overwrite set, so an earlier export of the same section is replaced.
                if (!File.Exists(strpath + "\\" + strBiaoDuan + ".xls"))
                {
                    FileStream fileStream = new FileStream(strpath + "\\" + strBiaoDuan + ".xls", FileMode.Create);
                    fileStream.Close();
                }
                File.Copy(strExcelPath, strpath + "\\" + strBiaoDuan + ".xls", true);
                // Only the working workbook is removed once copied; the working folder and the
                // attachment file stay behind.
                if (!string.IsNullOrEmpty(strExcelPath)) File.Delete(strExcelPath);
                MessageBox.Show("导出成功！");
            }
            else
            {

            }
        }
        /// <summary>
        /// Adds a sheet holding xmlPath's bytes as base64 text to the workbook at ExcelPath and
        /// saves the workbook back. Any existing sheet of that name is dropped first, so repeated
        /// exports keep a single copy. If opening fails, every other sheet is copied into a fresh
        /// .xls temp workbook, which is used instead. At the end the data sheet is very hidden and
        /// every sheet is protected.
        /// </summary>
        public void ExcelLoadXml(string ExcelPath,string xmlPath,string fianalpath)
        {
            FileStream fs = null;
            ISheet sheet = null;
            IWorkbook workbook = null;
             string  sheetName = "AlvorioZtb";
            try
            {
                // fs keeps the file open for the whole method and is closed just before the final
                // write, which reopens the path.
                fs = new FileStream(ExcelPath, FileMode.Open, FileAccess.ReadWrite);
                workbook = WorkbookFactory.Create(ExcelPath);
                if (workbook.GetSheetIndex(sheetName) != -1)
                {
                    int n = workbook.GetSheetIndex(sheetName);
                    workbook.RemoveSheetAt(n);
                }
                sheet = workbook.CreateSheet(sheetName);
            }
            catch (Exception ex)
            {

                Type t = ex.GetType();
                System.IO.FileStream tempFileStream = null;
                string sTempFileName = "";
                // A fresh GUID goes into the temp file name. If that name exists, up to ten more
                // are tried, and if it still exists the method shows a message and stops.
                try
                {
                    sTempFileName = ExcelPath.Left((ExcelPath.LastIndexOf("."))) + System.Guid.NewGuid().ToString() + ExcelPath.Right(ExcelPath.Length - ExcelPath.LastIndexOf("."));
                    int iTempFileNameCount = 0;
                    while (System.IO.File.Exists(sTempFileName) && iTempFileNameCount < 10)
                    {
                        sTempFileName = ExcelPath.Left((ExcelPath.LastIndexOf("."))) + System.Guid.NewGuid().ToString() + ExcelPath.Right(ExcelPath.Length - ExcelPath.LastIndexOf("."));
                        iTempFileNameCount++;
                    }
                    if (System.IO.File.Exists(sTempFileName))
                    {
                        System.Windows.Forms.MessageBox.Show("Excel文件错误！");
                        return;
                    }
                    // An empty .xls workbook is written first, so it can be reopened as the copy
                    // target.
                    System.IO.FileStream fileStream_Create = System.IO.File.Create(sTempFileName);
                    HSSFWorkbook creatWorkbook = new HSSFWorkbook();
                    creatWorkbook.Write(fileStream_Create);
                    fileStream_Create.Close();
                    // The ReadWrite handle from the try block is closed before the source is
                    // reopened read-only.
                    fs.Close();

                    FileStream filestream = new FileStream(ExcelPath, FileMode.Open, FileAccess.Read);
                    FileStream stream2 = new FileStream(sTempFileName, FileMode.Open, FileAccess.Read);
                    HSSFWorkbook workbook2 = new HSSFWorkbook(stream2);
                    HSSFWorkbook hssfworkbook = new HSSFWorkbook(filestream);
                    if (hssfworkbook.NumberOfSheets >= 1)
                    {
                        for (int i = 0; i < hssfworkbook.NumberOfSheets; i++)
                        {
                            // The old data sheet is left out, so the rebuilt workbook carries only
                            // the new one.
                            if (hssfworkbook.GetSheetAt(i).SheetName.Contains("AlvorioZtb"))
                                continue;
                            HSSFSheet srSheet = hssfworkbook.GetSheetAt(i) as HSSFSheet;
                            srSheet.CopyTo(workbook2, hssfworkbook.GetSheetAt(i).SheetName, true, true);
                            // The target is rewritten after each copied sheet, so the temp file
                            // always holds every sheet copied so far.
                            using (FileStream writeStream = new FileStream(sTempFileName, FileMode.Open, FileAccess.Write))
                            {
                                workbook2.Write(writeStream);
                            }


                        }


                        tempFileStream = new System.IO.FileStream(sTempFileName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
                        // .xlsx is tested before .xls because ".xls" is also found inside ".xlsx".
                        if (ExcelPath.IndexOf(".xlsx") > 0)
                        {
                            // 2007版本
                            workbook = new XSSFWorkbook(tempFileStream);
                            sheet = workbook.CreateSheet(sheetName);
                        }
                        else if (ExcelPath.IndexOf(".xls") > 0)
                        {
                            // 2003版本
                            workbook = new HSSFWorkbook(tempFileStream);
                            sheet = workbook.CreateSheet(sheetName);
                        }



                    }
                }
                catch (Exception e2)
                {

                    MessageBox.Show("Excel失败");
                }
                finally
                {

                    // The temp file is deleted only if it was reopened; the workbook built from
                    // that stream has already been read into memory.
                    if (tempFileStream != null)
                    {
                        tempFileStream.Close();
                        tempFileStream = null;
                        if (!string.IsNullOrEmpty(sTempFileName)) File.Delete(sTempFileName);
                    }
                }
            }



            // A VeryHidden sheet cannot be shown from Excel's own Unhide menu, only through code.
            workbook.SetSheetHidden(workbook.GetSheetIndex(sheetName),SheetState.VeryHidden);
            // Reads the whole attachment file into b before encoding.
            System.IO.FileStream fsz = System.IO.File.Open(xmlPath, System.IO.FileMode.Open);
            byte[] b = new byte[fsz.Length];
            for (int i = 0; i < fsz.Length; i++)
            {
                fsz.Read(b, 0, (int)fsz.Length);
            }
            string  base64Text= Convert.ToBase64String(b);
            // The base64 text is cut into 2000-character pieces, one per row in column A, which
            // Pldrbtn_Click joins back in row order. pieceCount = Length/2000 + 1, so a 4500-character
            // string gives three rows of 2000, 2000 and 500 characters. An exact 4000 gives a
            // third row holding an empty string.
            int cellLength = 2000;
            int pieceCount = base64Text.Length / cellLength + 1;
            for (int i = 0; i < pieceCount; i++)
            {
                string piece = "";
                // Text shorter than one piece goes out whole in row 0, since pieceCount is then 1.
                if (cellLength > base64Text.Length)
                {
                    piece = base64Text.Substring(cellLength * i, base64Text.Length);
                }
                else
                {
                    // The last piece takes whatever remains after i full pieces.
                    if ((base64Text.Length - cellLength * i) < cellLength)
                    {
                        piece = base64Text.Substring(cellLength * i, base64Text.Length - cellLength * i);
                    }
                    else
                    {
                        piece = base64Text.Substring(cellLength * i, cellLength);
                    }
                }

                IRow row1 = sheet.CreateRow(i);
                ICell cell = row1.CreateCell(0);
                cell.SetCellValue(piece);

            }
            // Sheets are protected with a fixed password string; the loop protects every sheet,
            // including the data sheet once more.
            sheet.ProtectSheet("SHEET_PROTECTION_PASSWORD");
            int count = workbook.NumberOfSheets;//工作表个数
            for (int i = 0; i < count; i++)
            {
                ISheet sheetB = workbook.GetSheetAt(i);
                sheetB.ProtectSheet("SHEET_PROTECTION_PASSWORD");
            }
            
            // The open handle is closed so the path can be reopened, emptied, to write the updated
            // workbook.
            fs.Close();
            fs = System.IO.File.Create(ExcelPath);
            workbook.Write(fs);
            fs.Close();
            fsz.Close();
        }
        #region 选中表切换事件
        /// <summary>
        /// Sets the buttons for the selected tab and points the lower side panel at it. Tree nodes
        /// carry tags like "DW*&lt;number&gt;": the part after '*' is the unit project number, and
        /// the node text before '(' is its name.
        /// </summary>
        public override  void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == null)
            {
                btnImportExcel.Visible = false;
            }
            else
            {
                // On the summary tab the save button shows as the import action; the other buttons
                // keep their current state.
                if (tabControl1.SelectedTab.Text == "单项工程汇总表")
                {
                    btnSave.Text = "导入";
                    btnSave.Visible = true;
                }
                else if (tabControl1.SelectedTab.Text == "单位信息")
                {
                    btnImportExcel.Visible = false;
                    btnSave.Visible = true;
                    btnClear.Visible = false;
                }

                else
                {
                    // Assumes a tree node is selected and that its tag contains '*'; otherwise the
                    // split or the index throws.
                    TreeNode node = treeView1.SelectedNode;
                    string danweigcno = node.Tag.ToString().Split('*')[1];
                    string danweinName = node.Text.Split(new char[] { '(' })[0];

                    btnSave.Text = "保存";
                    btnSave.Visible = false;

                    // A stored row with a QuFeiLB value hides clear and import. A stored row
                    // without one leaves both buttons as they were, and no row at all shows both.
                    DataView dw = ConvertContext.Instance.IsEpointexcel(danweinName, danweigcno, "select");
                    if (dw.Count > 0)
                    {
                        if (dw.Table.Rows[0]["QuFeiLB"].ToString() != "")
                        {
                            btnClear.Visible = false;
                            btnImportExcel.Visible = false;
                        }
                    }
                    else
                    {
                        btnClear.Visible = true;
                        btnImportExcel.Visible = true;

                    }
                }
                TreeNode node1 = treeView1.SelectedNode;
                // A DW node with a table tab loads the panel by that tab's table GUID; a tab
                // without a Tag loads it by the tab title instead.
                if (node1.Tag.ToString().Contains("DW*") && tabControl1.SelectedTab.Tag != null)
                {
                    string danweigcno = node1.Tag.ToString().Split('*')[1];
                    string danweinName = node1.Text.Split(new char[] { '(' })[0];
                    dockPanelSideBottom2.DanWeiGCNo = danweigcno;
                    dockPanelSideBottom2.TableGuid = tabControl1.SelectedTab.Tag.ToString();
                    dockPanelSideBottom2.LoadInfo();

                }
                else if (tabControl1.SelectedTab.Tag == null)
                {
                    string danweigcno = node1.Tag.ToString().Split('*')[1];
                    dockPanelSideBottom2.DanWeiGCNo = danweigcno;
                    dockPanelSideBottom2.LoadInfo(tabControl1.SelectedTab.Text.ToString());
                }
            }
        }
        #endregion

        #region 批量导入
       /// <summary>
       /// Batch-imports one or more Excel files into the selected unit project. Each tab of
       /// tabControl1 stands for one target table (Text is the title, Tag the table GUID).
       /// Worksheets are assigned to tabs by name, validated and imported, and tab titles never
       /// matched are stored in PingBiao_ZBInfoMx. Any exception clears the unit project's tabs
       /// again and reports failure.
       /// </summary>
       public override void Pldrbtn_Click(object sender, EventArgs e)
        {
            // Reset for each batch, so an earlier batch's hidden-sheet import does not carry over
            // into GenBtn_Click.
            IsZjExcel = false;
            TreeNode node = treeView1.SelectedNode;
            if (node == null || !node.Tag.ToString().Contains("DW*"))
            {
                MsgBox.ShowWarning("请先在左侧树节点中选择需要导入得单位工程节点，再进行批量导入！");
                return;
            }
            string inErrTable = "";
            // danweigcno is the part of the node tag after '*', the unit project
            // number passed to every later call.
            string danweigcno = node.Tag.ToString().Split('*')[1];
            string danweinName = "";
            TreeNode unitNode = treeView1.SelectedNode;
            // A node text containing '(' is resolved to a stored DanWeiGCName by requiring both
            // the name and the number in the text. If several rows qualify, the last in Row_ID
            // order wins; if none does, danweinName stays empty.
            if (unitNode.Text.Contains("("))
            {
                DataView dw1 = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                foreach (DataRowView dv in dw1)
                {
                    if (unitNode.Text.Contains(dv["DanWeiGCName"].ToString()) && unitNode.Text.Contains(dv["DanWeiGCNo"].ToString()))
                    {
                        danweinName = dv["DanWeiGCName"].ToString();
                    }
                }
            }
            else
            {
                danweinName = unitNode.Text;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = "Excel文件(*.xls,*.xlsx)|*.xls;*.xlsx";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Only the first selected file (FileName) is passed to isExcelOpen; a false
                    // result ends the import before anything is cleared.
                    if (!isExcelOpen(openFileDialog.FileName))
                    {
                        return;
                    }
                    // Existing data for this unit project is cleared before reading, so the import
                    // replaces rather than adds.
                    clearTab(danweigcno, danweinName);
                    clearZBInfoMx(danweigcno, danweinName);
                    DataTable dtTalk = new DataTable();
                    dtTalk.Columns.Add("TableName");
                    dtTalk.Columns.Add("TableGuid");
                    dtTalk.Columns.Add("ExcelPath");
                    dtTalk.Columns.Add("ExcelName");
                    // One row per tab; every tab must have a Tag, or ToString throws and the whole
                    // import is rolled back. ItemArray supplies three values, so ExcelName starts
                    // null and ExcelPath starts as the empty string that the filters below rely
                    // on.
                    foreach (TabPage tab in tabControl1.TabPages)
                    {
                        DataRow datarow = dtTalk.NewRow();
                        datarow.ItemArray = new string[] { tab.Text, tab.Tag.ToString(), "" };
                        dtTalk.Rows.Add(datarow);
                    }

                    string lastMatchedPath = "";
                    string base64Text = "";
                    foreach (string FilePath in openFileDialog.FileNames)//遍历选中文件,数据分类存储
                    {
                        imExcel.InitWorkbook(FilePath);
                        sheets = imExcel.GetExcelSheets();

                        foreach (DataRow dr in sheets.Rows)
                        {

                           
                            // A workbook carrying the hidden data sheet came from the export. Its
                            // column 0 pieces are joined in row order to rebuild the base64 text
                            // written by ExcelLoadXml.
                            if (dr.ItemArray[0].ToString() == "AlvorioZtb")
                            {
                            
                               IsZjExcel = true;
                                ConvertContext.Instance.IsEpointexcel(danweinName, danweigcno, "update");
                               DataTable dtEpExc = imExcel.ExcelToDataTable("AlvorioZtb", false);
                                // Each such file's pieces are joined on their own; a later file's
                                // text replaces an earlier one's.
                                base64Text = "";
                                foreach (DataRow dr1 in dtEpExc.Rows)
                                {
                                    base64Text += dr1.ItemArray[0].ToString();
                                }

                                // The decoded bytes go to a fixed file in the program folder. That
                                // file is then decompressed into the 清单 file, which GenBtn_Click
                                // reads while IsZjExcel is true.
                                if (File.Exists(Application.StartupPath + "\\AlvorioTb"))
                                    File.Delete(Application.StartupPath + "\\AlvorioTb");
                                byte[] bytes = Convert.FromBase64String(base64Text);
                                var fileStream = new FileStream(Application.StartupPath + "\\AlvorioTb", FileMode.Create);
                                fileStream.Write(bytes, 0, bytes.Length);
                                fileStream.Close();
                                // xmlcontent receives the joined base64 text, not the decoded
                                // bytes.
                                ConvertContext.Instance.xmlcontent(danweinName, danweigcno, base64Text);
                                
                                    DelSole.DotZLibCompressor.DotZLib.Decompress(Application.StartupPath + "\\AlvorioTb",
                                        Application.StartupPath + "\\清单");
                           
                            }

                        }
                        DataTable dtTab = new ReadExcel().GetAllSheets(FilePath);//待导入table
                        DataTable dt = new DataTable();
                        dt.Columns.Add("TableName");
                        dt.Columns.Add("TableGuid");
                        dt.Columns.Add("ExcelPath");
                        
                        foreach (DataRow datarow in dtTab.Rows)
                        {
                            // OLE DB lists worksheets as names ending in '$', quoted when they
                            // contain spaces, with '.' shown as '#'. Names without '$' are named
                            // ranges and are skipped. Example: '表1#2$' becomes 表1.2.
                            string tableName = datarow["TABLE_NAME"].ToString().TrimStart('\'').TrimEnd('\'');
                            if (!tableName.EndsWith("$"))
                            {
                                continue;
                            }
                            tableName = tableName.Replace("#",".").TrimEnd('$');
                            DataRow datarow1 = dt.NewRow();
                            datarow1.ItemArray = new string[] {tableName,"",FilePath};
                            dt.Rows.Add(datarow1);

                        }
                        //  循环一遍数据源 查看是否有单项工程表中存在的子表
                        foreach (DataRow datarow in dt.Rows)
                        {

                          
                            // A worksheet is assigned to the first tab whose title it contains, so
                            // a sheet named 表-08 分部分项工程 fills the tab 分部分项工程. lastMatchedPath keeps the
                            // last file that matched any tab.
                            string tableName = datarow["TableName"].ToString();
                            foreach (DataRow dataRow in dtTalk.Rows)
                            {
                                string tableNameTalk = dataRow["TableName"].ToString();
                                if (tableName.Contains(tableNameTalk))
                                {
                                    dataRow["ExcelPath"] = datarow["ExcelPath"];
                                    dataRow["ExcelName"] = datarow["TableName"];
                                    lastMatchedPath = datarow["ExcelPath"].ToString();
                                    break;
                                }
                            } 
                        }
                        //筛选出查找不到的工作表
                        dtTalk.DefaultView.RowFilter = "ExcelPath =''";
                        // Tab titles no file so far has matched are collected afresh for each file,
                        // newline-separated, the last without a trailing newline; the last file's
                        // list is written to PingBiao_ZBInfoMx after all files.
                        inErrTable = "";
                        int j = 1;
                        foreach (DataRowView drv in dtTalk.DefaultView)
                        {
                            if (j==dtTalk.DefaultView.Count)
                            {
                                inErrTable += drv["TableName"].ToString();
                            }
                            else
                            {
                                inErrTable = inErrTable + drv["TableName"].ToString() + "\n";
                            }
                            j++;
                        }
                        // Only tabs that received a worksheet of this file are imported; tabs an
                        // earlier file filled keep that file's path and are skipped.
                        dtTalk.DefaultView.RowFilter = "ExcelPath <>''";
                        foreach (DataRowView dv in dtTalk.DefaultView)
                        {
                            string ExcelName = dv["ExcelName"].ToString();//excel中得工作表名
                            string ExcelPath = dv["ExcelPath"].ToString();
                            if (ExcelPath != FilePath) continue;
                            string TableGuid = dv["TableGuid"].ToString();
                            imExcel.InitWorkbook(ExcelPath);
                            // The content read here is addressed later as columns F1, F2 and so
                            // on, by the numbers GetColIndex returns.
                            DataTable dtContent = imExcel.ExcelToDataTable(ExcelName, false);//去表头后的数据内容
                            DataRow dr = dtContent.NewRow();
                            DataView dv1 = ConvertContext.Instance.GetTableInfo(TableGuid);
                            DataView hdr = ConvertContext.Instance.GetTableHeaderInfo(TableGuid);
                            // A PDF table has no header cells; its sheet is taken through SelectSheet or the import screen.
                            if (hdr == null) continue;
                            string TabGuid = dv["TableGuid"].ToString();
                            string saveTable = dv1[0]["SaveDateTable"].ToString();
                            string where = dv1[0]["where"].ToString();
                            // CheckData3 fills dr with the Excel-column-to-template-Col mapping
                            // and returns the missing header names.
                            string errmsg=CheckData3(dtContent, dr, hdr, saveTable);//第一次检验。。获取表头字段
                            // Row 0 of dtContent is now the mapping row, and data starts at row 1,
                            // which is why CheckData loops from 1.
                            dtContent.Rows.InsertAt(dr, 0);
                            // FF receives each row's category from CheckData. Error rows are
                            // marked "A" (missing headers) or "B" (missing categories) and
                            // appended at the end, so they never shift the data rows.
                            dtContent.Columns.Add("FF");
                            // FZ is added empty, and CheckData runs only after both columns exist
                            // because it writes FF; the A row follows, as CheckData types every row.
                            dtContent.Columns.Add("FZ");
                            CheckData(dtContent, hdr, dv1);
                            if (errmsg != "")
                            {
                                DataRow errrow = dtContent.NewRow();
                                errmsg = errmsg.TrimEnd(',');
                                errrow[0] = errmsg + ";";
                                errrow["FF"] = "A";
                                dtContent.Rows.Add(errrow);

                            }

                            string errmeg = "";
                            int RHnm = 0;
                            int Cgnm = 0;
                            int jxnm = 0;
                            // ImportTable receives the table with its mapping row, classified rows
                            // and any A or B error rows. It also gets the header table, the target
                            // table name, the current section and unit GUIDs, and the unit project
                            // number and name.
                            ConvertContext.Instance.ImportTable(dtContent, hdr.Table, saveTable, ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, danweigcno, danweinName, out errmeg, out RHnm);
                        }
                        // After each file, every tab's grid (a PDF tab has none) is refreshed and
                        // SaveBinFile gets the tab's GUID, the last matched file path and the node
                        // tag; the success message also appears once per file.
                        foreach (TabPage tab in tabControl1.TabPages)
                        {
                            if (tab.Controls[0] is DataGridView) RefreshGridData(tab.Controls[0] as DataGridView, tab, danweigcno);

                            ConvertContext.Instance.SaveBinFile(tab.Tag.ToString(), lastMatchedPath, treeView1.SelectedNode.Tag.ToString());
                        }
                        MsgBox.ShowInformation("导入成功！");
                    }

                    DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                    // OLE DB parameters are positional, so the values must be added in the order
                    // of the ? marks, and the names given are ignored. A null BiaoDuanGuid is
                    // stored as an empty string.
                    string sql = " insert into PingBiao_ZBInfoMx (BookMarkName,BiaoDuanGuid,Attribute1,Attribute2,MarkValue) values (?,?,?,?,'1.0')";
                    OleDbCommand comm1 = new OleDbCommand(sql, db.connection_oledb);
                    comm1.Parameters.AddWithValue("@BookMarkName", inErrTable);
                    comm1.Parameters.AddWithValue("@BiaoDuanGuid", ConvertContext.Instance.BiaoDuanGuid ?? "");
                    comm1.Parameters.AddWithValue("@Attribute1", danweigcno);
                    comm1.Parameters.AddWithValue("@Attribute2", danweinName);
                    comm1.ExecuteNonQuery();
                    db.CloseConn();

                    // Same visibility rule as the tab handler, except that an empty QuFeiLB here
                    // shows both buttons, as no stored row does.
                    DataView dw = ConvertContext.Instance.IsEpointexcel(danweinName, danweigcno, "select");
                    if (dw.Count > 0 && dw.Table.Rows[0]["QuFeiLB"].ToString() != "")
                    {
                        btnClear.Visible = false;
                        btnImportExcel.Visible = false;
                    }
                    else
                    {
                        btnClear.Visible = true;
                        btnImportExcel.Visible = true;

                    }
                    // Both lower panels are reloaded for this unit project, the second also for
                    // the selected tab's table GUID.
                    dockPanelSideBottom.DanWeiGCNo = danweigcno;
                    dockPanelSideBottom2.DanWeiGCNo = danweigcno;
                    dockPanelSideBottom2.TableGuid = tabControl1.SelectedTab.Tag.ToString();
                    dockPanelSideBottom.LoadInfo();
                    dockPanelSideBottom2.LoadInfo();
                }
                catch (Exception ex)
                {
                    // Any failure, including an exception passed on from CheckData3, clears what
                    // was already imported for this unit project.
                    clearTab(danweigcno, danweinName);
                    MsgBox.ShowError("导入失败！");
                }
            }
        }

        /// <summary>
        /// Writes a category code into FF for every data row from row 1 onward, after the mapping
        /// row. It then appends an FF = "B" row listing expected categories that never occurred.
        /// Codes are assigned only when ProjectType is "3", and the target table picks the rule.
        /// Expected codes come from ListLb, and their display names from ListText at the same
        /// index.
        /// </summary>
        public override void CheckData(DataTable dt, DataView HeaderTbl, DataView tableInfo)
        {
            string ProjectType = ConvertContext.Instance.ProjectType;
            string saveTable = tableInfo[0]["SaveDateTable"].ToString();
            string tableName = tableInfo[0]["TableName"].ToString();
            string listtext = tableInfo[0]["ListText"].ToString();
            string listlb = tableInfo[0]["ListLb"].ToString();
            string Where = tableInfo[0]["Where"].ToString();
            // rcj and cname are parallel lists; cname must have at least as many entries as rcj,
            // or the lookup below throws.
            string[] rcj = listlb.Split(',');
            string[] cname = listtext.Split(',');
            // htrcj collects each distinct code seen, except -1, which marks rows that are not
            // data.
            Hashtable htrcj = new Hashtable();
            List<string> Lrcj = new List<string>();


            if (ProjectType == "3")
            {
                if (saveTable == "PingBiao_TB_FywjMx")
                {

                    // GetColIndex gives the number used as "F"+n; both columns must be found
                    // (positive), or no row of this table is classified.
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("工程项目名称", dt, HeaderTbl);//工程名称
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            // Blank rows and repeated header rows (序号, 工程名称:) get -1. Keywords are
                            // tested in order and the first one contained wins: a name like 建筑工程费
                            // gets 1.1, and a name with no keyword gets 8.
                            if (idval != "" && nameval != "" && idval != "序号" && idval != "工程名称:")
                            {
                                if (nameval.Contains("分类分项"))
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (nameval.Contains("建筑工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.1";
                                }
                                else if (nameval.Contains("安装工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.2";
                                }
                                else if (nameval.Contains("措施项目"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (nameval.Contains("其他项目"))
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (nameval.Contains("零星工作项目"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (nameval.Contains("税金"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (nameval.Contains("其他费用（在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (nameval.Contains("其他费用（不在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (nameval.Contains("工程造价"))
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 8;
                                }
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (saveTable == "PingBiao_TB_QingDanItem")//工程量清单计价表
                {
                    int colid = GetColIndex("项目编码", dt, HeaderTbl);//项目编码
                    int colname = GetColIndex("项目名称", dt, HeaderTbl);//项目名称
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            // Any row with both a code and a name, other than a repeated 项目编码
                            // heading, is a bill item with code 1.
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval) && idval != "项目编码")
                            {
                                dt.Rows[i]["FF"] = 1;

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (saveTable == "PingBiao_TB_Csxm1Mx")//措施费
                {
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("项目名称", dt, HeaderTbl);//项目名称
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval) && idval != "序号")
                            {
                                dt.Rows[i]["FF"] = 1;

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (saveTable == "PingBiao_TB_LxgzMx" || saveTable == "PingBiao_ZB_LxgzMx")//人材机
                {
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("名称", dt, HeaderTbl);//项目名称
                    // colnum carries the group of the last heading row. Example: 人工 heading gives
                    // 7 and sets colnum 1, its items get 1, 人工小计 with no 序号 gets 4. Then 材料 gives
                    // 8 with items 2 and subtotal 5, and 施工机械 gives 9 with items 3 and subtotal 6.
                    // Items before any heading count as 1.
                    int colnum = 1;//标记类型
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval) && idval != "序号")
                            {
                                if (nameval == "人工")
                                {
                                    colnum = 1; dt.Rows[i]["FF"] = 7;
                                }
                                else if (nameval == "材料")
                                {
                                    colnum = 2; dt.Rows[i]["FF"] = 8;
                                }
                                else if (nameval == "施工机械")
                                {
                                    colnum = 3; dt.Rows[i]["FF"] = 9;
                                }
                                else if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval))
                                {
                                    dt.Rows[i]["FF"] = colnum;

                                }
                            }
                            else
                            {
                                // Rows that fail the test above are kept only as one of the three
                                // subtotal lines with an empty 序号; everything else gets -1.
                                if (string.IsNullOrEmpty(idval) && nameval.Contains("人工小计"))
                                {
                                    dt.Rows[i]["FF"] = 4;
                                }
                                else if (string.IsNullOrEmpty(idval) && nameval.Contains("材料小计"))
                                {
                                    dt.Rows[i]["FF"] = 5;
                                }
                                else if (string.IsNullOrEmpty(idval) && nameval.Contains("施工机械小计"))
                                {
                                    dt.Rows[i]["FF"] = 6;
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = -1;
                                }
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }

                    }
                }
                else if (saveTable == "PingBiao_TB_Gcslbmx")
                {
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("工程类别", dt, HeaderTbl);//工程类别
                    // types remembers the current group: a numbered 建筑工程 row sets 0 and a numbered
                    // 安装工程 row sets 1. Unnumbered named rows that follow, except 取费基础, inherit it.
                    // Example: 1 建筑工程 gives 0, 人工费 0, 2 安装工程 1, 材料费 1; other numbered rows get -1.
                    int types = 0;
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && nameval.Contains("建筑工程"))
                            {
                                types = 0; dt.Rows[i]["FF"] = types;
                            }
                            else if (!string.IsNullOrEmpty(idval) && nameval.Contains("安装工程"))
                            {
                                types = 1; dt.Rows[i]["FF"] = types;
                            }
                            else if (string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval) && nameval != "取费基础")
                            {
                                dt.Rows[i]["FF"] = types;
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (saveTable == "PingBiao_TB_SCHNTPHBCLF" || saveTable == "PingBiao_TB_ZbgyclMx" || saveTable == "PingBiao_TB_Zxcgzyclysjghz" || saveTable == "PingBiao_ZB_Sgjxtsfhz" || saveTable == "PingBiao_TB_Sgjxtsfhz" || saveTable == "PingBiao_TB_GCDJJS" || saveTable == "PingBiao_ZB_ZbgyclMx" || saveTable == "PingBiao_ZB_JiaGongCL" || saveTable == "PingBiao_TB_FbrgyclMx")//材料汇总
                {
                    // For these material and machine tables, a row only needs both a 序号 and a 材料名称
                    // to count as 1.
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("材料名称", dt, HeaderTbl);
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval))
                            {
                                dt.Rows[i]["FF"] = 1;

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (saveTable == "PingBiao_ZB_ZbgySbMx"  )//设备汇总
                {
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("设备名称", dt, HeaderTbl);
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval))
                            {
                                dt.Rows[i]["FF"] = 1;

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
           
                else if (saveTable == "PingBiao_TB_OtherItem")
                {
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("项目名称", dt, HeaderTbl);
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval) && idval != "序号")
                            {
                                dt.Rows[i]["FF"] = 1;

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (saveTable == "PingBiao_TB_RcjhzMx" && Where == "Rcjlb='2'")//材料汇总
                {
                    // This branch applies only when Where is exactly Rcjlb='2'; the 材料名称 test
                    // drops repeated heading rows.
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("材料名称", dt, HeaderTbl);
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval) && nameval != "材料名称")
                            {
                                dt.Rows[i]["FF"] = 1;

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (saveTable == "PingBiao_TB_Resource")
                {
                    int colid = GetColIndex("序号", dt, HeaderTbl);//序号
                    int colname = GetColIndex("名称", dt, HeaderTbl);
                    if (colid > 0 && colname > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {

                            string idval = dt.Rows[i]["F" + colid.ToString()].ToString();
                            string nameval = dt.Rows[i]["F" + colname.ToString()].ToString();
                            if (!string.IsNullOrEmpty(idval) && !string.IsNullOrEmpty(nameval) && nameval != "名称")
                            {
                                dt.Rows[i]["FF"] = 1;

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!htrcj.ContainsKey(dt.Rows[i]["FF"].ToString()))
                                    htrcj.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
            }
            string Erroll = "";
            // A bill item table whose only seen code is 1 passes without checking ListLb; every
            // other table has each expected code checked.
            if ((saveTable == "PingBiao_TB_QingDanItem" || saveTable== "PingBiao_ZB_QingDanItem") && htrcj.Count == 1 && htrcj.ContainsKey("1"))
            {
            }
            else
            {
                // Codes of -1 in ListLb are never required. Example: ListLb "1,2,-1,3" with
                // ListText "分部,措施,空,其他" and only 1 and 3 seen gives Erroll "措施;".
                for (int ni = 0; ni < rcj.Length; ni++)
                {
                    if (rcj[ni].ToString() == "-1") continue;
                    if (!htrcj.ContainsKey(rcj[ni].ToString()))
                    {
                        Erroll = Erroll + cname[ni].ToString() + ";";
                    }

                }

            }

            // The message goes into column 0 of a new last row marked "B", so it follows the data
            // and any "A" row.
            if (Erroll != "")
            {
                 Erroll = tableName + "中未对应到数据的类别如下:\n" + Erroll;
                DataRow errrow = dt.NewRow();
                errrow[0] = Erroll;
                errrow["FF"] = "B";
                dt.Rows.Add(errrow);
            }
        }
        /// <summary>
        /// Counts non-overlapping occurrences by how much shorter the string gets when they are
        /// removed: "a,b,,c" with "," gives (6-3)/1 = 3. An empty substring makes String.Replace
        /// throw ArgumentException.
        /// </summary>
        private int SubstringCount(string str, string substring)
        {
            if (str.Contains(substring))
            {
                string strCopy = str.Replace(substring, "");
                return (str.Length - strCopy.Length) / substring.Length;
            }
            else
                return 0;
        }
        #endregion
        /// <summary>
        /// Builds the editable project fields for the operation state czzt (1, 2 or 3) and
        /// projectType. Name is the shown label, Filed the stored field, Defaultvalue the starting
        /// value, and Isbt a flag set on the total price. Unlisted combinations give an empty list,
        /// except under czzt 3, where every type other than "3" gets the default set.
        /// </summary>
        protected override List<Info> setInfo(int czzt, string projectType, string dQInfo)
        {
            List<Info> infolist = new List<Info>();
            switch (czzt)
            {
                case 1:
                    switch (projectType)
                    {
                        case "2":
                            infolist.Add(new Info() { Name = "工程造价法定代表或其授权人", Filed = "ZaoJiaRBH" });
                            infolist.Add(new Info() { Name = "编制人", Filed = "ZhengShuYX" });
                            // Dates default to today's short date, whose format follows the
                            // current culture and can differ from the date pattern shown in the
                            // label.
                            infolist.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            break;
                        case "3":
                            infolist.Add(new Info() { Name = "招标人法定代表人或委托代理人", Filed = "FaRenDb" });
                            infolist.Add(new Info() { Name = "中介机构法定代表人或委托代理人", Filed = "ZaoJiaRXM" });
                            infolist.Add(new Info() { Name = "造价工程师及注册证号", Filed = "ZaoJiaRBH" });
                            infolist.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            break;
                    }
                    break;
                case 2:
                    switch (projectType)
                    {
                        case "3":
                            infolist.Add(new Info() { Name = "投标人", Filed = "DanWeiName" });
                            infolist.Add(new Info() { Name = "投标人法定代表人或委托代理人", Filed = "FaRenDb" });
                            infolist.Add(new Info() { Name = "造价工程师及注册证号", Filed = "ZaoJiaRXM" });
                            infolist.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            infolist.Add(new Info() { Name = "投标总价(元)", Filed = "TouBiaoTotal", Defaultvalue = "0", Isbt = "true" });
                            infolist.Add(new Info() { Name = "工期(日历天)", Filed = "GongQi", Defaultvalue = "0" });
                            infolist.Add(new Info() { Name = "投标保证金(元)", Filed = "BaoZhengJin", Defaultvalue = "0" });
                            infolist.Add(new Info() { Name = "质量承诺", Filed = "Zlcn" });
                            infolist.Add(new Info() { Name = "项目经理", Filed = "XiangMuJL" });
                            // The codes 0 to 4 named in this label are the only values
                            // SaveProjectInfo accepts for any field labelled 担保类型.
                            infolist.Add(new Info() { Name = "担保类型（1=支票2=电汇3=汇票4=现金0=其他）", Filed = "Dblx", Defaultvalue = "0" });
                            infolist.Add(new Info() { Name = "项目经理", Filed = "XMJL" });
                            break;
                        case "2":
                            infolist.Add(new Info() { Name = "投标人", Filed = "DanWeiName" });
                            infolist.Add(new Info() { Name = "编制人", Filed = "ZhengShuYX" });
                            infolist.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            infolist.Add(new Info() { Name = "投标报价", Filed = "TouBiaoTotal", Defaultvalue = "0", Isbt = "true" });
                            infolist.Add(new Info() { Name = "投标工期(日历天)", Filed = "GongQi", Defaultvalue = "0" });
                            infolist.Add(new Info() { Name = "投标保证金(元)", Filed = "BzjMoney", Defaultvalue = "0" });
                            infolist.Add(new Info() { Name = "质量要求", Filed = "Zlcn" });
                            infolist.Add(new Info() { Name = "项目经理", Filed = "XMJL" });
                            break;
                    }
                    break;
                case 3:
                    switch (projectType)
                    {
                        case "3":
                            infolist.Add(new Info() { Name = "造价工程师及注册证号", Filed = "ZaoJiaRXM" });
                            infolist.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            infolist.Add(new Info() { Name = "投标限价（元）", Filed = "TouBiaoTotal", Defaultvalue = "0", Isbt = "true" });
                            break;
                        default:
                            infolist.Add(new Info() { Name = "投标人", Filed = "DanWeiName" });
                            infolist.Add(new Info() { Name = "法定代表人", Filed = "FaRenDb" });
                            infolist.Add(new Info() { Name = "编制人", Filed = "ZhengShuYX" });
                            // This default uses the full date-and-time text, unlike the short
                            // dates above.
                            infolist.Add(new Info() { Name = "编制时间", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToString() });
                            infolist.Add(new Info() { Name = "投标报价", Filed = "TouBiaoTotal", Defaultvalue = "0", Isbt = "1" });
                            infolist.Add(new Info() { Name = "投标工期(日历天)", Filed = "GongQi", Defaultvalue = "0" });
                            infolist.Add(new Info() { Name = "质量要求", Filed = "Zlcn" });
                            infolist.Add(new Info() { Name = "项目经理", Filed = "XiangMuJL" });
                            break;
                    }

                    break;
            }
            return infolist;

        }

        /// <summary>
        /// 保存项目信息
        /// </summary>
        public override bool SaveProjectInfo()
        {
            // Validates the selected tab's Name/value rows before saving; the tab's first control
            // must be a DataGridView bound to a DataTable. Rules are chosen by words in the label.
            // Prices, deposit, duration, floor area and price limit must be numbers, labels with
            // 时间 must hold a valid time, 担保类型 must be 0 to 4, and the price limit must not contain
            // '-'. The first failing row shows a warning and returns false without saving.
            DataGridView dgvs = this.tabControl1.SelectedTab.Controls[0] as DataGridView;
            DataTable dt = (DataTable)dgvs.DataSource;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["Name"].ToString().Contains("投标报价") || dr["Name"].ToString().Contains("投标总价") || dr["Name"].ToString().Contains("投标保证金") || dr["Name"].ToString().Contains("工期") || dr["Name"].ToString().Contains("总建筑面积") || dr["Name"].ToString().Contains("投标限价"))
                {
                    if (!GalneNix.Bizlogic.Common.IsNumber(dr["value"].ToString()))
                    {
                        MsgBox.ShowWarning(dr["Name"].ToString() + "不是数字类型,请输入正确的字数！");
                        return false;
                    }
                }
                if (dr["Name"].ToString().Contains("时间"))
                {
                    if (!GalneNix.Bizlogic.Common.IsTime(dr["value"].ToString()))
                    {
                        MsgBox.ShowWarning(dr["Name"].ToString() + "不是正确的时间格式,请按照提示输入正确的时间！");
                        return false;
                    }
                }
                if (dr["Name"].ToString().Contains("担保类型"))
                {
                    if (dr["value"].ToString() != "0" && dr["value"].ToString() != "1" && dr["value"].ToString() != "2" && dr["value"].ToString() != "3" && dr["value"].ToString() != "4")
                    {
                        MsgBox.ShowWarning(dr["Name"].ToString() + "不是正确的值,请按照提示输入正确的值！");
                        return false;
                    }
                }
                if (dr["Name"].ToString().Contains("投标限价"))
                {
                    if (dr["value"].ToString().Contains("-"))
                    {
                        MsgBox.ShowWarning(dr["Name"].ToString() + "不能为负数");
                        return false;
                    }
                }
            }
            // The whole table's default view is passed to addXMInfoToDB, and its RowFilter is
            // cleared afterwards.
            DataView dv = dt.DefaultView;
            ConvertContext.Instance.addXMInfoToDB(dv);
            dv.RowFilter = "";
            return true;
        }

        /// <summary>
        /// Produces the bill file. It requires at least one stored attachment without a
        /// ContentType, and for SysType 2 with ProjectType 3 also rows in PingBiao_TB_FywjMx for
        /// the current section and unit. Bytes come from the 清单 file left by a hidden-sheet import
        /// when IsZjExcel is set, and otherwise from ExortEco. A null result is reported as
        /// duplicate codes.
        /// </summary>
        public override void GenBtn_Click(object sender, EventArgs e)
        {
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            DataView datas = db.ExecuteDataView("Select * from  Frame_AttachStorage where ContentType IS Null");
            if (datas.Count == 0)
            {
                MsgBox.ShowWarning("尚未导入excel清单，请导入excel后点击生成！！");
                return;
            }
            // The pairs 1/2 and 2/2 need no summary table, and pairs other than 2/3 also pass
            // unchecked.
            if (ConvertContext.Instance.SysType == "1" && ConvertContext.Instance.ProjectType == "2")
            {
                //无需工程量清单计价汇总表
            }
            else if (ConvertContext.Instance.SysType == "2" && ConvertContext.Instance.ProjectType == "2")
            {
                //无需工程量清单计价汇总表
            }
            else if (ConvertContext.Instance.SysType == "2" && ConvertContext.Instance.ProjectType == "3")
            {
                string biaoduanguid = ConvertContext.Instance.BiaoDuanGuid;
                string danweiguid = ConvertContext.Instance.DanWeiGuid;
                DataView dv = db.ExecuteDataView("select * from PingBiao_TB_FywjMx where BiaoDuanGuid='" + biaoduanguid + "' and DanWeiGuid='" + danweiguid + "'");
                if (dv.Count == 0)
                {
                    MsgBox.ShowWarning("尚未导入工程量清单计价汇总表，请导入excel后点击生成！！");
                    return;
                }
            }

            byte[] qdBytes = null;
            try
            {
                if (IsZjExcel && File.Exists(Application.StartupPath + "\\清单"))
                    qdBytes = File.ReadAllBytes(Application.StartupPath + "\\清单");
                else
                    qdBytes = ConvertContext.Instance.ExortEco();

                if (qdBytes == null)
                {
                    MsgBox.ShowWarning("编码重复！");
                    return;
                }
            }
            catch (Exception ex)
            {
                MsgBox.ShowError("生成清单失败:" + ex);
                return;
            }
            // When started from the other tool, the raw bytes are written straight to the preset
            // SaveQDPath, and to the 清单 working copy that 打印 reads, and the method ends, with no
            // dialog, no XSD check and no compression.
            if (ConvertContext.Instance.IsFromZTBTool)
            {
                if (File.Exists(ConvertContext.Instance.SaveQDPath))
                    File.Delete(ConvertContext.Instance.SaveQDPath);
                File.WriteAllBytes(ConvertContext.Instance.SaveQDPath, qdBytes);
                File.WriteAllBytes(Application.StartupPath + "\\清单", qdBytes);
                return;
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The extension comes from getHouzhui, and the suggested name is the root tree node's
            // text.
            string houzhui = getHouzhui();
            saveFileDialog.Filter = "清单文件(*." + houzhui + ")|*." + houzhui;
            saveFileDialog.FileName = treeView1.Nodes[0].Text;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                ConvertContext.Instance.SaveQDPath = saveFileDialog.FileName;
                

                // The bytes are staged in the 清单 file so that XSDCheckQD can check them; a failed
                // check clears SaveQDPath and stops before a file already at the chosen path is
                // deleted and before compression.
                File.WriteAllBytes(Application.StartupPath + "\\清单", qdBytes);
                if (!ConvertContext.Instance.XSDCheckQD(Application.StartupPath + "\\清单"))
                {
                    ConvertContext.Instance.SaveQDPath = "";
                    return;
                }
                if (File.Exists(saveFileDialog.FileName))
                    File.Delete(saveFileDialog.FileName);
                try
                {
                    // The staged file is compressed into the chosen path; on error the full
                    // exception text is shown and the success message is skipped.
                    DelSole.DotZLibCompressor.DotZLib.Compress(Application.StartupPath + "\\清单", saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MsgBox.ShowError(ex.ToString());
                    return;
                }
                MsgBox.ShowInformation("生成成功");

                // Explorer's /select switch opens the containing folder with the new file
                // highlighted.
                Process.Start("Explorer", "/select," + saveFileDialog.FileName);
            }
        }
    }
}
