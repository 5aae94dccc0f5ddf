/*
 * Backs the main form's toolbar and grid events: it validates and saves project-information grids,
 * imports Excel sheets into the selected tab for the selected unit project, clears a tab's data,
 * and builds, saves and prints the bill file. Most state lives in the ConvertContext.Instance
 * singleton: project file paths, system and project type, the "dic" settings dictionary and
 * SaveQDPath. Each tab's Tag is a table code that looks up its storage table, and each tree node's
 * Tag holds '*'-separated fields whose second field is the unit project number. Generating writes
 * a working copy at StartupPath\清单 and sets SaveQDPath, which printing needs first. An Excel
 * import outside the tool clears SaveQDPath, so the bill must be generated again before printing.
 * ImportTBXml and FhxCheck reach helper assemblies by reflection and pass them an OLE DB (ACE)
 * database and an open connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using Microsoft.Practices.EnterpriseLibrary.Data;
using GalneNix.Bizlogic;
using GalneNix.Component;
using ObraVan;
using ZaldaLio.Common;
using AlvorioPDFPrint;




namespace GalneNix
{
    public partial class MainForm : PopupBaseForm  
    {
        /// <summary>
        /// Loads a bid XML file into the Access project at BFCurrentProjectFilePath through the
        /// TBImport type loaded by reflection. It first deletes existing data for the current
        /// section and unit, then imports, and always returns true. An exception from an invoked
        /// method arrives wrapped in TargetInvocationException and propagates, and the Close at the
        /// end then does not run.
        /// </summary>
        public virtual bool ImportTBXml(string filePathXml)
        {
            Type type = ConvertContext.Instance.assQDPDFWriterDlg.GetType("QingDanImport.TBImport");
            // Two TBImport objects exist from here on. DelInfo runs on this one, and ImportEco
            // runs on the one built by Activator below, which carries the DQInfo value.
            object oQingDanImport = ConvertContext.Instance.assQDPDFWriterDlg.CreateInstance("QingDanImport.TBImport");
            string connecstr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + ConvertContext.Instance.BFCurrentProjectFilePath + ";Persist Security Info=True";
            Database db = DatabaseFactory.CreateDatabase(connecstr, "System.Data.OleDb");
            DbConnection _dbConnection = db.CreateConnection();
            // The open connection is passed into both invoked methods, so it must stay open until
            // the import finishes.
            _dbConnection.Open();

            PropertyInfo piDQInfo = type.GetProperty("DQInfo");
            object oImport = Activator.CreateInstance(type);
            piDQInfo.SetValue(oImport, "", null);


            // Looks up the overload by exact parameter types; GetMethod returns null if TBImport
            // has no such signature, and the Invoke call then throws.
            type.GetMethod("DelInfo", new Type[] { typeof(string), typeof(string), typeof(Database), typeof(DbConnection) })
            .Invoke(oQingDanImport, new object[] {ConvertContext.Instance.BiaoDuanGuid,ConvertContext.Instance.DanWeiGuid, db, _dbConnection });

            // The whole XML file is read into memory and passed as a byte array, together with the
            // section, unit, project type and section type from the context.
            type.GetMethod("ImportEco", new Type[] { typeof(string), typeof(string), typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) })
            .Invoke(oImport, new object[] { ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, ConvertContext.Instance.DanWeiName, File.ReadAllBytes(filePathXml), db, _dbConnection,ConvertContext.Instance.ProjectType,ConvertContext.Instance.BiaoDuanType });
            _dbConnection.Close();
            return true;
        }


        /// <summary>
        /// Empties seven evaluation-check tables in the project at CurrentProjectFilePath. FhxCheck
        /// works on BFCurrentProjectFilePath instead. The deletes run one after another with no
        /// transaction, so if one fails, the tables before it are already empty.
        /// </summary>
        public void ClearFhxCheck()
        {
            string connecstr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + ConvertContext.Instance.CurrentProjectFilePath + ";Persist Security Info=True";
            Database db = DatabaseFactory.CreateDatabase(connecstr, "System.Data.OleDb");
            DbConnection _dbConnection = db.CreateConnection();
            _dbConnection.Open();

            // Each DELETE goes through ExecuteScalar, which runs the statement and returns no
            // useful value here. The order of the tables does not matter because each statement is
            // independent.
            db.ExecuteScalar(CommandType.Text, "delete * from  PingBiao_Eval_QingDanAccordCheck");
            db.ExecuteScalar(CommandType.Text, "delete * from  PingBiao_Eval_OtherAccordCheck");
            db.ExecuteScalar(CommandType.Text, "delete * from  PingBiao_Eval_MathErrors");
            db.ExecuteScalar(CommandType.Text, "delete * from  PingBiao_Eval_QuFeiCheck");
            db.ExecuteScalar(CommandType.Text, "delete * from  PingBiao_Eval_QuFeiErrors");
            db.ExecuteScalar(CommandType.Text, "delete * from  PingBiao_Eve_Resource");
            db.ExecuteScalar(CommandType.Text, "delete * from  PingBiao_Eval_MeasureAccordCheck");
            _dbConnection.Close();
        
        }


        /// <summary>
        /// Runs the helper's QingBiaoReset and then CheckItem by reflection against the project at
        /// BFCurrentProjectFilePath. Reset must come first so the checks start from a cleared
        /// state. The method returns true unless an invoked method throws.
        /// </summary>
        public virtual bool FhxCheck()
        {
            Type type = ConvertContext.Instance.assQingBiao.GetType("Alvorio.PingBiao.QingBiao.QingBiaoHelper");
            object oQingBiaoHelper = ConvertContext.Instance.assQingBiao.CreateInstance("Alvorio.PingBiao.QingBiao.QingBiaoHelper");
            string connecstr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + ConvertContext.Instance.BFCurrentProjectFilePath + ";Persist Security Info=True";
            Database db = DatabaseFactory.CreateDatabase(connecstr, "System.Data.OleDb");
            DbConnection _dbConnection = db.CreateConnection();
            _dbConnection.Open();
            string resultsInfo = "";
            // The first parameter type is resolved as a string. The Database parameter type comes
            // from ConvertContext.typeDatabase, so the overload is matched against the type the
            // helper assembly itself uses.
            type.GetMethod("QingBiaoReset", new Type[] {typeof(string),  ConvertContext.Instance.typeDatabase, typeof(DbConnection),typeof(string),typeof(string) })
            .Invoke(oQingBiaoHelper, new object[] { ConvertContext.Instance.BiaoDuanGuid, db, _dbConnection ,resultsInfo,ConvertContext.Instance.ProjectType });

            type.GetMethod("CheckItem", new Type[] { typeof(string), typeof(string), typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) })
            .Invoke(oQingBiaoHelper, new object[] { ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, ConvertContext.Instance.DanWeiName, db, _dbConnection, resultsInfo, ConvertContext.Instance.ProjectType });
            _dbConnection.Close();
            return true;


        }


        /// <summary>
        /// Locks the "内容" cell of any row whose formatted value is one of three fixed labels and
        /// greys its background. Nothing here makes the cell editable again, so once a row matches
        /// it stays locked for the life of the grid.
        /// </summary>
        public virtual void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            string value = e.Value as string;
            if (value == "项目名称" || value == "项目编号" || value=="建设单位")
            {
                dgv.Rows[e.RowIndex].Cells["内容"].ReadOnly = true;
                dgv.Rows[e.RowIndex].Cells["内容"].Style.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// The summary-sheet tab has its own path: it picks a sheet in a dialog, shows the
        /// resulting PDF, then returns without saving grid data. Every other tab validates and
        /// saves through SaveProjectInfo and raises ItemClearHandler only when that save succeeds.
        /// </summary>
        public virtual void btnSave_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab.Text == "单项工程汇总表")
            {
                TreeNode node = treeView1.SelectedNode;
                // Needs a Tag with at least one '*'. For example, a Tag of "X*0102" gives "0102",
                // and a Tag without '*' throws IndexOutOfRangeException.
                string danweigcno = node.Tag.ToString().Split('*')[1];
                string danweigcname = "";
                // A node label containing "(" is matched against stored unit-project rows by both
                // name and number. If several rows match, the last one wins. Without "(" the name
                // stays empty here, whereas btnImportExcel_Click uses the node text instead.
                if (node.Text.IndexOf("(") != -1)
                {
                    DataView dv = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                    foreach (DataRowView dr in dv)
                    {
                        if (node.Text.Contains(dr["DanWeiGCName"].ToString()) && node.Text.Contains(dr["DanWeiGCNo"].ToString()))
                        {
                            danweigcname = dr["DanWeiGCName"].ToString();
                        }
                    }
                }
                SelectSheet dlg = (new Common()).GetFrm("SelectSheet") as SelectSheet;
                dlg.SheetName = "单项工程汇总表{PDF}";
                dlg.DanWeiGCNo = danweigcno;
                dlg.DanWeiGCName = danweigcname;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string filepath = ConvertContext.Instance.GetPDFData("QingDan_ZTB_Pdffile","单项工程汇总表", danweigcno);
                    FileShowCtl fileshow = tabControl1.SelectedTab.Controls[0] as FileShowCtl;
                    fileshow.ShowFile(filepath,"1", false);
                    // ImageIndex 0 marks the tab as having a file, and -1 removes the mark when no
                    // PDF path came back.
                    if (!string.IsNullOrEmpty(filepath)) tabControl1.SelectedTab.ImageIndex = 0;
                    else
                        tabControl1.SelectedTab.ImageIndex = -1;

                }
                return;
            }
            if (SaveProjectInfo())
            {
                if(ItemClearHandler!=null)  ItemClearHandler(sender, e);
                MsgBox.ShowInformation("保存成功！");
            }
        }

        /// <summary>
        /// Validates every row of the grid bound in the selected tab, then hands the table's
        /// default view to addXMInfoToDB. Rows are checked in order and the first failing row shows
        /// a warning and returns false, so nothing is saved unless all rows pass. Within a row, the
        /// numeric check runs first, then the time check, then the required check.
        /// </summary>
        public virtual bool SaveProjectInfo()
        {
            DataGridView dgv = tabControl1.SelectedTab.Controls[0] as DataGridView;
            DataTable dt = (DataTable)dgv.DataSource;
            foreach (DataRow dr in dt.Rows)
            {
                // Matching uses Contains on the Name column, so any name that includes one of
                // these words, such as a longer label around "工期", is checked as a number.
                if (dr["Name"].ToString().Contains("投标报价") || dr["Name"].ToString().Contains("投标总价") || dr["Name"].ToString().Contains("投标保证金") || dr["Name"].ToString().Contains("控制总价") || dr["Name"].ToString().Contains("工期") || dr["Name"].ToString().Contains("总建筑面积"))
                {
                    if (!GalneNix.Bizlogic.Common.IsNumber(dr["value"].ToString()))
                    {
                        MsgBox.ShowWarning(dr["Name"].ToString() + "不是数字类型,请输入正确的字数！");
                        return false;
                    }

                }
                if (dr["Name"].ToString().Contains("时间"))
                {
                    if(!GalneNix.Bizlogic.Common.IsTime(dr["value"].ToString())) 
                    {
                        MsgBox.ShowWarning(dr["Name"].ToString()+"不是正确的时间格式,请按照提示输入正确的时间！");
                        return false;
                    }

                }
                // Isbt "1" marks a required field. For the three price fields, a value of exactly
                // "0" counts as missing as well as an empty one. So "0" is rejected for those
                // three but accepted for other required fields.
                if (dr["Isbt"].ToString() == "1")
                {
                    if (dr["Name"].ToString().Contains("投标报价") || dr["Name"].ToString().Contains("投标总价") || dr["Name"].ToString().Contains("控制总价"))
                    {
                        if (string.IsNullOrEmpty(dr["value"].ToString())||dr["value"].ToString()=="0")
                        {
                            MsgBox.ShowWarning(dr["Name"].ToString() + "为必填项！");
                            return false;
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(dr["value"].ToString()))
                        {
                            MsgBox.ShowWarning(dr["Name"].ToString() + "为必填项！");
                            return false;
                        }
                    }
                }
            }
            DataView dv = dt.DefaultView;
            ConvertContext.Instance.addXMInfoToDB(dv);
            // The grid is bound to the table, which binds through DefaultView. Clearing the filter
            // after the save leaves every row visible.
            dv.RowFilter = "";
            return true;
        }

        /// <summary>
        /// Saves the selected grid's default view with no validation, then clears its filter. It is
        /// identical in effect to SaveDwProjectInfo.
        /// </summary>
        public virtual bool SaveDxProjectInfo()
        {
            DataGridView dgv = tabControl1.SelectedTab.Controls[0] as DataGridView;
            DataTable dt = (DataTable)dgv.DataSource;
            DataView dv = dt.DefaultView;
            ConvertContext.Instance.addXMInfoToDB(dv);
            dv.RowFilter = "";
            return true;
        }

        public virtual bool SaveDwProjectInfo()
        {
            DataGridView dgv = tabControl1.SelectedTab.Controls[0] as DataGridView;
            DataTable dt = (DataTable)dgv.DataSource;
            DataView dv = dt.DefaultView;
            ConvertContext.Instance.addXMInfoToDB(dv);
            dv.RowFilter = "";
            return true;
        }



        /// <summary>
        /// Imports one Excel sheet into the selected tab for the selected unit project. It runs
        /// guard checks first, then a file dialog and the ExcelImport dialog, then refreshes the
        /// tab and stores the Excel file. Each guard that fails shows a message and returns before
        /// the file dialog, and those early returns skip ItemClearHandler at the end.
        /// </summary>
        public virtual void btnImportExcel_Click(object sender, EventArgs e)
        {
                TreeNode node = treeView1.SelectedNode;
                string danweigcno = treeView1.SelectedNode.Tag.ToString().Split('*')[1];
                string danweigc = "";
                // Resolves the unit project name the same way as btnSave_Click. The difference is
                // that a label without "(" is used as the name directly.
                if (node.Text.Contains("("))
                {
                    DataView dv = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                    foreach (DataRowView dr in dv)
                    {
                        if (node.Text.Contains(dr["DanWeiGCName"].ToString()) && node.Text.Contains(dr["DanWeiGCNo"].ToString()))
                        {
                            danweigc = dr["DanWeiGCName"].ToString();
                        }
                    }
                }
                else
                {
                    danweigc = node.Text;
                }
                #region 二选一项上传判断
                // The two material-list tabs are alternatives to each other. Uploading to one is
                // refused while the other's table already has rows for the same unit project
                // number and name. SysType "1" selects the ZB tables, and any other value selects
                // the TB tables.
                if (tabControl1.SelectedTab.Tag.ToString() == "cbrzcgcylbzj-01")
                {
                    DB _db = new DB(Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                    string tablename = "";
                    if (ConvertContext.Instance.SysType == "1")
                    {
                        tablename = "PingBiao_ZB_CbrgyclMx";
                    }
                    else
                    {
                        tablename = "PingBiao_TB_CbrgyclMx";
                    }
                    // Single quotes are doubled so that a number or name containing an apostrophe
                    // stays inside the SQL string literal.
                    DataView dvv = _db.ExecuteDataView("Select * from " + tablename + " where DanWeiGCNo='" + danweigcno.Replace("'", "''") + "' and DanWeiGCName='" + danweigc.Replace("'", "''") + "'");
                    if (dvv.Count > 0)
                    {
                        MessageBox.Show("此项为二选一菜单，检测到“承包人提供主要材料和工程设备一览表（适用于价格指数差额调整法）”已上传文件，请确认是否继续上传！");
                        return ;
                    }
                }
                else if (tabControl1.SelectedTab.Tag.ToString() == "cbrzcgcylbjg-01")
                {
                    DB _db = new DB(Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                    string tablename = "";
                    if (ConvertContext.Instance.SysType == "1")
                    {
                        tablename = "PingBiao_ZB_CbrZyClMxZjxx";
                    }
                    else
                    {
                        tablename = "PingBiao_TB_CbrZyClMxZjxx";
                    }
                    DataView dvv = _db.ExecuteDataView("Select * from " + tablename + " where DanWeiGCNo='" + danweigcno.Replace("'", "''") + "' and DanWeiGCName='" + danweigc.Replace("'", "''") + "'");
                    if (dvv.Count > 0)
                    {
                        MessageBox.Show("此项为二选一菜单，检测到“承包人提供主要材料和工程设备一览表（适用于造价信息差额调整法）”已上传文件，请确认是否继续上传！");
                        return;
                    }
                }
                #endregion
                #region 清单依赖表判断
                string _schemeCode = tabControl1.SelectedTab.Tag.ToString();
                DataView _dtScheme = ConvertContext.Instance.GetTableInfo(_schemeCode);
                // The tab's table code is looked up in the table configuration, and its
                // SaveDateTable value decides which prerequisite tables must already hold data. An
                // empty configuration result makes the [0] index throw.
                string _saveDataTable = _dtScheme[0]["SaveDateTable"].ToString();
                // The quota and labour-material breakdown sheets depend on the bill item sheet, so
                // they are refused until PingBiao_TB_QingDanItem has rows for this unit project.
                if (_saveDataTable == "PingBiao_TB_QingDanItemDEZJ" || _saveDataTable == "PingBiao_TB_QingDanItemRCJHL")
                {
                    DataView dvv = ConvertContext.Instance.GetData("select * from PingBiao_TB_QingDanItem", danweigcno, danweigc);
                    if (dvv.Count == 0)
                    {
                        MsgBox.ShowInformation("分部分项工程量清单与计价表还未上传，请先上传！");
                        return;
                    }

                }
                // Only when ProjectType is "2" must the bid summary table be loaded before the
                // bill items.
                if (_saveDataTable == "PingBiao_TB_QingDanItem" && ConvertContext.Instance.ProjectType == "2")
                {
                    DataView dvvrate = ConvertContext.Instance.GetData("select * from PingBiao_TB_QdFb", danweigcno, danweigc);
                    if (dvvrate.Count == 0)
                    {
                        MsgBox.ShowInformation("投标报价汇总表还未上传，请先上传！");
                        return;
                    }
                }
                if (_saveDataTable == "PingBiao_TB_QingDanItemRCJHL" && ConvertContext.Instance.ProjectType == "2")
                {
                    string rate = "Xmbm='tb1'";
                    DataView dvv = ConvertContext.Instance.GetData("select * from PingBiao_TB_QingDanItem", danweigcno, danweigc);

                    // The fourth argument adds the extra Xmbm condition to the unit project
                    // filter, so only matching bill item rows count for this check.
                    DataView dvvrate = ConvertContext.Instance.GetData("select * from PingBiao_TB_QingDanItem ", danweigcno, danweigc, rate);

                    if (dvvrate.Count == 0)
                    {
                        MsgBox.ShowInformation("工程量清单表还未上传，请先上传！");
                        return;
                    }
                }
                #endregion

                OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Excel文件(*.xls,*.xlsx)|*.xls;*.xlsx";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // isExcelOpen returning false ends the click without raising ItemClearHandler.
                if (!isExcelOpen(dlg.FileName))
                    return;
                ExcelImport excelImport = (new Common()).GetFrm("ExcelImport") as ExcelImport;
                excelImport.DQInfo = ConvertContext.Instance.DQInfo;
                excelImport.ProjectType = ConvertContext.Instance.ProjectType;
                excelImport.TableGuid = tabControl1.SelectedTab.Tag.ToString();
                excelImport.ExcelPath = dlg.FileName;
                excelImport.DanWeiGCNo = danweigcno;
                excelImport.DanWeiGCName = danweigc;
                if (excelImport.ShowDialog() == DialogResult.OK)
                {
                    // A grid tab holds the grid directly, a PDF tab its viewer; other tabs nest the
                    // grid two container levels down, at Controls[1].Controls[0].
                    if (tabControl1.SelectedTab.Controls[0] is Alvorio.CtlSkin.EpDataGridView )
                    {
                        RefreshGridData(tabControl1.SelectedTab.Controls[0] as DataGridView, tabControl1.SelectedTab, excelImport.DanWeiGCNo);
                    }
                    else if (tabControl1.SelectedTab.Controls[0] is FileShowCtl)
                    {
                        RefreshPDFData(tabControl1.SelectedTab.Controls[0] as FileShowCtl, tabControl1.SelectedTab, excelImport.DanWeiGCNo);
                    }
                    else
                    {
                        RefreshGridData(tabControl1.SelectedTab.Controls[0].Controls[1].Controls[0] as DataGridView, tabControl1.SelectedTab, excelImport.DanWeiGCNo);
                    }
                    //保存excel文件

                    
                    ConvertContext.Instance.SaveBinFile(excelImport.TableGuid, excelImport.ExcelPath, treeView1.SelectedNode.Tag.ToString());
                    
                }
                // Outside the tool, any import invalidates the generated bill path, whatever the
                // import dialog returned. The print button then asks for the bill to be generated
                // again.
                if (!ConvertContext.Instance.IsFromZTBTool) ConvertContext.Instance.SaveQDPath = "";
            }
            if(ItemClearHandler!=null) ItemClearHandler(sender, e);
        }

        public virtual void btnroute_Click(object sender, EventArgs e)
        {

        }



        public virtual void btnpdf_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Deletes the tab's stored rows for the selected unit project, using the configured table
        /// and extra where clause. It then empties the view, removes the stored Excel file and
        /// clears the tab's mark. If the configured table name is empty, no rows are deleted, but
        /// the view and the stored file are still cleared.
        /// </summary>
        public virtual void btnClear_Click(object sender, EventArgs e)
        {
            TabPage tp = tabControl1.SelectedTab;
            string tableGuid = tp.Tag.ToString();
            DataView dv = ConvertContext.Instance.GetTableInfo(tableGuid);
            string saveDataTable = dv[0]["SaveDateTable"].ToString();
            string where = dv[0]["where"].ToString();
            TreeNode node = treeView1.SelectedNode;
            string danweigcno = node.Tag.ToString().Split('*')[1];
            if (!string.IsNullOrEmpty(saveDataTable)) ConvertContext.Instance.ClearData(saveDataTable, danweigcno, where);
            // The grid tab is unbound rather than refreshed. Any tab whose first control is not
            // the skinned grid is treated as a PDF viewer and closed.
            if (tabControl1.SelectedTab.Controls[0] is Alvorio.CtlSkin.EpDataGridView)
            {
                DataGridView dgw = tabControl1.SelectedTab.Controls[0] as DataGridView;
                dgw.DataSource = null;
            }
            else
            {
                FileShowCtl fileshow = tabControl1.SelectedTab.Controls[0] as FileShowCtl;
                fileshow.FileClose();
            }
            ConvertContext.Instance.DelBinFile(tableGuid);
            tabControl1.SelectedTab.ImageIndex = -1;
            if(ItemClearHandler!=null)   ItemClearHandler(sender, e);
        }

        /// <summary>
        /// Builds the bill bytes with ExortEco and writes them as the working copy StartupPath\清单.
        /// Inside the tool, the copy is compressed straight to SaveQDPath, with no schema check and
        /// no success message. Otherwise the user picks a path and the file is written in the form
        /// that the "jmfs" setting selects.
        /// </summary>
        public virtual void GenBtn_Click(object sender, System.EventArgs e)
        {
            DB _db = new DB(Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // Generation only needs at least one stored attachment row with a null ContentType. It
            // does not check that every sheet has been imported.
            DataView dv = _db.ExecuteDataView("Select * from  Frame_AttachStorage where ContentType IS Null");
            if (dv.Count == 0) {
                MsgBox.ShowWarning("尚未导入excel清单，请导入excel后点击生成！！");
                return;
            }

            byte[] billData = null;
            try
            {
                billData = ConvertContext.Instance.ExortEco();
            }
            catch (System.Exception ex)
            {
                MsgBox.ShowError("生成清单失败:"+ex);
                return;
            }
            if (ConvertContext.Instance.IsFromZTBTool)
            {
               
                // The working copy is replaced rather than appended to. Print later compresses
                // this same file again.
                if (File.Exists(Application.StartupPath + "\\清单"))
                    File.Delete(Application.StartupPath + "\\清单");
                File.WriteAllBytes(Application.StartupPath + "\\清单", billData);
                try
                {
                    DelSole.DotZLibCompressor.DotZLib.Compress(Application.StartupPath + "\\清单", ConvertContext.Instance.SaveQDPath);
                }
                catch (Exception ex)
                {
                    MsgBox.ShowError(ex.ToString());
                    return;
                }
                //添加权限
                byte[] data1 = new byte[128];
                for (int i = 0; i < 128; i++)
                {
                    data1[i] = 0x1;
                }
                byte[] array2 = AuthGetFileData(ConvertContext.Instance.SaveQDPath);
                byte[] array3 = new byte[array2.Length + data1.Length];
                array2.CopyTo(array3, 0);
                data1.CopyTo(array3, array2.Length);
                convertfile(ConvertContext.Instance.SaveQDPath, array3);


                
            }
            else
            {
                SaveFileDialog dlg = new SaveFileDialog();
                string houzhui = getHouzhui();
                dlg.Filter = "清单文件(*." + houzhui + ")|*." + houzhui;
                // The default file name is the text of the tree's first root node.
                dlg.FileName = treeView1.Nodes[0].Text;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // SaveQDPath is set before the schema check and reset to empty if the check
                    // fails, so a rejected bill leaves nothing for Print to use.
                    ConvertContext.Instance.SaveQDPath = dlg.FileName;
                    File.WriteAllBytes(Application.StartupPath + "\\清单", billData);
                    
                    // The schema check runs on the working copy before anything is written to the
                    // chosen path, and before a file already there is deleted.
                    if(!ConvertContext.Instance.XSDCheckQD(Application.StartupPath + "\\清单"))
                    {
                        ConvertContext.Instance.SaveQDPath = "";
                        return;
                    }
                    // Deleting only after the check passes means a rejected bill never removes a
                    // file the user already had at that path.
                    if (File.Exists(dlg.FileName))
                        File.Delete(dlg.FileName);

                    // jmfs "0" copies the working copy unchanged. Any value other than "0" or "2",
                    // or a missing key, compresses it to the chosen path.
                    if (ConvertContext.Instance.dic.ContainsKey("jmfs")&&ConvertContext.Instance.dic["jmfs"] == "0")
                    {
                        File.Copy(Application.StartupPath + "\\清单", dlg.FileName,true);
                    }
                    else if(ConvertContext.Instance.dic.ContainsKey("jmfs")&&ConvertContext.Instance.dic["jmfs"]=="2")
                    {
                        // For jmfs "2" the working copy is also copied under a second fixed name
                        // in the startup folder, and Encrypt is given that folder and the target
                        // path. File.Copy here does not overwrite, so an existing file with that
                        // name makes it throw.
                        File.Copy(Application.StartupPath + "\\清单", Application.StartupPath + "\\EflexLabelBar.ocx");
                        qdEncrypt.Encrypt(Application.StartupPath, dlg.FileName, "YOUR_ENCRYPTION_KEY");
                    }
                    else
                    {
                        try
                        {
                            DelSole.DotZLibCompressor.DotZLib.Compress(Application.StartupPath + "\\清单", dlg.FileName);
                        }
                        catch (Exception ex)
                        {
                            MsgBox.ShowError(ex.ToString());
                            return;
                        }
                    }
                    MsgBox.ShowInformation("生成成功");
                    // Opens Explorer with the new file selected.
                    System.Diagnostics.Process.Start("Explorer", "/select," + dlg.FileName);
                }
            }

        }

        /// <summary>
        /// Returns the bill file extension from "dic". The key is chosen by SysType "1" versus any
        /// other value, then, for other values, by QDType 1 versus any other, and finally by
        /// ProjectType "1", "2" or "3". For example, SysType "2", QDType 1 and ProjectType "2" read
        /// "HouGlZhuitb". A missing key or any other ProjectType returns "", which gives the save
        /// dialog the filter "*.".
        /// </summary>
        protected virtual string getHouzhui()
        {
            string houzhui = "";
            if (ConvertContext.Instance.SysType == "1")
            {

                switch (ConvertContext.Instance.ProjectType)
                {
                    case "1":
                        if(ConvertContext.Instance.dic.ContainsKey("HouFjZhuizb")) houzhui = ConvertContext.Instance.dic["HouFjZhuizb"];
                        break;
                    case "2":
                        if (ConvertContext.Instance.dic.ContainsKey("HouGlZhuizb")) houzhui = ConvertContext.Instance.dic["HouGlZhuizb"];
                        break;
                    case "3":
                        if (ConvertContext.Instance.dic.ContainsKey("HouSlZhuizb")) houzhui = ConvertContext.Instance.dic["HouSlZhuizb"];
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (ConvertContext.Instance.QDType == 1)
                {
                    switch (ConvertContext.Instance.ProjectType)
                    {
                        case "1":
                            if(ConvertContext.Instance.dic.ContainsKey("HouFjZhuitb")) houzhui = ConvertContext.Instance.dic["HouFjZhuitb"];
                            break;
                        case "2":
                            if (ConvertContext.Instance.dic.ContainsKey("HouGlZhuitb")) houzhui = ConvertContext.Instance.dic["HouGlZhuitb"];
                            break;
                        case "3":
                            if (ConvertContext.Instance.dic.ContainsKey("HouSlZhuitb")) houzhui = ConvertContext.Instance.dic["HouSlZhuitb"];
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (ConvertContext.Instance.ProjectType)
                    {
                        case "1":
                            if(ConvertContext.Instance.dic.ContainsKey("HouFjZhuikz")) houzhui = ConvertContext.Instance.dic["HouFjZhuikz"];
                            break;
                        case "2":
                            if (ConvertContext.Instance.dic.ContainsKey("HouGlZhuikz")) houzhui = ConvertContext.Instance.dic["HouGlZhuikz"];
                            break;
                        case "3":
                            if (ConvertContext.Instance.dic.ContainsKey("HouSlZhuikz")) houzhui = ConvertContext.Instance.dic["HouSlZhuikz"];
                            break;
                        default:
                            break;
                    }
                }
            }
            return houzhui;
        }

        /// <summary>
        /// Reads the whole file into a byte array sized to the file length, using a single Read
        /// call. FileMode.Open throws if the file does not exist.
        /// </summary>
        protected byte[] AuthGetFileData(string fileUrl)
        {
            FileStream fs = new FileStream(fileUrl, FileMode.Open);
            long size = fs.Length;
            byte[] array = new byte[size];
            fs.Read(array, 0, array.Length);
            fs.Close();
            return array;
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one, so the array replaces the
        /// file's contents entirely.
        /// </summary>
        protected void convertfile(string fileUrl , byte[] array)
        {
            FileStream fs = new FileStream(fileUrl, FileMode.Create);
            fs.Write(array, 0, array.Length);
            fs.Close();
        }

        /// <summary>
        /// Collects a message line for every unit project row with a non-empty Parent_No that has
        /// no rows in tblName. The third argument is only the sheet name used in the message text.
        /// Each line starts with "\n", and an empty result means every such unit project has data.
        /// </summary>
        private string CheckBox(DB db,string tblName,string tblname)
        {
            string strKong = "";
            DataView dv = db.ExecuteDataView("Select * from PingBiao_ZB_DanWeiGC");
            // A null Parent_No makes the comparison unknown, so those rows are filtered out along
            // with the empty ones.
            dv.RowFilter = "Parent_No <> ''";
            foreach (DataRowView dr in dv)
            {
                // Each unit project gets its own query, with quotes doubled in the number.
                DataView dv2 = db.ExecuteDataView("Select * from " + tblName + " where DanWeiGCNO='" + dr["DanWeiGCNO"].ToString().Replace("'", "''") + "'");
                if (dv2.Count == 0)
                {
                    strKong = strKong + "\n" + dr["DanWeiGCName"].ToString() + "的" + tblname + "未上传，请上传excel清单后再进行生成!";
                }
            }
            return strKong;
        }

        /// <summary>
        /// Needs SaveQDPath from an earlier generate. It compresses the working copy into that path
        /// again, converts the working copy to a PDF under StartupPath\tmp and shows it in a modal
        /// viewer. The temporary PDF is deleted only after the viewer closes.
        /// </summary>
        public virtual void btnPrint_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ConvertContext.Instance.SaveQDPath))
            {
                MsgBox.ShowWarning("请先生成清单文件");
                return;
            }
            string tmpdir = Application.StartupPath + "\\tmp"; ;
            if (!Directory.Exists(tmpdir))
                Directory.CreateDirectory(tmpdir);
            // A new GUID file name keeps repeated prints from colliding in the shared tmp folder.
            string tmppdf = tmpdir + "\\" + Guid.NewGuid().ToString() + ".pdf";
            try
            {
                // This overwrites whatever is at SaveQDPath with the compressed working copy,
                // whichever jmfs mode produced that file.
                DelSole.DotZLibCompressor.DotZLib.Compress(Application.StartupPath + "\\清单", ConvertContext.Instance.SaveQDPath);
            }
            catch (Exception ex)
            {
                MsgBox.ShowError(ex.ToString());
                return;
            }
            ConvertContext.Instance.ConvertToPDF(Application.StartupPath + "\\清单", tmppdf);
            PDFView pdfview = new PDFView();
            pdfview.PdfType = "3";
            pdfview.PdfPath = tmppdf;
            pdfview.ShowDialog();
            File.Delete(tmppdf);

        }

    }
}
