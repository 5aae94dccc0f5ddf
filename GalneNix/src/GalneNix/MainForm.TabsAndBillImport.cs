/*
 * Builds the main form's result tabs from table metadata held by the shared ConvertContext
 * singleton, fills them for the unit project chosen in the tree, shows an editable
 * project-information grid, and runs import and check routines from assemblies reached by
 * reflection. The tab builders filter table-info rows by TableGuid, make one TabPage per kept row
 * with the TableGuid in its Tag, and hand each page to showTabGrid. showTabGrid puts either a
 * columned EpDataGridView or a FileShowCtl into the page, and that first control later decides
 * whether RefreshGridData loads rows or a file path. So tabs must be built before a refresh, and
 * every refreshed page needs a control at index 0. The import methods open a connection on the
 * current project file, set DQInfo on a reflected importer instance, then call DelInfo before
 * ImportEco on that same instance and connection.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Reflection;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Alvorio.CtlSkin;
using System.Data.Common;
using System.Data;
using GalneNix.Bizlogic;
using GalneNix.Component;
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;
/*
* 文件名：    MainForm.cs
* 程序摘要：   数据格式转换(EPEC文件转换)
* 当前版本：   1.0
* 完成日期：   2010年4月6日
*/
namespace GalneNix
{
    public partial class MainForm : PopupBaseForm
    {
        #region 变量定义

        /// <summary>
        /// Loaded from the application's startup folder on first read and cached in _assDataLib, so
        /// every later read returns the same Assembly; Assembly.LoadFrom throws if the DLL is not
        /// in that folder.
        /// </summary>
        public Assembly assDataLib
        {
            get
            {
                if (_assDataLib == null)
                    _assDataLib = Assembly.LoadFrom(
                        Path.Combine(Application.StartupPath,
                        "Microsoft.Practices.EnterpriseLibrary.Data.dll"));
                return _assDataLib;
            }
        }
        /// <summary>
        /// Resolved by full name from assDataLib on first read and cached; Assembly.GetType(string)
        /// returns null when the name is not found, and since the cache test is a null check, the
        /// lookup then repeats on every read.
        /// </summary>
        public Type typeDatabase
        {
            get
            {
                if (_typeDatabase == null)
                    _typeDatabase = assDataLib.GetType(
                            "Microsoft.Practices.EnterpriseLibrary.Data.Database");
                return _typeDatabase;
            }
        }
        /// <summary>
        /// Same lazy pattern as typeDatabase, one lookup on first read and cached after that, but
        /// resolving the factory type from the same assembly.
        /// </summary>
        public Type typeDatabaseFactory
        {
            get
            {
                if (_typeDatabaseFactory == null)
                    _typeDatabaseFactory = assDataLib.GetType(
                        "Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory");
                return _typeDatabaseFactory;
            }
        }
        
        #endregion


        #region 单项工程汇总表
        /// <summary>
        /// Adds one tab per table-info row left by the NOT LIKE 'XM*%' filter, in OrderNum order,
        /// appending to whatever pages tabControl1 already holds. Each page's Tag is its TableGuid,
        /// which showTabGrid and the refresh methods read back later.
        /// </summary>
        public virtual void showXmGcTab(string DanWeiGCNo)
        {
            DataView tabInfor = ConvertContext.Instance.GetForTabInfo();
            tabInfor.RowFilter = "TableGuid not like 'XM*%'";
            tabInfor.Sort = "OrderNum asc";
            // Under ProjectType "1" each row passes through the SysType check; under any other
            // ProjectType every kept row gets its tab directly.
            if (ConvertContext.Instance.ProjectType == "1")
            {
                for (int i = 0; i < tabInfor.Count; i++)
                {
                    if (ConvertContext.Instance.SysType == "1")//市级
                    {
                        TabPage tbg = new TabPage(tabInfor[i]["TableName"].ToString());
                        tbg.Tag = tabInfor[i]["TableGuid"].ToString();
                        showTabGrid(tbg, DanWeiGCNo);
                        tabControl1.TabPages.Add(tbg);
                    }
                    else
                    {
                        TabPage tbg = new TabPage(tabInfor[i]["TableName"].ToString());
                        tbg.Tag = tabInfor[i]["TableGuid"].ToString();
                        showTabGrid(tbg, DanWeiGCNo);
                        tabControl1.TabPages.Add(tbg);
                    }
                }
            }
            else
            {
                for (int i = 0; i < tabInfor.Count; i++)
                {
                    TabPage tbg = new TabPage(tabInfor[i]["TableName"].ToString());
                    tbg.Tag = tabInfor[i]["TableGuid"].ToString();
                    showTabGrid(tbg, DanWeiGCNo);
                    tabControl1.TabPages.Add(tbg);
                }
            }
        }

