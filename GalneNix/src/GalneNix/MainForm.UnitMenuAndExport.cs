/*
 * Main-form handlers for unit projects and their report tabs: adding and deleting a unit under its
 * parent, batch-importing Excel sheets into the tabs through the ExcelImport form, keeping the
 * list of missing tables in PingBiao_ZBInfoMx, clearing all records, and exporting a template
 * workbook with a file embedded in a hidden, protected sheet. Most handlers start from
 * treeView1.SelectedNode, whose Tag holds a unit number after the first '*', and from tabControl1
 * pages, whose Tag is a table guid. State is shared through ConvertContext.Instance (project file
 * path, ProjectParent_No, SaveQDPath). btnView_Click writes temporary files first and then calls
 * ExcelLoadXml, which edits the temporary workbook in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using GalneNix.Bizlogic;
using ZaldaLio.Common;
using NPOI.SS.UserModel;

using DataTable = System.Data.DataTable;
using Alvorio.WPF.ZaoJia.Common.Extensions;


namespace GalneNix
{
    public partial class MainForm : PopupBaseForm
    {
        #region 创建按钮的事件
        public virtual void btnBurn_Click(object sender, EventArgs e)
        {
            // A generated list file is required; a null or empty SaveQDPath stops here, before the
            // burn form is created.
            if (string.IsNullOrEmpty(ConvertContext.Instance.SaveQDPath))
            {
                MsgBox.ShowWarning("请先生成清单文件");
                return;
            }
            BurnFile burnForm = new Common().GetFrm("BurnFile") as BurnFile;
            burnForm.xmlFilePath = ConvertContext.Instance.SaveQDPath;
            burnForm.ShowDialog();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //检查是否所有工程都已导入excel相应报价清单
        public  string CheckBox(DB db,string tblName,string tblname,string where_condition)
        {
            // Collects one message per child unit that has no rows in tblName; tblname only names
            // the table in that message. An empty result means every child unit has data.
            string temp = "";

            DataView dvUnits = db.ExecuteDataView("Select * from PingBiao_ZB_DanWeiGC");
            // Rows whose Parent_No is empty are filtered out, so only units under a parent are
            // checked.
            dvUnits.RowFilter ="Parent_No <> ''" ;
            foreach (DataRowView drv in dvUnits)
            {
               string danWeiGCNo=drv["DanWeiGCNO"].ToString();
                // Only the unit number is quoted, with its apostrophes doubled. tblName and
                // where_condition go in as given, so where_condition must be a plain SQL condition
                // with no leading "and".
                string sql = "Select * from " + tblName+" where DanWeiGCNO='"+danWeiGCNo.Replace("'", "''")+"'";
                if (!string.IsNullOrEmpty(where_condition))
                    sql = sql + " and " + where_condition;
                DataView dv = db.ExecuteDataView(sql);
                if (dv.Count == 0)
                {
                    // Each message starts with a newline, so a non-empty result begins with a line
                    // break; for example, two missing units give a break and then two lines.
                    temp += "\n" + drv["DanWeiGCName"].ToString() + "的" + tblname + "未上传，请上传excel清单后再进行生成!";
                }
            }

            return temp;
        }

        public virtual void addDw_Click(object sender, EventArgs e)
        {
            string ProjectParent_No = "";
            
            TreeNode rootNode = this.treeView1.SelectedNode;
            //获取单位guid
            string strDanWeiGuid = rootNode.Tag.ToString().Split('*')[1];
            string strDanWeiName = "";
           // The lookup runs only when the node text contains "("; otherwise strDanWeiName stays
           // empty, unlike the batch import below, which falls back to the node text.
           if (rootNode.Text.IndexOf("(") != -1)
            {
                //路查询是否是招标获取短呗信息
                DataView dvAllUnits = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                foreach (DataRowView drv in dvAllUnits)
                {
                    // A row matches only if the text contains both its name and its number; the
                    // last match in Row_ID order wins.
                    if (rootNode.Text.Contains(drv["DanWeiGCName"].ToString()) && rootNode.Text.Contains(drv["DanWeiGCNo"].ToString()))
                    {
                        strDanWeiName = drv["DanWeiGCName"].ToString();
                    }
                }
            }
            //查询单位信息
            DataView dvUnit = ConvertContext.Instance.GetDwInfo("select * from PingBiao_ZB_DanWeiGC", strDanWeiGuid, strDanWeiName);
            // With several rows the last Parent_No is kept, and with none ProjectParent_No stays
            // empty.
            foreach (DataRowView drv in dvUnit)
            {
                ProjectParent_No = drv["Parent_No"].ToString();
            }

            // Stored on the shared context because AddDw is passed this context value.
            ConvertContext.Instance.ProjectParent_No = ProjectParent_No;
            // The new unit keeps the selected unit's name and takes its number plus a fixed
            // suffix.
            string danweigcno = strDanWeiGuid + "联合体";
            //新增一个联合体

            string danweigcname = strDanWeiName;
            
            // IsRepeat returns true when the number is free. A false result has already shown a
            // warning, so the handler ends without adding anything.
            bool isRepeat = IsRepeat(danweigcno, danweigcname, ProjectParent_No);            
            if (!isRepeat)
                return;

            ConvertContext.Instance.AddDw(danweigcno,danweigcname,ConvertContext.Instance.CurrentProjectFilePath, ConvertContext.Instance.ProjectParent_No);
            // The tree is rebuilt so the added unit shows up.
            showDataTree();
        }
        #region 验证单位编码是否重复
        protected bool IsRepeat(string DanWeiGCNO, string DanWeiGCName, string Parent_No)
        {
            // Siblings are all units under the same Parent_No; with none, any number is accepted.
            DataView dvSiblingUnits = ConvertContext.Instance.GetDwInfo("select * from PingBiao_ZB_DanWeiGC", Parent_No);
            if (dvSiblingUnits.Count > 0)
            {
                // Keys are the trimmed sibling numbers. Two siblings with the same trimmed number
                // make Hashtable.Add throw, so existing numbers must be unique.
                Hashtable rows = new Hashtable();
                foreach (DataRowView row in dvSiblingUnits)
                {
                    String strValue = row["DanWeiGCNO"].ToString().Trim();
                    rows.Add(row["DanWeiGCNO"].ToString().Trim(), strValue);
                }
                if (rows.Count > 0)
                {
                    // This is an exact, case-sensitive match against the number as passed, which
                    // is not trimmed.
                    if (rows.ContainsKey(DanWeiGCNO))
                    {
                        MsgBox.ShowWarning("单位编码有重复！");
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
        public virtual void deleteDw_Click(object sender, EventArgs e)
        {
            //确认是否移除该工程， if（YES）
            if (MsgBox.ShowQuestionOKCancel("确认是否要移去该工程?"))
            {
                // The unit and its parent are resolved the same way as in addDw_Click.
                string ProjectParent_No = "";
                TreeNode rootNode = this.treeView1.SelectedNode;
                //获取单位guid
                string strDanWeiGuid = rootNode.Tag.ToString().Split('*')[1];
                string strDanWeiName = "";
                if (rootNode.Text.IndexOf("(") != -1)
                {
                    //路查询是否是招标获取短呗信息
                    DataView dvAllUnits = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                    foreach (DataRowView drv in dvAllUnits)
                    {
                        if (rootNode.Text.Contains(drv["DanWeiGCName"].ToString()) && rootNode.Text.Contains(drv["DanWeiGCNo"].ToString()))
                        {
                            strDanWeiName = drv["DanWeiGCName"].ToString();
                        }
                    }
                }
                //查询单位信息
                DataView dvUnit = ConvertContext.Instance.GetDwInfo("select * from PingBiao_ZB_DanWeiGC", strDanWeiGuid, strDanWeiName);
                foreach (DataRowView drv in dvUnit)
                {
                    ProjectParent_No = drv["Parent_No"].ToString();
                }
                ConvertContext.Instance.ProjectParent_No = ProjectParent_No;
                // This counts the units that share the resolved parent, the selected one included.
                DataView dvSiblingUnits = ConvertContext.Instance.GetDwInfo("select * from PingBiao_ZB_DanWeiGC", ProjectParent_No);
                // The last unit under a parent can't be removed. A count of zero, for example when
                // no parent was found, still goes on to delete.
                if (dvSiblingUnits.Count == 1)
                {
                    MsgBox.ShowInformation("仅有一个单位工程时，无法删除单位工程！");
                }
                else
                {
                    // DeleteDw gets the number and name resolved above, and the tree is rebuilt
                    // afterwards.
                    ConvertContext.Instance.DeleteDw(strDanWeiGuid, strDanWeiName,ConvertContext.Instance.CurrentProjectFilePath, ConvertContext.Instance.ProjectParent_No);
                    showDataTree();
                }
            }

        }
        #region 批量导入
        public virtual void menuItemBatchImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Multiselect = true;
            openFile.Filter = "Excel文件(*.xls,*.xlsx)|*.xls;*.xlsx";
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                // Only the first selected file is checked for being open; a failed check cancels
                // the whole batch.
                if (!isExcelOpen(openFile.FileName)) return;
                TreeNode rootNode = this.treeView1.SelectedNode;
                //获取单位guid
                string strDanWeiGuid = rootNode.Tag.ToString().Split('*')[1];
                string strDanWeiName = "";
                TreeNode _RootNode = this.treeView1.SelectedNode;
                if (_RootNode.Text.Contains("("))
                {
                    // This uses the same name lookup as the unit handlers, but here a node text
                    // without "(" uses the text itself as the name.
                    DataView dvAllUnits = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                    foreach (DataRowView drv in dvAllUnits)
                    {
                        if (_RootNode.Text.Contains(drv["DanWeiGCName"].ToString()) && _RootNode.Text.Contains(drv["DanWeiGCNo"].ToString()))
                        {
                            strDanWeiName = drv["DanWeiGCName"].ToString();
                        }
                    }
                }
                else
                {
                    strDanWeiName = _RootNode.Text;
                }
                DataTable dtTableInfo = new DataTable();
                dtTableInfo.Columns.Add("TableName");
                dtTableInfo.Columns.Add("TableGuid");
                dtTableInfo.Columns.Add("ExcelPath");

                foreach (TabPage tabObj in tabControl1.TabPages)
                {
                    DataRow drNew = dtTableInfo.NewRow();
                    // ExcelPath starts empty; the later "ExcelPath <>''" filter keeps only the
                    // tabs that got a file.
                    drNew.ItemArray = new string[] { tabObj.Text, tabObj.Tag.ToString(), "" };
                    dtTableInfo.Rows.Add(drNew);
                }
                foreach (string fileName in openFile.FileNames)
                {
                    DataTable dtSheet = new ReadExcel().GetAllSheets(fileName);
                    bool has= false;
                    foreach (DataRow dr in dtSheet.Rows)
                    {
                        // Apostrophes around the OleDb sheet name are trimmed, and only names
                        // ending in '$' count as worksheets.
                        string sheetName = dr["TABLE_NAME"].ToString().TrimStart('\'').TrimEnd('\'');
                        if (!sheetName.EndsWith("$")) continue;
                        sheetName = sheetName.TrimEnd('$');
                        // This is an exact name match after "{PDF}" is removed, so the sheet
                        // "Tab1{PDF}$" feeds the tab "Tab1". The filter stays on the default view
                        // and is replaced for each sheet.
                        dtTableInfo.DefaultView.RowFilter = "TableName='" + sheetName.Replace("{PDF}", "") + "'";
                        if (dtTableInfo.DefaultView.Count > 0)
                        {
                            // Only the first filtered tab gets this file; a later file matching
                            // the same tab overwrites the path.
                            dtTableInfo.DefaultView[0]["ExcelPath"] = fileName;
                            has = true;
                        }
                    }
                    // This fallback runs only when no sheet of this file matched a tab name.
                    if (!has)
                    {
                        //根据文件名获取对应tab名称
                        string strFileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
                        // The last four characters are dropped, which removes ".xls". For
                        // "Tab1.xlsx" the result is "Tab1.", which still contains "Tab1".
                        strFileName = strFileName.Substring(0, strFileName.Length - 4);
                        foreach (DataRow dr in dtTableInfo.Rows)
                        {
                            string TableName = dr["TableName"].ToString();
                            // Every tab whose name appears in the file name is assigned, so one
                            // file can feed several tabs.
                            if (strFileName.Contains(TableName))
                                dr["ExcelPath"] = fileName;
                        }
                    }

                }
                dtTableInfo.DefaultView.RowFilter = "ExcelPath <>''";

                BatchImportSet batchImportForm = new BatchImportSet();
                batchImportForm.dtInfo = dtTableInfo.DefaultView;
                // Cancelling the settings dialog ends the handler before any table is imported.
                if (batchImportForm.ShowDialog() != DialogResult.OK) return;
                bool isAutoImport = batchImportForm.IsAutoImport;
                string message = "";
                foreach (DataRowView drv in dtTableInfo.DefaultView)
                {
                    // DoEvents lets the window repaint between tables during a long batch.
                    Application.DoEvents();
                    // Each table gets a fresh import form set up for batch mode with this unit's
                    // number and name.
                    ExcelImport formExcelImport = new Common().GetFrm("ExcelImport") as ExcelImport;
                    formExcelImport.DQInfo = ConvertContext.Instance.DQInfo;
                    formExcelImport.ProjectType = ConvertContext.Instance.ProjectType;
                    formExcelImport.TableGuid = drv["TableGuid"].ToString();
                    formExcelImport.ExcelPath = drv["ExcelPath"].ToString();
                    formExcelImport.DanWeiGCNo = strDanWeiGuid;
                    formExcelImport.DanWeiGCName = strDanWeiName;
                    formExcelImport.IsBatchImport = true;
                    // Only imports that succeed add a result line and have their Excel file saved;
                    // a failed one leaves no trace in the message.
                    if (formExcelImport.ImportExcel(isAutoImport))
                    {
                        message = message + drv["TableName"]?.ToString() + "：" + formExcelImport.ImportInfo + "\r\n";

                        // 保存excel文件
                        ConvertContext.Instance.SaveBinFile(formExcelImport.TableGuid, formExcelImport.ExcelPath, treeView1.SelectedNode.Tag.ToString());
                    }
                }
                MsgBox.ShowInformation("    导入完成：\r\n" + message);
                //刷新页面
                RefreshGridData();
                // Unless the context came from the tool, SaveQDPath is cleared, so btnBurn_Click
                // asks for the list file to be generated again.
                if (!ConvertContext.Instance.IsFromZTBTool)
                    ConvertContext.Instance.SaveQDPath =  "";
            }
        }

        public virtual void refreshZBInfoMx(string DanWeiGCNo, string DanWeiGCName, string Tablename, string Tablebm, string TableGuid, bool isImport)
        {
            DB m_ConvertAccessDB = new DB(Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            DataView tableHeaderDv1 = ConvertContext.Instance.GetTableHeaderInfo(TableGuid);

            // Only the first row returned for this unit is edited; with no rows, nothing happens.
            DataView dv_ZBInfoMx2 = ConvertContext.Instance.EditBgcw("select * from PingBiao_ZBInfoMx", DanWeiGCNo, DanWeiGCName, "select");
            if (dv_ZBInfoMx2.Count > 0)
            {
                string strBookMarkName = dv_ZBInfoMx2[0]["BookMarkName"].ToString();
                if (isImport)
                {
                    // The selected tab's first control decides the case. A grid with rows means
                    // the table now has data, so its code is removed from the missing list; an
                    // empty grid or a non-grid control adds it.
                    DataGridView dGridView = tabControl1.SelectedTab.Controls[0] as DataGridView;
                    if (dGridView != null && dGridView.Rows.Count > 0)
                    {
                        strBookMarkName = updateCwxx(strBookMarkName, Tablebm, true);
                    }
                    else
                    {
                        strBookMarkName = updateCwxx(strBookMarkName, Tablebm, false);
                    }
                }
                else
                {
                    // Outside an import the code is always added as missing, and the unit's sort
                    // entries are removed through EditBggscw.
                    strBookMarkName = updateCwxx(strBookMarkName, Tablebm, false);
                    //删除标段封面中工程量清单的排序
                    ConvertContext.Instance.EditBggscw("delete from  Sys_OperationLog", DanWeiGCNo, DanWeiGCName, Tablename, "'B','A','C','D'", "update");
                }
                // The row is written back only if the list changed, with apostrophes doubled for
                // the SQL literal.
                if (strBookMarkName != dv_ZBInfoMx2[0]["BookMarkName"].ToString())
                {
                    ConvertContext.Instance.EditBgcw("update  PingBiao_ZBInfoMx set BookMarkName='" + strBookMarkName.Replace("'", "''") + "'", DanWeiGCNo, DanWeiGCName, "update");
                }
            }
        }

        /// <summary>
        /// Treats cwxx as a newline-separated list of table codes: has true removes Tablebm, and
        /// has false adds it if absent. An empty list with has false becomes just Tablebm, with no
        /// newline after it.
        /// </summary>
        private string updateCwxx(string cwxx, string Tablebm, bool has)
        {
            if (cwxx == "" && !has)
            {
                cwxx = Tablebm;
            }
            else
            {
                string[] values = null;
                //分割得到存在的情况 
                if (cwxx.Contains("\n"))
                {
                    // For example, "A\nB\n" splits into "A", "B" and a trailing empty entry.
                    values = cwxx.Split('\n');
                }
                if (values != null && values.Length > 0)
                {
                    if (has)
                    {
                        // The list is rebuilt with every entry other than Tablebm followed by a
                        // newline; for example, "A\nB" minus "A" gives "B\n".
                        cwxx = "";
                        for (int i = 0; i < values.Length; i++)
                        {
                            if (values[i] != Tablebm)
                            {
                                cwxx += values[i] + "\n";
                            }
                        }

                    }
                    else
                    {
                        // The code is appended only if no entry equals Tablebm exactly; for
                        // example, "A\nB\n" plus "C" gives "A\nB\nC\n".
                        bool flage = false;
                        for (int i = 0; i < values.Length; i++)
                        {
                            if (values[i] == Tablebm)
                            {
                                flage = true;
                            }
                        }
                        if (!flage)
                        {
                            cwxx += Tablebm + "\n";
                        }
                    }
                }
                else
                {
                    // With no newline the whole string is one entry; on removal it is cleared only
                    // if it equals Tablebm.
                    if (has)
                    {
                        if (cwxx == Tablebm)
                        {
                            cwxx = "";
                        }

                    }
                    else
                    {
                        if (cwxx != Tablebm)
                        {
                            cwxx += Tablebm + "\n";
                        }
                    }
                }
            }

            return cwxx;
        }

        #endregion

        #region 导出

        #region 清除
        public virtual void menuItemClear_Click(object sender, EventArgs e)
        {
            if (MsgBox.ShowQuestionOKCancel("是否要清除所有记录？"))
            {
                foreach (TabPage tabObj in tabControl1.TabPages)
                {
                    //清除附件信息
                    string TableGuid = tabObj.Tag.ToString();
                     // GetTableInfo must return at least one row for each tab's guid, or dv[0]
                     // throws.
                     DataView dv = ConvertContext.Instance.GetTableInfo(TableGuid);
                    string tableName = dv[0]["SaveDateTable"].ToString();
                    // The selected node is read on each pass and must have a '*' in its Tag.
                    TreeNode rootNode = this.treeView1.SelectedNode;
                    //获取单位guid
                    string strDanWeiGuid = rootNode.Tag.ToString().Split('*')[1];
                    //清空cs记录，保留附表记录
                    if (!string.IsNullOrEmpty(tableName))
                        ConvertContext.Instance.ClearData(tableName, strDanWeiGuid, "");
                    // The stored Excel file is deleted for every tab, even a tab with no data
                    // table to clear.
                    ConvertContext.Instance.DelBinFile(TableGuid);
                }
                RefreshGridData();
                MsgBox.ShowInformation("清除成功！");
                // Subscribers are told only after a confirmed clear has finished and the grids are
                // refreshed.
                if (ItemClearHandler != null)
                    ItemClearHandler(sender, e);

            }
        }
        #endregion
        /// <summary>
        /// An error result from _lopen for read-write access counts as the file being open, and a
        /// warning is shown. Otherwise the handle is closed at once and true is returned.
        /// </summary>
        protected bool isExcelOpen(string filename)
        {
            //Excel文件是否已打开            
            IntPtr vHandle = _lopen(filename, OF_READWRITE | OF_SHARE_DENY_NONE);
            if (vHandle.ToInt32() == HFILE_ERROR)
            {
                MsgBox.ShowWarning("文件已打开");
                return false;
            }
            else
            {
                CloseHandle(vHandle);
                return true;
            }
        }

        public virtual void btnView_Click(object sender, EventArgs e)
        {
            // The export runs only when the context dictionary has the "ExportZb" key; otherwise
            // the click does nothing.
            if (ConvertContext.Instance.dic.ContainsKey("ExportZb"))
            {
                // 导出为zb文件
                string myPath = "";
                FolderBrowserDialog openFileDlg = new FolderBrowserDialog();
                openFileDlg.Description = "请选择文件夹";
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    myPath = openFileDlg.SelectedPath;
                    string tempPath = "";
                    string tempExcelPath = "";
                    DB m_ConvertAccessDB = new DB(Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                    // Rows with GCType '2' that have a YearFlag hold the template workbook as
                    // base64; with none, the export is refused.
                    DataView dvYearFlag = m_ConvertAccessDB.ExecuteDataView("Select * from  PingBiao_ZB_DanWeiGc where GCType='2' and YearFlag is not NULL");
                    DataView ZB_DanWeiGC = m_ConvertAccessDB.ExecuteDataView("Select * from  PingBiao_ZB_DanWeiGc");
                    // i limits the decoding to the first such row.
                    int i = 0; //控制生成文件个数
                    string BiaoDuanName = "";
                    if (dvYearFlag.Count != 0)
                    {
                        DataView dvBiaoDuan = m_ConvertAccessDB.ExecuteDataView("Select * from  PingBiao_BiaoDuan");
                        if (dvBiaoDuan.Count != 0)
                        {
                            BiaoDuanName = dvBiaoDuan[0]["BiaoDuanName"].ToString();
                            // The working folder is named after the first bid section and sits
                            // under the application's start folder; it is created if missing.
                            tempPath = Application.StartupPath + @"\" + BiaoDuanName;
                            if (!Directory.Exists(tempPath))
                            {
                                Directory.CreateDirectory(tempPath);
                            }

                        }

                        foreach (DataRowView tmpDV in dvYearFlag)
                        {
                            if (i < 1)
                            {
                                // Only the first row is decoded and written as
                                // "<DanWeiGCName>.xls"; a YearFlag that isn't valid base64 makes
                                // FromBase64String throw.
                                byte[] temp = Convert.FromBase64String(tmpDV["YearFlag"].ToString());
                                if (temp != null)
                                {
                                    tempExcelPath = Path.Combine(tempPath, tmpDV["DanWeiGCName"].ToString() + @".xls");
                                    FileStream files = new FileStream(tempExcelPath, FileMode.Create, FileAccess.Write);
                                    files.Write(temp, 0, temp.Length);
                                    files.Dispose();
                                    files.Close();
                                }
                                i++;
                            }
                        }
                        //读入新Excel文件内容
                        DataView data = m_ConvertAccessDB.ExecuteDataView("Select * from Frame_AttachStorage where AttachFileName='招标清单'");
                        // Every non-empty attachment is written to the same path, so the last one
                        // in the view is the one that stays.
                        foreach (DataRowView drv in data)
                        {
                            byte[] item = drv["Content"] as byte[];
                            if (item != null && item.Length > 0)
                            {
                                File.WriteAllBytes(tempPath + "\\AlvorioZtb", item);
                            }
                        }
                        // ExcelLoadXml rewrites the workbook at tempExcelPath in place, so that
                        // file must exist at this point.
                        ExcelLoadXml(tempExcelPath, tempPath + @"\EpointZtb", myPath);
                    }
                    else
                    {
                        MsgBox.ShowWarning("此文件不正确！");
                        return;
                    }
                    // exportExcelName is not used below; the output is named after the bid section
                    // instead.
                    string exportExcelName = Path.GetFileNameWithoutExtension(tempExcelPath);
                    if (!File.Exists(myPath + "\\" + BiaoDuanName + ".xls"))
                    {
                        FileStream createexcel = new FileStream(myPath + "\\" + BiaoDuanName + ".xls", FileMode.Create);
                        createexcel.Close();
                    }
                    // The finished workbook replaces any existing "<section>.xls" in the chosen
                    // folder, and the temporary copy is deleted afterwards.
                    File.Copy(tempExcelPath, myPath + "\\" + BiaoDuanName + ".xls", true);

                     if (!string.IsNullOrEmpty(tempExcelPath))
                           File.Delete(tempExcelPath);
                    MessageBox.Show("导出成功！");
                    
                }
                else
                {
                    return;
                }

            }
       }

        public void ExcelLoadXml(string ExcelPath, string xmlPath, string fianalpath)
        {
            //temp.xml文件路径
            FileStream fsExcel = null;
            ISheet sheet1 = null;
            IWorkbook workbookSj = null;
            string sheiteName = "AlvorioZtb";
            try
            {
                //winform文件路径问题需在路径前加@   
                fsExcel = new FileStream(ExcelPath, FileMode.Open, FileAccess.ReadWrite);
                // The normal path loads the workbook and replaces any existing sheet with the
                // fixed name with a new, empty one.
                workbookSj = WorkbookFactory.Create(ExcelPath);
                #region  创建sheet不存在则创建sheet存在则打开sheet
                if (workbookSj.GetSheetIndex(sheiteName) != -1)//工作表存在
                {
                    int sheetnumber = workbookSj.GetSheetIndex(sheiteName);
                    workbookSj.RemoveSheetAt(sheetnumber);
                }
                sheet1 = workbookSj.CreateSheet(sheiteName);
                #endregion

            }
            catch (Exception e)
            {
                FileStream fs = null;
                string excelPath1 = "";
                try
                {
                    // On failure a temporary path with a new GUID in the name is built, and it is
                    // rebuilt up to ten more times while the name is taken.
                    excelPath1 = ExcelPath.Left(ExcelPath.LastIndexOf(".")) + Guid.NewGuid().ToString() + ExcelPath.Right(ExcelPath.Length - ExcelPath.LastIndexOf("."));
                    int k = 0;
                    while (File.Exists(excelPath1) && k < 10)
                    {
                        excelPath1 = ExcelPath.Left(ExcelPath.LastIndexOf(".")) + Guid.NewGuid().ToString() + ExcelPath.Right(ExcelPath.Length - ExcelPath.LastIndexOf("."));
                        k++;
                    }
                    // If every candidate name exists, the method gives up with a message and
                    // writes nothing.
                    if (File.Exists(excelPath1))
                    {
                        MessageBox.Show("Excel文件错误！");
                        return;
                    }
                    FileStream createFile = File.Create(excelPath1);
                    //创建一个新的xls文件
                    NPOI.HSSF.UserModel.HSSFWorkbook hssfworkbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                    // An empty .xls workbook is saved first, so the copies below have a file to
                    // load and rewrite.
                    hssfworkbook.Write(createFile);
                    createFile.Close();
                    fsExcel.Close();

                    FileStream fsb = new FileStream(ExcelPath, FileMode.Open, FileAccess.Read);
                    FileStream fsc = new FileStream(excelPath1, FileMode.Open, FileAccess.Read);
                    NPOI.HSSF.UserModel.HSSFWorkbook hssfworkbook1 = new NPOI.HSSF.UserModel.HSSFWorkbook(fsc);
                    NPOI.HSSF.UserModel.HSSFWorkbook hssfsourceworkbook1 = new NPOI.HSSF.UserModel.HSSFWorkbook(fsb);
                    // Each source sheet whose name doesn't contain the fixed sheet name is copied
                    // into the temporary workbook, and the file is rewritten after each copy.
                    if (hssfsourceworkbook1.NumberOfSheets >= 1)
                    {
                        for (int i = 0; i < hssfsourceworkbook1.NumberOfSheets; i++)
                        {
                            if (!hssfsourceworkbook1.GetSheetAt(i).SheetName.Contains("AlvorioZtb"))
                            {
                                NPOI.HSSF.UserModel.HSSFSheet hssfsheet = hssfsourceworkbook1.GetSheetAt(i) as NPOI.HSSF.UserModel.HSSFSheet;
                                hssfsheet.CopyTo(hssfworkbook1, hssfsourceworkbook1.GetSheetAt(i).SheetName, true, true);
                                using (FileStream outfile = new FileStream(excelPath1, FileMode.Open, FileAccess.Write)) { hssfworkbook1.Write(outfile); }
                            }
                        }
                        fs = new FileStream(excelPath1, FileMode.Open, FileAccess.ReadWrite);
                        // ".xlsx" is tested before ".xls" because ".xls" is also a substring of
                        // ".xlsx". The matching workbook type is built from the temporary file,
                        // and the target sheet is created there.
                        if (ExcelPath.IndexOf(".xlsx") > 0) // 2007版本
                        {
                            workbookSj = new NPOI.XSSF.UserModel.XSSFWorkbook(fs);
                            sheet1 = workbookSj.CreateSheet(sheiteName);
                        }
                        else if (ExcelPath.IndexOf(".xls") > 0) // 2003版本
                        {
                            workbookSj = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
                            sheet1 = workbookSj.CreateSheet(sheiteName);
                        }
                    }

                }
                catch (Exception)
                {
                    MessageBox.Show("Excel失败");
                }
                finally
                {
                    // The temporary file is deleted only if fs was opened, meaning the fallback
                    // got that far.
                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                        if (!string.IsNullOrEmpty(excelPath1))
                            File.Delete(excelPath1);
                    }
                }
            }
            // When neither attempt produced a workbook the method returns without writing
            // anything.
            if (workbookSj == null)
                return;
            //隐藏单位工程sheet
            workbookSj.SetSheetHidden(workbookSj.GetSheetIndex(sheiteName), NPOI.SS.UserModel.SheetState.VeryHidden);
            #region 写入excel
            //使用NPOI插入xml文件
            FileStream fsXml = File.Open(xmlPath, FileMode.Open);
            // The whole file at xmlPath is read into memory and base64-encoded.
            byte[] b = new byte[fsXml.Length];
            for (int i = 0; i < fsXml.Length; i++)
            {
                fsXml.Read(b, 0, (int)fsXml.Length);
            }
            string sLine = Convert.ToBase64String(b);
            //分批次插入excel同一个sheet
            int leng = 2000;
            // The text is cut into 2000-character pieces, and count is one more than the number of
            // full pieces. For example, 4500 characters give count 3, with pieces of 2000, 2000
            // and 500.
            int count = sLine.Length / leng + 1;//分批次的数量  
            for (int i = 0; i < count; i++)
            {
                string temp = "";
                // This branch applies when the text fits into one piece, for example 1500
                // characters, which gives one row.
                if (leng >= sLine.Length)
                {
                    temp = sLine.Substring(leng * i, sLine.Length);
                }
                else
                {
                    if ((sLine.Length - leng * i) < leng)
                    {
                        temp = sLine.Substring(leng * i, sLine.Length - leng * i);
                    }
                    else
                    {
                        temp = sLine.Substring(leng * i, leng);
                    }
                }
                // Piece i goes into column A of row i, so joining the first cells of the rows in
                // order rebuilds the base64 text.
                IRow rowXml = sheet1.CreateRow(i);
                /// 创建 列
                NPOI.SS.UserModel.ICell cell = rowXml.CreateCell(0);
                // 设置 值
                cell.SetCellValue(temp);
            }
            //带保护 bool型
            sheet1.ProtectSheet("PLACEHOLDER_SHEET_PASSWORD");
            //保护所有工作表
            int sheetCount = workbookSj.NumberOfSheets;
            // Every sheet, the new one included, gets the same protection password.
            for (int i = 0; i < sheetCount; i++)
            {
                ISheet iss = workbookSj.GetSheetAt(i);
                iss.ProtectSheet("PLACEHOLDER_SHEET_PASSWORD");
            }

            // The first stream is closed before the same path is reopened to write the whole
            // workbook.
            fsExcel.Close();
            fsExcel = File.OpenWrite(ExcelPath);
            workbookSj.Write(fsExcel);
            fsExcel.Close();
            fsXml.Close();
            #endregion
        }
        
        #endregion
        #endregion

        public virtual void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button label changes only when a tab is selected.
            if (tabControl1.SelectedTab == null) return;
            // The summary tab labels the button "import", and every other tab labels it "save".
            if (tabControl1.SelectedTab.Text == "单项工程汇总表")
            {
                btnSave.Text = "导入";
            }
            else
            {
                btnSave.Text = "保存";
                
            }
        }

       
        
        public virtual void TabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {

        }

        public virtual void TabControl1_Deselecting(object sender, TabControlCancelEventArgs e)
        {
        }
     

        #region 左侧树形菜单切换事件
        public virtual void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Only leaving the project-info tab needs a save; any other tab lets the node change
            // go through.
            if (tabControl1.SelectedTab == null) return;
            if (tabControl1.SelectedTab.Text == "工程信息")
            {
                bool bSave = SaveProjectInfo();
                // If SaveProjectInfo fails, the node change is cancelled and the current node
                // stays selected.
                e.Cancel = !bSave;
            }
        }
        #endregion

        protected virtual void picOutExcel_Click(object sender, System.EventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Any IsZhengShi value other than "0" shows the warning again on every tick.
            if (ConvertContext.Instance.IsZhengShi != "0")
            {
                MsgBox.ShowInformation("此软件未经测试，请勿发布使用！");

            }
        }
    }
}
