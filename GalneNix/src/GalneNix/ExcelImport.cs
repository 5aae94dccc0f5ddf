/*
 * Loads an Excel sheet into a grid, lets the user map its columns to a configured table header,
 * gives rows a code in column FF and passes the table to ConvertContext for import. Tables with no
 * header rows are printed to a PDF and imported from that file instead. FillData reads the sheet
 * and inserts a mapping row at index 0, InitForm and setWindow build the grid over it, CheckData
 * sets the codes from the mapping row, and ShowCalcInfo colours and counts them. Many methods
 * rewrite HeaderTbl's RowFilter and Sort, so each reader sets its own first. Editing a row-0 combo
 * reruns the classification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GalneNix.Bizlogic;
using ZaldaLio.Common;
using System.Text.RegularExpressions;

namespace GalneNix
{
    public class ExcelImport : Alvorio.CtlSkin.PopupBaseForm
    {
        public string DQInfo { get; set; }
        public string ProjectType { get; set; }
        public string TableGuid { get; set; }
        public string ExcelPath { get; set; }
        /// <summary>
        /// When this is the empty string, btnImport_Click clears old rows by DanWeiGCName instead
        /// of by number. A null value takes the by-number path, because null == "" is false.
        /// </summary>
        public string DanWeiGCNo { get; set; }
        public string DanWeiGCName { get; set; }
        /// <summary>
        /// "2" means the mapped grid import and "1" means the PDF import. InitForm overwrites any
        /// value set before it runs, choosing by whether HeaderTbl has rows.
        /// </summary>
        public string ShowType { get; set; }
        /// <summary>
        /// In PDF mode InitForm sets this to a new file under the tmp folder, and btnImport_Click
        /// passes it to ImportPDF.
        /// </summary>
        public string PDFPath { get; set; }

        /// <summary>
        /// Running sum of the code combo column widths. InitForm resets it to 0 before setWindow
        /// adds each 120-pixel column, and dataGridView1_ColumnWidthChanged swaps the old width of
        /// column 0 for its new one.
        /// </summary>
        public int allwidth;
        public int allHeight;
        /// <summary>
        /// Holds the width of the last code combo column added, and later the current width of
        /// column 0. It is the amount taken out of allwidth when column 0 is resized.
        /// </summary>
        public int cbowith;

        /// <summary>
        /// Table configuration, of which only row 0 is read, for fields such as TableName,
        /// ListText, ListLb, SaveDateTable and Where. FillData loads it, so it stays null until
        /// FillData has run.
        /// </summary>
        public DataView tableInfo = null;
        /// <summary>
        /// Header cells of the configured table, read through the fields Row, Col, Colspan,
        /// CellName, ShowLength and CellOrderNum. Because it is a view, the filter and sort left by
        /// one method still apply in the next. Its underlying Table is passed whole to ImportTable.
        /// </summary>
        public DataView HeaderTbl = null;

        protected ReadExcel reExcel = new ReadExcel();
        protected ImportExcelData imExcel = new ImportExcelData();
        /// <summary>
        /// Sheet list from GetExcelSheets. FillData reads each row's Name column to fill comboBox1
        /// and to find the numbered sheets.
        /// </summary>
        protected DataTable sheets = null;
        /// <summary>
        /// The table bound to the grid. It holds the Excel rows, with the mapping row inserted at
        /// index 0 and the code column or columns added at the end.
        /// </summary>
        protected System.Data.DataTable data;
        public System.Data.DataTable data1;
        protected Label lblTitle;
        protected Label label2;
        protected Label label3;
        protected Panel panel1;
        protected Panel panel2;
        protected Label lblInfo;
        protected Alvorio.CtlSkin.EpButton btnReload;
        private Alvorio.CtlSkin.EpButton btnImport;
        protected ComboBox comboBox1;
        protected Panel panel3;
        protected Alvorio.CtlSkin.EpDataGridView dataGridView1;
        protected PictureBox Pldrbtn;

        private System.ComponentModel.IContainer components = null;

        public ExcelImport()
        {
            this.InitializeComponent();

            this.dataGridView1.SetDefaultStyle();
        }

        /// <summary>
        /// FillData has to run before InitForm, because setWindow casts the grid's DataSource to a
        /// DataTable and also reads the mapping row that FillData inserts. The table's title is
        /// shown first, as FillData picks the sheet of that name.
        /// </summary>
        public virtual void Form_ExcelImport_Load(object sender, EventArgs e)
        {
            // The title is fetched here so that FillData can pick the sheet with the same name.
            // InitForm later sets it again from tableInfo.
            lblTitle.Text = ConvertContext.Instance.GetTableInfo(TableGuid)[0]["TableName"].ToString();
            FillData();
            InitForm();
        }

        /// <summary>
        /// 判断是否为整数
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsInteger(string s)
        {
            // Because \d* also matches zero digits, an empty string counts as an integer, and in
            // .NET \d matches other Unicode decimal digits too. setWindow applies this to column
            // names without their first character: "F12" gives "12" and passes, while "FF" gives
            // "F" and fails.
            var regex = @"^\d*$";
            return Regex.IsMatch(s, regex);
        }

        /// <summary>
        /// 初始化界面显示内容
        /// </summary>
        public virtual void InitForm()
        {
            // tableInfo must already have been filled by FillData, which is why
            // Form_ExcelImport_Load calls the two in that order.
            string TableName = this.tableInfo[0]["TableName"].ToString();
            this.Text = lblTitle.Text = TableName;

            // Only the first section row is read. A missing value leaves just the label text.
            var biao = ConvertContext.Instance.GetBiaoDuanInfo();
            this.label2.Text = "标段名称：" + biao[0]["BiaoDuanName"]?.ToString();
            this.label3.Text = "标段编号：" + biao[0]["BiaoDuanNo"]?.ToString();

            // Any header row switches to the mapped grid import. Without header rows there is
            // nothing to map, so the sheet is imported as a PDF.
            if (HeaderTbl != null && HeaderTbl.Count > 0)
            {
                this.ShowType = "2";
            }
            else
            {
                this.ShowType = "1";
            }

            if (ShowType == "2")
            {
                allwidth = 0;
                // Marks grid data errors as cancelled, such as an FF value that has no matching
                // key in its combo. The handler is attached once for each InitForm call.
                this.dataGridView1.DataError += new DataGridViewDataErrorEventHandler(dataGridView1_DataError);
                setWindow();
            }
            else
            {
                //excel 默认输出
                // A PDF table takes the chosen sheet printed as a PDF, which btnImport_Click stores.
                System.IO.Directory.CreateDirectory(Application.StartupPath + "\\tmp");
                // Each call gets a new GUID file name, so a later load writes its own PDF beside
                // any earlier one.
                PDFPath = Application.StartupPath + "\\tmp\\" + Guid.NewGuid() + ".pdf";
                // Prints the sheet that comboBox1 has selected to PDFPath, through the printer
                // named in the PDFPrinterName app setting. FillData has already made that
                // selection.
                new Alvorio.Common.ConvertToPDF().ConvertExcel2PDF(ExcelPath, PDFPath, System.Configuration.ConfigurationManager.AppSettings["PDFPrinterName"], comboBox1.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Rebuilds every grid column. The code combo column or columns come first, then a
        /// read-only text column for each numbered data column. Row 0 then turns into header combos
        /// that list the configured header names, and CheckData and ShowCalcInfo run last. It needs
        /// the DataSource table and HeaderTbl that FillData sets.
        /// </summary>
        public virtual void setWindow()
        {
            dataGridView1.Columns.Clear();

            // ListText and ListLb are parallel lists. Groups are split by ★, and each ListText
            // group reads "col:text1,text2" against a ListLb group "lb1,lb2". ListText "5:人工,材料"
            // with ListLb "1,2" makes a combo bound to F5 that shows 人工 for key 1 and 材料 for key
            // 2. Both strings have to split into matching group and item counts for the indexing
            // to work.
            if (tableInfo[0]["ListText"].ToString().Contains("★"))
            {
                string[] ListText = tableInfo[0]["ListText"].ToString().Split('★');
                string[] ListLb = tableInfo[0]["ListLb"].ToString().Split('★');

                for (int i = 0; i < ListText.Length; i++)
                {
                    string Text = ListText[i];
                    string Lb = ListLb[i];
                    string[] getvalue = Text.Split(':');
                    string colIndex = getvalue[0];
                    string textvalue = getvalue[1];
                    string[] textarray = textvalue.Split(',');
                    string[] lbarray = Lb.Split(',');

                    DataGridViewComboBoxColumn c1 = new DataGridViewComboBoxColumn();//this column is COMBO BOX

                    DataTable newdt = new DataTable();
                    newdt.Columns.Add("Key");
                    newdt.Columns.Add("Value");
                    for (int j = 0; j < textarray.Length; j++)
                    {
                        DataRow ndr = newdt.NewRow();
                        ndr["Key"] = lbarray[j];
                        ndr["Value"] = textarray[j];
                        newdt.Rows.Add(ndr);
                    }

                    // F plus the group's column number names the column that FillData added for
                    // this group, so the combo edits that column.
                    c1.DataPropertyName = "F" + colIndex;
                    c1.DisplayMember = "Value";
                    c1.ValueMember = "Key";
                    c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                    c1.Resizable = DataGridViewTriState.True;
                    c1.SortMode = DataGridViewColumnSortMode.Automatic;
                    c1.DisplayStyleForCurrentCellOnly = true;
                    c1.DataSource = newdt;
                    c1.Width = 120;
                    c1.ReadOnly = false;

                    cbowith = c1.Width;
                    allwidth += c1.Width;

                    this.dataGridView1.Columns.Add(c1);
                }
            }
            else
            {
                DataGridViewComboBoxColumn c1 = new DataGridViewComboBoxColumn();//this column is COMBO BOX
                DataTable newdt = new DataTable();
                newdt.Columns.Add("Key");
                newdt.Columns.Add("Value");
                // Without ★ there is a single list, bound to the FF column that FillData adds and
                // CheckData fills. Items pair ListText entries with ListLb keys by position.
                string[] textarray = tableInfo[0]["ListText"].ToString().Split(',');
                string[] lbarray = tableInfo[0]["ListLb"].ToString().Split(',');
                for (int j = 0; j < textarray.Length; j++)
                {
                    DataRow ndr = newdt.NewRow();
                    ndr["Key"] = lbarray[j];
                    ndr["Value"] = textarray[j];
                    newdt.Rows.Add(ndr);
                }

                c1.DataPropertyName = "FF";
                c1.DisplayMember = "Value";
                c1.ValueMember = "Key";
                c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                c1.Resizable = DataGridViewTriState.True;
                c1.SortMode = DataGridViewColumnSortMode.Automatic;
                c1.DisplayStyleForCurrentCellOnly = true;
                c1.DataSource = newdt;
                c1.Width = 120;
                c1.ReadOnly = false;

                cbowith = c1.Width;
                allwidth += c1.Width;
                this.dataGridView1.Columns.Add(c1);
            }

            // The cast needs FillData to have bound a DataTable. Only columns whose name, after
            // the first letter, is all digits get a text column, which leaves out names such as FF
            // and Parent_Qdbm.
            DataTable mydt = (DataTable)this.dataGridView1.DataSource;
            foreach (DataColumn dc in mydt.Columns)
            {
                if (!IsInteger(dc.ColumnName.ToString().Substring(1)))
                {
                    continue;
                }

                DataGridViewTextBoxColumn dcv1 = new DataGridViewTextBoxColumn();
                dcv1.HeaderText = dc.ColumnName.ToString();
                dcv1.DataPropertyName = dc.ColumnName.ToString();
                dcv1.ReadOnly = true;
                dcv1.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                dcv1.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 255, 192);  //选中颜色
                dcv1.DefaultCellStyle.SelectionForeColor = Color.Black;
                this.dataGridView1.Columns.Add(dcv1);
            }

            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders; //必须是整行欧，否则任意调整表头列宽时下拉框宽度不会根据调整同步调整

            // ToTable copies only the rows that the current filter passes. The row 2 header cells
            // are therefore copied out before the filter changes to row 1.
            HeaderTbl.RowFilter = "Row=2 and ShowLength >0"; //选择材料或 设备所在列行
            DataTable RowTwoTb = new DataTable();
            if (HeaderTbl.Count > 0)
            {
                RowTwoTb = HeaderTbl.ToTable();
            }
            // Row 1 cells sorted by CellOrderNum become the names offered in each row-0 combo.
            // This sort stays on HeaderTbl after setWindow returns.
            HeaderTbl.RowFilter = "Row=1 and ShowLength >0"; //选择材料或 设备所在列行
            HeaderTbl.Sort = "CellOrderNum";
            DataTable RowOneTb = HeaderTbl.ToTable();

            DataRow dr = RowOneTb.NewRow();//实际excel中没有为无效行 虚拟一个无效行的下拉项
            dr["CellName"] = "无效行";
            // Col 0 is the key that CheckData2 writes for unmatched sheet columns, so those
            // columns show this entry.
            dr["Col"] = 0;
            RowOneTb.Rows.InsertAt(dr, 0);

            DataView dv = RowOneTb.DefaultView;

            // Each row 2 cell prefixes its own name to the row 1 cells whose Col lies in
            // Col..Col+Colspan-1. With Col 4, Colspan 2 and the name 人工费, the row 1 cells at Col 4
            // and 5 become 人工费|单价 and 人工费|合价.
            for (int j = 0; j < RowTwoTb.Rows.Count; j++)//合并一行和二行的 数据
            {
                int Col = Convert.ToInt32(RowTwoTb.Rows[j]["Col"]);
                int Colspan = Convert.ToInt32(RowTwoTb.Rows[j]["Colspan"]);
                string CellName = RowTwoTb.Rows[j]["CellName"].ToString();
                dv.RowFilter = "Col>=" + Col.ToString() + " and Col<=" + (Col + Colspan - 1).ToString();

                foreach (DataRowView drv in dv)
                {
                    drv["CellName"] = CellName + "|" + drv["CellName"]?.ToString();
                }
            }
            // Clearing the filter before ToTable keeps every row 1 cell and the added 无效行 entry,
            // rather than only the last group's matches.
            dv.RowFilter = ""; //不设置条件

            RowOneTb = dv.ToTable();

            //先处理表头
            this.dataGridView1.Rows[0].Cells[0].Value = ""; //第一行首列默认为空
            // Column 0 is the first code combo. In the mapping row it is swapped for a plain empty
            // cell, because that row holds column numbers rather than codes.
            this.dataGridView1.Rows[0].Cells[0] = new DataGridViewTextBoxCell();  //第一行首列默认为空
            this.dataGridView1.Rows[0].Cells[0].ReadOnly = true;

            //处理后面的数据框
            for (int i = 1; i < this.dataGridView1.Columns.Count; i++)  //从1开始因为第0列已经默认为空
            {
                // Each data column gets its own combo in row 0, built over RowOneTb. The cell
                // value is a header Col number, shown as that header's name. Picking another name
                // stores its Col, which GetColIndex then looks for.
                DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();

                cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                cell.DisplayStyleForCurrentCellOnly = true;

                cell.DataSource = RowOneTb;
                cell.DisplayMember = "CellName";
                cell.ValueMember = "Col";
                DataGridViewCellStyle cellstyle = new DataGridViewCellStyle();
                cellstyle.Font = new Font("宋体", 12, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
                cell.Style.ApplyStyle(cellstyle);
                cell.DropDownWidth = 200; //先暂定下拉列表的宽度

                this.dataGridView1.Rows[0].Cells[i] = cell;
                this.dataGridView1.Rows[0].Cells[i].ReadOnly = false;
            }

            // Codes are set only after row 0 holds the mapping, because GetColIndex reads it.
            CheckData((DataTable)this.dataGridView1.DataSource);
            ShowCalcInfo();
            //根据第一行体积的 设置行高
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders; //必须是整行欧，否则任意调整表头列宽时下拉框宽度不会根据调整同步调整
        }

        private void dataGridView1_DataError(Object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// 填充表格数据
        /// </summary>
        public virtual bool ImportExcel(bool IsAutoImport)
        {
            if (IsAutoImport)
            {
                // Calling the Load handler by hand runs FillData and then InitForm, in the same
                // order that showing the form would.
                Form_ExcelImport_Load(this, EventArgs.Empty);
                this.btnImport_Click(this, EventArgs.Empty);
                return true;
            }
            else
            {
                if (this.ShowDialog() == DialogResult.OK)
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// 填充表格数据
        /// </summary>
        public virtual void FillData()
        {
            //读取excel数据
            imExcel.InitWorkbook(ExcelPath);
            // InitWorkbook runs on every FillData call, so a reload reads the file at ExcelPath
            // again.
            this.sheets = imExcel.GetExcelSheets();
            object selectinfo = this.comboBox1.SelectedItem;
            // Sheet names are added only on the first call, so a reload keeps both the list and
            // the user's current choice. On that first call the selection falls back in turn to
            // the sheet named like the table title, then that title with {PDF}, then the first
            // sheet.
            if (this.comboBox1.Items.Count == 0)  //只能 填充一次
            {
                foreach (System.Data.DataRow dr in this.sheets.Rows)
                {
                    this.comboBox1.Items.Add(dr["Name"].ToString());
                }

                this.comboBox1.SelectedItem = selectinfo;

                if (this.comboBox1.Items.Count > 0 && this.comboBox1.SelectedIndex == -1)
                {
                    this.comboBox1.SelectedItem = this.lblTitle.Text;
                }
                if (this.comboBox1.Items.Count > 0 && this.comboBox1.SelectedIndex == -1)
                {
                    this.comboBox1.SelectedItem = this.lblTitle.Text + "{PDF}";
                }
                if (this.comboBox1.Items.Count > 0 && this.comboBox1.SelectedIndex == -1)
                    this.comboBox1.SelectedIndex = 0;
            }

            // Both are fetched fresh on each call, so a reload also drops any filter or sort left
            // on HeaderTbl.
            this.tableInfo = ConvertContext.Instance.GetTableInfo(this.TableGuid);
            this.HeaderTbl = ConvertContext.Instance.GetTableHeaderInfo(this.TableGuid);

            #region 针对施工 单位 清单计价表个别sheet名称进行处理
            string SaveDataTable = this.tableInfo[0]["SaveDateTable"].ToString();
            string Where = this.tableInfo[0]["Where"].ToString();
            string[] arr = { "100", "200", "300", "400", "500", "600", "700", "800", "900" };
            ArrayList sheetNames = new ArrayList();
            // This case covers ProjectType 2 with either QingDanItem table and Where Xmbm='tb1'.
            // It merges every sheet named exactly 100, 200, … 900, in the sheet list's order,
            // instead of using the chosen sheet.
            if (this.ProjectType == "2" && (SaveDataTable == "PingBiao_ZB_QingDanItem" || SaveDataTable == "PingBiao_TB_QingDanItem") && Where == "Xmbm='tb1'")
            {
                foreach (DataRowView drv in this.sheets.DefaultView)
                {
                    foreach (string i in arr)
                    {
                        if (drv["Name"].ToString() == i)
                        {
                            sheetNames.Add(drv["Name"].ToString());
                        }
                    }
                }
                this.data = this.Getexcel(sheetNames);//先获得excel数据
                if (this.data.Rows.Count == 0)
                {
                    //若发包 清单 sheet命名 不是按照 施工单位清单标准，则按照 发包清单格式获取数据
                    this.data = imExcel.ExcelToDataTable(this.comboBox1.SelectedItem.ToString(), false);
                }

                // The mapping row is built before the code columns are added, so it covers only
                // the sheet's own columns. CheckData2 fills it, and InsertAt puts it at index 0,
                // where GetColIndex and setWindow look for it.
                DataRow dr01 = this.data.NewRow();
                CheckData2(this.data, dr01);

                this.data.Rows.InsertAt(dr01, 0);
            }
            else
            {
                DataTable tdata = imExcel.ExcelToDataTable(this.comboBox1.SelectedItem.ToString(), false);
                DataRow dr01 = tdata.NewRow();
                CheckData2(tdata, dr01);
                tdata.Rows.InsertAt(dr01, 0);
                this.data = tdata;

            }
            #endregion

            // Adds the columns that setWindow binds its code combos to: F plus each group's column
            // number when ListText has ★ groups, otherwise FF. Columns added without a type hold
            // strings, so the integer codes that CheckData writes are stored as text such as "-1".
            if (tableInfo[0]["ListText"].ToString().Contains("★"))
            {
                string[] ListText = tableInfo[0]["ListText"].ToString().Split('★');
                string[] ListLb = tableInfo[0]["ListLb"].ToString().Split('★');

                for (int i = 0; i < ListText.Length; i++)
                {
                    string Text = ListText[i];
                    string Lb = ListLb[i];
                    string[] getvalue = Text.Split(':');
                    string colIndex = getvalue[0];
                    data.Columns.Add("F" + colIndex);
                }
            }
            else
                data.Columns.Add("FF");

            // With AutoGenerateColumns off, the grid shows only the columns that setWindow adds.
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.DataSource = data;
            this.dataGridView1.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView1_ColumnWidthChanged);
        }

        /// <summary>
        ///  单位工程数据转换组包
        /// </summary>
        /// <param name="excelTable"></param>
        /// <param name="dr"></param>
        /// <param name="HeaderTbl"></param>
        /// <param name="isYjsc"></param>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public virtual string CheckData2(DataTable excelTable, DataRow dr, DataView HeaderTbl, bool isYjsc, string TableName)
        {
            // The base version does no work and returns an empty string.
            return "";
        }

        /// <summary>
        /// 检验表头数据
        /// </summary>
        /// <param name="excelTable"></param>
        /// <param name="dr"></param>
        public virtual void CheckData2(DataTable excelTable, DataRow dr)
        {
            //根据表格类型当前列是不是符合表头内容
            try
            {
                Hashtable excelname = new Hashtable();

                // Row 1 header cells with a shown length are matched in CellOrderNum order. Every
                // sheet cell is compared with each header name, and the column of the last match,
                // in row-by-row scan order, receives that header's Col in dr. A header name that
                // matches nowhere leaves dr unchanged.
                this.HeaderTbl.RowFilter = "ShowLength>0 and Row=1";
                this.HeaderTbl.Sort = "CellOrderNum asc";
                int retindex = 1;
                foreach (DataRowView hr in this.HeaderTbl)
                {
                    string ColumnName = hr["CellName"].ToString();
                    // Both sides are normalised the same way: full-width brackets become ASCII,
                    // spaces are dropped and any bracketed part is removed. Header 单价（元） and a
                    // cell reading 单 价, a line break, then (元) both end as 单价 and match.
                    string newColumnName = ColumnName.Replace("（", "(").Replace("）", ")").Replace(" ", "");
                    newColumnName = Regex.Replace(newColumnName.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", "");
                    int exindex = -1;
                    string newCellText = "";
                    for (int i = 0; i < excelTable.Rows.Count; i++)
                    {
                        DataRow edr = excelTable.Rows[i];
                        for (int j = 0; j <= excelTable.Columns.Count - 1; j++)
                        {
                            // The column already matched is skipped, so later rows can only move
                            // the match to a different column.
                            if (j == exindex)
                                continue;

                            newCellText = edr[excelTable.Columns[j].ToString()].ToString().Trim().Replace("（", "(").Replace("）", ")");
                            newCellText = Regex.Replace(newCellText.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", "");
                            newCellText = newCellText.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "");
                            if (newCellText == newColumnName)//有的excel表格中是用换行把名称隔开的所以要替换
                            {
                                exindex = j;
                            }
                        }
                    }
                    if (exindex != -1)
                    {
                        // dr is a new row of excelTable, so dr[exindex] is that sheet column's
                        // slot in the mapping row.
                        dr[exindex] = hr["Col"];
                    }
                    retindex++;
                }

                // Columns that no header matched get 0, the key of the 无效行 entry in setWindow's
                // combos. When two headers match the same column, the later header's Col stays.
                for (int i = 0; i < excelTable.Columns.Count; i++)
                {
                    if (dr[i].ToString() == "")
                    {
                        dr[i] = 0;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        protected void dataGridView1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {  //因为无效行下拉欺负当前设置的列宽，所以单独处理
            if (e.Column.Index == 0)//当第一列长度变化时要动态调整  无效行的宽度
            {
                // Example: allwidth 120 and cbowith 120; widening column 0 to 150 makes both 150.
                // Width changes to other columns are ignored.
                allwidth -= cbowith;
                cbowith = this.dataGridView1.Columns[0].Width;
                allwidth += cbowith;

                this.Refresh();
            }
        }

        /// <summary>
        /// Merges several sheets into one table. The first sheet that yields rows becomes the base,
        /// and j keeps the widest column count seen so far. For each later sheet, columns beyond j
        /// are added by name and rows from index 3 on are appended, so its first three rows are
        /// skipped. A 9-column, 40-row sheet after an 8-column base adds one column and 37 rows. An
        /// empty list returns a table with no columns and no rows.
        /// </summary>
        public virtual DataTable Getexcel(ArrayList TableNames)
        {
            DataTable retdata = new DataTable();
            ReadExcel red = new ReadExcel();

            for (int j = 0, i = 0; i < TableNames.Count; i++)
            {
                DataTable dt = imExcel.ExcelToDataTable(TableNames[i].ToString(), false);
                // While the base is still empty, each new sheet replaces it, so empty leading
                // sheets drop out.
                if (retdata.Rows.Count == 0)
                {
                    retdata = dt;
                    j = dt.Columns.Count;
                }
                else
                {
                    // newdata is sized to this sheet, so a row narrower than the merged table
                    // leaves the extra columns at their defaults.
                    object[] newdata = new object[dt.Columns.Count];
                    if (dt.Columns.Count > j)
                    {
                        for (int m = 0; m < dt.Columns.Count - j; m++)
                        {
                            retdata.Columns.Add(dt.Columns[j + m].ColumnName);
                        }
                        j = dt.Columns.Count;
                    }
                    for (int x = 3; x < dt.Rows.Count; x++)
                    {
                        dt.Rows[x].ItemArray.CopyTo(newdata, 0);
                        retdata.Rows.Add(newdata);
                    }
                }

            }
            return retdata;
        }

        /// <summary>
        /// 显示计算信息
        /// </summary>
        public virtual void ShowCalcInfo()
        {
            // Only the grid mode colours and counts rows. For a PDF table the label is cleared.
            if (this.ShowType == "2")
            {
                int wxhnum = 0;//定义无效行数目
                int zzhnum = 0;//定义有效行数目

                // FF is text, so a row counts as invalid only when it holds exactly "-1"; an empty
                // value or any other code counts as valid. Invalid rows turn pink and the rest
                // white.
                for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
                {
                    string isvalid = ((DataRowView)(this.dataGridView1.Rows[i].DataBoundItem))["FF"].ToString();
                    if (isvalid == "-1")
                    {
                        wxhnum++;
                        this.dataGridView1.Rows[i].DefaultCellStyle.BackColor = Color.Pink;
                    }
                    else
                    {
                        zzhnum++;
                        this.dataGridView1.Rows[i].DefaultCellStyle.BackColor = Color.White;
                    }
                }

                // Row 0 holds the mapping, so a value of 0 there means the column is set to 无效行,
                // and its header cell is painted pink.
                for (int i = 1; i < this.dataGridView1.Columns.Count; i++)
                {
                    string selectindex = this.dataGridView1.Rows[0].Cells[i].Value?.ToString();
                    if (selectindex == "0")
                    {
                        this.dataGridView1.Columns[i].HeaderCell.Style.BackColor = Color.Pink;
                    }
                    else
                    {
                        this.dataGridView1.Columns[i].HeaderCell.Style.BackColor = Color.White;
                    }
                }

                this.lblInfo.Text = "记录总条数：" + zzhnum.ToString() + "，其中" + wxhnum.ToString() + "条无效行";
            }
            else
            {
                this.lblInfo.Text = "";
            }
        }

        /// <summary>
        /// Sets FF on the bound table using rules chosen by ProjectType and the target table name,
        /// and for some tables by Where as well. Columns are found either through GetColIndex,
        /// which goes via the mapping row, or straight from a header cell's Col. Most rules start
        /// at row 1 to skip the mapping row, and the last line empties row 0's FF for those that
        /// start at 0. When a needed column is missing, that rule leaves FF as it was.
        /// </summary>
        public virtual void CheckData(DataTable dt)
        {
            int startfiled = int.Parse(this.tableInfo[0]["StartField"].ToString());
            string listtext = this.tableInfo[0]["ListText"].ToString();
            string listlb = this.tableInfo[0]["ListLb"].ToString();
            string tablename = this.tableInfo[0]["SaveDateTable"].ToString();
            string title = this.tableInfo[0]["TableName"].ToString();
            string where = this.tableInfo[0]["Where"].ToString();

            #region  招标单位
            // These blocks are not one chain. After the first if/else-if group come several
            // separate ifs and another chain. A table name listed in more than one block is
            // therefore coded by each block in turn, and the last block's codes stay.
            if (this.ProjectType == "1")
            {
                if (tablename == "PingBiao_ZB_QingDanItem" || tablename == "PingBiao_TB_QingDanItem")
                {
                    // GetColIndex returns 0 for a missing column, so all four columns must be
                    // found before any row is coded.
                    int xhindex = GetColIndex("序号", dt);
                    int bmindex = GetColIndex("项目编码", dt);
                    int xmtzindex = GetColIndex("项目特征描述", dt);
                    int xmmcindex = GetColIndex("清单项目名称", dt);
                    if (xhindex > 0 && bmindex > 0 && xmtzindex > 0 && xmmcindex > 0)
                    {
                        string itemcode = "";
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string xh = dt.Rows[i]["F" + xhindex.ToString()].ToString();
                            string tz = dt.Rows[i]["F" + xmtzindex.ToString()].ToString();
                            string name = dt.Rows[i]["F" + xmmcindex.ToString()].ToString();
                            string bm = dt.Rows[i]["F" + bmindex.ToString()].ToString();
                            // A row with a sequence number and a code but no feature text gets 3
                            // when its name holds 措施, otherwise 1. Any other row gets 2 when its
                            // code is 10 characters long or holds B, b or 补, otherwise -1. For
                            // example, code 0101010010 with feature text gives 2.
                            if (xh != "" && bm != "" && tz == "")
                            {
                                if (name.Contains("措施"))
                                {
                                    dt.Rows[i]["FF"] = 3;
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 1;
                                }
                            }
                            else
                            {
                                if (bm.Length == 10 || bm.ToUpper().Contains("B") || bm.Contains("补"))
                                {
                                    dt.Rows[i]["FF"] = 2;
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = -1;
                                }
                            }
                        }
                    }
                }
                else if (tablename == "PingBiao_ZB_MeasureItem_Main" || tablename == "PingBiao_TB_Csxm1Mx")
                {
                    int bmindex = GetColIndex("项目编码", dt);
                    int xhindex = GetColIndex("序号", dt);
                    if (bmindex > 0 && xhindex > 0)
                    {
                        string groupText = "";
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string bmvalue = dt.Rows[i]["F" + bmindex.ToString()].ToString().Trim();
                            string xhvalue = dt.Rows[i]["F" + xhindex.ToString()].ToString().Trim();
                            // A row with a code but no sequence number is a group row (11). Its F3
                            // text is carried in groupText, and the detail rows after it store that
                            // text in FRemark.
                            if (string.IsNullOrEmpty(xhvalue) && !string.IsNullOrEmpty(bmvalue) && bmvalue != "项目名称")
                            {
                                dt.Rows[i]["FF"] = 11;
                                groupText = dt.Rows[i]["F3"].ToString();
                                dt.Rows[i]["FRemark"] = groupText;
                            }
                            else if (!string.IsNullOrEmpty(xhvalue) && !string.IsNullOrEmpty(bmvalue) && bmvalue != "项目名称")
                            {
                                // 安全文明施工 is tested before 文明施工, which it contains, so a name
                                // holding 安全文明施工 gets 1 rather than 1.2. Detail rows with none of
                                // the keywords get 0. Each detail row records the latest group's
                                // text, or an empty string if no group row has come yet.
                                if (bmvalue.Contains("安全文明施工"))
                                    dt.Rows[i]["FF"] = 1;
                                else if (bmvalue.Contains("环境保护"))
                                    dt.Rows[i]["FF"] = "1.1";
                                else if (bmvalue.Contains("文明施工"))
                                    dt.Rows[i]["FF"] = "1.2";
                                else if (bmvalue.Contains("安全施工"))
                                    dt.Rows[i]["FF"] = "1.3";
                                else if (bmvalue.Contains("临时设施"))
                                    dt.Rows[i]["FF"] = "1.4";
                                else
                                    dt.Rows[i]["FF"] = 0;
                                dt.Rows[i]["FRemark"] = groupText;
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_FbrgyclMx" || tablename == "PingBiao_TB_Resource" || tablename == "PingBiao_ZB_JiaGongCL")
                {
                    // The column is the first header cell, in the view's current sort, whose name
                    // contains 材料. Its Col is used directly as the F number rather than looked up
                    // in the mapping row, and the column before it is read as the sequence number.
                    // With Col 2, a row needs text in both F2 and F1.
                    int clNameIndex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "材料名称" || dr["CellName"].ToString().Contains("材料"))
                        {
                            clNameIndex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (clNameIndex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string cailiaoname = dt.Rows[i]["F" + clNameIndex.ToString()].ToString().Replace(" ", "");
                            string xhvalue = "";
                            if (clNameIndex > 0)
                                xhvalue = dt.Rows[i]["F" + (clNameIndex - 1).ToString()].ToString().Replace(" ", "");
                            if (string.IsNullOrEmpty(cailiaoname) == false && string.IsNullOrEmpty(xhvalue) == false)
                            {
                                // A name that holds 合计 gets -1 even when the row has a sequence
                                // number.
                                if (cailiaoname.Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = -1;
                                }
                                // Any other row with both a name and a sequence number is 0.
                                else
                                    dt.Rows[i]["FF"] = 0;
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_ZB_MeasureItem" || tablename == "PingBiao_TB_MeasureItem")
                {
                    int mnameIndex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "项目名称")
                        {
                            mnameIndex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (mnameIndex > -1)//安全文明施工费、 环境保护费 、 文明施工费、 安全施工费、 临时设施费 几个行
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + mnameIndex.ToString()].ToString().Trim();
                            // Any text holding 计 is excluded, which covers 合计, 小计 and 计日工. Texts
                            // holding either of the other two listed words are excluded too. So
                            // 安全文明施工费 gives 1 and 合计 gives -1.
                            if (value.Length > 0 && !value.Contains("计") && !value.Contains("投标人") && !value.Contains("新点"))
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_ZB_OtherItem" || tablename == "PingBiao_TB_OtherItem")
                {
                    int xhindex = -1;
                    xhindex = GetColIndex("序号", dt);
                    int xmIndex = GetColIndex("清单项目名称", dt);
                    if (xhindex > 0 && xmIndex > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xmIndex.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + xhindex.ToString()].ToString();
                            // The first matching keyword wins; a shorter keyword passes over a
                            // name with its detail keyword (明细), which takes the detail code.
                            if (value1 != "" && value2 != "" && value2 != "序号")
                            {
                                // Header rows, whose sequence cell reads 序号, have already gone to
                                // -1. A name holding 其他 is tested first, so it gets 0 whatever
                                // else it contains.
                                if (value1.Contains("其他"))
                                {
                                    dt.Rows[i]["FF"] = "0";
                                }
                                else if (value1.Contains("暂列金额") && !value1.Contains("暂列金额明细"))
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (value1.Contains("暂列金额明细"))
                                {
                                    dt.Rows[i]["FF"] = "1.1";
                                }
                                else if (value1.Contains("专业工程暂估价") && !value1.Contains("专业工程暂估价明细"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (value1.Contains("专业工程暂估价明细"))
                                {
                                    dt.Rows[i]["FF"] = "2.1";
                                }
                                else if (value1.Contains("计日工") && !value1.Contains("计日工明细"))
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (value1.Contains("计日工明细"))
                                {
                                    dt.Rows[i]["FF"] = "3.1";
                                }
                                else if (value1.Contains("总承包服务费") && !value1.Contains("总承包服务费明细"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (value1.Contains("总承包服务费明细"))
                                {
                                    dt.Rows[i]["FF"] = "4.1";
                                }
                                else if (value2.Replace(" ", "").Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 0;//都不符合的其他

                                }

                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }
                }
                //招标单位发包单位 标准版
                #region 暂列金额明细
                if (tablename == "PingBiao_ZB_ZanLieJEMX" || tablename == "PingBiao_TB_ZanLieJEMX")
                {
                    int xmindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "项目名称")
                        {
                            xmindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (xmindex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + xmindex.ToString()].ToString().Trim();
                            // Only a name that is exactly 合计 after trimming is dropped. A longer
                            // text that holds 合计 still gets 1.
                            if (value.Length > 0 && value != "合计")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                #endregion
                #region 特殊项目费用 找到 此节点下的子目记录释义
                if (tablename == "PingBiao_TB_TsxmzgMx" || tablename == "PingBiao_ZB_TsxmzgMx")
                {
                    int xmindex = -1;
                    xmindex = GetColIndex("名称", dt);
                    int xhindex = GetColIndex("序号", dt);
                    if (xmindex > 0 && xhindex > 0)
                    {
                        // This loop includes row 0. CheckData clears its FF again at the end.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xmindex.ToString()].ToString().Replace(" ", "");
                            string value2 = dt.Rows[i]["F" + xhindex.ToString()].ToString().Replace(" ", "");
                            // Rows with both cells get 1, unless the name is exactly 合计 or the
                            // sequence cell is the 序号 header. Rows with a name but no sequence
                            // number get 3 when the name holds 合计 and 2 otherwise. So an
                            // unnumbered 小计合计 row gives 3 and an unnumbered heading gives 2. All
                            // other rows get -1.
                            if (value2 != "" && value1 != "" && value1.Replace(" ", "") != "合计" && value2 != "序号")
                            {
                                dt.Rows[i]["FF"] = 1;
                            }
                            else if (value2 == "" && value1 != "")
                            {
                                if (value1.Replace(" ", "").Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = 3;
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 2;
                                }
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }
                }
                #endregion
                #region 甲供材料明细表
                if (tablename == "PingBiao_ZB_CaiLiaoZGMX" || tablename == "PingBiao_TB_CaiLiaoZGMX")
                {
                    int xmindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        // Only these three exact header spellings count, and the first one in view
                        // order wins. Any non-empty name in that column then gives 1.
                        if (dr["CellName"].ToString() == "材料名称" || dr["CellName"].ToString() == "材料名称、规格、型号" || dr["CellName"].ToString() == "材料(工程设备)名称、规格、型号")
                        {
                            xmindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (xmindex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + xmindex.ToString()].ToString().Trim();
                            if (value.Length > 0)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                #endregion
                #region 专用工程暂估价（专业工程暂估价表）
                if (tablename == "PingBiao_ZB_ZhuanYeGCZGJ" || tablename == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    int xmindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        // The first header cell named either 序号 or 工程名称, in view order, is used,
                        // so the column read depends on header order. Its text must be non-empty
                        // and hold neither 计 nor the other excluded word.
                        if (dr["CellName"].ToString() == "序号" || dr["CellName"].ToString() == "工程名称")
                        {
                            xmindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (xmindex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + xmindex.ToString()].ToString().Trim();
                            if (value.Length > 0 && value.Contains("计") == false && !value.Contains("新点"))
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                #endregion
                #region 计日工明细

                if (tablename == "PingBiao_ZB_JiRiGMX" || tablename == "PingBiao_TB_JiRiGMX")
                {
                    int xuhaoindex = -1;
                    int namendex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "项目名称" || dr["CellName"].ToString() == "编号")
                        {
                            // The first header cell named 项目名称 or 编号, in view order, sets
                            // xuhaoindex. Every later match overwrites namendex, so the last such
                            // cell is the one read in the second pass.
                            if (xuhaoindex < 0)
                            {
                                xuhaoindex = int.Parse(dr["Col"].ToString());
                            }
                            else
                            {
                                namendex = int.Parse(dr["Col"].ToString());
                            }
                        }
                    }
                    if (xuhaoindex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + xuhaoindex.ToString()].ToString().Trim();
                            string value2 = value.Replace(" ", "");
                            // Exact words are tested first, then subtotal names with spaces
                            // removed, then totals, then substrings. 人工 小计 gives 11, while 普工(人工)
                            // falls through to the substring test and gives 1. Text that matches
                            // nothing gets -1.
                            if (value.Length > 0)
                            {
                                if (value == "人工")
                                    dt.Rows[i]["FF"] = 4;
                                else if (value == "材料")
                                    dt.Rows[i]["FF"] = 5;
                                else if (value == "施工机械")
                                    dt.Rows[i]["FF"] = 6;
                                else if (value == "其他类别")
                                    dt.Rows[i]["FF"] = 7;
                                else if (value == "人工小计" || value2 == "人工小计")
                                    dt.Rows[i]["FF"] = 11;
                                else if (value == "材料小计" || value2 == "材料小计")
                                    dt.Rows[i]["FF"] = 8;
                                else if (value == "施工机械小计" || value2 == "施工机械小计")
                                    dt.Rows[i]["FF"] = 9;
                                else if (value == "合计" || value == "总计")
                                    dt.Rows[i]["FF"] = 13;
                                else if (value.Contains("人工"))
                                    dt.Rows[i]["FF"] = 1;
                                else if (value.Contains("材料"))
                                    dt.Rows[i]["FF"] = 2;
                                else if (value.Contains("机械"))
                                    dt.Rows[i]["FF"] = 3;
                                else if (value.Contains("其他类别"))
                                    dt.Rows[i]["FF"] = 11;
                                else
                                    dt.Rows[i]["FF"] = -1;
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                    // The second pass reads the other column with the same word table. It rewrites
                    // a row only when that column's text matches; a row whose text there is empty
                    // or unmatched keeps the first pass's code.
                    if (namendex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + namendex.ToString()].ToString().Trim();
                            string value2 = value.Replace(" ", "");
                            if (value.Length > 0 || dt.Rows[i]["FF"].ToString() != "-1")//如果前面计算出了行号那这里不需要重赋值
                            {
                                if (value == "人工")
                                    dt.Rows[i]["FF"] = 4;
                                else if (value == "材料")
                                    dt.Rows[i]["FF"] = 5;
                                else if (value == "施工机械")
                                    dt.Rows[i]["FF"] = 6;
                                else if (value == "其他类别")
                                    dt.Rows[i]["FF"] = 7;
                                else if (value == "人工小计" || value2 == "人工小计")
                                    dt.Rows[i]["FF"] = 11;
                                else if (value == "材料小计" || value2 == "材料小计")
                                    dt.Rows[i]["FF"] = 8;
                                else if (value == "施工机械小计" || value2 == "施工机械小计")
                                    dt.Rows[i]["FF"] = 9;
                                else if (value == "合计" || value == "总计")
                                    dt.Rows[i]["FF"] = 13;
                                else if (value.Contains("人工"))
                                    dt.Rows[i]["FF"] = 1;
                                else if (value.Contains("材料"))
                                    dt.Rows[i]["FF"] = 2;
                                else if (value.Contains("机械"))
                                    dt.Rows[i]["FF"] = 3;
                                else if (value.Contains("其他类别"))
                                    dt.Rows[i]["FF"] = 11;
                                else
                                {
                                    //这边对于哪些用下拉替换出来的FF不需要在判断
                                    if (dt.Rows[i]["FF"].ToString() == "-1")
                                    {
                                        dt.Rows[i]["FF"] = -1;
                                    }
                                }
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                #endregion
                #region 总承包服务费明细
                if (tablename == "PingBiao_ZB_ZongChengBFWFMX" || tablename == "PingBiao_TB_ZongChengBFWFMX")
                {
                    int xmindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "项目名称")
                        {
                            xmindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    int xhindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "序号")
                        {
                            xhindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "项目名称")
                        {
                            xmindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (xmindex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + xmindex.ToString()].ToString().Trim();
                            string value1 = dt.Rows[i]["F" + xhindex.ToString()].ToString().Trim();
                            value = value.Replace(" ", "");
                            value1 = value1.Replace(" ", "");
                            // A row gets 1 when both the name and sequence cells still hold text
                            // after spaces are removed, otherwise -1.
                            if (value.Length > 0 && value1.Length > 0)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                #endregion
                #region 费用文件
                if (tablename == "PingBiao_TB_FeiYongWj" || tablename == "PingBiao_Eval_GuiFeiProjectSet" || tablename == "PingBiao_ZB_FeiYongWj")
                {
                    int xmindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "项目名称")
                        {
                            xmindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (xmindex > -1)
                    {
                        // checklist codes rows by the ListText keywords found in the 项目名称 column,
                        // using the keys from ListLb.
                        checklist(dt, listtext, listlb, xmindex);
                    }
                }
                #endregion
                #region 材料暂估价表
                if (tablename == "PingBiao_ZB_CbrZyClMxZjxx" || tablename == "PingBiao_ZB_CbrgyclMx" || tablename == "PingBiao_TB_CbrZyClMxZjxx" || tablename == "PingBiao_TB_CbrgyclMx")
                {
                    int xhindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    // Both header scans start at view index 1, so the first header cell in the
                    // view's order is never checked.
                    for (int k = 1; k < this.HeaderTbl.Count; k++)
                    {
                        if (this.HeaderTbl[k]["CellName"].ToString() == "序号")
                        {
                            xhindex = int.Parse(this.HeaderTbl[k]["Col"].ToString());
                            break;
                        }
                    }
                    int mnamIndex = -1;
                    this.HeaderTbl.RowFilter = "";
                    for (int k = 1; k < this.HeaderTbl.Count; k++)
                    {
                        if (this.HeaderTbl[k]["CellName"].ToString() == "名称、规格、型号")
                        {
                            mnamIndex = int.Parse(this.HeaderTbl[k]["Col"].ToString());
                            break;
                        }
                    }
                    if (xhindex > -1)
                    {
                        // Row 0 is included, and CheckData clears it again at the end.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xhindex.ToString()].ToString().Replace(" ", "");
                            string value2 = dt.Rows[i]["F" + mnamIndex.ToString()].ToString().Replace(" ", "");
                            // A row needs text in both the sequence column and the name column to
                            // get 1.
                            if (string.IsNullOrEmpty(value1) == false && string.IsNullOrEmpty(value2) == false)
                            {
                                dt.Rows[i]["FF"] = 1;
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                #endregion
                // ZB_JiaGongCL also passed through the materials block near the top. This block
                // runs later, so its 1 and -1 codes replace the 0 and -1 codes set there.
                if (tablename == "PingBiao_ZB_JiaGongCL")
                {
                    int mnamIndex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "材料名称")
                        {
                            mnamIndex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (mnamIndex > -1)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + mnamIndex.ToString()].ToString().Replace(" ", "");
                            if (string.IsNullOrEmpty(value) == false)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_FywjMx")
                {
                    // Codes come from the 汇总内容 column, and the 序号 column only has to be present.
                    // Order matters: text holding 分类分项工程 gives 1 even if it also names 建筑工程.
                    // 其他费用（在工程造价内） skips the 工程造价 test because it holds 其他费用, and reaches 7. Those
                    // last two tests need full-width brackets, so the same text with ASCII
                    // brackets gets -1.
                    int xhindex = GetColIndex("汇总内容", dt);
                    int contentindex = GetColIndex("序号", dt);
                    if (xhindex > 0 && contentindex > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string xhvalue = dt.Rows[i]["F" + xhindex.ToString()].ToString();
                            if (xhvalue != "")
                            {
                                if (xhvalue.Contains("分类分项工程"))
                                {
                                    dt.Rows[i]["FF"] = "1";//脚本中FF对应下拉列表项的值
                                }
                                else if (xhvalue.Contains("建筑工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.1";
                                }
                                else if (xhvalue.Contains("安装工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.2";
                                }
                                else if (xhvalue.Contains("措施项目"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (xhvalue.Contains("其他项目费"))
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (xhvalue.Contains("零星工作项目"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (xhvalue.Contains("税金"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (xhvalue.Contains("工程造价") && !xhvalue.Contains("其他费用"))
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (xhvalue.Contains("其他费用（在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (xhvalue.Contains("其他费用（不在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = -1;
                                }
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_FbrgyclMx" || tablename == "PingBiao_TB_Resource" || tablename == "PingBiao_ZB_JiaGongCL")
                {
                    int clNameIndex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString() == "材料名称" || dr["CellName"].ToString().Contains("材料"))
                        {
                            clNameIndex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (clNameIndex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string cailiaoname = dt.Rows[i]["F" + clNameIndex.ToString()].ToString().Replace(" ", "");
                            string xhvalue = "";
                            if (clNameIndex > 0)
                                xhvalue = dt.Rows[i]["F" + (clNameIndex - 1).ToString()].ToString().Replace(" ", "");
                            if (string.IsNullOrEmpty(cailiaoname) == false && string.IsNullOrEmpty(xhvalue) == false)
                            {
                                if (cailiaoname.Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = -1;
                                }
                                else
                                    dt.Rows[i]["FF"] = 0;
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_ZB_ZbgyclMx" || tablename == "PingBiao_TB_ZyclsbMx")
                {
                    int xhindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString().Contains("序号"))
                        {
                            xhindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (xhindex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + xhindex.ToString()].ToString().Replace(" ", "");
                            // The cell left of the sequence column is joined in front when that
                            // column's F number is above 0. With xhindex 3, an F2 of 合计 and an
                            // empty F3 give 合计 and -1, while an empty F2 and an F3 of 1 give 1.
                            if ((xhindex - 1) > 0)
                            {
                                value = dt.Rows[i]["F" + (xhindex - 1).ToString()].ToString().Replace(" ", "") + value;
                            }
                            if (string.IsNullOrEmpty(value) == false && value.Contains("合计") == false)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                if (tablename == "PingBiao_TB_QingDanItemDEZJ")
                {
                    int xhindex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString().Contains("定额编号"))
                        {
                            xhindex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    int mnamIndex = -1;
                    this.HeaderTbl.RowFilter = "";
                    foreach (DataRowView dr in this.HeaderTbl)
                    {
                        if (dr["CellName"].ToString().Contains("子目名称"))
                        {
                            mnamIndex = int.Parse(dr["Col"].ToString());
                            break;
                        }
                    }
                    if (xhindex > -1)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xhindex.ToString()].ToString().Replace(" ", "");
                            string value2 = dt.Rows[i]["F" + mnamIndex.ToString()].ToString().Replace(" ", "");
                            // Rows whose sub-item name is anything other than the header word get
                            // 2 when the 定额编号 cell holds text, and 1 when it is empty.
                            if (string.IsNullOrEmpty(value2) == false && value2 != "子目名称")
                            {
                                if (value1 == "")
                                {
                                    dt.Rows[i]["FF"] = 1;
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 2;
                                }
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
            }
            #endregion
            #region 施工单位
            else if (this.ProjectType == "2")
            {
                if (tablename == "PingBiao_ZB_QingDanItem_BiaoTi" || tablename == "PingBiao_TB_QdFb")
                {
                    // This reads the shared ConvertContext.Instance.DQInfo, not this form's DQInfo
                    // property. For the three listed values the 科目名称 column replaces 章次.
                    int chapterIndex = GetColIndex("章次", dt);
                    if (ConvertContext.Instance.DQInfo == "13" || ConvertContext.Instance.DQInfo == "97" || ConvertContext.Instance.DQInfo == "30")
                    { //河北省类型的需要取科目名称那一列
                        chapterIndex = GetColIndex("科目名称", dt);
                    }

                    if (chapterIndex > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Tests run in order. 第, 章 and 合计 together give A, and 暂估价合计 gives B,
                            // or C when the text also holds 减去. Then come 计日工合计 for D, 暂列金额 for E
                            // and 投标报价 for Z, and any other text gives 0. For example,
                            // 第100章至700章合计 gives A.
                            string value1 = dt.Rows[i]["F" + chapterIndex.ToString()].ToString();
                            if (string.IsNullOrEmpty(value1)) //如果是空行
                                dt.Rows[i]["FF"] = -1;
                            else if (value1.Contains("第") && value1.Contains("章") && value1.Contains("合计"))
                            {
                                dt.Rows[i]["FF"] = "A";
                            }
                            else if (value1.Contains("暂估价合计") && !value1.Contains("减去"))
                            {
                                dt.Rows[i]["FF"] = "B";
                            }
                            else if (value1.Contains("暂估价合计") && value1.Contains("减去"))
                            {
                                dt.Rows[i]["FF"] = "C";
                            }
                            else if (value1.Contains("计日工合计"))
                            {
                                dt.Rows[i]["FF"] = "D";
                            }
                            else if (value1.Contains("暂列金额"))
                            {
                                dt.Rows[i]["FF"] = "E";
                            }
                            else if (value1.Contains("投标报价"))
                            {
                                dt.Rows[i]["FF"] = "Z";
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = "0";
                            }
                        }
                    }
                }
                else if ((tablename == "PingBiao_ZB_QingDanItem" || tablename == "PingBiao_TB_QingDanItem") && where == "Xmbm='tb1'")
                {
                    // Rows are read top to bottom with two carried values: zm_parentid, the F1 of
                    // the latest chapter row, and Parent_id, the F1 of the latest section row. A
                    // section row stores the chapter's value in Parent_Qdbm, and an item row
                    // stores the section's. Both read column F1 rather than the 子目号 column found
                    // here, and rows before any chapter or section store an empty string.
                    int zhid = GetColIndex("子目号", dt);
                    int mid = GetColIndex("子目名称", dt);
                    string Parent_id = ""; string zm_parentid = "";
                    // The column is added only once, so a rerun after a header change reuses it.
                    if (!dt.Columns.Contains("Parent_Qdbm")) dt.Columns.Add("Parent_Qdbm");
                    if (zhid > 0 && mid > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string zmbm = dt.Rows[i]["F" + zhid.ToString()].ToString();
                            string name = dt.Rows[i]["F" + mid.ToString()].ToString();
                            if (string.IsNullOrEmpty(zmbm) == false)
                            {
                                if (zmbm.Contains("合计") == false && zmbm != "子目号")
                                {
                                    //显示行
                                    if (string.IsNullOrEmpty(name))
                                    { //章行
                                        dt.Rows[i]["FF"] = 0;
                                        zm_parentid = dt.Rows[i]["F1"].ToString();
                                    }
                                    else if (zmbm.Substring(0, 1) == "-")
                                    {  //子目行
                                        dt.Rows[i]["FF"] = 2;
                                        dt.Rows[i]["Parent_Qdbm"] = Parent_id;
                                    }
                                    else
                                    {   //节行
                                        dt.Rows[i]["FF"] = 1;
                                        Parent_id = dt.Rows[i]["F1"].ToString();
                                        dt.Rows[i]["Parent_Qdbm"] = zm_parentid;
                                    }
                                }
                                else
                                {//合计行或标题行，则无效化
                                    dt.Rows[i]["FF"] = -1;
                                }
                            }
                            else
                            {//序号为空 则无效
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }

                }
                else if ((tablename == "PingBiao_ZB_QingDanItem" || tablename == "PingBiao_TB_QingDanItem") && where == "Xmbm='ZY'")
                {
                    int xh = GetColIndex("序号", dt);
                    int name = GetColIndex("专业工程名称", dt);
                    if (xh > 0 && name > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string xhvalue = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string namevalue = dt.Rows[i]["F" + name.ToString()].ToString();
                            // A row whose sequence cell holds 合计 or the header word gets -1. Any
                            // other row needs both cells filled to get 1.
                            if (xhvalue.Contains("合计"))
                                dt.Rows[i]["FF"] = -1;
                            else if (xhvalue == "序号")
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            else if (string.IsNullOrEmpty(xhvalue) == false && string.IsNullOrEmpty(namevalue) == false)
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
                else if (tablename == "PingBiao_ZB_JiRiGMX" || tablename == "PingBiao_TB_JiRiGMX")
                {
                    int bh = GetColIndex("编号", dt);
                    int zmname = GetColIndex("子目名称", dt);
                    if (bh > 0 && zmname > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string bhvalue = dt.Rows[i]["F" + bh.ToString()].ToString();
                            string nameValue = dt.Rows[i]["F" + zmname.ToString()].ToString();
                            // The code comes from the table title, not from the row. 劳务 gives 1,
                            // 材料 gives 2 and 机械 gives 3, tested in that order, and only rows with
                            // text in both 编号 and 子目名称 get a code.
                            if (title.Contains("劳务") && string.IsNullOrEmpty(bhvalue) == false && string.IsNullOrEmpty(nameValue) == false)
                                dt.Rows[i]["FF"] = 1;
                            else if (title.Contains("材料") && string.IsNullOrEmpty(bhvalue) == false && string.IsNullOrEmpty(nameValue) == false)
                                dt.Rows[i]["FF"] = 2;
                            else if (title.Contains("机械") && string.IsNullOrEmpty(bhvalue) == false && string.IsNullOrEmpty(nameValue) == false)
                                dt.Rows[i]["FF"] = 3;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }

                }
                else if (tablename == "PingBiao_ZB_JiaGongCL" || tablename == "PingBiao_TB_FbrgyclMx")
                {
                    int clname = GetColIndex("材料名称", dt);
                    if (clname > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + clname.ToString()].ToString();
                            if (string.IsNullOrEmpty(value) == false)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_ZB_ZhuanYeGCZGJ" || tablename == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    int zmname = GetColIndex("子目名称", dt);
                    if (zmname > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + zmname.ToString()].ToString();
                            if (string.IsNullOrEmpty(value) == false)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if ((tablename == "PingBiao_ZB_RcjhzMx" || tablename == "PingBiao_TB_RcjhzMx") && where == "Pblb='CL'")
                {
                    // For the CL variant, every row with a 名称 value gets 2.
                    int nameindex = GetColIndex("名称", dt);
                    if (nameindex > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + nameindex.ToString()].ToString();
                            if (string.IsNullOrEmpty(value) == false)
                                dt.Rows[i]["FF"] = 2;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if ((tablename == "PingBiao_ZB_RcjhzMx" || tablename == "PingBiao_TB_RcjhzMx") && where == "Pblb='RCJ'")
                {
                    int nameindex = GetColIndex("名称", dt);
                    int danweiindex = GetColIndex("单位", dt);
                    if (nameindex > 0 && danweiindex > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + nameindex.ToString()].ToString();
                            string dvalue = dt.Rows[i]["F" + danweiindex.ToString()].ToString();
                            // The unit is tested before the name: 工日 gives 1 and 台班 gives 3. After
                            // that, names holding 砼 or 混凝土 give 4, 设备暂估价 gives 5 and anything else
                            // gives 2. C30混凝土 measured in m3 gives 4, but a machine row priced in
                            // 台班 gives 3.
                            if (string.IsNullOrEmpty(value) == false && string.IsNullOrEmpty(dvalue) == false)
                            {
                                if (dvalue.Contains("工日"))
                                    dt.Rows[i]["FF"] = 1;
                                else if (dvalue.Contains("台班"))
                                    dt.Rows[i]["FF"] = 3;
                                else if (value.Contains("砼") || value.Contains("混凝土"))
                                    dt.Rows[i]["FF"] = 4;
                                else if (value.Contains("设备暂估价"))
                                    dt.Rows[i]["FF"] = 5;
                                else
                                    dt.Rows[i]["FF"] = 2;
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if ((tablename == "PingBiao_ZB_RcjhzMx" || tablename == "PingBiao_TB_RcjhzMx") && where == "Pblb='GC'")
                {
                    int nameindex = GetColIndex("名称", dt);
                    if (nameindex > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value = dt.Rows[i]["F" + nameindex.ToString()].ToString();
                            if (string.IsNullOrEmpty(value) == false)
                                dt.Rows[i]["FF"] = 5;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
            }
            #endregion
            #region 监理
            else if (this.ProjectType == "3")
            {
                if (tablename == "PingBiao_TB_FywjMx")
                {
                    int xh = GetColIndex("序号", dt);
                    int name = GetColIndex("工程项目名称", dt);
                    if (xh > 0 && name > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + name.ToString()].ToString();
                            // Tests run in order, and 合计 comes before 建筑工程, so 建筑工程合计 gives 6
                            // rather than 1.1. Numbered rows with no keyword get 8. Unnumbered
                            // rows whose name holds 合计, with spaces removed, also get 6.
                            if (value1 != "" && value2 != "")
                            {
                                if (value2.Contains("分类分项"))
                                {
                                    dt.Rows[i]["FF"] = "1";//脚本中FF对应下拉列表项的值
                                }
                                else if (value2.Contains("措施"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (value2.Contains("其他"))
                                {
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (value2.Contains("零星"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (value2.Contains("税金"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (value2.Contains("合计"))
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (value2.Contains("建筑工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.1";
                                }
                                else if (value2.Contains("安装工程"))
                                {
                                    dt.Rows[i]["FF"] = "1.2";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 8;
                                }
                            }
                            else if (value2.Replace(" ", "").Contains("合计"))
                            {
                                dt.Rows[i]["FF"] = "6";
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_QingDanItem" || tablename == "PingBiao_TB_QingDanItemDEZJ" || tablename == "PingBiao_TB_Csxm1Mx" || tablename == "PingBiao_TB_OtherItem" || tablename == "PingBiao_TB_GCDJHZ" || tablename == "PingBiao_ZB_QingDanItem" || tablename == "PingBiao_ZB_MeasureItem" || tablename == "PingBiao_ZB_OtherItem" || tablename == "PingBiao_ZB_ZbgyssMx" || tablename == "PingBiao_TB_ZbgyssMx")
                {
                    //公共
                    int xh = GetColIndex("序号", dt);
                    // Shared by all the listed tables: a row with both a sequence number and a
                    // 项目名称 cell gets 1, except the header row itself.
                    int name = GetColIndex("项目名称", dt);
                    if (xh > 0 && name > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + name.ToString()].ToString();
                            if (string.IsNullOrEmpty(value1) == false && string.IsNullOrEmpty(value2) == false && value2 != "项目名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_LxgzMx" || tablename == "PingBiao_ZB_LxgzMx")
                {
                    int xh = GetColIndex("序号", dt);
                    int name = GetColIndex("名称", dt);
                    // prefix carries the latest category. Rows named exactly 人工, 材料, or 施工机械 or 机械
                    // get 7, 8 and 9 and set prefix to 1, 2 and 3. Numbered rows then take prefix,
                    // and unnumbered subtotal rows get 4, 5 or 6. Example: 人工 gives 7, numbered 普工
                    // gives 1, 材料 gives 8, numbered 水泥 gives 2 and unnumbered 材料小计 gives 5. Rows
                    // before any category use 1.
                    int prefix = 1;
                    if (xh > 0 && name > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + name.ToString()].ToString();
                            if (value2 == "人工")
                            {
                                prefix = 1;
                                dt.Rows[i]["FF"] = 7;
                            }
                            else if (value2 == "材料")
                            {
                                prefix = 2;
                                dt.Rows[i]["FF"] = 8;
                            }
                            else if (value2 == "施工机械" || value2 == "机械")
                            {
                                prefix = 3;
                                dt.Rows[i]["FF"] = 9;
                            }
                            else if (string.IsNullOrEmpty(value1) == false && string.IsNullOrEmpty(value2) == false)
                                dt.Rows[i]["FF"] = prefix;
                            else if (string.IsNullOrEmpty(value1) && value2.Contains("人工小计"))
                                dt.Rows[i]["FF"] = 4;
                            else if (string.IsNullOrEmpty(value1) && value2.Contains("材料小计"))
                                dt.Rows[i]["FF"] = 5;
                            else if (string.IsNullOrEmpty(value1) && (value2.Contains("施工机械小计") || value2.Contains("机械小计")))
                                dt.Rows[i]["FF"] = 6;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_Gcslbmx")
                {
                    int xh = GetColIndex("序号", dt);
                    int gcname = GetColIndex("工程类别", dt);
                    if (xh > 0 && gcname > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + gcname.ToString()].ToString();
                            // Any non-empty 工程类别 cell gives 0, except in the header rows marked by
                            // 序号 or 取费基础.
                            if (value2.Length > 0 && value1 != "序号" && value2 != "取费基础")
                            {
                                dt.Rows[i]["FF"] = 0;
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_RcjhzMx")
                {
                    int xh = GetColIndex("序号", dt);
                    int name = GetColIndex("材料名称", dt);
                    if (xh > 0 && name > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + name.ToString()].ToString();
                            // Numbered rows with a 材料名称 cell get 0, except the header row.
                            if (value1.Length > 0 && value2.Length > 0 && value1 != "序号")
                                dt.Rows[i]["FF"] = 0;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_TB_SCHNTPHBCLF" || tablename == "PingBiao_TB_ZbgyclMx" || tablename == "PingBiao_TB_Zxcgzyclysjghz" || tablename == "PingBiao_ZB_Sgjxtsfhz" || tablename == "PingBiao_TB_Sgjxtsfhz" || tablename == "PingBiao_TB_GCDJJS" || tablename == "PingBiao_ZB_ZbgyclMx" || tablename == "PingBiao_ZB_JiaGongCL" || tablename == "PingBiao_TB_FbrgyclMx")
                {
                    int xh = GetColIndex("序号", dt);
                    int name = GetColIndex("材料名称", dt);
                    if (xh > 0 && name > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + name.ToString()].ToString();
                            // The sequence cell must parse as a decimal once dots are removed. 1.2
                            // becomes 12 and passes, and 1.2.3 passes as 123. 一 or an empty cell
                            // throws, which gives -1.
                            bool isinteger = true;
                            try
                            {
                                value1 = value1.Replace(".", "");
                                Convert.ToDecimal(value1);
                            }
                            catch
                            {
                                isinteger = false;
                            }
                            if (string.IsNullOrEmpty(value1) == false && string.IsNullOrEmpty(value2) == false && isinteger == true)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
                else if (tablename == "PingBiao_ZB_ZbgySbMx")
                {
                    // Uses the same test as the block above, with 机械名称 as the name column.
                    int xh = GetColIndex("序号", dt);
                    int name = GetColIndex("机械名称", dt);
                    if (xh > 0 && name > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string value1 = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string value2 = dt.Rows[i]["F" + name.ToString()].ToString();
                            bool isinteger = true;
                            try
                            {
                                value1 = value1.Replace(".", "");
                                Convert.ToDecimal(value1);
                            }
                            catch
                            {
                                isinteger = false;
                            }
                            if (string.IsNullOrEmpty(value1) == false && string.IsNullOrEmpty(value2) == false && isinteger == true)
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                        }
                    }
                }
            }
            #endregion
            // Row 0 is the mapping row, so it keeps no code, even from rules that started at index
            // 0.
            dt.Rows[0]["FF"] = "";
        }

        /// <summary>
        /// Codes a single column, j, against the comma lists ListText and ListLb, paired by
        /// position. Each keyword found in a row's text sets FF to its key, so the last matching
        /// keyword wins. A row with no match gets 1 only if FF is still empty, so a code from an
        /// earlier run stays. Rows with empty text get -1. With ListText 税金,规费 and ListLb 5,6, the
        /// text 规费合计 gets 6.
        /// </summary>
        protected virtual void checklist(DataTable dt, string ListText, string ListLb, int j)
        {
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                string etvalue = dt.Rows[i]["F" + j.ToString()].ToString().Replace(" ", "");
                if (etvalue.Length > 0)
                {
                    string[] text = ListText.Split(',');
                    string[] lb = ListLb.Split(',');
                    for (int k = 0; k < text.Length; k++)
                    {
                        string textvalue = text[k];
                        if (etvalue.Contains(textvalue))
                        {
                            dt.Rows[i]["FF"] = lb[k];
                        }
                    }
                    if (dt.Rows[i]["FF"].ToString() == "")
                    {
                        dt.Rows[i]["FF"] = 1;
                    }
                }
                else
                    dt.Rows[i]["FF"] = -1;
            }
        }

        /// <summary>
        /// 根据列名 相同或包含关系找到 列的索引信息
        /// </summary>
        /// <param name="ColHeadName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public virtual int GetColIndex(string ColHeadName, DataTable dt)
        {
            // Setting the filter here also sets it for whatever reads the view next. Every shown
            // header whose name, with spaces removed, contains the given text is checked, and the
            // last one in view order gives headcol. So 名称 can land on 材料名称 or 项目名称.
            this.HeaderTbl.RowFilter = "ShowLength>0";
            int headcol = 0;
            int excelTableIndex = 0;
            foreach (DataRowView dr in this.HeaderTbl)
            {
                if (dr["CellName"].ToString().Replace(" ", "").Contains(ColHeadName.Replace(" ", "")))
                {
                    headcol = int.Parse(dr["Col"].ToString());
                }
            }
            // The mapping row is then scanned for a cell equal to that Col; the last match wins
            // and the index is returned plus one, so 0 means not found. With 项目编码 at Col 3 stored
            // in column index 2, the result is 3 and callers read "F3". That is the same column
            // when data columns are named F1, F2, … in order.
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (dt.Rows[0][j].ToString() == headcol.ToString() && headcol != 0)
                {
                    excelTableIndex = j + 1;
                }
            }
            return excelTableIndex;

        }

        /// <summary>
        /// When this is true, btnImport_Click keeps the result in ImportInfo and shows no message
        /// box.
        /// </summary>
        public bool IsBatchImport { get; set; }
        public string ImportInfo { get; set; }


        /// <summary>
        /// Writes the mapped grid table, or in PDF mode the PDF file, to the target table. It then
        /// builds the result text and closes the dialog with OK, which ImportExcel reads as
        /// success.
        /// </summary>
        public virtual void btnImport_Click(object sender, EventArgs e)
        {
            int count = 0;
            string errinfo = "";
            int corresid = 0;

            string savetablename = "";

            string tableguid = "";
            string where = "";
            string check = this.tableInfo[0]["Check"].ToString();
            if (this.ShowType == "2")
            {
                System.Data.DataTable mydt = this.dataGridView1.DataSource as System.Data.DataTable;
                // The where key below is lower case. A DataTable falls back to a case-insensitive
                // match when no exact name exists, so it reads the Where column.
                savetablename = this.tableInfo[0]["SaveDateTable"].ToString();
                where = this.tableInfo[0]["where"].ToString();
                // Old rows of the target table are cleared before the import: by unit name when
                // DanWeiGCNo is the empty string, otherwise by number. Nothing is cleared when
                // SaveDateTable is empty.
                if (!string.IsNullOrEmpty(savetablename))
                {
                    if (this.DanWeiGCNo == "")
                    {
                        ConvertContext.Instance.ClearDataxm(savetablename, this.DanWeiGCName, where); //不需放到批处理中
                    }
                    else
                    {
                        ConvertContext.Instance.ClearData(savetablename, this.DanWeiGCNo, where); //不需放到批处理中
                    }
                }
                // The whole grid table goes in, mapping row included, together with
                // HeaderTbl.Table, the full header table that no view filter narrows. This way the
                // mapping and the FF codes are passed on together.
                count = ConvertContext.Instance.ImportTable(mydt, this.HeaderTbl.Table, savetablename, ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, this.DanWeiGCNo, this.DanWeiGCName, out errinfo, out corresid);

            }
            else
            {
                savetablename = this.tableInfo[0]["SaveDateTable"].ToString();
                tableguid = this.tableInfo[0]["TableGuid"].ToString();
                // ImportPDF receives the file that InitForm made and the table's own TableGuid
                // from tableInfo.
                count = ConvertContext.Instance.ImportPDF(this.PDFPath, savetablename, tableguid, ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, this.DanWeiGCNo, this.DanWeiGCName, out errinfo);
            }
            // Even when errinfo is non-empty, the message still reports how many rows were
            // imported.
            if (string.IsNullOrEmpty(errinfo)) ImportInfo = "成功导入" + count + "条数据！"; else ImportInfo = "导入" + count + "条数据！但出错:" + errinfo;
            if (!IsBatchImport) MsgBox.ShowInformation(ImportInfo);
            // Setting DialogResult closes a modal dialog and makes ShowDialog return OK.
            base.DialogResult = DialogResult.OK;
        }


        public virtual void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Re-reads the sheet chosen in comboBox1 and rebuilds the columns, the mapping and the
        /// codes. InitForm does not run again, so ShowType and any PDF stay as they were.
        /// </summary>
        public virtual void btnReload_Click(object sender, EventArgs e)
        {
            FillData();
            setWindow();
        }

        public virtual void epDataGridView1_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            ShowCalcInfo();
        }

        private void dataGridView1_Scroll(object sender, ScrollEventArgs e)
        {
        }

        private void dataGridView1_Paint(object sender, PaintEventArgs e)
        {
        }

        protected virtual void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        protected virtual void DataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Mono's combo cells show their value, not their DisplayMember: the item's text is shown.
            if (e.RowIndex >= 0 && dataGridView1[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell combo && combo.DataSource is DataTable items)
                foreach (DataRow item in items.Rows)
                    if (item[combo.ValueMember].ToString() == (e.Value ?? "").ToString()) { e.Value = item[combo.DisplayMember]; e.FormattingApplied = true; }
        }

        protected virtual void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Mono's combo cells commit the chosen item's text, not its ValueMember: the value is put back.
            if (e.RowIndex >= 0 && dataGridView1[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell combo && combo.DataSource is DataTable items)
                foreach (DataRow item in items.Rows)
                    if (item[combo.DisplayMember].ToString() == (combo.Value ?? "").ToString() && item[combo.ValueMember].ToString() != item[combo.DisplayMember].ToString()) { combo.Value = item[combo.ValueMember]; return; }
            //选择列后  表头是否有效
            if (this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName == "FF" && this.dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "-1")
            {
                this.dataGridView1.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Pink;
            }
            else
            {
                this.dataGridView1.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
            }

            //表头选择变化后
            if (e.RowIndex == 0 && this.dataGridView1.Rows[0].Cells[e.ColumnIndex].Value.ToString() == "0")
            {
                this.CheckData((DataTable)this.dataGridView1.DataSource);
                ShowCalcInfo();
                this.dataGridView1.Columns[e.ColumnIndex].DefaultCellStyle.BackColor = Color.Pink;
            }
            else if (e.RowIndex == 0 && this.dataGridView1.Rows[0].Cells[e.ColumnIndex].Value.ToString() != "0")
            {
                this.CheckData((DataTable)this.dataGridView1.DataSource);
                ShowCalcInfo();
                this.dataGridView1.Columns[e.ColumnIndex].DefaultCellStyle.BackColor = Color.White;
            }
        }

        private void dataGridView1_DataError_1(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        protected virtual void DataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: title and section labels across the top, the sheet combo and the reload
        /// and import buttons along the bottom, and the grid filling the rest. Column headers are
        /// hidden and users cannot add or delete rows, so data row 0 acts as the header row and
        /// grid rows match table rows one for one. The Load event and the grid event handlers are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcelImport));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnReload = new Alvorio.CtlSkin.EpButton(this.components);
            this.btnImport = new Alvorio.CtlSkin.EpButton(this.components);
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.Pldrbtn = new System.Windows.Forms.PictureBox();
            this.dataGridView1 = new Alvorio.CtlSkin.EpDataGridView();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pldrbtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1311, 100);
            this.panel1.TabIndex = 16;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.Location = new System.Drawing.Point(1, 10);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(1310, 47);
            this.lblTitle.TabIndex = 8;
            this.lblTitle.Text = "标题信息";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(110, 68);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 18);
            this.label2.TabIndex = 9;
            this.label2.Text = "工程名称：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(857, 72);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 18);
            this.label3.TabIndex = 10;
            this.label3.Text = "标段：";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblInfo);
            this.panel2.Controls.Add(this.btnReload);
            this.panel2.Controls.Add(this.Pldrbtn);
            this.panel2.Controls.Add(this.btnImport);
            this.panel2.Controls.Add(this.comboBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 865);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1311, 122);
            this.panel2.TabIndex = 21;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblInfo.AutoSize = true;
            this.lblInfo.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblInfo.Location = new System.Drawing.Point(499, 65);
            this.lblInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(62, 24);
            this.lblInfo.TabIndex = 14;
            this.lblInfo.Text = "Info";
            // 
            // btnReload
            // 
            this.btnReload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReload.Location = new System.Drawing.Point(341, 55);
            this.btnReload.Margin = new System.Windows.Forms.Padding(4);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(126, 39);
            this.btnReload.TabIndex = 6;
            this.btnReload.Text = "重新读取";
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.Location = new System.Drawing.Point(1158, 50);
            this.btnImport.Margin = new System.Windows.Forms.Padding(4);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(126, 44);
            this.btnImport.TabIndex = 2;
            this.btnImport.Text = "导入数据";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(13, 65);
            this.comboBox1.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(320, 26);
            this.comboBox1.TabIndex = 7;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.dataGridView1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 100);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1311, 765);
            this.panel3.TabIndex = 18;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = true;
            this.dataGridView1.AllowUserToResizeRows = true;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.ColumnHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(1311, 765);
            this.dataGridView1.TabIndex = 16;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError_1);
            this.dataGridView1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGridView1_Paint);
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.DataGridView1_CellFormatting);
            this.dataGridView1.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellEnter);
            // 
            // ExcelImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1311, 987);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ExcelImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "数据转换—分部分项工程量清单计价表";
            this.Load += new System.EventHandler(this.Form_ExcelImport_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Pldrbtn)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