        /// <summary>
        /// Of the rows left by the NOT LIKE 'XM*%' filter, only two TableGuids per SysType get a
        /// tab. SysType "1" admits zddpsclsbqdzb-01 and zdpsgclqdzb-01, and any other SysType
        /// admits zdpsgclqd-01 and zddpsclsbqdtb-01. Every other row is skipped, so the method adds
        /// at most two pages.
        /// </summary>
        public virtual void showDwGcPSTab(string DanWeiGCNo)
        {
            DataView tabInfor = ConvertContext.Instance.GetForTabInfo();
            tabInfor.RowFilter = "TableGuid not like 'XM*%'";
            tabInfor.Sort = "OrderNum asc";
            for (int i = 0; i < tabInfor.Count; i++)
            {
                if (ConvertContext.Instance.SysType == "1")//市级
                {
                    TabPage tbg = new TabPage(tabInfor[i]["TableName"].ToString());
                    tbg.Tag = tabInfor[i]["TableGuid"].ToString();
                    if (tabInfor[i]["TableGuid"].ToString() == "zddpsclsbqdzb-01" || tabInfor[i]["TableGuid"].ToString() == "zdpsgclqdzb-01")   //排除单价工程量 12字段问题
                    {
                        showTabGrid(tbg, DanWeiGCNo);
                        tabControl1.TabPages.Add(tbg);
                    }
                }
                else
                {
                    TabPage tbg = new TabPage(tabInfor[i]["TableName"].ToString());
                    tbg.Tag = tabInfor[i]["TableGuid"].ToString();
                    if (tabInfor[i]["TableGuid"].ToString() == "zdpsgclqd-01" || tabInfor[i]["TableGuid"].ToString() == "zddpsclsbqdtb-01")   //排除单价工程量 12字段问题
                    {
                        showTabGrid(tbg, DanWeiGCNo);
                        tabControl1.TabPages.Add(tbg);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only rows matching the 'XM*%' LIKE pattern and adds their tabs in OrderNum order.
        /// showTabGrid never reads its second argument, so passing an empty unit-project number
        /// does not change the layout.
        /// </summary>
        public virtual void showxmTab()
        {
            DataView tabInfor = ConvertContext.Instance.GetForTabInfo();
            tabInfor.RowFilter = "TableGuid like 'XM*%'";
            tabInfor.Sort = "OrderNum asc";
            for (int i = 0; i < tabInfor.Count; i++)
            {
                TabPage tbg = new TabPage(tabInfor[i]["TableName"].ToString());
                tbg.Tag = tabInfor[i]["TableGuid"].ToString();
                showTabGrid(tbg, "");
                tabControl1.TabPages.Add(tbg);
            }
        }



        #endregion


        /// <summary>
        /// Same as showxmTab but with the 'DX*%' pattern; the pages are appended after any existing
        /// ones, so the call order of the tab builders sets the tab order.
        /// </summary>
        public virtual void showdxTab()
        {
            DataView tabInfor = ConvertContext.Instance.GetForTabInfo();
            tabInfor.RowFilter = "TableGuid like 'DX*%'";
            tabInfor.Sort = "OrderNum asc";
            for (int i = 0; i < tabInfor.Count; i++)
            {
                TabPage tbg = new TabPage(tabInfor[i]["TableName"].ToString());
                tbg.Tag = tabInfor[i]["TableGuid"].ToString();
                showTabGrid(tbg, "");
                tabControl1.TabPages.Add(tbg);
            }
        }

        /// <summary>
        /// Adds a single file-viewer tab whose Tag and title are the same fixed text, and loads its
        /// file straight away instead of waiting for RefreshGridData. The path comes from
        /// GetPDFData keyed by that fixed table name with an empty unit-project number. ShowFile
        /// receives the path even when it is empty; only the tab icon depends on it, with index 0
        /// when a path came back and -1 (no image) otherwise.
        /// </summary>
        public virtual void showDxGcHzbTab(string DanWeiGCNo)
        {
            TabPage tbg = new TabPage("单项工程汇总表");
            tbg.Tag = "单项工程汇总表";
            tabControl1.TabPages.Add(tbg);

            FileShowCtl fsc = new FileShowCtl();
            fsc.Dock = DockStyle.Fill;
            tbg.Controls.Add(fsc);
            string filepath = "";
            filepath = ConvertContext.Instance.GetPDFData("QingDan_ZTB_Pdffile", "单项工程汇总表", "");
            fsc.ShowFile(filepath, "1", false);
            if (!string.IsNullOrEmpty(filepath))
                tbg.ImageIndex = 0;
            else
                tbg.ImageIndex = -1;
        }

        /// <summary>
        /// Lays out one tab, with no data yet. When header info exists for the Tag's table guid,
        /// the tab gets a read-only, single-row-select grid with one column per header cell;
        /// otherwise it gets a FileShowCtl. Because RefreshGridData tests the page's first control,
        /// this choice fixes whether the tab later shows rows or a file.
        /// </summary>
        public virtual void showTabGrid(TabPage tbg, string DanWeiGCNo)
        {
            string tableGuid = tbg.Tag.ToString();
            DataView dv = ConvertContext.Instance.GetTableHeaderInfo(tableGuid);


            // 表头信息为空时显示PDFViewerext
            if (dv != null && dv.Count > 0)
            {
                EpDataGridView dgv = new EpDataGridView();
                dgv.AllowUserToAddRows = false;
                dgv.AllowUserToDeleteRows = false;
                dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                dgv.MultiSelect = false;
                dgv.ReadOnly = true;
                dgv.RowHeadersVisible = false;
                dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                dgv.Dock = DockStyle.Fill;
                dgv.SetDefaultStyle();
                dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                tbg.Controls.Add(dgv);
                // The sort and filter are applied after the Count check, so a table whose header
                // rows all fail "Row=1 and ShowLength>0" still gets a grid, just with no columns,
                // rather than a file viewer.
                dv.Sort = "CellOrderNum";
                dv.RowFilter = "Row=1 and ShowLength>0";

                foreach (DataRowView drv in dv)
                {
                    dgv.Name = "dataGridView1";

                    DataGridViewTextBoxColumn newCol = new DataGridViewTextBoxColumn();
                    newCol.Name = drv["CellName"].ToString();
                    newCol.HeaderText = drv["CellName"].ToString();
                    // Commas in FieldName become underscores, so "A,B" binds to a source column
                    // named "A_B"; the data source set later must expose that exact name or the
                    // cells stay empty.
                    newCol.DataPropertyName = drv["FieldName"].ToString().Replace(",", "_");
                    // int.Parse throws on a ShowLength that is not a plain integer; the filter
                    // above already limits this loop to values greater than zero.
                    newCol.Width = int.Parse(drv["ShowLength"].ToString());
                    // FieldAlign "1" centres the column and "2" right-aligns it; any other value,
                    // including empty, falls through to left alignment.
                    if (drv["FieldAlign"].ToString() == "1")
                    {
                        newCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }
                    else if (drv["FieldAlign"].ToString() == "2")
                    {
                        newCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                    else
                    {
                        newCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    }
                    // Wrapping, together with AutoSizeRowsMode.AllCells set above, lets long text
                    // grow a row's height instead of being cut at the column width.
                    newCol.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    dgv.Columns.Add(newCol);
                }
            }
            else
            {
                FileShowCtl fsc = new FileShowCtl();
                fsc.Dock = DockStyle.Fill;
                tbg.Controls.Add(fsc);
            }
        }

        public virtual void RefreshGridData()
        {
            // The unit-project number is the text after the first '*' in the selected node's Tag,
            // trimmed, so a Tag of "A*001 " gives "001". A missing selection gives a
            // NullReferenceException, and a Tag without '*' gives an IndexOutOfRangeException.
            string DanWeiGCNo = treeView1.SelectedNode.Tag.ToString().Split('*')[1].Trim();
            // These visibilities are only a starting point, because the per-grid overload below
            // can show or hide the same two buttons again for each grid tab.
            btnImportExcel.Visible = !ConvertContext.Instance.IsEopintExcel;
            btnClear.Visible = !ConvertContext.Instance.IsEopintExcel;

            foreach (TabPage tbg in tabControl1.TabPages)
            {
                // Any page whose first control is not an EpDataGridView is taken to be a file tab;
                // the as-cast yields null for any other control type.
                if (tbg.Controls[0] is EpDataGridView)
                {
                    DataGridView dgv = tbg.Controls[0] as DataGridView;
                    RefreshGridData(dgv, tbg, DanWeiGCNo);
                }
                else
                {
                    FileShowCtl fsc = tbg.Controls[0] as FileShowCtl;
                    RefreshPDFData(fsc, tbg, DanWeiGCNo);
                }
            }
        }
   
        /// <summary>
        /// Looks up the file for one tab from the first table-info row's SaveDateTable and
        /// TableGuid plus the unit-project number. An empty table-info result makes views[0] throw.
        /// The icon rule matches showDxGcHzbTab: index 0 with a path, -1 without.
        /// </summary>
        public virtual void RefreshPDFData(FileShowCtl fsc, TabPage tbg, string DanWeiGCNo)
        {
            string tbguid = tbg.Tag.ToString();
            DataView views = ConvertContext.Instance.GetTableInfo(tbguid);
            DataView dataView = ConvertContext.Instance.GetTableHeaderInfo(tbguid);
            
            string filepath = ConvertContext.Instance.GetPDFData(views[0]["SaveDateTable"].ToString(), views[0]["TableGuid"].ToString(), DanWeiGCNo);
            fsc.ShowFile(filepath, "1", false);
            if (!string.IsNullOrEmpty(filepath))
                tbg.ImageIndex = 0;
            else
                tbg.ImageIndex = -1;
        }  

        /// <summary>
        /// Rebinds one grid to the rows of its table for the given unit project and sets the button
        /// and icon state; a page with a null Tag is left untouched.
        /// </summary>
        public virtual void RefreshGridData(DataGridView dgv, TabPage tbg, string DanWeiGCNo)
        {
            if (tbg.Tag != null)
            {
                TreeNode tn = treeView1.SelectedNode;
                string gcno = tn.Tag.ToString().Split('*')[1];
                string gcname = "";
                // Node text with a bracket is matched against the unit-project rows by both name
                // and number. The last matching row wins. If none match, gcname stays empty.
                if (tn.Text.Contains("("))
                {
                    // Both filter values in this query are fixed literals, so the candidate rows
                    // are the same on every call whatever node is selected.
                    DataView dvgcno = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                    foreach (DataRowView drv in dvgcno)
                    {
                        if (tn.Text.Contains(drv["DanWeiGCName"].ToString())&&tn.Text.Contains(drv["DanWeiGCNo"].ToString()))
                        {
                            gcname = drv["DanWeiGCName"].ToString();
                        }
                    }
                }
                else
                {
                    gcname = tn.Text;
                }
                // The save button's caption is reset to the same text on every grid refresh, so
                // any caption set elsewhere is replaced here.
                btnSave.Text = "保存";
                // When the lookup returns rows and the first row's QuFeiLB is not empty and
                // ProjectType is not "3", both buttons are hidden. When rows exist but that test
                // fails, their visibility is left as it was. With no rows, both are shown.
                DataView exceldv = ConvertContext.Instance.IsEpointexcel(gcname, gcno, "select");
                if (exceldv.Count > 0)
                {
                    if (exceldv.Table.Rows[0]["QuFeiLB"].ToString() != "" && ConvertContext.Instance.ProjectType != "3")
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

                string tableguid = tbg.Tag.ToString();
                DataView dvtable = ConvertContext.Instance.GetTableInfo(tableguid);
                DataView dv = ConvertContext.Instance.GetTableHeaderInfo(tableguid);

                // With column generation off, only the columns built in showTabGrid appear; extra
                // columns in the source stay hidden, and a missing one leaves its column blank.
                dgv.AutoGenerateColumns = false;
                // When SaveDateTable is empty the DataSource is not replaced, so rows from an
                // earlier binding stay in the grid and the icon below reflects them.
                if (!string.IsNullOrEmpty(dvtable[0]["SaveDateTable"].ToString()))
                    dgv.DataSource = ConvertContext.Instance.GetProjectData(dvtable[0]["SaveDateTable"].ToString(), dvtable[0]["Where"].ToString(), dv.Table, DanWeiGCNo);
                if (dgv.Rows.Count > 0)
                    tbg.ImageIndex = 0;
                else
                    tbg.ImageIndex = -1;
            }
        }

        /// <summary>
        /// Replaces every tab with a single "工程信息" page holding a two-column grid of label and
        /// value rows. Field, Table and Isbt stay in the bound table without visible columns, so
        /// each displayed row still carries its source field, source table and flag.
        /// </summary>
        public virtual void setBiaoDuanGrid()
        {       
            tabControl1.TabPages.Clear();
            TabPage tbg = new TabPage("工程信息");
            tabControl1.TabPages.Add(tbg);
            EpDataGridView dgv = new EpDataGridView();
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.ReadOnly = true;
            dgv.RowHeadersVisible = false;
            dgv.Dock = DockStyle.Fill;
            dgv.SetDefaultStyle();
            tbg.Controls.Add(dgv);

            // The grid is newly created, so this removal finds no handler; the handler is attached
            // only after the rows are built, further down.
            dgv.CellFormatting -= dataGridView1_CellFormatting;
            dgv.Columns.Clear();

            DataGridViewTextBoxColumn newCol = new DataGridViewTextBoxColumn();
            newCol.Name = "名称";
            newCol.HeaderText = "名称";
            newCol.DataPropertyName = "Name";
            newCol.Width = 250;
            dgv.Columns.Add(newCol);

            DataGridViewTextBoxColumn newCol1 = new DataGridViewTextBoxColumn();
            newCol1.Name = "内容";
            newCol1.HeaderText = "内容";
            newCol1.DataPropertyName = "Value";
            newCol1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv.Columns.Add(newCol1);

            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            dt.Columns.Add("Field");
            dt.Columns.Add("Table");
            dt.Columns.Add("Isbt");
            DataView dv = ConvertContext.Instance.GetBiaoDuanInfo();
            string table = "PingBiao_BiaoDuan";
            // The first three rows come from the first BiaoDuan info row, so an empty result
            // throws here. They carry four values, so their Isbt cell stays empty.
            dt.Rows.Add(new object[] { "项目名称", dv[0]["BiaoDuanName"], "BiaoDuanName", table });
            dt.Rows.Add(new object[] { "项目编号", dv[0]["BiaoDuanNo"], "BiaoDuanNo", table });
            // Both branches use the same label but read different columns, JianSheDanWei for
            // SysType "1" and ZBR_UnitName otherwise, and record that column in Field.
            if (ConvertContext.Instance.SysType == "1")
            {
                dt.Rows.Add(new object[] { "建设单位", dv[0]["JianSheDanWei"], "JianSheDanWei", table });
            }
            else
            {
                dt.Rows.Add(new object[] { "建设单位", dv[0]["ZBR_UnitName"], "ZBR_UnitName", table });
            }

            table = "PingBiao_KaiBiaoTouBiao";
            DataView dvTouBiaoInfo = ConvertContext.Instance.GetTouBiaoInfo();
            // czzt picks the field list in setInfo: SysType "1" gives 1; otherwise QDType 1 gives
            // 2 and any other QDType gives 3. For example, SysType "2" with QDType 0 gives 3.
            int czzt;
            if (ConvertContext.Instance.SysType == "1")
                czzt = 1;//市级
            else
            {
                if (ConvertContext.Instance.QDType == 1)
                    czzt = 2;//县级
                else
                    czzt = 3;//导入
            }

            List<Info> list = setInfo(czzt, ConvertContext.Instance.ProjectType, ConvertContext.Instance.DQInfo);
            // With any bidder row present, each value is read from the first row by the
            // descriptor's Filed, which throws if that column is absent. With none, Defaultvalue
            // is used, which is null for descriptors that set none.
            if (dvTouBiaoInfo.Count > 0)
            {
                foreach (Info ss in list)
                {
                    dt.Rows.Add(new object[] { ss.Name, dvTouBiaoInfo[0][ss.Filed], ss.Filed, table, ss.Isbt });
                }
            }
            else
            {
                foreach (Info ss in list)
                {
                    dt.Rows.Add(new object[] { ss.Name, ss.Defaultvalue, ss.Filed, table, ss.Isbt });
                }
            }

            //绑定数据源

            dgv.CellFormatting += dataGridView1_CellFormatting;
            // Making the grid writable while locking column 0 leaves the value column as the only
            // editable one, because the other table columns are not displayed.
            dgv.ReadOnly = false;
            dgv.Columns[0].ReadOnly = true;
            dgv.AutoGenerateColumns = false;
            dgv.DataSource = dt;
            dgv.Update();

        }

        /// <summary>
        /// Returns the label, field and default-value descriptors for the extra information rows.
        /// Only projectType "3" adds entries: czzt 1 and 3 give the same seven, czzt 2 gives
        /// twelve, and every other combination returns an empty list, so no extra rows appear. The
        /// date defaults use the current culture's short date format.
        /// </summary>
        protected virtual List<Info> setInfo(int czzt, string projectType, string dQInfo)
        {
            List<Info> list = new List<Info>();
            switch (czzt)
            {
                case 1:
                    switch (projectType) //取费类型（1清单2定额3导入）
                    {
                        case "1":
                            break;
                        case "2":

                  
                            break;
                        case "3":
                            list.Add(new Info() { Name = "招标单位法定代表人", Filed = "FaRenDb" });
                            list.Add(new Info() { Name = "工程造价咨询人", Filed = "ZaoJiaRXM" });
                            list.Add(new Info() { Name = "工程造价法定代表或其授权人", Filed = "ZaoJiaRBH" });
                            list.Add(new Info() { Name = "编制人", Filed = "ZhengShuYX" });
                            list.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            list.Add(new Info() { Name = "复核人", Filed = "ZiShengPmName" });
                            list.Add(new Info() { Name = "复核时间（格式：2016-08-08）", Filed = "LeaveTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            break;
                    }

                    break;
                case 2://投标文件
                    switch (projectType) //取费类型（1清单2定额3导入）
                    {
                        case "3":
                            list.Add(new Info() { Name = "投标人", Filed = "DanWeiName" });
                            list.Add(new Info() { Name = "投标人法定代表或其授权人", Filed = "FaRenDb" });
                            list.Add(new Info() { Name = "编制人", Filed = "ZhengShuYX" });
                            list.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            list.Add(new Info() { Name = "复核人", Filed = "ZiShengPmName" });
                            list.Add(new Info() { Name = "复核时间（格式：2016-08-08）", Filed = "LeaveTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            list.Add(new Info() { Name = "投标报价", Filed = "TouBiaoTotal", Defaultvalue = "0" });
                            list.Add(new Info() { Name = "投标工期(日历天)", Filed = "GongQi", Defaultvalue = "0" });
                            list.Add(new Info() { Name = "投标保证金(元)", Filed = "BzjMoney", Defaultvalue = "0" });
                            list.Add(new Info() { Name = "质量要求", Filed = "Zlcn" });
                            list.Add(new Info() { Name = "项目经理", Filed = "XiangMuJL" });
                            list.Add(new Info() { Name = "担保类型（1=支票2=电汇3=汇票4=现金0=其他）", Filed = "Dblx", Defaultvalue = "0" });
                            break;
                    }

                    break;
                case 3://合格线定标
                    switch (projectType) //取费类型（1清单2定额3导入）
                    {
                        case "1":
                            break;
                        case "2":
                   
                            break;
                        case "3":
                            list.Add(new Info() { Name = "招标单位法定代表人", Filed = "FaRenDb" });
                            list.Add(new Info() { Name = "工程造价咨询人", Filed = "ZaoJiaRXM" });
                            list.Add(new Info() { Name = "工程造价法定代表或其授权人", Filed = "ZaoJiaRBH" });
                            list.Add(new Info() { Name = "编制人", Filed = "ZhengShuYX" });
                            list.Add(new Info() { Name = "编制时间（格式：2016-08-08）", Filed = "ComeTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            list.Add(new Info() { Name = "复核人", Filed = "ZiShengPmName" });
                            list.Add(new Info() { Name = "复核时间（格式：2016-08-08）", Filed = "LeaveTime", Defaultvalue = DateTime.Now.ToShortDateString() });
                            break;
                    }
                    break;
            }

            return list;
        }

        /// <summary>
        /// Imports a bill file into the current project database through the reflected
        /// QingDanImport.ZBImport type. With flag false the project file is opened through the ACE
        /// OLE DB provider, with flag true through SQLite. Any exception, including a null
        /// MethodInfo when a signature does not match, is caught and turned into false. True is
        /// returned only after both reflected calls complete.
        /// </summary>
        public virtual bool ImportZBXml(string filePathXml,string Dqinfo, bool flag = false)
        {
            #region
            try
            {
                Type myType = ConvertContext.Instance.assQDPDFWriterDlg.GetType("QingDanImport.ZBImport");
                object myObject = ConvertContext.Instance.assQDPDFWriterDlg.CreateInstance("QingDanImport.ZBImport");
                string myConnectionStr = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + ConvertContext.Instance.BFCurrentProjectFilePath + @";Persist Security Info=True";
                if (flag)
                {
                    // With flag set, the connection string and provider name must both switch to
                    // SQLite, which is why the same test guards the line below as well.
                    myConnectionStr = @"Data Source=" + ConvertContext.Instance.BFCurrentProjectFilePath + ";Version=3;";
                }
                Database db = DatabaseFactory.CreateDatabase(myConnectionStr, "System.Data.OleDb");
                if (flag)
                {
                    db = DatabaseFactory.CreateDatabase(myConnectionStr, "System.Data.SQLite");
                }
                DbConnection conn = db.CreateConnection();
                conn.Open();

                PropertyInfo property = myType.GetProperty("DQInfo");
                // DelInfo and ImportEco are invoked on this instance, the one that received
                // DQInfo, so both calls see the area value passed in as Dqinfo.
                Object obj = Activator.CreateInstance(myType);
                property.SetValue(obj, Dqinfo, null);

                // GetMethod matches exact parameter types; if the importer declares a different
                // signature it returns null and the Invoke below throws.
                MethodInfo dynMethod = myType.GetMethod(
                    "DelInfo",
                    new Type[] { typeof(string), typeof(Database), typeof(DbConnection) });
                string myBiaoduanguid = ConvertContext.Instance.BiaoDuanGuid;
                dynMethod.Invoke(obj, new object[] { myBiaoduanguid, db, conn });
                dynMethod = myType.GetMethod(
                       "ImportEco",
                       new Type[] { typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string),typeof(string) });

                // The whole XML file is read into memory as bytes and handed over with the section
                // guid, project type and section type on the same open connection.
                dynMethod.Invoke(obj, new object[] { myBiaoduanguid, File.ReadAllBytes(filePathXml), db, conn, ConvertContext.Instance.ProjectType, ConvertContext.Instance.BiaoDuanType });
                conn.Close();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
            #endregion
        }


        #region zj
        /// <summary>
        /// Same pattern as ImportZBXml2 but with the TBImport type, whose DelInfo also takes
        /// DanWeiGuid and whose ImportEco also takes DanWeiGuid and DanWeiName. There is no try
        /// block, so a failure in opening, reflection or the import reaches the caller as an
        /// exception. True comes back only when every step completes.
        /// </summary>
        public virtual bool ImportTBXml2(string filePathXml, string strArea)
        {
            Type myType = ConvertContext.Instance.assQDPDFWriterDlg.GetType("QingDanImport.TBImport");
            object myObject = ConvertContext.Instance.assQDPDFWriterDlg.CreateInstance("QingDanImport.TBImport");

            string myConnectionStr = @"Data Source=" + ConvertContext.Instance.BFCurrentProjectFilePath + ";Version=3;";

            Database db = DatabaseFactory.CreateDatabase(myConnectionStr, "System.Data.SQLite");
            DbConnection conn = db.CreateConnection();
            conn.Open();
            PropertyInfo property = myType.GetProperty("DQInfo");
            Object obj = Activator.CreateInstance(myType);
            property.SetValue(obj, strArea, null);
            MethodInfo dynMethod = myType.GetMethod(
                "DelInfo",
                new Type[] { typeof(string), typeof(string), typeof(Database), typeof(DbConnection) });
            dynMethod.Invoke(obj, new object[] { ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, db, conn });
            dynMethod = myType.GetMethod(
                   "ImportEco",
                   new Type[] { typeof(string), typeof(string), typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });

            dynMethod.Invoke(obj, new object[] { ConvertContext.Instance.BiaoDuanGuid, ConvertContext.Instance.DanWeiGuid, ConvertContext.Instance.DanWeiName, File.ReadAllBytes(filePathXml), db, conn, ConvertContext.Instance.ProjectType, ConvertContext.Instance.BiaoDuanType });
            conn.Close();

            return true;
        }

        /// <summary>
        /// Same steps as ImportZBXml with flag set, on SQLite only. Exceptions are not caught here
        /// and reach the caller, so reaching the end always means true.
        /// </summary>
        public virtual bool ImportZBXml2(string filePathXml, string strArea)
        {
            Type myType = ConvertContext.Instance.assQDPDFWriterDlg.GetType("QingDanImport.ZBImport");
            object myObject = ConvertContext.Instance.assQDPDFWriterDlg.CreateInstance("QingDanImport.ZBImport");

            string myConnectionStr = @"Data Source=" + ConvertContext.Instance.BFCurrentProjectFilePath + ";Version=3;";
            Database db = DatabaseFactory.CreateDatabase(myConnectionStr, "System.Data.SQLite");
            DbConnection conn = db.CreateConnection();
            conn.Open();


            PropertyInfo property = myType.GetProperty("DQInfo");
            Object obj = Activator.CreateInstance(myType);
            property.SetValue(obj, strArea, null);

            MethodInfo dynMethod = myType.GetMethod(
                "DelInfo",
                new Type[] { typeof(string), typeof(Database), typeof(DbConnection) });
            string myBiaoduanguid = ConvertContext.Instance.BiaoDuanGuid;
            dynMethod.Invoke(obj, new object[] { myBiaoduanguid, db, conn });
            dynMethod = myType.GetMethod(
                   "ImportEco",
                   new Type[] { typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });

            dynMethod.Invoke(obj, new object[] { myBiaoduanguid, File.ReadAllBytes(filePathXml), db, conn, ConvertContext.Instance.ProjectType, ConvertContext.Instance.BiaoDuanType });

            conn.Close();

            return true;
        }

        /// <summary>
        /// Calls QingBiaoReset and then CheckItem on the reflected helper instance over one SQLite
        /// connection, passing an empty sthje to both. The QingBiaoReset lookup describes the
        /// database parameter with ConvertContext's typeDatabase and CheckItem with the
        /// compile-time Database type, and each must equal the declared parameter type or GetMethod
        /// returns null.
        /// </summary>
        public virtual bool FhxCheck2()
        {
            #region
            Type myType = ConvertContext.Instance.assQingBiao.GetType("Alvorio.PingBiao.QingBiao.QingBiaoHelper");
            Object myObject = ConvertContext.Instance.assQingBiao.CreateInstance("Alvorio.PingBiao.QingBiao.QingBiaoHelper");
            string myConnectionStr = @"Data Source=" + ConvertContext.Instance.BFCurrentProjectFilePath + ";Version=3;";
            Database db = DatabaseFactory.CreateDatabase(myConnectionStr, "System.Data.SQLite");
            DbConnection conn = db.CreateConnection();
            conn.Open();
            try
            {
                string sthje = "";
                MethodInfo dynMethod = myType.GetMethod(
                    "QingBiaoReset",
                    new Type[] {
                    typeof(String),
                    ConvertContext.Instance.typeDatabase,
                    typeof(DbConnection),
                    typeof(String),
                    typeof(String)
                });
                dynMethod.Invoke(myObject, new Object[] { ConvertContext.Instance.BiaoDuanGuid, db, conn, sthje, ConvertContext.Instance.ProjectType });

                dynMethod = myType.GetMethod(
                    "CheckItem",
                    new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(Database),
                    typeof(System.Data.Common.DbConnection),
                    typeof(String),
                    typeof(string),
                });

                dynMethod.Invoke(myObject, new Object[] {  ConvertContext.Instance.BiaoDuanGuid,  ConvertContext.Instance.DanWeiGuid,  ConvertContext.Instance.DanWeiName, db, conn, sthje, ConvertContext.Instance.ProjectType});

                // The connection is closed on success and in the catch, and the method returns
                // true either way, so an exception from either reflected call does not reach the
                // caller.
                conn.Close();
            }
            catch (Exception)
            {
                conn.Close();
            }

            #endregion
            return true;
        }
        #endregion
    }
}
