/*
 * Helpers on the main form for spreadsheet import. CheckData4 adds numbering columns (FRemark,
 * FRcjId, FB, FGCType) to an imported table, using the row codes in column FF, the target table
 * name and the project type held by the ConvertContext.Instance singleton. CheckData2 matches
 * header definitions against the sheet's cell text and writes each header's Col number into a
 * given row. GetColIndex then finds a column by looking for that Col number in the first row of a
 * table. clearTab and clearZBInfoMx delete earlier data for one unit, and the rest are small form
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Data.OleDb;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using System.Data.SqlClient;
using System.Linq;
using System.Data.OracleClient;
using System.Collections;
namespace GalneNix
{
    /// <summary>
    /// Description of MainForm.
    /// </summary>
    public partial class MainForm : Alvorio.CtlSkin.PopupBaseForm
	{
        /// <summary>
        /// Runs several independent numbering passes in order, each chosen by table name and, for
        /// some, by project type. One table can get more than one pass: PingBiao_TB_Csxm1Mx with
        /// project type 3 gets both FB and FGCType. Every pass walks excelTable.DefaultView, so
        /// that view's sort and filter decide which row counts as first and in what order numbers
        /// are given out.
        /// </summary>
        public virtual void CheckData4(DataTable excelTable, string Tablename, string where, DataView HeaderTbl)
        {
            try
            {
                // FF 3 rows get 1.1, 1.2, … and FF 4 rows get 2.1, 2.2, …. FF 1 rows copy the
                // latest FF 3 label and FF 2 rows copy the latest FF 4 label. For FF 3,1,1,4,2,3
                // that gives 1.1, 1.1, 1.1, 2.1, 2.1, 1.2. An FF 1 row that comes before any FF 3
                // gets "".
                if (Tablename.ToString() == "PingBiao_TB_QingDanItem" || Tablename.ToString() == "PingBiao_ZB_QingDanItem")
                {
                    if (GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1" || GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "6")
                    {
                        // The column is added only when missing, so a second call reuses it.
                        // Add(string) creates a string column, so numbers are stored as text.
                        if (!excelTable.Columns.Contains("FRemark"))
                        {
                            excelTable.Columns.Add("FRemark");
                        }

                        int j = 0;
                        int z = 0;
                        string fRemark1 = "";
                        string fRemark2 = "";
                        int i = 0;

                        foreach (DataRowView dr in excelTable.DefaultView)
                        {
                            // The first view row is skipped and keeps whatever FRemark it had,
                            // DBNull for a new column.
                            if (i == 0)
                            {
                                i++;
                                continue;
                            }

                            string ff = dr["FF"].ToString();
                            if (ff == "3")
                            {
                                j++;
                                dr["FRemark"] = ("1." + j.ToString());
                                fRemark1 = dr["FRemark"].ToString();
                            }
                            else if (ff == "4")
                            {
                                z++;
                                dr["FRemark"] = ("2." + z.ToString());
                                fRemark2 = dr["FRemark"].ToString();
                            }
                            else if (ff == "1")
                            {
                                dr["FRemark"] = (fRemark1);
                            }
                            else if (ff == "2")
                            {
                                dr["FRemark"] = (fRemark2);
                            }
                        }
                    }
                }

                // Every row except FF -1 gets a running 0-based index, and here the first view row
                // is not skipped. FF -1,5,5 gives blank, 0, 1.
                if (Tablename.ToString() == "PingBiao_TB_RcjhzMx")
                {
                    if (GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1" || GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "6")
                    {
                        if (!excelTable.Columns.Contains("FRcjId"))
                        {
                            excelTable.Columns.Add("FRcjId");
                        }
                        //人材设备进场计划汇总表
                        int i = 0;
                        foreach (DataRowView dr in excelTable.DefaultView)
                        {
                            if (dr["FF"].ToString() == "-1")
                                continue;
                            dr["FRcjId"] = (i++);
                        }

                    }
                    
                }
                // Contains is used, not equality, so any table name holding either text as a
                // substring also gets FB numbering.
                if (Tablename.Contains("PingBiao_ZB_MeasureItem_Main") || Tablename.Contains("PingBiao_TB_Csxm1Mx"))
                {
                    if (!excelTable.Columns.Contains("FB"))
                    {
                        excelTable.Columns.Add("FB");
                    }

                    int first = 0;
                    int second = 0;
                    int v = 0;
                    // Codes 1, 2 and 0 each start a new top-level number and restart the second
                    // counter. Any other code gets "top.second", so FF 1,5,5,2,5 gives 1, 1.1,
                    // 1.2, 2, 2.1.
                    foreach (DataRowView dr in excelTable.DefaultView)
                    {
                        // The first view row and FF -1 rows get no FB, and they leave both
                        // counters unchanged. Rows before any FF 1, 2 or 0 are numbered 0.1, 0.2,
                        // ….
                        if (v == 0)
                        {
                            v++;
                            continue;
                        }

                        if (dr["FF"].ToString() == "-1")
                            continue;

                        if (dr["FF"].ToString() == "1")
                        {
                            first++;
                            second = 0;
                            dr["FB"] = first;
                        }
                        else if (dr["FF"].ToString() == "2")
                        {
                            first++;
                            second = 0;
                            dr["FB"] = first;
                        }
                        else if (dr["FF"].ToString() == "0")
                        {
                            first++;
                            second = 0;
                            dr["FB"] = first;
                        }
                        else
                        {
                            second++;
                            dr["FB"] = (first.ToString() + "." + second.ToString());
                        }
                    }
                }

                #region 施工用款计划和预付款计算表单位工程名称号处理

                // Unlike the FB pass, this one needs an exact name match and project type 3. FF 2
                // starts a new unit number and restarts the sequence at 1, and any other row gets
                // "unit.seq". FF 2,5,5,2,5 gives 1, 1.1, 1.2, 2, 2.1. Rows before the first FF 2
                // get 0.1, 0.2.
                if ((Tablename == "PingBiao_TB_Csxm1Mx"
                  || Tablename == "PingBiao_ZB_MeasureItem_Main")
                  && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "3")
                {
                    if (!excelTable.Columns.Contains("FGCType"))
                    {
                        excelTable.Columns.Add("FGCType");
                    }

                    int FinalDanweigc_no = 0;
                    int seq_final = 1;
                    int temp = 0;
                    foreach (DataRowView dr in excelTable.DefaultView)
                    {
                        if (temp == 0)
                        {
                            temp++;
                            continue;
                        }

                        if (dr["FF"].ToString() == "-1")
                            continue;
                        if (dr["FF"].ToString() == "2")
                        {
                            FinalDanweigc_no++;
                            dr["FGCType"] = (FinalDanweigc_no);
                            seq_final = 1;
                        }

                        else
                        {
                            dr["FGCType"] = (FinalDanweigc_no.ToString() + "." + (seq_final++).ToString());
                        }

                    }




                }

                #endregion
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the original exception with its stack trace, so callers
                // see the failure as it was raised.
                throw;
            }
        }

		
        /// <summary>
        /// Works on a copy of the header rows with an extra Exccol column, so the caller's
        /// HeaderTbl is not changed. Each header is compared with every cell of every excelTable
        /// row after both sides are normalized. Each match appends the column name to that header's
        /// Exccol and writes the header's Col into dr under the column. Returns the names of
        /// required unmatched headers when isYjsc is set, otherwise "".
        /// </summary>
        public virtual string CheckData2(DataTable excelTable, DataRow dr, DataView HeaderTbl,bool isYjsc)
        {
            try
            {
                string msg = "";
                System.Collections.Hashtable ht = new Hashtable();
              DataTable header=   HeaderTbl.ToTable();
                header.Columns.Add("Exccol");
                DataView headerTable = new DataView(header);
                foreach (DataRowView drH in headerTable)
                {
                    string cellName = drH["CellName"].ToString();
                    // Full-width parentheses become ASCII ones on both sides, so "金额（元）" matches
                    // "金额(元)".
                    string compCell = cellName.Replace("（", "(").Replace("）", ")");
                    foreach (DataRow drE in excelTable.Rows)
                    {
                        foreach (DataColumn col in excelTable.Columns)
                        {
                            string cbItem = drE[col.ColumnName].ToString();
                            cbItem = cbItem.Trim().Replace("（", "(").Replace("）", ")");
                            // Line breaks, tabs and spaces are all removed from the cell text, so
                            // text wrapped or spaced differently inside a cell still matches.
                            cbItem = cbItem.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "");
                            compCell = compCell.Replace(" ", "");
                            // A header that contains both 其中 and 暂估价 matches any cell containing
                            // 其中, a looser rule than exact equality.
                            if (cbItem == compCell || (compCell.Contains("其中") && compCell.Contains("暂估价") && cbItem.Contains("其中")))
                            {
                                // Exccol collects the matched columns joined by ★ with no repeats.
                                // A header found in F3 and then in F7 ends up as "F3★F7".
                                if (drH["Exccol"].ToString() != "" && !drH["Exccol"].ToString().Split('★').Contains(col.ColumnName))
                                {
                                    drH["Exccol"] += ("★" + col.ColumnName);

                                }
                                else if (drH["Exccol"].ToString() == "")
                                {
                                    drH["Exccol"] = col.ColumnName;
                                }
                                // dr is written on every match, so when two headers match the same
                                // column, the header that comes later in headerTable wins.
                                dr[col.ColumnName] = drH["Col"];
                            }


                        }

                    }

                }

                // The snapshot is taken after the first pass, so it carries the Exccol values just
                // built.
                DataView headerTbl1 = new DataView(headerTable.ToTable());
                // The second pass handles only headers that matched more than one column. All
                // header rows with the same CellName, ordered by CellOrderNum, receive the matched
                // columns in ascending order. Example: two rows named 金额 with Col 5 and 8 matched
                // "F7★F4" give list [4,7], so dr["F4"]=5 and dr["F7"]=8.
                headerTable.RowFilter = "Exccol like '%★%'";
                foreach (DataRowView dr3 in headerTable)
                {
                    headerTbl1.RowFilter = " CellName ='" + dr3["CellName"] + "'";
                    headerTbl1.Sort = "CellOrderNum asc";
                    ArrayList list = new ArrayList();
                    string[] newHeader = dr3["Exccol"].ToString().Split('★');
                    foreach (string st in newHeader)
                    {
                        // Column names must have the form F followed by a number. Convert.ToInt32
                        // throws a FormatException for anything else.
                        list.Add(Convert.ToInt32(st.Replace("F", "")));
                    }
                    // The sort is numeric, so F10 comes after F9 and not after F1.
                    list.Sort();
                    for (int t = 0; t < list.Count && t < headerTbl1.Count; t++)
                    {
                        // Columns beyond the same-named header rows keep the mapping of the
                        // first pass.
                        dr["F" + list[t]] = headerTbl1[t]["Col"];
                        // This updates headerTbl1's rows, a different table from headerTable's.
                        // headerTbl2 reads these updated values below.
                        headerTbl1[t]["Exccol"] = "F" + list[t];
                    }
                }
                if (isYjsc)
                {
                    // headerTbl2 sits on headerTbl1's table, so it sees the column assignments
                    // made in the second pass.
                    DataView headerTbl2 = new DataView(headerTbl1.Table);
                    // Required first-row headers that matched no column are placed right after the
                    // column mapped for the header at Col-1 (not placed when that one has none
                    // either). A header at Col 1 is put in F1.
                    headerTable.RowFilter = "Row=1 and Exccol is null and ShowLength>0";
                    foreach (DataRowView drH in headerTable)
                    {
                        // Each missing name is followed by a comma, for example "甲,乙,".
                        msg += (drH["CellName"].ToString() + ",");

                        #region  处理没有找到的单元格;

                        if (drH["Col"].ToString()=="1")
                        {
                            dr["F1"] = 1;
                        }
                        else
                        {
                            headerTbl2.RowFilter = "Row=1 and Col=" + (Convert.ToInt32(drH["Col"].ToString()) - 1);

                            if (headerTbl2.Count > 0 && headerTbl2[0]["Exccol"].ToString() != "")
                            {
                                // Example: a missing header at Col 4, whose Col 3 neighbour is
                                // mapped to F6, gives dr["F7"] = "4".
                                dr["F" + (Convert.ToInt32(headerTbl2[0]["Exccol"].ToString().Replace("F", "")) + 1)] = drH["Col"].ToString();
                            }

                        }

                        #endregion
                    }
                }

                // Every still-empty cell of dr becomes "0". That marks unmapped columns, which
                // GetColIndex's col!=0 check never matches.
                foreach (DataColumn dc in excelTable.Columns)
                {
                    if (dr[dc.ColumnName].ToString() == "")
                        dr[dc.ColumnName] = "0";
                    
                }
                return msg;
            }
            catch (Exception ex)
            {
                throw;
            }

        }
        
        /// <summary>
        /// Among rows with ShowLength&gt;0, takes the Col of the last header whose trimmed CellName
        /// contains ColHeadName. It then returns the 1-based position of the last column whose
        /// first-row value equals that Col, or 0 if none does. Example: a header at Col 6 and a
        /// first row of "1","0","6" return 3. The RowFilter it sets on HeaderTbl stays after the
        /// call, and dt needs at least one row when it has columns.
        /// </summary>
        public virtual int GetColIndex(string ColHeadName, DataTable dt, DataView HeaderTbl)
        {
            HeaderTbl.RowFilter = "ShowLength>0";
            int col = 0;
            int result = 0;
            foreach (DataRowView dr in HeaderTbl)
            {
                if (dr["CellName"].ToString().Trim().Contains(ColHeadName))
                {
                    col =int.Parse( dr["Col"].ToString());
                }

            }
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Rows[0][i].ToString() == col.ToString()&&col!=0)
                {
                    result = i+1;
                }
            }
            return result;
        }

        #region 配置文件校验

        public virtual void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The tag is read as a type code before the first '*'. The menu opens only for nodes
            // whose type is "DW".
            string nodeXmType = treeView1.SelectedNode.Tag.ToString().Split('*')[0];
            if (nodeXmType == "DW")
                e.Cancel = false;
            else
                e.Cancel = true;
        }
        /// <summary>
        /// 统计出现的次数
        /// </summary>
        /// <param name="str"></param>
        /// <param name="substring"></param>
        /// <returns></returns>
        private int SubstringCount(string str, string substring)
        {
            // Counts non-overlapping occurrences from how much the string shrinks. For "a,b,c" and
            // ",", (5-3)/1 = 2. An empty substring passes Contains, and then Replace throws
            // ArgumentException.
            if (str.Contains(substring))
            {
                string strReplaced = str.Replace(substring, "");
                return (str.Length - strReplaced.Length) / substring.Length;
            }
            return 0;
        }
        #endregion
        #region 清楚数据
        /// <summary>
        /// Clears each saved table listed by GetForTabInfo that passes the TableGuid filter, in
        /// OrderNum order, using each row's own Where condition. An empty DanWeiGCNo clears by unit
        /// name, otherwise by unit number.
        /// </summary>
        public void clearTab(string DanWeiGCNo, string DanWeiGCName)
        {
            DataView dv = GalneNix.Bizlogic.ConvertContext.Instance.GetForTabInfo();
            dv.RowFilter = "TableGuid not like 'XM*%'";
            dv.Sort = "OrderNum asc";
            for (int i = 0; i < dv.Count; i++)
            {
                string where = dv[i]["Where"].ToString();
                string SaveDateTable = dv[i]["SaveDateTable"].ToString();
                if (DanWeiGCNo == "")
                    GalneNix.Bizlogic.ConvertContext.Instance.ClearDataxm(SaveDateTable, DanWeiGCName, where);
                else
                    GalneNix.Bizlogic.ConvertContext.Instance.ClearData(SaveDateTable, DanWeiGCNo, where);
            }

        }
        #endregion

        #region 生成表格

        /// <summary>
        /// Calls the button click handlers directly with this form as sender, so code can trigger
        /// the same action as a click.
        /// </summary>
        public virtual void GenPL()
        {
            Pldrbtn_Click(this, new EventArgs());
        }
        public virtual void GenDC()
        {
            btnView_Click(this, new EventArgs());
        }
        #endregion

        #region 清除数据
        public void clearZBInfoMx(string DanWeiGCNo, string DanWeiGCName)
        {

            // Opens an Access 2007 connection to the current project file that ConvertContext
            // holds.
            string dbConnStr = GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, "");
            GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(dbConnStr, GalneNix.Bizlogic.DB.ProviderType.Access2007);

            // OleDb binds ? markers by position, not by name. The AddWithValue calls must
            // therefore follow the order of the markers, and the names passed are not used for
            // matching.
            string sqlDelete = "delete * from PingBiao_ZBInfoMx where BiaoDuanGuid=? and Attribute1=? and Attribute2=? and MarkValue='1.0'";
            OleDbCommand dcmd = new OleDbCommand(sqlDelete, db.connection_oledb);
            // Prefixing "" turns a null value into an empty string, so a null value is not passed
            // as a parameter.
            dcmd.Parameters.AddWithValue("@BiaoDuanGuid", "" + GalneNix.Bizlogic.ConvertContext.Instance.BiaoDuanGuid);
            dcmd.Parameters.AddWithValue("@Attribute1", "" + DanWeiGCNo);
            dcmd.Parameters.AddWithValue("@Attribute2", "" + DanWeiGCName);
            dcmd.ExecuteNonQuery();
            // The second delete removes log rows where FromIP holds the unit number and
            // OperateType holds the unit name.
            sqlDelete = "delete * from Sys_OperationLog where FromIP=? and OperateType=?";
            dcmd.CommandText = sqlDelete;
            // The parameters from the first delete are cleared so that only the two new values
            // bind to this command's markers.
            dcmd.Parameters.Clear();
            dcmd.Parameters.AddWithValue("@FromIP", "" + DanWeiGCNo);
            dcmd.Parameters.AddWithValue("@OperateType", "" + DanWeiGCName);
            dcmd.ExecuteNonQuery();
            db.CloseConn();
        }

        #endregion

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer's component container before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // Rescales the controls after a resize, but only once autoSizeHelper has been created.
            if (autoSizeHelper != null) autoSizeHelper.UpdateControls();
        }
	}
}
