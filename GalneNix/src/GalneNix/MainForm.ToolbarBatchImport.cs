/*
 * Batch-imports Excel workbooks into the unit project selected in the tree, one file at a time, by
 * matching each workbook sheet to a tab of the main tab control. Each matched sheet is read into a
 * DataTable, given a header row and checked against the tab's column setup, then written to the
 * target table the setup names. After each file the grids are refreshed and each tab is saved.
 * When all files are done, one row records the tabs that got no sheet, and the bottom panels
 * reload for the unit.
 */
#pragma warning disable 1591

namespace GalneNix
{
    using Alvorio.CtlSkin;
    using ZaldaLio.Common;
    using GalneNix.Bizlogic;
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Windows.Forms;

    public partial class MainForm : PopupBaseForm
    {

        public virtual void Pldrbtn_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = this.treeView1.SelectedNode;
            // Only tree nodes whose Tag contains "DW*" are unit projects. The Tag's text after the
            // first '*' becomes danWeiGCNo.
            if ((selectedNode == null) || !selectedNode.Tag.ToString().Contains("DW*"))
            {
                MsgBox.ShowWarning("请先在左侧树节点中选择需要导入得单位工程节点，再进行批量导入！");
            }
            else
            {
                string missingTables = "";
                // The Tag holds "DW*" here, so the split has at least two parts, e.g. "DW*003"
                // gives "003".
                string danWeiGCNo = selectedNode.Tag.ToString().Split(new char[] { '*' })[1];
                string danWeiGCName = "";
                TreeNode selectNode = this.treeView1.SelectedNode;
                if (selectNode.Text.Contains("("))
                {
                    // A node text with "(" shows both name and number, so the bare name is looked
                    // up. A row matches only if the text contains both its DanWeiGCName and its
                    // DanWeiGCNo. The last match wins, and if nothing matches, danWeiGCName stays
                    // empty.
                    DataView dv = GalneNix.Bizlogic.ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                    foreach (DataRowView item in dv)
                    {
                        // Contains means a name that is part of a longer name also matches, so a
                        // later row can replace an earlier match.
                        if (selectNode.Text.Contains(item["DanWeiGCName"].ToString()) && selectNode.Text.Contains(item["DanWeiGCNo"].ToString()))
                        {
                            danWeiGCName = item["DanWeiGCName"].ToString();
                        }
                    }
                }
                else
                {
                    danWeiGCName = selectNode.Text;
                }
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Multiselect = true;
                openFileDialog1.Filter = "Excel文件(*.xls,*.xlsx)|*.xls;*.xlsx";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {

                    try
                    {
                        // FileName is the first selected file, so only that workbook is checked;
                        // on false the handler leaves before anything is cleared.
                        if (!isExcelOpen(openFileDialog1.FileName))
                        {
                            return;
                        }
                        // Both clears run once, before any file is read, with the same number and
                        // name later passed to ImportTable.
                        this.clearTab(danWeiGCNo, danWeiGCName);
                        clearZBInfoMx(danWeiGCNo, danWeiGCName);
                        DataTable dtMxTable = new DataTable();
                        dtMxTable.Columns.Add("TableName");
                        dtMxTable.Columns.Add("TableGuid");
                        dtMxTable.Columns.Add("ExcelPath");
                        dtMxTable.Columns.Add("ExcelName");

                        foreach (TabPage Page in this.tabControl1.TabPages)
                        {
                            DataRow NewRow = dtMxTable.NewRow();
                            // The three values fill TableName, TableGuid and ExcelPath. ExcelPath
                            // starts as "", which the "ExcelPath =''" filter below relies on to
                            // find unmatched tabs.
                            NewRow.ItemArray = new string[] { Page.Text, Page.Tag.ToString(), "" };
                            dtMxTable.Rows.Add(NewRow);
                        }

                        string path = "";
                        foreach (string filePath in openFileDialog1.FileNames)
                        {
                            DataTable tableNameList = new ReadExcel().GetAllSheets(filePath);
                            DataTable dtSheets = new DataTable();
                            dtSheets.Columns.Add("TableName");
                            dtSheets.Columns.Add("TableGuid");
                            dtSheets.Columns.Add("ExcelPath");
                            foreach (DataRow item in tableNameList.Rows)
                            {
                                // Surrounding single quotes are removed first, e.g. 'Sheet 1$'
                                // becomes Sheet 1$, so the "$" test below sees the real end of the
                                // name.
                                string tblName = item["TABLE_NAME"].ToString().TrimStart('\'').TrimEnd('\'');
                                if (!tblName.EndsWith("$"))
                                {
                                    continue;
                                }
                                // "#" becomes "." and the trailing "$" is removed, so the sheet
                                // name can be compared with tab texts.
                                tblName = tblName.Replace("#", ".").TrimEnd('$');
                                DataRow NewRow = dtSheets.NewRow();
                                NewRow.ItemArray = new string[] { tblName, "", filePath };
                                dtSheets.Rows.Add(NewRow);
                            }

                            foreach (DataRow item in dtSheets.Rows)
                            {
                                string tn1 = item["TableName"].ToString();
                                foreach (DataRow item2 in dtMxTable.Rows)
                                {
                                    string tn2 = item2["TableName"].ToString();
                                    // Substring match, first tab in tab order wins: a sheet
                                    // "Summary2" matches a tab "Summary" if no earlier tab
                                    // matched. A tab matched in an earlier file is taken over by a
                                    // later file whose sheet also matches.
                                    if (tn1.Contains(tn2))
                                    {
                                        item2["ExcelPath"] = item["ExcelPath"];
                                        item2["ExcelName"] = item["TableName"];
                                        // path keeps the last file that matched any tab; it is
                                        // later passed to SaveBinFile for every tab.
                                        path = item["ExcelPath"].ToString();
                                        break;
                                    }
                                }
                            }

                            // This builds a newline-separated list of the tabs still without a
                            // sheet in any file read so far, anew for each file, so the list
                            // recorded after the last file names each such tab once.
                            dtMxTable.DefaultView.RowFilter = "ExcelPath =''";
                            missingTables = "";
                            int k = 1;
                            foreach (DataRowView dataRowItem in dtMxTable.DefaultView)
                            {
                                // The last name gets no trailing newline, e.g. missing tabs A and
                                // B give "A\nB".
                                if (k == dtMxTable.DefaultView.Count)
                                {
                                    missingTables += dataRowItem["TableName"].ToString();
                                }
                                else
                                {
                                    missingTables = missingTables + dataRowItem["TableName"].ToString() + "\n";
                                }
                                k++;
                            }
                            // Single quotes are doubled for the filter expression, e.g. o'k.xls
                            // becomes 'o''k.xls', so only the tabs matched to this file are
                            // imported.
                            dtMxTable.DefaultView.RowFilter = "ExcelPath ='" + filePath.Replace("'", "''") + "'";
                            bool timeQdjjSign = false;
                            bool timeCSXMQdjjSign = false;
                            foreach (DataRowView item in dtMxTable.DefaultView)
                            {
                                string tableName = item["ExcelName"].ToString();
                                string excelPath = item["ExcelPath"].ToString();
                                string tableGuid = item["TableGuid"].ToString();
                                #region 清单概价是否按照日期区分，

                                // The flags are reset for each file and set only as rows are
                                // reached in tab order. A detail table is imported only if its
                                // parent table came earlier in the same file's rows.
                                if (tableGuid == "qdjj-01") timeQdjjSign = true;
                                if (tableGuid == "cs2-01") timeCSXMQdjjSign = true;

                                // 如果清单概价不是按照日期区分, 就跳过工程量清单综合单价分析表导入
                                if(!timeQdjjSign && tableGuid == "gclqdzhdjfx-01") continue;
                                if (!timeCSXMQdjjSign && tableGuid == "csxmqdzhdjfx-01") continue;
                                #endregion

                                // Each row reopens its workbook by path: the file of this pass,
                                // whose sheets it was matched to.
                                imExcel.InitWorkbook(excelPath);
                                // The sheet is read by its matched name, with quotes and "$"
                                // already removed.
                                DataTable dt = imExcel.ExcelToDataTable(tableName, false);
                                DataRow dr = dt.NewRow();

                                DataView TableInfo = GalneNix.Bizlogic.ConvertContext.Instance.GetTableInfo(tableGuid);
                                DataView TableHeaderInfo = GalneNix.Bizlogic.ConvertContext.Instance.GetTableHeaderInfo(tableGuid);

                                #region   导入业务数据
                                string tb_guid = item["TableGuid"].ToString();
                                // TableInfo must hold at least one row; its first row gives the
                                // target table and filter for this tab.
                                string ToTableName = TableInfo[0]["SaveDateTable"].ToString();
                                string where = TableInfo[0]["where"].ToString();

                                string ResultColNames = CheckData2(dt, dr, TableHeaderInfo, true);//取出列名

                                // dr, filled by CheckData2, goes in as the first row, above the
                                // sheet's data.
                                dt.Rows.InsertAt(dr, 0);

                                // FF is added after CheckData2 has run. The extra row carries the
                                // returned names, trailing commas trimmed and ";" appended, in
                                // column 0, and is marked "A" in FF.
                                dt.Columns.Add("FF");
                                if (ResultColNames != "")
                                {
                                    DataRow NewRow = dt.NewRow();
                                    ResultColNames = ResultColNames.TrimEnd(',');
                                    NewRow[0] = ResultColNames + ";";
                                    NewRow["FF"] = "A";
                                    dt.Rows.Add(NewRow);
                                }
                                // FZ is added just before CheckData, after the rows above exist.
                                dt.Columns.Add("FZ");
                                CheckData(dt, TableHeaderInfo, TableInfo);
                                string errorInfo = "";
                                int missingCount = 0;
                            // errorInfo and missingCount are not used after this call.
                            GalneNix.Bizlogic.ConvertContext.Instance.ImportTable(dt, TableHeaderInfo.Table, ToTableName, GalneNix.Bizlogic.ConvertContext.Instance.BiaoDuanGuid, GalneNix.Bizlogic.ConvertContext.Instance.DanWeiGuid, danWeiGCNo, danWeiGCName,  out errorInfo, out missingCount);
                                #endregion
                            }
                            foreach (TabPage tab in this.tabControl1.TabPages)
                            {
                                // Only tabs whose first control is a DataGridView are refreshed;
                                // every tab is saved.
                                if (tab.Controls[0] is DataGridView) this.RefreshGridData(tab.Controls[0] as DataGridView, tab, danWeiGCNo);
                                GalneNix.Bizlogic.ConvertContext.Instance.SaveBinFile(tab.Tag.ToString(), path, this.treeView1.SelectedNode.Tag.ToString());
                            }
                            // The success message appears once for each imported file.
                            MsgBox.ShowInformation("导入成功！");
                        }

                        // This runs once after all files, so missingTables is the list built
                        // during the last file.
                        GalneNix.Bizlogic.DB MyAccess2007 = new DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                        string cmdStr = " insert into PingBiao_ZBInfoMx (BookMarkName,BiaoDuanGuid,Attribute1,Attribute2,MarkValue) values (?,?,?,?,'1.0')";
                        // OLE DB parameters are matched by position to the "?" marks, so the
                        // AddWithValue calls must stay in column order.
                        OleDbCommand insCmd = new OleDbCommand(cmdStr, MyAccess2007.connection_oledb);
                        insCmd.Parameters.AddWithValue("@BookMarkName", missingTables);
                        // A null BiaoDuanGuid is stored as DBNull.
                        insCmd.Parameters.AddWithValue("@BiaoDuanGuid", (object)GalneNix.Bizlogic.ConvertContext.Instance.BiaoDuanGuid ?? DBNull.Value);
                        insCmd.Parameters.AddWithValue("@Attribute1", danWeiGCNo);
                        insCmd.Parameters.AddWithValue("@Attribute2", danWeiGCName);
                        insCmd.ExecuteNonQuery();
                        MyAccess2007.CloseConn();

                        this.dockPanelSideBottom.DanWeiGCNo = danWeiGCNo;
                        this.dockPanelSideBottom2.DanWeiGCNo = danWeiGCNo;
                        // SelectedTab must not be null, or this throws and the catch below clears
                        // the tabs.
                        this.dockPanelSideBottom2.TableGuid = this.tabControl1.SelectedTab.Tag.ToString();
                        this.dockPanelSideBottom.LoadInfo();
                        this.dockPanelSideBottom2.LoadInfo();

                    }
                    catch (Exception)
                    {
                        // A failure in any file, or in the final insert, ends in the same clearTab
                        // call used before the import, and no missing-table row is written.
                        this.clearTab(danWeiGCNo, danWeiGCName);
                        MsgBox.ShowError("导入失败！");
                    }
                }
            }
        }
    }
}
