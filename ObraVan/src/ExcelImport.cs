/*
 * Loads a spreadsheet into a grid, lets the user map each sheet column to a configured report
 * field through a combo row at the top, tags every data row with a category code in the FF column,
 * and then writes the tagged rows to the evaluation tables. The order of calls matters: FillData
 * reads the workbook and builds the data table with a mapping row at index 0 and an FF column.
 * setWindow then builds the grid columns and the mapping combos and calls CheckData, which fills
 * FF from the mapping and the table settings. btnImport_Click finally derives numbering columns
 * from FF, clears the target rows and imports. The shared state is the data table behind
 * dataGridView1 and the HeaderTbl view, whose RowFilter and Sort each method changes without
 * restoring them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using ZaldaLio.Common;
using GalneNix.Bizlogic;

namespace ObraVan
{
    /// <summary>
    /// Overrides the base import form's data loading, row tagging, grid layout, row click and
    /// import steps. Everything works on row 0 of the data table as the column-mapping row and on
    /// the string column FF as the per-row tag, where "-1" always means a row to ignore.
    /// </summary>
    public class ExcelImport : GalneNix.ExcelImport
    {
        /// <summary>
        /// Returns true when the text holds at least one digit, counted by a regex match for \d. In
        /// .NET \d also matches non-ASCII decimal digits, so full-width digits count as well. The
        /// tb1 level code in CheckData uses it to split dash-prefixed numbers into two levels.
        /// </summary>
        public bool hasDigit(string content)
        {
            bool containsDigit = false;
            // Regex.Matches throws on a null input, so callers must pass a string. Only the count
            // of matches is used, so one digit is enough: "-a" gives 0 and "-1" gives 1.
            int count = System.Text.RegularExpressions.Regex.Matches(content, @"\d").Count;
            if (count != 0)
            {
                containsDigit = true;
            }
            return containsDigit;
        }

        /// <summary>
        /// Rebuilds the grid's data from the workbook at ExcelPath. It fills the sheet picker once,
        /// loads table settings and header metadata for TableGuid, reads either a merged set of
        /// numbered sheets or the selected sheet, inserts the mapping row at index 0 and adds the
        /// FF tag column. It also binds the result to dataGridView1, so setWindow has to run after
        /// this.
        /// </summary>
        public override void FillData()
        {
            // The workbook must be opened before GetExcelSheets is called, because sheets is read
            // from the workbook that was just loaded.
            imExcel.InitWorkbook(ExcelPath);
            sheets = imExcel.GetExcelSheets();
            // The current selection is saved before the list is filled so that a reload can put it
            // back when the same sheet name is still offered.
            object selecteditem = comboBox1.SelectedItem;
            // The combo is filled only when it is empty, so later calls of FillData keep the
            // user's choice and only re-read the data.
            if (comboBox1.Items.Count == 0)
            {
                foreach (DataRow dr in sheets.Rows)
                {
                    // One fixed reserved sheet name is never offered for import.
                    if (dr["Name"].ToString() != "AlvorioZtb")
                    {
                        comboBox1.Items.Add(dr["Name"].ToString());
                    }

                }
                // Setting SelectedItem to a value that is not in the list, or to null on the first
                // call, leaves SelectedIndex at -1, which starts the fallback chain below.
                comboBox1.SelectedItem = selecteditem;
                if (comboBox1.Items.Count > 0 && comboBox1.SelectedIndex == -1)
                {
                    // First fallback: a sheet whose name equals the form title.
                    comboBox1.SelectedItem = lblTitle.Text;
                }
                if (comboBox1.Items.Count > 0 && comboBox1.SelectedIndex == -1)
                {
                    // Second fallback: the title with the "{PDF}" suffix, the name a sheet gets
                    // when it came from a PDF source.
                    comboBox1.SelectedItem = lblTitle.Text + "{PDF}";
                }
                // Last fallback: the first sheet. With no sheets at all nothing is selected, and
                // the SelectedItem.ToString calls below need a selection.
                if (comboBox1.Items.Count > 0 && comboBox1.SelectedIndex == -1) comboBox1.SelectedIndex = 0;
            }
            // tableInfo supplies the target table name, filter, list texts and import flags.
            // HeaderTbl is the header layout view (CellName, Col, Row, Colspan, ShowLength,
            // CellOrderNum) used by the mapping and tagging code.
            tableInfo = ConvertContext.Instance.GetTableInfo(TableGuid);
            HeaderTbl = ConvertContext.Instance.GetTableHeaderInfo(TableGuid);
            // A PDF table has no header cells and no grid: InitForm prints the chosen sheet.
            if (HeaderTbl == null) return;
            // SaveDateTable and Where decide which data branch runs here and which tagging branch
            // CheckData takes.
            string tbname = tableInfo[0]["SaveDateTable"].ToString();
            string where = tableInfo[0]["Where"].ToString();
            // Sheet names that mark the numbered chapter sheets, which are read together in the
            // multi-sheet branch below.
            string[] jgFlg = { "100", "200", "300", "400", "500", "600", "700", "800", "900" };
            System.Collections.ArrayList SheetArrayList = new System.Collections.ArrayList();
            // Multi-sheet case: ProjectType "2", a bill-of-quantities table and the filter
            // Xmbm='tb1'. Every sheet whose name is exactly one of the jgFlg values is collected,
            // in the order the sheet table lists them.
            if (ProjectType == "2" && (tbname == "PingBiao_ZB_QingDanItem" || tbname == "PingBiao_TB_QingDanItem") && where == "Xmbm='tb1'")
            {
                //如果名字是对应的数字
                foreach (DataRowView dr in sheets.DefaultView)
                {
                    // A sheet name can equal at most one jgFlg entry, so each matching sheet is
                    // added once.
                    foreach (string item in jgFlg)
                    {
                        if (dr["Name"].ToString() == item)
                        {
                            SheetArrayList.Add(dr["Name"].ToString());
                        }
                    }
                }
                //循环表取值
                data = Getexcel(SheetArrayList);
                // When no sheet had a numbered name, or the numbered sheets gave no rows, the
                // selected sheet is read instead, so this branch still works for single-sheet
                // workbooks.
                if (data.Rows.Count == 0)
                {
                    data = imExcel.ExcelToDataTable(comboBox1.SelectedItem.ToString(), false);
                }
                // CheckData2 fills the new row from the table's columns before it is placed at
                // index 0. That row then holds, per sheet column, the header Col number it maps
                // to, which GetColIndex2 and the row-0 combos in setWindow rely on.
                DataRow newrow = data.NewRow();
                CheckData2(data, newrow);
                data.Rows.InsertAt(newrow, 0);
                // FF is added after the mapping row, so row 0 has no tag of its own. Columns.Add
                // with only a name makes a string column, so integer tags written later, such as
                // -1, are stored as the text "-1" that the "-1" comparisons expect.
                data.Columns.Add("FF");
            }
            else
            {
                // Single-sheet case, the same steps as above: read the selected sheet, insert the
                // mapping row at index 0, then add FF.
                DataTable dt = imExcel.ExcelToDataTable(comboBox1.SelectedItem.ToString(), false);
                DataRow newrow = dt.NewRow();
                CheckData2(dt, newrow);
                dt.Rows.InsertAt(newrow, 0);
                dt.Columns.Add("FF");
                data = dt;
            }

            // Automatic columns are off because setWindow builds every grid column by hand and
            // binds it to an F-numbered data column, FF or FD.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = data;
            // The handler is attached on every FillData call.
            dataGridView1.ColumnWidthChanged += dataGridView1_ColumnWidthChanged;
        }

        /// <summary>
        /// Writes the tagged grid rows to the target table. For the Excel source (ShowType "2") it
        /// first derives the numbering columns FGCNR or FJSGZ from the FF tags when the project
        /// type needs them, then clears old rows and imports. Any other ShowType imports from
        /// PDFPath. It reports counts and errors and closes the dialog with OK.
        /// </summary>
        public override void btnImport_Click(object sender, EventArgs e)
        {
            int iCount = 0;
            string errMsg = "";
            string HintsErrMsg = "";
            int ignoredRecord = 0;
            string tbname = "";
            // This local hides the form's TableGuid member and is set only in the PDF branch.
            string TableGuid = "";
            string where = "";
            string Check = tableInfo[0]["Check"].ToString();
            if (ShowType == "2")
            {
                //Excel            
                DataTable dt = dataGridView1.DataSource as DataTable;
                // DataRow lookup by column name falls back to a case-insensitive match, so "where"
                // here reads the same "Where" setting used in FillData and CheckData.
                tbname = tableInfo[0]["SaveDateTable"].ToString();
                where = tableInfo[0]["where"].ToString();
                //如果是清单
                if ((tbname == "PingBiao_TB_QingDanItem" || tbname == "PingBiao_ZB_QingDanItem") && ConvertContext.Instance.ProjectType == "5")
                {
                    // FGCNR is added only once, so a second import on the same table reuses and
                    // overwrites it.
                    if (!dt.Columns.Contains("FGCNR"))
                    {
                        dt.Columns.Add("FGCNR");
                    }
                    // sgcnr holds the custom number of the last heading row. znfld is the item
                    // counter, which starts at 1 again under each heading.
                    string sgcnr = "";
                    int znfld = 1;
                    // These are sheet column positions from the mapping row. A 0 means the header
                    // was not mapped, and the row access "F0" below depends on such a column
                    // existing.
                    int bhcol = GetColIndex2("编号", dt);
                    int zdybhcol = GetColIndex2("自定义编号", dt);

                    int retindex = 0;
                    // DefaultView follows the grid's current sort, so the numbering follows the
                    // order the user sees, not the order the rows were loaded in.
                    foreach (DataRowView dr in dt.DefaultView)
                    {
                        // The first row of the view is skipped. Without a sort this is the mapping
                        // row at index 0.
                        if (retindex == 0)
                        {
                            retindex += 1;
                            continue;
                        }
                        // Rows tagged "-1" are ignored and neither change the prefix nor use up a
                        // counter value.
                        if (dr["FF"].ToString() != "-1")
                        {
                            // A row with an empty 编号 (number) cell is a heading. Its 自定义编号 (custom
                            // number) becomes the new prefix and its own FGCNR.
                            if (dr["F" + bhcol.ToString()].ToString().Trim() == "")
                            {
                                sgcnr = dr["F" + zdybhcol.ToString()].ToString().Trim();
                                dr["FGCNR"] = sgcnr;
                                znfld = 1;
                            }
                            else
                            {
                                // Example: a heading with custom number "A" gets "A", and the next
                                // two item rows get "A.1" and "A.2"; after a heading "B" the next
                                // item gets "B.1".
                                dr["FGCNR"] = sgcnr + "." + znfld.ToString();
                                znfld += 1;
                            }
                        }
                        retindex += 1;
                    }
                }
                //如果是局部清单
                if ((tbname == "PingBiao_TB_QingDanItem" || tbname == "PingBiao_ZB_QingDanItem") && ConvertContext.Instance.ProjectType == "3")
                {
                    // FJSGZ is added only once, so repeated imports overwrite the previous values.
                    if (!dt.Columns.Contains("FJSGZ"))
                    {
                        dt.Columns.Add("FJSGZ");
                    }
                    // dic maps a level to the number last given to a heading at that level. Item
                    // rows (level 10 or 20) never go into it.
                    Dictionary<int, String> dic = new Dictionary<int, string>();
                    // up is the level of the previous counted row (0 before the first one) and
                    // upstr is its number. Skipped rows leave both unchanged.
                    int up = 0;
                    string upstr = "";
                    foreach (DataRowView dr in dt.DefaultView)
                    {
                        int curLevel;
                        // A tag that is not a number parses as 0, so it is skipped in the same way
                        // as -1 and the mapping row.
                        Int32.TryParse(dr["FF"].ToString(), out curLevel);
                        if (curLevel <= 0)
                        {
                            continue;
                        }
                        else
                        {
                            // Level 20 is treated as 10 and 40 as 20. Because 20 is turned into 10
                            // first, an original 20 is not changed again by the 40 check.
                            if (curLevel == 20)
                            {
                                curLevel = 10;
                            }
                            if (curLevel == 40)
                            {
                                curLevel = 20;
                            }
                            // A level above 10 that follows a level of 10 or less starts a fresh
                            // dictionary, and so does a first row above 10, since up starts at 0.
                            if (up <= 10 && curLevel > 10)
                            {
                                dic = new Dictionary<int, string>();
                            }
                            // The first counted row after a reset gets "1", whatever its level.
                            if (dic.Count == 0)
                            {
                                dic.Add(curLevel, "1");
                                dr["FJSGZ"] = "1";
                            }
                            else
                            {
                                // First item under a heading: it takes the heading's number plus
                                // ".1", for example heading "1.2" gives "1.2.1". dic is not
                                // changed.
                                if ((up != 20 && up != 10) && (curLevel == 10 || curLevel == 20))
                                {
                                    dr["FJSGZ"] = upstr + "." + (1).ToString();
                                    up = curLevel;
                                    upstr = dr["FJSGZ"].ToString();
                                    continue;

                                }//下一个是相邻的数值
                                else if ((up == 20 || up == 10) && (curLevel == 10 || curLevel == 20))
                                {
                                    string newstr = "";
                                    if (upstr.Contains("."))
                                    {
                                        // The last dot-separated part is parsed. A part that is
                                        // not a number parses as 0, giving ".1".
                                        string sut = upstr.Substring(upstr.LastIndexOf('.') + 1);
                                        int isut;
                                        Int32.TryParse(sut, out isut);
                                        newstr = upstr.Substring(0, upstr.LastIndexOf('.')) + "." + (isut + 1).ToString();

                                    }
                                    else
                                    {
                                        int iupstr;
                                        Int32.TryParse(upstr, out iupstr);
                                        newstr = (iupstr + 1).ToString();
                                    }
                                    dr["FJSGZ"] = newstr;
                                    up = curLevel;
                                    upstr = dr["FJSGZ"].ToString();
                                    continue;
                                }
                                else
                                {
                                    // A heading row: search downward from the level just above it
                                    // for the nearest level present in dic, which is used as the
                                    // parent.
                                    int parentLevel = curLevel - 1;
                                    while (parentLevel > 0)
                                    {
                                        if (dic.ContainsKey(parentLevel))
                                        {
                                            break;
                                        }
                                        parentLevel -= 1;
                                    }
                                    // With no parent level in dic, the row becomes a new top-level
                                    // number, one more than the largest dotted-free value in dic.
                                    if (parentLevel == 0)
                                    {
                                        // Max on strings compares text, not numbers. On an empty
                                        // sequence Max returns null, TryParse then gives 0, and
                                        // the number becomes "1".
                                        string ss = dic.Values.Where(key => !key.Contains(".")).Max(); //取最大值
                                        int isss;
                                        Int32.TryParse(ss, out isss);
                                        dic[curLevel] = (isss + 1).ToString();
                                        dr["FJSGZ"] = dic[curLevel];
                                    }
                                    else
                                    {
                                        // With a parent, the new number is the parent's number
                                        // plus one more than the largest last part, as a number,
                                        // among dic values directly under that parent (deeper
                                        // numbers left out). With no such values the part becomes 1.
                                        int isss = dic.Values.Where(key => key.StartsWith(dic[parentLevel] + ".") && key.LastIndexOf('.') == dic[parentLevel].Length).Select(s => Int32.Parse(s.Substring(s.LastIndexOf('.') + 1))).DefaultIfEmpty(0).Max(); //取最大值
                                        dic[curLevel] = dic[parentLevel] + "." + (isss + 1).ToString();
                                        dr["FJSGZ"] = dic[curLevel];
                                    }
                                }
                            }
                            // Example trace with FF tags 1, 2, 20, 20, 2, 20 gives "1", "1.1",
                            // "1.1.1", "1.1.2", "1.2", "1.2.1": levels 1 and 2 go through the
                            // parent search, the 20s become items of level 10 numbered from upstr,
                            // and the second level-2 row finds "1.1" under parent "1" and takes
                            // "1.2".
                            up = curLevel;
                            upstr = dr["FJSGZ"].ToString();
                        }

                    }
                }
                // Old rows are removed before the import runs, so the import does not add to what
                // an earlier import left.
                if (!string.IsNullOrEmpty(tbname))
                {
                    //导入前清除旧数据
                    if (DanWeiGCNo == "")
                    {
                        // With no unit-project number, the rows to clear are found by the
                        // unit-project name instead.
                        ConvertContext.Instance.ClearDataxm(tbname, DanWeiGCName, where);
                    }
                    else
                    {
                        // Otherwise the rows are cleared by unit-project number, together with the
                        // table's Where filter.
                        ConvertContext.Instance.ClearData(tbname, DanWeiGCNo, where);
                    }
                }
                // Only SysType "1" uses the overload that also returns hint messages, so
                // HintsErrMsg stays empty for every other SysType.
                if (ConvertContext.Instance.SysType == "1")
                {
                    // The header table passed in is the full table behind HeaderTbl, not the
                    // filtered view. It goes in together with the data table (mapping row and FF
                    // tags included), the bid section and unit GUIDs, and the unit-project number
                    // and name.
                    iCount = ConvertContext.Instance.ImportTable(dt, HeaderTbl.Table, tbname, ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, DanWeiGCNo, DanWeiGCName, out errMsg, out ignoredRecord, out HintsErrMsg);
                }
                else
                {
                    iCount = ConvertContext.Instance.ImportTable(dt, HeaderTbl.Table, tbname, ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, DanWeiGCNo, DanWeiGCName, out errMsg, out ignoredRecord);
                }
            }
            else
            {
                // The PDF path reads the target table and its TableGuid from the settings and
                // imports from PDFPath in place of the unit's earlier PDF. ignoredRecord stays 0 here.
                tbname = tableInfo[0]["SaveDateTable"].ToString();
                TableGuid = tableInfo[0]["TableGuid"].ToString();
                ConvertContext.Instance.ClearData(tbname, DanWeiGCNo, tableInfo[0]["Where"].ToString());
                // Returns the number of imported rows and puts any error text in errMsg.
                iCount = ConvertContext.Instance.ImportPDF(PDFPath, tbname, TableGuid, ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, DanWeiGCNo, DanWeiGCName, out errMsg);
            }
            // Skipped records mean the sheet did not match the expected report layout, so the user
            // is warned that the wrong sheet may have been picked. The import itself has already
            // happened.
            if (ignoredRecord > 0)
            {
                MsgBox.ShowInformation("表格格式与规定报表格式不一致，请确认是否选择正确的表格进行导入！");
            }
            // An empty errMsg gives the success text with the count. Otherwise the count is shown
            // together with the error text.
            if (String.IsNullOrEmpty(errMsg))
            {
                ImportInfo = "成功导入" + iCount.ToString() + "条数据！";
            }
            else
            {
                ImportInfo = "导入" + iCount.ToString() + "条数据！但出错:" + errMsg;
            }
            // Hints are shown even during a batch import. The summary box is not shown in batch
            // mode, but ImportInfo is still set for the caller.
            if (HintsErrMsg != "") MsgBox.ShowInformation(HintsErrMsg);
            if (!IsBatchImport) MsgBox.ShowInformation(ImportInfo);
            // On a modal form, setting DialogResult closes it. OK is returned even when errMsg is
            // not empty.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 获取表头Cell行列
        /// </summary>
        /// <param name="ColHeadName">列头名字</param>
        /// <param name="dt">datagridview数据</param>
        /// <returns>返回列</returns>
        public int GetColIndex2(string ColHeadName, DataTable dt)
        {
            // Finds the sheet column mapped to a header: it looks up the Col of the header whose
            // trimmed CellName matches, then looks for the column whose mapping-row value equals
            // that Col. This leaves HeaderTbl filtered to ShowLength>0, which later users of the
            // view also see. It returns 0 when either step finds nothing.
            HeaderTbl.RowFilter = "ShowLength>0";
            int ColSelect = 0;
            int ColIndex = 0;
            // There is no break, so when several visible headers share the name, the last one in
            // view order wins.
            foreach (DataRowView dr in HeaderTbl)
            {
                if (dr["CellName"].ToString().Trim() == ColHeadName)
                {
                    // Col must hold an integer, or int.Parse throws.
                    ColSelect = int.Parse(dr["Col"].ToString());
                }
            }
            // Row 0 must be the mapping row. ColSelect 0 never matches, so an unknown header gives
            // 0 even if a mapping cell holds "0".
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Rows[0][i].ToString() == ColSelect.ToString() && ColSelect != 0)
                {
                    // The result is the position plus one, because callers build the column name
                    // as "F" + result. For example, Col 3 mapped at position 4 returns 5, and the
                    // caller reads "F5". With several matches the last one wins.
                    ColIndex = i + 1;
                }
            }
            return ColIndex;
        }
        /// <summary>
        /// 返回字符串中包含指定字符串的数量
        /// </summary>
        /// <param name="str">指定字符串</param>
        /// <param name="substring">被查找的字符串</param>
        /// <returns></returns>
        private int SubstringCount(string str, string substring)
        {
            // Counts the non-overlapping occurrences of substring in str by comparing the string
            // length before and after removing them. substring must not be empty, because
            // String.Replace rejects an empty search value.
            if (str.Contains(substring))
            {
                string strReplaced = str.Replace(substring, "");
                // Example: "2.1.3" with "." is 5 characters long and 3 after removal, so (5 - 3) /
                // 1 = 2.
                return (str.Length - strReplaced.Length) / substring.Length;
            }
            return 0;
        }
        /// <summary>
        /// Writes a category tag into FF for each row. The tag is chosen by ProjectType, then by
        /// target table name and Where filter, from the text in a few key columns. Tags are the
        /// keys of the FF combo built in setWindow, and "-1" marks rows to ignore. Some blocks
        /// below are separate if statements, so more than one block can run for the same table, and
        /// the later one wins. This leaves HeaderTbl's RowFilter cleared wherever a block resets
        /// it.
        /// </summary>
        public override void CheckData(System.Data.DataTable dt)
        {
            // tablename is the display name. Only the ProjectType "2" day-work block uses it, to
            // choose the category.
            string tbname = tableInfo[0]["SaveDateTable"].ToString();
            string tablename = tableInfo[0]["TableName"].ToString();
            string where = tableInfo[0]["Where"].ToString();
            // ProjectType "1" reads most key columns straight from HeaderTbl's Col and uses that
            // number as the F column name, without the row-0 mapping that GetColIndex2 uses.
            if (ProjectType == "1")
            {
                if (tbname == "PingBiao_ZB_QingDanItem" || tbname == "PingBiao_TB_QingDanItem")
                {
                    // The filter is cleared first so that hidden headers (ShowLength 0) can also
                    // be found. The first match wins because of the break.
                    int xmbmindex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "项目编码")
                        {
                            xmbmindex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    int xmmcindex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "项目名称")
                        {
                            xmmcindex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }

                    // The loop runs only when 项目编码 (item code) is configured. 项目名称 (item name) is
                    // then read as well, and -1 there would point at a column "F-1".
                    if (xmbmindex > -1)
                    {
                        string errRows = "";
                        // Every row is checked, the mapping row at index 0 included.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string xmbm = dt.Rows[i]["F" + xmbmindex.ToString()].ToString();
                            string xmmc = dt.Rows[i]["F" + xmmcindex.ToString()].ToString();
                            // A name with no code is a section heading and gets 5. The code checks
                            // below are skipped for it.
                            if (xmbm.Length == 0 && xmmc.Length > 0)
                            {
                                dt.Rows[i]["FF"] = 5;//分部
                                continue;
                            }
                            // A valid item code has exactly 12 characters, or contains "B" (any
                            // case, through ToUpper) or "补". Such rows get 1.
                            if (xmbm.Length == 12 || xmbm.ToUpper().Contains("B") || xmbm.Contains("补"))
                            {
                                dt.Rows[i]["FF"] = 1;//正常
                            }
                            else
                            {
                                if (xmbm.Length > 0)
                                {
                                    // Any other non-empty code is ignored and reported with its
                                    // 1-based table position. All such rows are collected into one
                                    // message box shown after the loop. Rows with neither code nor
                                    // name get -1 without a message.
                                    errRows += "第" + (i + 1) + "行项目编码不为空，但由于编码不符合规范，将被识别为无效行，请确认！\n";
                                }
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                        if (!string.IsNullOrEmpty(errRows))
                            MessageBox.Show(errRows, "导入提示");
                    }
                }
                else if (tbname == "PingBiao_TB_RcjhzMx")
                {
                    // Labour-material-machine summary rows count only when both the material name
                    // and the material code are filled.
                    int PBLBIndex = GetColIndex("材料名称", dt);
                    int GCDLIndex = GetColIndex("材料编码", dt);
                    if (PBLBIndex > 0 && GCDLIndex > 0)
                    {
                        //从上到下按顺序找到系统表里序号的值
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string PBLB = dt.Rows[i]["F" + PBLBIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(PBLB) && !string.IsNullOrEmpty(GCDL)) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_ZB_MeasureItem_Main" || tbname == "PingBiao_TB_Csxm1Mx")
                {
                    // Measure-item tables: the name cell alone decides the tag. The checks run in
                    // order and the first contained phrase wins, so a name holding two listed
                    // phrases gets the earlier code.
                    int GCDLIndex = GetColIndex("项目名称", dt);

                    if (GCDLIndex > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (GCDL != "")
                            {
                                if (GCDL.Contains("安全文明施工费"))
                                {
                                    dt.Rows[i]["FF"] = "0";
                                }
                                else if (GCDL.Contains("夜间施工增加费"))
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (GCDL.Contains("提前竣工增加费"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (GCDL.Contains("二次搬运费"))
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (GCDL.Contains("已完工程及设备保护费"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (GCDL.Contains("冬雨季施工增加费"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (GCDL.Contains("行车、行人干扰增加费"))
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (GCDL.Contains("优质工程增加费"))
                                {
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (GCDL.Contains("工程定位复测费"))
                                {
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (GCDL.Contains("特殊地区施工增加费"))
                                {
                                    dt.Rows[i]["FF"] = "9";
                                }
                                else if (GCDL.Contains("其他"))
                                {
                                    dt.Rows[i]["FF"] = "10";
                                }
                                else
                                {
                                    // Unmatched non-empty names get the same code 10 as names with
                                    // 其他 (other). Empty names get -1.
                                    dt.Rows[i]["FF"] = "10";
                                }
                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_FbrgyclMx" || tbname == "PingBiao_TB_Resource" || tbname == "PingBiao_ZB_JiaGongCL") //人材机|加工材
                {
                    // The material column is the first header, in view order, whose name contains
                    // 材料 (material), not only the exact 材料名称.
                    int CLIndex = -1;//材料名称
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "材料名称" || HeaderTbl[j]["CellName"].ToString().Contains("材料"))
                        {
                            CLIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }

                    if (CLIndex > -1)
                    {
                        //从上到下按顺序找到系统表里序号的值
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            string CL = dt.Rows[i]["F" + CLIndex.ToString()].ToString().Replace(" ", "");
                            string leftCell = "";
                            // The cell just left of the material column must also be filled, and
                            // rows named 合计 (total) are ignored. Example: Col 4 checks F4 and F3.
                            // When Col is 0, leftCell stays empty and every row gets -1.
                            if (CLIndex > 0) leftCell = dt.Rows[i]["F" + (CLIndex - 1).ToString()].ToString().Replace(" ", "");
                            if (!string.IsNullOrEmpty(CL) && !string.IsNullOrEmpty(leftCell))
                            {
                                if (CL.Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = -1;
                                }
                                else dt.Rows[i]["FF"] = 0;
                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_ZB_MeasureItem" || tbname == "PingBiao_TB_MeasureItem")//工程量核定单-分部分项
                {
                    // Bill items with separate code and name columns: a name without a code is a
                    // section heading (5).
                    int GCDLIndex = GetColIndex("项目编码", dt);
                    int GCXMIndex = GetColIndex("项目名称", dt);
                    if (GCDLIndex > 0 && GCXMIndex > 0)
                    {
                        //从上到下按顺序找到系统表里序号的值
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string gcdl = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            string gcxm = dt.Rows[i]["F" + GCXMIndex.ToString()].ToString();
                            if (gcdl.Length == 0 && gcxm.Length > 0)
                            {
                                dt.Rows[i]["FF"] = 5;//分部
                                continue;
                            }
                            // A code counts as an item (1) unless it contains 计 (which covers
                            // totals), 投标人 (bidder) or a fixed marker word from report footers.
                            if (gcdl.Length > 0 && !gcdl.Contains("计") && !gcdl.Contains("投标人") && !gcdl.Contains("新点")) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_ZB_OtherItem" || tbname == "PingBiao_TB_OtherItem")
                {
                    // Other-item tables: any trimmed name that does not mention 投标人 (bidder)
                    // becomes 1.
                    int xmmcindex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "项目名称")
                        {
                            xmmcindex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (xmmcindex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string xmmc = dt.Rows[i]["F" + xmmcindex.ToString()].ToString().Trim();
                            if (xmmc.Length > 0 && !xmmc.Contains("投标人")) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }

                // From here the table checks are separate if statements. They run after the chain
                // above, so a table named in both places is tagged again here.
                if (tbname == "PingBiao_ZB_ZanLieJEMX" || tbname == "PingBiao_TB_ZanLieJEMX")
                {
                    int XmbmIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "名称")
                        {
                            XmbmIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (XmbmIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + XmbmIndex.ToString()].ToString().Trim();
                            // Only the exact text 合计 (total) is ignored, so longer total lines
                            // pass as rows.
                            if (Xmbm.Length > 0 && Xmbm != "合计") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                if (tbname == "PingBiao_ZB_CaiLiaoZGMX" || tbname == "PingBiao_TB_CaiLiaoZGMX")
                {
                    int XmbmIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        // Any of three header spellings of the material name column is accepted,
                        // and the first one found is used.
                        if (HeaderTbl[j]["CellName"].ToString() == "材料名称" || HeaderTbl[j]["CellName"].ToString() == "材料名称、规格、型号" || HeaderTbl[j]["CellName"].ToString() == "材料(工程设备)名称、规格、型号")
                        {
                            XmbmIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (XmbmIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + XmbmIndex.ToString()].ToString().Trim();
                            if (Xmbm != "")
                            {
                                // The first contained word wins: 人工 (labour) 10, 未计价材料 (unpriced
                                // material) 13, 材料 (material) 11, 机械 (machinery) 12, 设备
                                // (equipment) 14. Any other non-empty name also gets 11.
                                if (Xmbm.Contains("人工") )
                                {
                                    dt.Rows[i]["FF"] = "10";
                                }
                                else if (Xmbm.Contains("未计价材料") )
                                {
                                    dt.Rows[i]["FF"] = "13";
                                }
                                else if (Xmbm.Contains("材料") )
                                {
                                    dt.Rows[i]["FF"] = "11";
                                }
                                else if (Xmbm.Contains("机械") )
                                {
                                    dt.Rows[i]["FF"] = "12";
                                }
                                else if (Xmbm.Contains("设备") )
                                {
                                    dt.Rows[i]["FF"] = "14";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = "11";
                                }
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }
                }
                // The key column is whichever of 序号 (serial number) or 工程名称 (project name) comes
                // first in the header view.
                if (tbname == "PingBiao_ZB_ZhuanYeGCZGJ" || tbname == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    int XmbmIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "序号" || HeaderTbl[j]["CellName"].ToString() == "工程名称")
                        {
                            XmbmIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (XmbmIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + XmbmIndex.ToString()].ToString().Trim();
                            // Text holding 计 (totals) or the fixed marker word is ignored, and
                            // every other non-empty cell becomes 1.
                            if (Xmbm.Length > 0 && !Xmbm.Contains("计") && !Xmbm.Contains("新点")) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                // Day-work detail: the two columns 项目名称 and 编号 are found in header order. The
                // first becomes GCDLIndex and the later one XMMCIndex, and a second pass over that
                // later column refines the tags.
                if (tbname == "PingBiao_ZB_JiRiGMX" || tbname == "PingBiao_TB_JiRiGMX")    //计日工单价表明细
                {
                    int GCDLIndex = -1;
                    int XMMCIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        // Without a break, a third matching header would overwrite XMMCIndex.
                        if (HeaderTbl[j]["CellName"].ToString() == "项目名称" || HeaderTbl[j]["CellName"].ToString() == "编号")
                        {
                            if (GCDLIndex < 0)
                            {
                                GCDLIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            }
                            else
                            {
                                XMMCIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            }
                        }
                    }

                    if (GCDLIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString().Trim();
                            string Xmbmx = Xmbm.Replace(" ", "");
                            if (Xmbm.Length > 0)//项目名称
                            {
                                // Exact category headings get 4 to 7, subtotals 11, 8 and 9 (also
                                // matched with spaces removed), totals 13. After that, contained
                                // words give 1, 2 and 3 as item categories. Anything else gets -1.
                                if (Xmbm == "人工") dt.Rows[i]["FF"] = "4";
                                else if (Xmbm == "材料") dt.Rows[i]["FF"] = "5";
                                else if (Xmbm == "施工机械") dt.Rows[i]["FF"] = "6";
                                else if (Xmbm == "其他类别") dt.Rows[i]["FF"] = "7";
                                else if (Xmbm == "人工小计" || Xmbmx == "人工小计") dt.Rows[i]["FF"] = "11";
                                else if (Xmbm == "材料小计" || Xmbmx == "材料小计") dt.Rows[i]["FF"] = "8";
                                else if (Xmbm == "施工机械小计" || Xmbmx == "施工机械小计") dt.Rows[i]["FF"] = "9";//施工机械
                                else if (Xmbm == "合计" || Xmbm == "总计") dt.Rows[i]["FF"] = "13";//总计
                                else if (Xmbm.Contains("人工")) dt.Rows[i]["FF"] = "1";
                                else if (Xmbm.Contains("材料")) dt.Rows[i]["FF"] = "2";
                                else if (Xmbm.Contains("机械")) dt.Rows[i]["FF"] = "3";
                                else if (Xmbm.Contains("其他类别")) dt.Rows[i]["FF"] = "11";
                                else dt.Rows[i]["FF"] = "-1";

                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                    // The second pass runs only when a second key column exists. Its matches
                    // overwrite the first pass's tag.
                    if (XMMCIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + XMMCIndex.ToString()].ToString().Trim();
                            string Xmbmx = Xmbm.Replace(" ", "");
                            // Rows already tagged by the first pass enter even when this column is
                            // empty. An empty cell matches none of the checks and falls to the
                            // else branch, which keeps the earlier tag.
                            if (Xmbm.Length > 0 || dt.Rows[i]["FF"].ToString() != "-1")//名称
                            {
                                if (Xmbm == "人工") dt.Rows[i]["FF"] = "4";
                                else if (Xmbm == "材料") dt.Rows[i]["FF"] = "5";
                                else if (Xmbm == "施工机械") dt.Rows[i]["FF"] = "6";
                                else if (Xmbm == "其他类别") dt.Rows[i]["FF"] = "7";
                                else if (Xmbm == "人工小计" || Xmbmx == "人工小计") dt.Rows[i]["FF"] = "11";
                                else if (Xmbm == "材料小计" || Xmbmx == "材料小计") dt.Rows[i]["FF"] = "8";
                                else if (Xmbm == "施工机械小计" || Xmbmx == "施工机械小计") dt.Rows[i]["FF"] = "9";//施工机械
                                else if (Xmbm == "合计" || Xmbm == "总计") dt.Rows[i]["FF"] = "13";//总计
                                else if (Xmbm.Contains("人工")) dt.Rows[i]["FF"] = "1";
                                else if (Xmbm.Contains("材料")) dt.Rows[i]["FF"] = "2";
                                else if (Xmbm.Contains("机械")) dt.Rows[i]["FF"] = "3";
                                else if (Xmbm.Contains("其他类别")) dt.Rows[i]["FF"] = "11";
                                else
                                {
                                    // Rows that do not match keep their first-pass tag, and rows
                                    // already ignored stay "-1".
                                    if (dt.Rows[i]["FF"].ToString() == "-1")
                                    {
                                        dt.Rows[i]["FF"] = "-1";
                                    }
                                }
                            }//名称为空
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                // Scope-detail rows need both a 项目名称 (item name) and a 序号 (serial number) cell,
                // compared with all spaces removed.
                if (tbname == "PingBiao_ZB_ZongChengBFWFMX" || tbname == "PingBiao_TB_ZongChengBFWFMX")// 综合承包范围明细
                {
                    int XmbmIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "项目名称")
                        {
                            XmbmIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    int diyihang = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "序号")
                        {
                            diyihang = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }

                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "项目名称")
                        {
                            XmbmIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (XmbmIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + XmbmIndex.ToString()].ToString().Trim();
                            string diyige = dt.Rows[i]["F" + diyihang.ToString()].ToString().Trim();
                            Xmbm = Xmbm.Replace(" ", "");
                            diyige = diyige.Replace(" ", "");
                            if (Xmbm.Length > 0 && diyige.Length > 0) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                // Fee-file and statutory-fee tables: the fee name, with spaces removed, picks a
                // dotted code that is stored as text in FF.
                if (tbname == "PingBiao_TB_FeiYongWj" || tbname == "PingBiao_Eval_GuiFeiProjectSet" || tbname == "PingBiao_ZB_FeiYongWj")  //投标函工程总价  费用文件明细
                {
                    int FYXMMCindex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "项目名称")
                        {
                            FYXMMCindex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (FYXMMCindex > -1)
                    {
                        // When DQInfo is "39", codes 1 to 3 are used with sub-levels, and
                        // unmatched or empty names get "-1".
                        if (DQInfo == "39")
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                string FYXMMC = dt.Rows[i]["F" + FYXMMCindex.ToString()].ToString().Replace(" ", "");

                                // Only the exact name 规费 (statutory fees) gets "1". The later
                                // checks match by contained text, and the first match wins.
                                if (!string.IsNullOrEmpty(FYXMMC) && FYXMMC == "规费") dt.Rows[i]["FF"] = "1";
                                else if (FYXMMC.Contains("工程排污费")) dt.Rows[i]["FF"] = "1.1";
                                else if (FYXMMC.Contains("安全生产监督费")) dt.Rows[i]["FF"] = "1.2";
                                else if (FYXMMC.Contains("社会保障费")) dt.Rows[i]["FF"] = "1.3";
                                else if (FYXMMC.Contains("养老保险费")) dt.Rows[i]["FF"] = "1.3.1";
                                else if (FYXMMC.Contains("失业保险费")) dt.Rows[i]["FF"] = "1.3.2";
                                else if (FYXMMC.Contains("医疗保险费")) dt.Rows[i]["FF"] = "1.3.3";
                                else if (FYXMMC.Contains("生育保险费")) dt.Rows[i]["FF"] = "1.3.4";
                                else if (FYXMMC.Contains("工伤保险费")) dt.Rows[i]["FF"] = "1.3.5";
                                else if (FYXMMC.Contains("住房公积金")) dt.Rows[i]["FF"] = "1.4";
                                else if (FYXMMC.Contains("税金")) dt.Rows[i]["FF"] = "2";
                                else if (FYXMMC.Contains("合计")) dt.Rows[i]["FF"] = "3";
                                else dt.Rows[i]["FF"] = "-1";

                            }
                        }
                        else
                        {
                            // For any other DQInfo, codes 4 to 5 are used, and every non-empty
                            // name is kept.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                string FYXMMC = dt.Rows[i]["F" + FYXMMCindex.ToString()].ToString().Replace(" ", "");
                                if (FYXMMC.Length > 0)
                                {
                                    // A name that contains 规费 is caught first, even if it also
                                    // holds a sub-item word. Unmatched non-empty names fall to "5"
                                    // along with 税金 (tax).
                                    if (FYXMMC.Contains("规费")) dt.Rows[i]["FF"] = "4";
                                    else if (FYXMMC.Contains("社会保险费") || FYXMMC.Contains("社会")) dt.Rows[i]["FF"] = "4.1";
                                    else if (FYXMMC.Contains("住房公积金")) dt.Rows[i]["FF"] = "4.2";
                                    else if (FYXMMC.Contains("工伤保险") || FYXMMC.Contains("工伤")) dt.Rows[i]["FF"] = "4.3";
                                    else if (FYXMMC.Contains("工程排污费")) dt.Rows[i]["FF"] = "4.4";
                                    else if (FYXMMC.Contains("危险作业意外伤害保险费")) dt.Rows[i]["FF"] = "4.5";
                                    else if (FYXMMC.Contains("税金")) dt.Rows[i]["FF"] = "5";
                                    else dt.Rows[i]["FF"] = "5";

                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = "-1";
                                }
                            }
                        }
                    }
                }
                // Contractor-supplied material tables: a row counts when both the serial number
                // and the name-specification-model cell are filled.
                if (tbname == "PingBiao_ZB_CbrZyClMxZjxx" || tbname == "PingBiao_ZB_CbrgyclMx" || tbname == "PingBiao_TB_CbrZyClMxZjxx" || tbname == "PingBiao_TB_CbrgyclMx")   //承包人提供的主要材料(甲供暂定工程设备)表 ; 承包人提供的材料(设备)表
                {
                    int XmbmIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "序号")
                        {
                            XmbmIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    int FYXMMCindex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "名称、规格、型号")
                        {
                            FYXMMCindex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (XmbmIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + XmbmIndex.ToString()].ToString().Replace(" ", "");
                            // When that header is missing, FYXMMCindex stays -1 and this reads a
                            // column named "F-1".
                            string FYXMMC = dt.Rows[i]["F" + FYXMMCindex.ToString()].ToString().Replace(" ", "");
                            if (!string.IsNullOrEmpty(Xmbm) && !string.IsNullOrEmpty(FYXMMC))
                            {
                                dt.Rows[i]["FF"] = 1;
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }
                }

                // For PingBiao_ZB_JiaGongCL this overrides the 0/-1 tags from the chain above with
                // 1/-1, based only on the material name.
                if (tbname == "PingBiao_ZB_JiaGongCL")//加工材
                {
                    int XmbmIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "材料名称")
                        {
                            XmbmIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }

                    if (XmbmIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string Xmbm = dt.Rows[i]["F" + XmbmIndex.ToString()].ToString().Replace(" ", "");
                            if (!string.IsNullOrEmpty(Xmbm)) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_FywjMx") //费用文件明细
                {
                    // GetColIndex is the base form's lookup. Any result other than -1 is used as
                    // the column number.
                    int FYWJMC = GetColIndex("费用项目", dt);
                    if (FYWJMC > -1)
                    {
                        //从上到下按顺序找到系统表里序号的值
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string fywjmc = dt.Rows[i]["F" + FYWJMC.ToString()].ToString();
                            if (fywjmc != "")
                            {
                                // The checks run in order, so the specific totals 单位工程合计 and
                                // 专业工程合计 must come before the plain 合计 (total), which gets 16,
                                // and 施工技术措施项目费 before the 措施项目费 it contains.
                                if (fywjmc.Contains("单位工程合计"))
                                {
                                    dt.Rows[i]["FF"] = "0";
                                }
                                else if (fywjmc.Contains("专业工程合计"))
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (fywjmc.Contains("分部分项工程费"))
                                {
                                    dt.Rows[i]["FF"] = "11";
                                }
                                else if (fywjmc.Contains("施工技术措施项目费"))
                                {
                                    dt.Rows[i]["FF"] = "122";
                                }
                                else if (fywjmc.Contains("措施项目费"))
                                {
                                    dt.Rows[i]["FF"] = "12";
                                }
                                else if (fywjmc.Contains("施工组织措施费"))
                                {
                                    dt.Rows[i]["FF"] = "121";
                                }
                                else if (fywjmc.Contains("其他项目费"))
                                {
                                    dt.Rows[i]["FF"] = "13";
                                }
                                else if (fywjmc.Contains("规费"))
                                {
                                    dt.Rows[i]["FF"] = "14";
                                }
                                else if (fywjmc.Contains("排污费社保费公积金"))
                                {
                                    dt.Rows[i]["FF"] = "141";
                                }
                                else if (fywjmc.Contains("民工工伤保险费"))
                                {
                                    dt.Rows[i]["FF"] = "142";
                                }
                                else if (fywjmc.Contains("危险作业意外伤害保险费"))
                                {
                                    dt.Rows[i]["FF"] = "143";
                                }
                                else if (fywjmc.Contains("税金"))
                                {
                                    dt.Rows[i]["FF"] = "15";
                                }
                                else if (fywjmc.Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = "16";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = "-1";
                                    // Non-empty names that match nothing are headings and get
                                    // "-1".
                                    continue;          //标题
                                }
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = "-1";
                            }
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_FbrgyclMx" || tbname == "PingBiao_TB_Resource" || tbname == "PingBiao_ZB_JiaGongCL")//人材机|加工材
                {
                    // For FbrgyclMx and Resource this repeats the material-name rule of the first
                    // chain with the same result.
                    int CLIndex = -1;//材料名称
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString() == "材料名称" || HeaderTbl[j]["CellName"].ToString().Contains("材料"))
                        {
                            CLIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }

                    if (CLIndex > -1)
                    {
                        //从上到下按顺序找到系统表里序号的值
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            string CL = dt.Rows[i]["F" + CLIndex.ToString()].ToString().Replace(" ", "");
                            string leftCell = "";
                            if (CLIndex > 0) leftCell = dt.Rows[i]["F" + (CLIndex - 1).ToString()].ToString().Replace(" ", "");
                            if (!string.IsNullOrEmpty(CL) && !string.IsNullOrEmpty(leftCell))
                            {
                                if (CL.Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = -1;
                                }
                                else dt.Rows[i]["FF"] = 0;
                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_ZB_ZbgyclMx" || tbname == "PingBiao_TB_ZyclsbMx")//发包人供应材料明细
                {
                    // Supplier-material rows: the serial number is the first header containing 序号,
                    // joined with the cell to its left when that column number is above 1.
                    int XHIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString().Contains("序号"))
                        {
                            XHIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }

                    if (XHIndex > -1)
                    {
                        //从上到下按顺序找到系统表里序号的值
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString().Replace(" ", "");
                            // Example: with Col 3, the text is F2 + F3, so a number split over two
                            // cells still counts.
                            if (XHIndex - 1 > 0) XH = dt.Rows[i]["F" + (XHIndex - 1).ToString()].ToString().Replace(" ", "") + XH;
                            if (!string.IsNullOrEmpty(XH) && !XH.Contains("合计")) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                // Quota-pricing detail: the 子目名称 (sub-item name) must be filled and not be the
                // header text itself.
                if (tbname == "PingBiao_TB_QingDanItemDEZJ") //投标组价_定额组价写人材机明细页签
                {
                    int DEBHIndex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString().Contains("定额编号"))
                        {
                            DEBHIndex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    int ZMMCINdex = -1;
                    HeaderTbl.RowFilter = "";
                    for (int j = 0; j < HeaderTbl.Count; j++)
                    {
                        if (HeaderTbl[j]["CellName"].ToString().Contains("子目名称"))
                        {
                            ZMMCINdex = int.Parse(HeaderTbl[j]["Col"].ToString());
                            break;
                        }
                    }
                    if (DEBHIndex > -1)
                    {
                        //从上到下按顺序找到系统表里序号的值
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string debh = dt.Rows[i]["F" + DEBHIndex.ToString()].ToString().Replace(" ", "");
                            string zmmc = dt.Rows[i]["F" + ZMMCINdex.ToString()].ToString().Replace(" ", "");
                            // Rows without a 定额编号 (quota number) get 1, and rows with one get 2.
                            if (!string.IsNullOrEmpty(zmmc) && zmmc != "子目名称")
                            {
                                if (debh == "")
                                {
                                    dt.Rows[i]["FF"] = 1;
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 2;
                                }
                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
            }
            else if (ProjectType == "2")
            {
                // ProjectType "2" uses the base GetColIndex, and its loops start at 1 to skip the
                // mapping row.
                if (tbname == "PingBiao_ZB_QingDanItem_BiaoTi" || tbname == "PingBiao_TB_QdFb")
                {
                    int ZHIndex = GetColIndex("章次", dt);
                    // For DQInfo "13", "97" and "30" the chapter text is read from the 科目名称 column
                    // instead of 章次.
                    if (ConvertContext.Instance.DQInfo == "13" || ConvertContext.Instance.DQInfo == "97" || ConvertContext.Instance.DQInfo == "30")
                    {
                        ZHIndex = GetColIndex("科目名称", dt);
                    }
                    if (ZHIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string zhengci = dt.Rows[i]["F" + ZHIndex.ToString()].ToString();
                            // Summary lines get letter tags, checked in order: chapter totals A,
                            // provisional-sum totals B (without 减去) or C (with 减去), day-work total
                            // D, 暂列金额 E, bid total Z. Other text gets 0, and empty cells or the
                            // header get -1.
                            if (string.IsNullOrEmpty(zhengci) || zhengci == "章次") dt.Rows[i]["FF"] = -1;
                            else if (zhengci.Contains("第") && zhengci.Contains("章") && zhengci.Contains("合计")) dt.Rows[i]["FF"] = "A";
                            else if (zhengci.Contains("暂估价合计") && !zhengci.Contains("减去")) dt.Rows[i]["FF"] = "B";
                            else if (zhengci.Contains("暂估价合计") && zhengci.Contains("减去")) dt.Rows[i]["FF"] = "C";
                            else if (zhengci.Contains("计日工合计")) dt.Rows[i]["FF"] = "D";
                            else if (zhengci.Contains("暂列金额")) dt.Rows[i]["FF"] = "E";
                            else if (zhengci.Contains("投标报价")) dt.Rows[i]["FF"] = "Z";
                            else dt.Rows[i]["FF"] = 0;

                        }
                    }
                }
                else if ((tbname == "PingBiao_ZB_QingDanItem" || tbname == "PingBiao_TB_QingDanItem") && where == "Xmbm='tb1'")
                {
                    // tb1 bills: the level of each row comes from the shape of its number in 子目号,
                    // or 细目号 as a fallback, together with the name in 子目名称 or 细目名称.
                    int zihao = GetColIndex("子目号", dt);
                    if (zihao == 0)
                    {
                        zihao = GetColIndex("细目号", dt);
                    }
                    int zmmc = GetColIndex("子目名称", dt);
                    if (zmmc == 0)
                    {
                        zmmc = GetColIndex("细目名称", dt);
                    }
                    if (zihao > 0 && zmmc > 0)
                    {
                        // PreviousZbldCCS is the previous row's shape class (0 at the start).
                        // lastxyzcc is the running depth that becomes FF minus one. hasUpdateTitle
                        // records whether the last class-1 or class-2 row was a short numeric
                        // title.
                        int PreviousZbldCCS = 0;    //上一行编号为x.y.z列数  从1开始
                        int lastxyzcc = 0;//结果列数  从1开始    2.2.2  2.2.1
                        bool hasUpdateTitle = false;
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            int ZBLD = 0;   //当前编号为x.y.z列数
                            string zihaostr = dt.Rows[i]["F" + zihao.ToString()].ToString();
                            string zmmcstr = dt.Rows[i]["F" + zmmc.ToString()].ToString();
                            // Total, title and scope lines are ignored and leave the depth state
                            // unchanged.
                            if (zihaostr.Contains("合计") || zihaostr.Contains("工程量清单") || zihaostr.Contains("工程名称") || zihaostr.Contains("编制范围"))
                            {
                                dt.Rows[i]["FF"] = -1;
                                continue;
                            }
                            else if (zihaostr == "子目号" || zihaostr == "细目号")
                            {
                                dt.Rows[i]["FF"] = -1;
                                continue;//标题
                            }
                            else if (!string.IsNullOrEmpty(zihaostr) && string.IsNullOrEmpty(zmmcstr))
                            {//眉标题	6
                                // A number with no name is a top heading, class 1. It clears
                                // hasUpdateTitle.
                                ZBLD = 1;
                                hasUpdateTitle = false;
                            }
                            else if (!string.IsNullOrEmpty(zihaostr) && !zihaostr.Contains("-") && zihaostr != "100" && zihaostr != "200" && zihaostr != "300" && zihaostr != "400" && zihaostr != "500" && zihaostr != "600" && zihaostr != "700")
                            {
                                // A number of at most two characters with a digit (such as "1" or
                                // "12") is class 2. Longer or digit-free numbers are class 3.
                                // Numbers containing "-" and the exact values 100 to 700 skip this
                                // branch.
                                if (System.Text.RegularExpressions.Regex.IsMatch(zihaostr, @"\d") && zihaostr.Length < 3)//眉标题	6
                                {
                                    ZBLD = 2;
                                    hasUpdateTitle = true;
                                }
                                else
                                {
                                    ZBLD = 3;//主标题	4
                                }
                            }
                            else if (!string.IsNullOrEmpty(zihaostr) && !zihaostr.StartsWith("-"))
                            {//分部
                                // Numbers with an inner dash, such as "101-1", and the exact
                                // values 100 to 700 with a name are class 4.
                                ZBLD = 4;
                            }
                            else if (zihaostr.StartsWith("-"))
                            {//分部
                                // Dash-first numbers are class 6 when they hold a digit ("-1") and
                                // class 5 otherwise ("-a").
                                if (hasDigit(zihaostr))
                                {
                                    ZBLD = 6;
                                }
                                else
                                {
                                    ZBLD = 5;
                                }
                            }
                            else
                            {//数据
                                dt.Rows[i]["FF"] = -1;
                            }
                            // A deeper class raises the depth by exactly one, even when classes
                            // are skipped. An equal class keeps it. A shallower class sets the
                            // depth to its class minus one, or to the class itself when it is 1 or
                            // after a short numeric title.
                            if (ZBLD != 0)
                            {
                                if (PreviousZbldCCS < ZBLD)
                                {
                                    lastxyzcc += 1;
                                }
                                else if (PreviousZbldCCS > ZBLD)
                                {//上大于现
                                    if (ZBLD > 1 && !hasUpdateTitle)
                                    {
                                        lastxyzcc = (ZBLD - 1);
                                    }
                                    else
                                    {
                                        lastxyzcc = (ZBLD);
                                    }
                                }
                                // Example: "100" with no name is class 1 and depth 1, so FF 0.
                                // Then "101-1" is class 4 and FF 1, "-a" is class 5 and FF 2, "-1"
                                // is class 6 and FF 3.
                                dt.Rows[i]["FF"] = (lastxyzcc - 1);
                                PreviousZbldCCS = ZBLD;
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_JiRiGBT" || tbname == "PingBiao_ZB_LxgzMx")
                {
                    // Day-work summary or sporadic-work rows: only the name decides the tag, but
                    // the 金额 (amount) column must be mapped too for the loop to run.
                    int FYXMMCindex = GetColIndex("名称", dt);
                    int BHIndex = GetColIndex("金额", dt);

                    if (FYXMMCindex > 0 && BHIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string FYXMMC = dt.Rows[i]["F" + FYXMMCindex.ToString()].ToString();
                            string BHV = dt.Rows[i]["F" + BHIndex.ToString()].ToString();
                            // Totals written with or without a double space are ignored. Names
                            // with 人工 or 劳务 get 1, 材料 2 and 机械 3, and anything else -1.
                            if (!string.IsNullOrEmpty(FYXMMC) && !FYXMMC.Contains("合  计") && !FYXMMC.Contains("合计"))
                            {
                                if (FYXMMC.Contains("人工") || FYXMMC.Contains("劳务")) dt.Rows[i]["FF"] = 1;
                                else if (FYXMMC.Contains("材料")) dt.Rows[i]["FF"] = 2;
                                else if (FYXMMC.Contains("机械")) dt.Rows[i]["FF"] = 3;
                                else dt.Rows[i]["FF"] = -1;
                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }

                else if (tbname == "PingBiao_ZB_JiRiGMX" || tbname == "PingBiao_TB_JiRiGMX")   //计日工单价表明细
                {
                    // Day-work detail: the category comes from this table's own name, not from the
                    // row, so every valid row of one sheet gets the same tag.
                    int FYXMMCindex = GetColIndex("编号", dt);
                    int BHIndex = GetColIndex("子目名称", dt);
                    if (FYXMMCindex > 0 && BHIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string FYXMMC = dt.Rows[i]["F" + FYXMMCindex.ToString()].ToString();
                            string BHV = dt.Rows[i]["F" + BHIndex.ToString()].ToString();
                            // A row is valid when both the number and the sub-item name are filled
                            // and the number is not the header text 编号.
                            if (tablename.Contains("劳务") && !string.IsNullOrEmpty(FYXMMC) && !string.IsNullOrEmpty(BHV) && FYXMMC != "编号") dt.Rows[i]["FF"] = 1;
                            else if (tablename.Contains("材料") && !string.IsNullOrEmpty(FYXMMC) && !string.IsNullOrEmpty(BHV) && FYXMMC != "编号") dt.Rows[i]["FF"] = 2;
                            else if (tablename.Contains("机械") && !string.IsNullOrEmpty(FYXMMC) && !string.IsNullOrEmpty(BHV) && FYXMMC != "编号") dt.Rows[i]["FF"] = 3;
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }

                else if (tbname == "PingBiao_TB_QingDanItemRCJHL")//投标组价表完整_人材机含量明细 
                {
                    // Resource-content detail needs the code, sub-item name and unit columns all
                    // mapped.
                    int CodeIndex = GetColIndex("编码", dt);
                    int ZMMCIndex = GetColIndex("子目名称", dt);
                    int DWIndex = GetColIndex("单位", dt);
                    if (CodeIndex > 0 && ZMMCIndex > 0 && DWIndex > 0)
                    {//从上到下按顺序找到系统表里序号的值
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Code = dt.Rows[i]["F" + CodeIndex.ToString()].ToString();
                            string ZMMC = dt.Rows[i]["F" + ZMMCIndex.ToString()].ToString();
                            string DW = dt.Rows[i]["F" + DWIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Code) && !string.IsNullOrEmpty(ZMMC))
                            {
                                // The checks run in order: a dashed code is a quota line (4), the
                                // exact name 人工 is labour (1), a unit with 台班 (machine shift) is
                                // machinery (3), and everything else is material (2).
                                if (Code.Contains("-")) dt.Rows[i]["FF"] = 4;
                                else if (ZMMC == "人工") dt.Rows[i]["FF"] = 1;
                                else if (DW.Contains("台班")) dt.Rows[i]["FF"] = 3;
                                else dt.Rows[i]["FF"] = 2;

                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if ((tbname == "PingBiao_ZB_RcjhzMx" || tbname == "PingBiao_TB_RcjhzMx") && where == "Pblb='CL'")
                {//材料
                    // Material summary (Pblb='CL'): every named row other than the header is
                    // material, 2.
                    int MCIndex = GetColIndex("名称", dt);
                    if (MCIndex > 0)
                    {//从上到下按顺序找到系统表里序号的值
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string MC = dt.Rows[i]["F" + MCIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(MC) && MC != "名称")
                                dt.Rows[i]["FF"] = 2;
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if ((tbname == "PingBiao_ZB_RcjhzMx" || tbname == "PingBiao_TB_RcjhzMx") && where == "Pblb='RCJ'")
                {//人材机
                    // Full resource summary (Pblb='RCJ'): the unit is checked first (工日 labour 1,
                    // 台班 machinery 3), then the name (concrete 4, provisional equipment 5). The
                    // rest is material, 2.
                    int MCIndex = GetColIndex("名称", dt);
                    int DWIndex = GetColIndex("单位", dt);
                    if (MCIndex > 0 && DWIndex > 0)
                    {//从上到下按顺序找到系统表里序号的值
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string MC = dt.Rows[i]["F" + MCIndex.ToString()].ToString();
                            string DW = dt.Rows[i]["F" + DWIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(MC) && !string.IsNullOrEmpty(DW))
                            {
                                if (DW.Contains("工日"))
                                {
                                    dt.Rows[i]["FF"] = 1;
                                }
                                else if (DW.Contains("台班"))
                                {
                                    dt.Rows[i]["FF"] = 3;
                                }
                                else if (MC.Contains("砼") || MC.Contains("混凝土"))
                                {
                                    dt.Rows[i]["FF"] = 4;
                                }
                                else if (MC.Contains("设备暂估价"))//加工硬代码,否则会被识别为材料
                                {
                                    dt.Rows[i]["FF"] = 5;
                                }
                                else
                                    dt.Rows[i]["FF"] = 2;
                            }
                            else dt.Rows[i]["FF"] = -1;

                        }
                    }
                }
                else if ((tbname == "PingBiao_ZB_RcjhzMx" || tbname == "PingBiao_TB_RcjhzMx") && where == "Pblb='GC'")
                {//配合比材料
                    // Mix-proportion materials (Pblb='GC'): every named row other than the header
                    // gets 5.
                    int MCIndex = GetColIndex("名称", dt);
                    if (MCIndex > 0)
                    {//从上到下按顺序找到系统表里序号的值
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string MC = dt.Rows[i]["F" + MCIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(MC) && MC != "名称")
                                dt.Rows[i]["FF"] = 5;
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if ((tbname == "PingBiao_ZB_QingDanItem" || tbname == "PingBiao_TB_QingDanItem") && where == "Xmbm='ZY'")
                {//专业工程暂估价：项目序号	专业工程名称	投标金额X系数(%)	折扣金额	金额		备注
                    // Specialist provisional-sum rows count when both serial number and work name
                    // are filled. Totals and the header text are ignored.
                    int XMXHIndex = GetColIndex("序号", dt);
                    int GCMCIndex = GetColIndex("专业工程名称", dt);
                    if (XMXHIndex > 0 && GCMCIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XMXH = dt.Rows[i]["F" + XMXHIndex.ToString()].ToString();
                            string GCMCV = dt.Rows[i]["F" + GCMCIndex.ToString()].ToString();
                            if (XMXH.Contains("合计") || XMXH == "序号")
                            {
                                dt.Rows[i]["FF"] = -1;
                                continue;
                            }
                            else if (XMXH == "序号")
                            {
                                dt.Rows[i]["FF"] = -1;
                                continue;//标题
                            }
                            else if (!string.IsNullOrEmpty(XMXH) && !string.IsNullOrEmpty(GCMCV))
                            {
                                dt.Rows[i]["FF"] = 1;
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }

                        }
                    }
                }
                else if (tbname == "PingBiao_ZB_JiaGongCL" || tbname == "PingBiao_TB_FbrgyclMx")//主材料单
                {
                    // Main material list: any non-empty material name gets 1.
                    int CLIndex = GetColIndex("材料名称", dt);
                    if (CLIndex > 0)
                    {//从上到下按顺序找到系统表里序号的值
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string CL = dt.Rows[i]["F" + CLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(CL))
                                dt.Rows[i]["FF"] = 1;
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_ZB_ZhuanYeGCZGJ" || tbname == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    //暂估价：项目序号	专业工程明细	投标金额X系数(%)	折扣金额	金额		备注
                    int ZYGCMXIndex = GetColIndex("子目名称", dt);
                    // Specialist provisional-sum detail: any non-empty sub-item name gets 1.
                    if (ZYGCMXIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string ZYGCMX = dt.Rows[i]["F" + ZYGCMXIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(ZYGCMX))
                                dt.Rows[i]["FF"] = 1;
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
            }
            else if (ProjectType == "3")
            {
                // ProjectType "3" fee file: rows need a serial number and a work-item name that
                // are not header text. The name picks a code from 1 to 8, and the first match
                // wins.
                if (tbname == "PingBiao_TB_FywjMx")
                {
                    int XHIndex = GetColIndex("序号", dt);
                    int GCXMIndex = GetColIndex("工程项目名称", dt);
                    if (XHIndex > 0 && GCXMIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string xh = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string gcxm = dt.Rows[i]["F" + GCXMIndex.ToString()].ToString();
                            // The serial "工程名称:" is the sheet's title line and is ignored.
                            if (xh != "" && gcxm != "" && xh != "序号" && xh != "工程名称:")
                            {
                                if (gcxm.Contains("分类分项"))
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (gcxm.Contains("建筑工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.1";
                                }
                                else if (gcxm.Contains("安装工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.2";
                                }
                                else if (gcxm.Contains("措施项目"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (gcxm.Contains("其他项目"))
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (gcxm.Contains("零星工作项目"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (gcxm.Contains("税金"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (gcxm.Contains("其他费用（在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (gcxm.Contains("其他费用（不在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (gcxm.Contains("工程造价"))
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else
                                {
                                    // Non-empty names that match nothing also get "8".
                                    dt.Rows[i]["FF"] = "8";
                                    continue;
                                }

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = "-1";
                            }
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_QingDanItem" || tbname == "PingBiao_ZB_QingDanItem")
                {
                    // ProjectType "3" bills: the serial number, name and unit columns give each
                    // row a level, which btnImport_Click later turns into FJSGZ numbers.
                    int XHIndex = GetColIndex("序号", dt);
                    if (XHIndex == 0)
                    {
                        XHIndex = GetColIndex("项目序号", dt);
                    }
                    int CLIndex = GetColIndex("项目名称", dt);
                    int DWIndex = GetColIndex("单位", dt);
                    if (DWIndex == 0)
                    {
                        DWIndex = GetColIndex("计量单位", dt);
                    }
                    // The FMainBQItem column is only created here, so it exists before the import.
                    if (!dt.Columns.Contains("FMainBQItem"))
                    {
                        dt.Columns.Add("FMainBQItem");
                    }
                    if (XHIndex > 0 && CLIndex > 0 && DWIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string CL = dt.Rows[i]["F" + CLIndex.ToString()].ToString();
                            string DW = dt.Rows[i]["F" + DWIndex.ToString()].ToString();
                            // A row with no unit is a heading. Its level is the number of dots in
                            // the serial number plus one.
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(CL) && !XH.Contains("组号") && !XH.Contains("序号") && DW == "")
                            {

                                // Example: "2.1.3" has two dots and gets level "3". Nine or more
                                // dots give "20", the same tag as an item row.
                                int xhshu = SubstringCount(XH, ".");
                                if (xhshu == 0)
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (xhshu == 1)
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (xhshu == 2)
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (xhshu == 3)
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (xhshu == 4)
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (xhshu == 5)
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (xhshu == 6)
                                {
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (xhshu == 7)
                                {
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (xhshu == 8)
                                {
                                    dt.Rows[i]["FF"] = "9";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = "20";
                                }
                            }
                            else if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(CL) && !XH.Contains("组号") && !XH.Contains("序号") && DW != "")
                            {
                                // A row with a unit is a priced item and gets "20", which the
                                // import treats as level 10.
                                dt.Rows[i]["FF"] = "20";
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = "-1";
                            }
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_Csxm1Mx" || tbname == "PingBiao_ZB_MeasureItem_Main" || tbname == "PingBiao_TB_OtherItem" || tbname == "PingBiao_TB_GCDJHZ" || tbname == "PingBiao_ZB_MeasureItem" || tbname == "PingBiao_ZB_OtherItem" || tbname == "PingBiao_ZB_ZbgyssMx")
                {

                    // Measure, other-item and supplier tables: a row counts when serial number and
                    // item name are both filled and the serial is not the header text.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("项目名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (XH != "" && GCDL != "" && XH != "序号") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_TB_LxgzMx" || tbname == "PingBiao_ZB_LxgzMx")
                {

                    // Sporadic-work list: category remembers the last category heading, so numbered
                    // rows below it inherit its category.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("名称", dt);
                    int category = 1;
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            // Exact headings set the category and get 7, 8 or 9. Numbered rows get
                            // the current category (1 labour, 2 material, 3 machinery), and unnumbered
                            // subtotals get 4, 5 or 6. Example: 人工 then "1 Worker" gives 7 then 1.
                            if (GCDL == "人工")
                            {
                                category = 1;
                                dt.Rows[i]["FF"] = 7;
                            }
                            else if (GCDL == "材料")
                            {
                                category = 2;
                                dt.Rows[i]["FF"] = 8;
                            }
                            else if (GCDL == "施工机械")
                            {
                                category = 3;
                                dt.Rows[i]["FF"] = 9;
                            }
                            else if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL)) dt.Rows[i]["FF"] = category;
                            else if (string.IsNullOrEmpty(XH) && GCDL.Contains("人工小计")) dt.Rows[i]["FF"] = "4";
                            else if (string.IsNullOrEmpty(XH) && GCDL.Contains("材料小计")) dt.Rows[i]["FF"] = "5";
                            else if (string.IsNullOrEmpty(XH) && GCDL.Contains("施工机械小计")) dt.Rows[i]["FF"] = "6";
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_Gcslbmx")
                {

                    // Engineering-category rows: a numbered 建筑工程 (building works) or 安装工程
                    // (installation works) row sets GCDLV to 0 or 1. Unnumbered rows below it,
                    // except the 取费基础 line, inherit that value.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("工程类别", dt);
                    int GCDLV = 0;
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && GCDL.Contains("建筑工程"))
                            {
                                GCDLV = 0;
                                dt.Rows[i]["FF"] = GCDLV;
                            }
                            else if (!string.IsNullOrEmpty(XH) && GCDL.Contains("安装工程"))
                            {
                                GCDLV = 1;
                                dt.Rows[i]["FF"] = GCDLV;
                            }
                            else if (string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "取费基础") dt.Rows[i]["FF"] = GCDLV;
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_SCHNTPHBCLF" || tbname == "PingBiao_TB_ZbgyclMx" || tbname == "PingBiao_TB_Zxcgzyclysjghz" || tbname == "PingBiao_ZB_Sgjxtsfhz" || tbname == "PingBiao_TB_Sgjxtsfhz" || tbname == "PingBiao_TB_GCDJJS" || tbname == "PingBiao_ZB_ZbgyclMx" || tbname == "PingBiao_TB_FbrgyclMx" || tbname == "PingBiao_ZB_JiaGongCL")//主材设备
                {

                    // Main-material and equipment tables: a row counts when serial number and
                    // material name are both filled.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("材料名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL)) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_ZB_ZbgySbMx")
                {

                    // Supplied-equipment list: serial number and equipment name both filled gives
                    // 1.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("设备名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL)) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_TB_RcjhzMx" && where == "Rcjlb='3'")
                {
                    // Machinery summary (Rcjlb='3'): numbered rows with a machine name other than
                    // the header text.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("机械名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "机械名称") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_TB_RcjhzMx" && where == "Rcjlb='2'")
                {

                    // Material summary (Rcjlb='2'): numbered rows with a material name other than
                    // the header text.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("材料名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "材料名称") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_TB_Resource")
                {
                    // Resource list: numbered rows with a name other than the header text.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "名称") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
            }
            else if (ProjectType == "5")
            {
                // ProjectType "5" cost summary: names pick the part codes 1 to 9. 静态总投资 is checked
                // before 总投资, so the static total gets 6 and not 9.
                if (tbname == "PingBiao_TB_FywjMx" || tbname == "PingBiao_ZB_FywjMx")
                {
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("工程或费用名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (XH != "" && GCDL != "" && XH != "序号" && XH != "工程名称:")
                            {
                                // These phrases contain a space between the part number and its
                                // title, and the name must include it exactly as written.
                                if (GCDL.Contains("第一部分 主体建筑工程"))
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (GCDL.Contains("第二部分 施工临时工程"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (GCDL.Contains("第三部分 独立费"))
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (GCDL.Contains("一至三部分投资"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (GCDL.Contains("基本预备费"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (GCDL.Contains("静态总投资"))
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (GCDL.Contains("价差预备费"))
                                {
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (GCDL.Contains("建设期融资利息"))
                                {
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (GCDL.Contains("总投资"))
                                {
                                    dt.Rows[i]["FF"] = "9";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = "-1";
                                    continue;          //标题
                                }
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = "-1";
                            }
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_QingDanItem")
                {
                    // ProjectType "5" bills: BHIndex reads the 自定义编号 column and ZDYBHIndex the 编号
                    // column, both located through the mapping row.
                    int XHIndex = GetColIndex("序号", dt);
                    int BHIndex = GetColIndex2("自定义编号", dt);
                    int ZDYBHIndex = GetColIndex2("编号", dt);
                    int XMMCIndex = GetColIndex("项目名称", dt);
                    // The heading tag starts at "1". From the first heading whose name contains
                    // 暂列金 (provisional sum) on, it stays "2" for every later heading.
                    string hasZanlie = "1";
                    if (XHIndex > 0 && XMMCIndex > 0 && ZDYBHIndex > 0 && BHIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string XMMC = dt.Rows[i]["F" + XMMCIndex.ToString()].ToString();
                            string ZDYBH = dt.Rows[i]["F" + ZDYBHIndex.ToString()].ToString();
                            string BH = dt.Rows[i]["F" + BHIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XMMC) && !string.IsNullOrEmpty(BH) && XH != "序号")
                            {
                                // A row with an empty 编号 cell and no dot in its 自定义编号 value is a
                                // second-level heading. It may switch hasZanlie before taking the
                                // current tag.
                                if (ZDYBH == "" && BH != "" && !BH.Contains("."))  //二级标题
                                {
                                    if (XMMC.Contains("暂列金"))
                                    {
                                        hasZanlie = "2";
                                    }
                                    dt.Rows[i]["FF"] = hasZanlie;
                                }
                                else if (ZDYBH == "" && BH != "")   //四级目录
                                {
                                    dt.Rows[i]["FF"] = hasZanlie;
                                }
                                else     //子目
                                {
                                    // A row whose 编号 cell is filled is a sub-item and gets 3. This
                                    // matches btnImport_Click, where an empty 编号 starts a new
                                    // FGCNR prefix.
                                    dt.Rows[i]["FF"] = 3;
                                }
                            }
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_ZB_CbrZyClMxZjxx" || tbname == "PingBiao_TB_ZyclsbMx")
                {
                    // ProjectType "5" main-material table: a row counts when serial number and
                    // material name are both filled and the serial is not the header text.
                    int XHIndex = GetColIndex("序号", dt);
                    int CLIndex = GetColIndex("材料名称", dt);
                    int fjlev = 1;
                    if (XHIndex > 0 && CLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string CL = dt.Rows[i]["F" + CLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(CL) && XH != "序号") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_LxgzMx" || tbname == "PingBiao_ZB_LxgzMx")
                {
                    // Same running-category rule as the ProjectType "3" sporadic-work list.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("名称", dt);
                    int category = 1;
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (GCDL == "人工")
                            {
                                category = 1;
                                dt.Rows[i]["FF"] = 7;
                            }
                            else if (GCDL == "材料")
                            {
                                category = 2;
                                dt.Rows[i]["FF"] = 8;
                            }
                            else if (GCDL == "施工机械")
                            {
                                category = 3;
                                dt.Rows[i]["FF"] = 9;
                            }
                            else if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL)) dt.Rows[i]["FF"] = category;
                            else if (string.IsNullOrEmpty(XH) && GCDL.Contains("人工小计")) dt.Rows[i]["FF"] = "4";
                            else if (string.IsNullOrEmpty(XH) && GCDL.Contains("材料小计")) dt.Rows[i]["FF"] = "5";
                            else if (string.IsNullOrEmpty(XH) && GCDL.Contains("施工机械小计")) dt.Rows[i]["FF"] = "6";
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_Gcslbmx")
                {

                    // Same category inheritance as the ProjectType "3" engineering-category table.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("工程类别", dt);
                    int GCDLV = 0;
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && GCDL.Contains("建筑工程"))
                            {
                                GCDLV = 0;
                                dt.Rows[i]["FF"] = GCDLV;
                            }
                            else if (!string.IsNullOrEmpty(XH) && GCDL.Contains("安装工程"))
                            {
                                GCDLV = 1;
                                dt.Rows[i]["FF"] = GCDLV;
                            }
                            else if (string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "取费基础") dt.Rows[i]["FF"] = GCDLV;
                            else dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tbname == "PingBiao_TB_SCHNTPHBCLF" || tbname == "PingBiao_TB_ZbgyclMx" || tbname == "PingBiao_TB_Zxcgzyclysjghz" || tbname == "PingBiao_ZB_Sgjxtsfhz" || tbname == "PingBiao_TB_Sgjxtsfhz" || tbname == "PingBiao_TB_GCDJJS" || tbname == "PingBiao_ZB_ZbgyclMx" || tbname == "PingBiao_TB_FbrgyclMx" || tbname == "PingBiao_ZB_JiaGongCL")//主材设备
                {

                    // Same serial-plus-material-name rule as the ProjectType "3" material tables.
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("材料名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL)) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_ZB_ZbgySbMx")
                {

                    // Supplied-equipment list, as in ProjectType "3".
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("设备名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL)) dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_TB_RcjhzMx" && where == "Rcjlb='3'")
                {
                    // Machinery summary (Rcjlb='3'), as in ProjectType "3".
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("机械名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "机械名称") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_TB_RcjhzMx" && where == "Rcjlb='2'")
                {

                    // Material summary (Rcjlb='2'), as in ProjectType "3".
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("材料名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "材料名称") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tbname == "PingBiao_TB_Resource")
                {
                    // Resource list, as in ProjectType "3".
                    int XHIndex = GetColIndex("序号", dt);
                    int GCDLIndex = GetColIndex("名称", dt);
                    if (XHIndex > 0 && GCDLIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + XHIndex.ToString()].ToString();
                            string GCDL = dt.Rows[i]["F" + GCDLIndex.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(GCDL) && GCDL != "名称") dt.Rows[i]["FF"] = 1; else dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// dataGridView1单元格单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Reacts only to clicks in column 0 when it is the btnCho button column, which
            // setWindow adds first for some ProjectType "2" tables.
            if (e.ColumnIndex == 0 && dataGridView1.Columns[0].Name == "btnCho")
            {
                // For "tbgclqd", only rows whose cell just right of the button (the first combo
                // column) holds "0" open the picker.
                if (tableInfo[0]["TableGuid"].ToString() == "tbgclqd" && dataGridView1.Rows[e.RowIndex].Cells[1].Value.ToString() != "0")
                {
                    return;
                }

                // The picker gets datatype "2" for "tbgclqd" and "1" otherwise, with isclgczg set
                // for "tbclzg" and "tbgczg".
                selectQd sq = new selectQd();
                DataTable dt = dataGridView1.DataSource as DataTable;
                if (tableInfo[0]["TableGuid"].ToString() == "tbgclqd")
                    sq.datatype = "2";
                else
                {
                    sq.datatype = "1";
                    if (tableInfo[0]["TableGuid"].ToString() == "tbclzg" || tableInfo[0]["TableGuid"].ToString() == "tbgczg") { sq.isclgczg = true; }
                }

                // The row's current FD value goes into the dialog, so an earlier choice is shown
                // and can be edited.
                sq.ChooseStr = dt.Rows[e.RowIndex]["FD"].ToString();
                sq.danWeiGCNo = DanWeiGCNo;
                if (sq.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // FD is written back only when the dialog returns OK. Cancel leaves the row
                    // unchanged.
                    dt.Rows[e.RowIndex]["FD"] = sq.ChooseStr;
                }
            }
        }

        public override void setWindow()
        {
            // Rebuilds every grid column from tableInfo and the data table. Row 0's cells then
            // become header-mapping combos, and CheckData tags the rows. FillData must already
            // have bound the data table, and this method leaves HeaderTbl filtered to Row=1 and
            // sorted by CellOrderNum.
            dataGridView1.Columns.Clear();

            // After Columns.Clear there is no displayed column, so the null-conditional gives null
            // and the btnCho check always passes here. Only ProjectType and TableGuid decide
            // whether the button column is added.
            if ((ConvertContext.Instance.ProjectType == "2" && (tableInfo[0]["TableGuid"].ToString() == "tbgclqd" || tableInfo[0]["TableGuid"].ToString() == "tbclzg" || tableInfo[0]["TableGuid"].ToString() == "tbgczg" || tableInfo[0]["TableGuid"].ToString() == "tbzyzg")) && dataGridView1.Columns.GetFirstColumn(DataGridViewElementStates.Displayed)?.Name != "btnCho")
            {
                DataTable dataSource = dataGridView1.DataSource as DataTable;
                // FD holds the value chosen in the picker dialog for each row.
                dataSource.Columns.Add("FD");

                DataGridViewButtonColumn btnCol = new DataGridViewButtonColumn();
                btnCol.Name = "btnCho";
                btnCol.DefaultCellStyle.NullValue = "选择";
                // The button is inserted at position 0 so that it is the first displayed column,
                // which is what the click handler checks.
                dataGridView1.Columns.Insert(0, btnCol);
            }

            // A ★ in ListText means several tag columns. Each ★-separated group "column:v1,v2" becomes
            // a combo bound to data column F{column}, with keys from the matching group of ListLb.
            if (tableInfo[0]["ListText"].ToString().Contains("★"))
            {
                string[] textGroups = tableInfo[0]["ListText"].ToString().Split(new char[] { '★' });
                string[] keyGroups = tableInfo[0]["ListLb"].ToString().Split(new char[] { '★' });
                for (int i = 0; i < textGroups.Length; i++)
                {
                    string textGroup = textGroups[i];
                    string keyGroup = keyGroups[i];
                    // Example: ListText "3:A,B★5:C" with ListLb "1,2★7" gives a combo on F3
                    // offering A (stored 1) and B (stored 2), and one on F5 offering C (stored 7).
                    string[] groupParts = textGroup.Split(new char[] { ':' });
                    string column = groupParts[0];
                    string textList = groupParts[1];
                    string[] itemTexts = textList.Split(new char[] { ',' });
                    string[] itemKeys = keyGroup.Split(new char[] { ',' });
                    DataGridViewComboBoxColumn GCDLColumn = new DataGridViewComboBoxColumn();
                    DataTable tbl = new DataTable();
                    tbl.Columns.Add("Key");
                    tbl.Columns.Add("Value");
                    // The item count comes from the texts, so ListLb needs at least as many keys
                    // per group.
                    for (int k = 0; k < itemTexts.Length; k++)
                    {
                        DataRow dr = tbl.NewRow();
                        dr["Key"] = itemKeys[k];
                        dr["Value"] = itemTexts[k];
                        tbl.Rows.Add(dr);
                    }
                    // Binding to F{column} lets these combos edit sheet cells directly, in place of the
                    // FF column.
                    GCDLColumn.DataPropertyName = "F" + column;
                    GCDLColumn.DisplayMember = "Value";
                    GCDLColumn.ValueMember = "Key";
                    GCDLColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                    GCDLColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
                    GCDLColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
                    GCDLColumn.DisplayStyleForCurrentCellOnly = true;
                    GCDLColumn.DataSource = tbl;
                    GCDLColumn.Width = 120;
                    GCDLColumn.ReadOnly = false;
                    // cbowith keeps the combo width, and allwidth adds it on every call without
                    // being reset here.
                    cbowith = GCDLColumn.Width;
                    allwidth += GCDLColumn.Width;
                    dataGridView1.Columns.Add(GCDLColumn);
                }
            }
            else
            {
                // Without a ★ there is a single tag column bound to FF. It shows the ListText
                // labels and stores the ListLb keys.
                DataGridViewComboBoxColumn GCDLColumn = new DataGridViewComboBoxColumn();
                DataTable tbl = new DataTable();
                tbl.Columns.Add("Key");
                tbl.Columns.Add("Value");
                // Example: ListText "Heading,Item" with ListLb "0,1" shows "Heading" for FF "0"
                // and "Item" for FF "1". The keys are what CheckData writes and the import reads.
                string[] itemTexts = tableInfo[0]["ListText"].ToString().Split(new char[] { ',' });
                string[] itemKeys = tableInfo[0]["ListLb"].ToString().Split(new char[] { ',' });
                for (int i = 0; i < itemTexts.Length; i++)
                {
                    DataRow dr = tbl.NewRow();
                    dr["Key"] = itemKeys[i];
                    dr["Value"] = itemTexts[i];
                    tbl.Rows.Add(dr);
                }
                GCDLColumn.DataPropertyName = "FF";
                GCDLColumn.DisplayMember = "Value";
                GCDLColumn.ValueMember = "Key";
                GCDLColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                GCDLColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
                GCDLColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
                GCDLColumn.DisplayStyleForCurrentCellOnly = true;
                GCDLColumn.DataSource = tbl;
                GCDLColumn.Width = 120;
                GCDLColumn.ReadOnly = false;
                cbowith = GCDLColumn.Width;
                allwidth += GCDLColumn.Width;
                dataGridView1.Columns.Add(GCDLColumn);
            }


            // Only data columns whose name after the first character passes IsInteger (F1, F2 …)
            // get a text column, so FF, FD, FGCNR and FJSGZ are not shown as text.
            DataTable dd = (DataTable)dataGridView1.DataSource;
            foreach (DataColumn dc in dd.Columns)

            {
                // The sheet text is read-only and wraps. The whole mapping and tagging is done
                // through the combo cells.
                if (IsInteger(dc.ColumnName.ToString().Substring(1)))
                {
                    DataGridViewTextBoxColumn TextColumn = new DataGridViewTextBoxColumn();
                    TextColumn.HeaderText = dc.ColumnName.ToString();
                    TextColumn.DataPropertyName = dc.ColumnName.ToString();
                    TextColumn.ReadOnly = true;
                    TextColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    TextColumn.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(255, 255, 192);
                    TextColumn.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                    dataGridView1.Columns.Add(TextColumn);
                }

            }

            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            // Second-row headers are group captions that span several first-row headers. They are
            // copied only when there are any.
            HeaderTbl.RowFilter = "Row=2 and ShowLength >0";
            DataTable dtrow2 = new DataTable();
            if (HeaderTbl.Count > 0)
            {
                dtrow2 = HeaderTbl.ToTable();
            }
            // The first-row headers, sorted by CellOrderNum, are the mapping choices for row 0.
            HeaderTbl.RowFilter = "Row=1 and ShowLength >0";
            HeaderTbl.Sort = "CellOrderNum";
            DataTable dtrow1 = HeaderTbl.ToTable();
            DataRow newrow = dtrow1.NewRow();
            // The extra choice 无效行 (invalid row) with Col 0 lets a column be left unmapped.
            // GetColIndex2 never matches 0.
            newrow["CellName"] = "无效行";
            newrow["Col"] = 0;
            dtrow1.Rows.InsertAt(newrow, 0);
            DataView dtview = dtrow1.DefaultView;
            // Each group caption is put in front of every first-row header whose Col lies inside
            // the group's span.
            for (int i = 0; i < dtrow2.Rows.Count; i++)
            {
                int col = Convert.ToInt32(dtrow2.Rows[i]["Col"]);
                int Colspan = Convert.ToInt32(dtrow2.Rows[i]["Colspan"]);
                string groupCaption = dtrow2.Rows[i]["CellName"].ToString();
                // Example: a group "G" at Col 5 with Colspan 2 selects Col 5 to 6, so those
                // choices read "G|name".
                dtview.RowFilter = "Col>=" + col + " and Col<=" + (col + Colspan - 1);
                foreach (DataRowView drv in dtview)
                {
                    // dtrow1 is a copy made by ToTable, so the prefixes change only the choices
                    // and not HeaderTbl.
                    drv["CellName"] = groupCaption + "|" + drv["CellName"];
                }
            }
            dtview.RowFilter = "";
            // The view is copied back without a filter so that the combo lists hold every choice,
            // prefixed or not.
            dtrow1 = dtview.ToTable();
            // Row 0's first cell is cleared and replaced with a read-only text cell, so the button
            // or tag column has no mapping combo.
            dataGridView1.Rows[0].Cells[0].Value = "";
            dataGridView1.Rows[0].Cells[0] = new DataGridViewTextBoxCell();
            dataGridView1.Rows[0].Cells[0].ReadOnly = true;
            // Every other column's row-0 cell becomes a combo over dtrow1 that stores the chosen
            // Col. This is the mapping value GetColIndex2 compares.
            for (int i = 1; i < dataGridView1.Columns.Count; i++)
            {
                DataGridViewComboBoxCell GCDLColumn = new DataGridViewComboBoxCell();
                GCDLColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                GCDLColumn.DisplayStyleForCurrentCellOnly = true;
                GCDLColumn.DataSource = dtrow1;
                GCDLColumn.DisplayMember = "CellName";
                // ValueMember Col means the cell's value must equal an existing Col, otherwise the
                // combo cannot show it.
                GCDLColumn.ValueMember = "Col";
                DataGridViewCellStyle dcs = new DataGridViewCellStyle();
                dcs.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                GCDLColumn.Style.ApplyStyle(dcs);
                GCDLColumn.DropDownWidth = 200;
                dataGridView1.Rows[0].Cells[i] = GCDLColumn;
                // Mono edits no cell of a ReadOnly column: the column is opened, its sheet text kept read-only.
                dataGridView1.Columns[i].ReadOnly = false;
                for (int r = 1; r < dataGridView1.Rows.Count; r++) dataGridView1.Rows[r].Cells[i].ReadOnly = dataGridView1.Columns[i] is DataGridViewTextBoxColumn;
                dataGridView1.Rows[0].Cells[i].ReadOnly = false;
            }

            //调用检査
            CheckData((DataTable)dataGridView1.DataSource);

            // CheckData has just tagged the rows from the mapping in row 0. ShowCalcInfo then runs
            // on the tagged data, and the row heights are set again for the new cells.
            ShowCalcInfo();
            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
        }
    }
}
