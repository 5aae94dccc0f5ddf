/*
 * Shows a project tree (bid section, single-item projects, unit projects) and, for a selected unit
 * project, one tab page per table with its grid. All data and settings come from the shared
 * ConvertContext.Instance singleton: StartZB and StartTB write project fields into it, create or
 * check the project file, then rebuild the tree. Selecting a tree node sets the buttons and tabs,
 * and the node's Tag prefix decides the branch. Oldtype remembers the previous node kind so tabs
 * are rebuilt only when entering a unit node from another kind. The constructor uses the context's
 * settings dictionary and project type to decide which buttons, status labels and error panels are
 * visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Alvorio.CtlSkin;
using WeifenLuo.WinFormsUI.Docking;
using AutoSizeTools;
using ZaldaLio.Common;
using GalneNix.Bizlogic;
using GalneNix.UI;

namespace GalneNix
{
    public partial class MainForm : Alvorio.CtlSkin.PopupBaseForm
    {
        /// <summary>
        /// Created in the constructor with this form as its target; any exception from that
        /// creation propagates out of the constructor.
        /// </summary>
        public AutoSizeTools.AutoSizeHelperEx autoSizeHelper;
        private System.Reflection.Assembly _assDataLib;
        private System.Type _typeDatabase;
        private System.Type _typeDatabaseFactory;
        protected Alvorio.CtlSkin.EpTabControl tabControl1;
        protected System.Windows.Forms.TabPage tabPage1;
        protected System.Windows.Forms.TabPage tabPage2;
        protected System.Windows.Forms.TreeView treeView1;
        protected Alvorio.CtlSkin.EpButton btnImportExcel;
        protected Alvorio.CtlSkin.EpButton btnroute;
        protected Alvorio.CtlSkin.EpButton btnpdf;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        protected Alvorio.CtlSkin.EpButton btnClear;
        protected Alvorio.CtlSkin.EpButton btnSave;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ImageList imageList1;
        protected System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        protected System.Windows.Forms.ToolStripMenuItem menuItemBatchImport;
        protected System.Windows.Forms.ToolStripMenuItem addDw;
        protected System.Windows.Forms.ToolStripMenuItem deleteDw;
        protected System.Windows.Forms.ToolStripMenuItem menuItemClear;
        protected System.Windows.Forms.PictureBox GenBtn;
        protected System.Windows.Forms.PictureBox btnPrint;
        protected System.Windows.Forms.PictureBox btnExit;
        protected System.Windows.Forms.PictureBox btnBurn;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.PictureBox btnView;
        protected System.Windows.Forms.SaveFileDialog saveFileDialog1;
        protected System.Windows.Forms.PictureBox picOutExcel;
        protected System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Timer timer1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.PictureBox Pldrbtn;
        private System.Windows.Forms.StatusStrip statusStrip2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        protected WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel1;

        #region 导出QD的DLL函数需要的变量

        /// <summary>
        /// Win32 _lopen opens a file by path with the given read/write mode and returns a handle; a
        /// handle from it should be released with CloseHandle.
        /// </summary>
        [DllImport(@"kernel32.dll", EntryPoint = "_lopen")]
        public static extern IntPtr _lopen(string _lpPathName, int iReadWrite);
        [DllImport(@"kernel32.dll", EntryPoint = "CloseHandle")]
        public static extern bool CloseHandle(IntPtr hObject);

        #endregion 导出QD的DLL函数需要的变量

        public event EventHandler ItemClearHandler;
        /// <summary>
        /// Bottom error panels, docked only in the supported-type branch of the constructor;
        /// treeView1_AfterSelect clears them for section nodes and reloads them for unit nodes.
        /// </summary>
        public Infoshow dockPanelSideBottom = new Infoshow();
        public Infoshow2 dockPanelSideBottom2 = new Infoshow2();
        public string area = "";
        protected DataTable sheets = null;
        protected ImportExcelData imExcel = new ImportExcelData();
        /// <summary>
        /// Kind of the last selected tree node ("BD", "DX" or "DW"), set at the end of
        /// treeView1_AfterSelect; an empty string means nothing has been selected yet.
        /// </summary>
        protected string Oldtype = "";
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();
            // Drops the designer's tab pages so the only tabs are those built by showDwGcTab or
            // showDxGcTab.
            this.tabControl1.TabPages.Clear();
            // Keeps the selected node highlighted when the tree loses focus, so the user can still
            // see which unit project the grids belong to.
            treeView1.HideSelection = false;
            treeView1.ItemHeight = 18;
            // Added to imageList1; RefreshGridData later marks a tab that has rows with image
            // index 0 and clears the image with -1.
            imageList1.Images.Add(Properties.Resources.CheckOK);
            if (ConvertContext.Instance.IsYc)
            {
                List<string> yjprostrlist = new List<string>();
                string yjpro = "";
                // The supported-type list comes from the "YJPro" setting when present, otherwise
                // from GetSupportType, as a comma-separated string.
                if (ConvertContext.Instance.dic.ContainsKey("YJPro"))
                {
                    yjpro = ConvertContext.Instance.dic["YJPro"];
                }
                else
                {
                    yjpro = ConvertContext.Instance.GetSupportType();
                }
                // For example "1,3" becomes ["1","3"], and "2" becomes a one-item list.
                if (yjpro.Contains(","))
                {
                    yjprostrlist = yjpro.Split(',').ToList();
                }
                else
                {
                    yjprostrlist.Add(yjpro);
                }
                // Exact string match: ProjectType "3" matches the list ["1","3"], but "03" does
                // not.
                if (yjprostrlist.Any(o => o == ConvertContext.Instance.ProjectType))
                {
                    // IsYc is true inside this branch, so these become visible; statusStrip2 is
                    // then set hidden by the assignment just after, so it ends up hidden.
                    Pldrbtn.Visible = ConvertContext.Instance.IsYc;
                    statusStrip2.Visible = ConvertContext.Instance.IsYc;
                    toolStripStatusLabel1.Visible = ConvertContext.Instance.IsYc;
                    toolStripStatusLabel2.Visible = ConvertContext.Instance.IsYc;
                    statusStrip2.Visible = false;
                    // Both error panels start auto-hidden at the bottom of dockPanel1, and their
                    // close buttons are turned off so they stay in the dock.
                    dockPanelSideBottom.Show(dockPanel1, DockState.DockBottomAutoHide);
                    dockPanelSideBottom.Text = "表格错误";
                    dockPanelSideBottom.Font = new Font("宋体", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                    dockPanelSideBottom.CloseButton = false;
                    dockPanelSideBottom2.Show(dockPanel1, DockState.DockBottomAutoHide);
                    dockPanelSideBottom2.Text = "表格格式错误";
                    dockPanelSideBottom2.CloseButton = false;
                }
                else
                {
                    // IsYc is on but the project type is not supported, so the batch-import button
                    // and status items are hidden.
                    Pldrbtn.Visible = false;
                    statusStrip2.Visible = false;
                    toolStripStatusLabel1.Visible = false;
                    toolStripStatusLabel2.Visible = false;
                }
            }
            else
            {
                // IsYc is false here, so every one of these is hidden.
                Pldrbtn.Visible = ConvertContext.Instance.IsYc;
                statusStrip2.Visible = ConvertContext.Instance.IsYc;
                toolStripStatusLabel1.Visible = ConvertContext.Instance.IsYc;
                toolStripStatusLabel2.Visible = ConvertContext.Instance.IsYc;
            }

            try
            {
                autoSizeHelper = new AutoSizeHelperEx(this);
            }
            catch (Exception)
            {
                throw;
            }
            // The export button is considered only when SysType is not "1" (StartZB sets "1") and
            // the settings contain "ExportZb"; otherwise it is hidden.
            if (ConvertContext.Instance.SysType != "1" && ConvertContext.Instance.dic.ContainsKey("ExportZb"))
            {
                List<int> exportZbLst = new List<int>();
                if (ConvertContext.Instance.dic["ExportZb"].Contains(","))
                {
                    // Each comma-separated entry is parsed as an int; an entry that fails to parse
                    // leaves 0 in the list.
                    string[] exportZbStr = ConvertContext.Instance.dic["ExportZb"].Split(',');
                    foreach (string stritem in exportZbStr)
                    {
                        int ExportZbInt = 0;
                        int.TryParse(stritem, out ExportZbInt);
                        exportZbLst.Add(ExportZbInt);
                    }
                }
                else
                {
                    int ExportZbInt = 0;
                    int.TryParse(ConvertContext.Instance.dic["ExportZb"], out ExportZbInt);
                    exportZbLst.Add(ExportZbInt);
                }
                // Numbers are compared as text, so "2,x" gives [2,0] and matches ProjectType "2"
                // but not "02", because int 2 prints as "2".
                if (exportZbLst.Any(o => o.ToString() == ConvertContext.Instance.ProjectType))
                {
                    btnView.Image = Properties.Resources.btndcbb;
                    btnView.Visible = true;
                }
                else
                {
                    btnView.Visible = false;
                }
            }
            else
            {
                btnView.Visible = false;
            }
        }

        /// <summary>
        /// Runs the parameterless constructor first, which reads the context, and only then stores
        /// the project path in the context.
        /// </summary>
        public MainForm(string ProjectPath)
            : this()
        {
            ConvertContext.Instance.CurrentProjectFilePath = ProjectPath;
        }

        /// <summary>
        /// The tab's Tag holds its TableGuid, which showDwGcTab/showDxGcTab set. The table-info
        /// view must have at least one row because data[0] is read directly.
        /// </summary>
        public virtual void RefreshGridData(DataGridView dgv, TabPage tbg, string DanWeiGCNo, string Typelb)
        {
            if (tbg.Tag != null)
            {
                string TableGuid = tbg.Tag.ToString();
                DataView data = ConvertContext.Instance.GetallTableInfo(TableGuid, Typelb);
                DataView dataheader = ConvertContext.Instance.GetTableHeaderInfo(TableGuid, Typelb, "");
                dgv.AutoGenerateColumns = false;
                // The grid is bound only when the table info names a save table; otherwise it
                // keeps whatever DataSource it had, and the icon below follows that earlier
                // binding.
                if (!string.IsNullOrEmpty(data[0]["SaveDateTable"].ToString()))
                    dgv.DataSource = ConvertContext.Instance.GetSCProjectData(data[0]["SaveDateTable"].ToString(),
                                                                              data[0]["Where"].ToString(), dataheader.Table, DanWeiGCNo, Typelb);
                // Index 0 shows the check image for a tab that has data; -1 shows no image.
                if (dgv.Rows.Count > 0)
                    tbg.ImageIndex = 0;
                else
                    tbg.ImageIndex = -1;
            }
        }

        /// <summary>
        /// Sets the window title from the context and builds the tree, which selects the root node.
        /// GenBtn is then moved to btnBurn's position so both sit in the same place.
        /// </summary>
        public virtual void MainForm_Load(object sender, EventArgs e)
        {
            this.Text = ConvertContext.Instance.GetSysName();
            showDataTree();

            GenBtn.Location = btnBurn.Location;
        }

        /// <summary>
        /// 开始招标文件识读
        /// </summary>
        /// <param name="ProjectFilePath"></param>
        /// <param name="QDPDFWriterDllPath"></param>
        /// <param name="QDPath"></param>
        /// <param name="ProjectType"></param>
        /// <param name="BiaoDuanType"></param>
        public virtual bool StartZB(string ProjectFilePath, string QDPDFWriterDllPath, string QDPath, string ProjectType, string BiaoDuanType, string diqu = "")
        {
            // Writes the section settings into the shared context before anything reads them.
            // SysType "1" marks this path, and the area comes from GetCurrentAreaCode, not from a
            // parameter.
            ConvertContext.Instance.ProjectType = ProjectType; //工程类型
            ConvertContext.Instance.BiaoDuanType = BiaoDuanType; //标段类型
            ConvertContext.Instance.CurrentProjectFilePath = ProjectFilePath; //加载文件路径
            ConvertContext.Instance.SysType = "1";
            ConvertContext.Instance.SaveQDPath = QDPath;
            ConvertContext.Instance.IsFromZTBTool = true;
            ConvertContext.Instance.DQInfo = ConvertContext.Instance.GetCurrentAreaCode(); //获取当前地区
            // When the project file does not exist, the FormNewZB dialog must be confirmed; any
            // other result returns false and builds no tree.
            if (!File.Exists(ProjectFilePath))
            {
                FormNewZB frm = new Bizlogic.Common().GetFrm("FormNewZB") as FormNewZB; //打开标段验 证页面
                if (frm.ShowDialog() != DialogResult.OK)
                    return false;
            }
            // Builds the tree with showDwDataTree, which picks its layout from SupportDXGC and
            // does not read the settings dictionary.
            showDwDataTree();
            return true;
        }

        /// <summary>
        /// 开始招标文件识读
        /// </summary>
        /// <param name="BiaoDuanNo"></param>
        /// <param name="BiaoDuanName"></param>
        /// <param name="JianSheDanWei"></param>
        /// <param name="ProjectType"></param>
        /// <param name="BiaoDuanType"></param>
        /// <param name="DQInfo"></param>
        /// <param name="ProjectFilePath"></param>
        /// <param name="QDPDFWriterDllPath"></param>
        /// <param name="QDPath"></param>
        public virtual bool StartZB(string BiaoDuanNo, string BiaoDuanName, string JianSheDanWei, string ProjectType, string BiaoDuanType, string DQInfo, string ProjectFilePath, string QDPDFWriterDllPath, string QDPath, string diqu = "")
        {
            // The DQInfo argument is stored first, but the GetCurrentAreaCode assignment below
            // replaces it, so the current area code is what remains.
            ConvertContext.Instance.CurrentProjectFilePath = ProjectFilePath; //加载文件路径
            ConvertContext.Instance.BiaoDuanNo = BiaoDuanNo;  //标段PMS编号
            ConvertContext.Instance.BiaoDuanName = BiaoDuanName;  //标段名称
            ConvertContext.Instance.JianSheDanWei = JianSheDanWei; //项目单位名称
            ConvertContext.Instance.ProjectType = ProjectType; //工程类型
            ConvertContext.Instance.BiaoDuanType = BiaoDuanType; //标段类型
            ConvertContext.Instance.DQInfo = DQInfo; //所在地区
            ConvertContext.Instance.SysType = "1";
            ConvertContext.Instance.SaveQDPath = QDPath;
            ConvertContext.Instance.IsFromZTBTool = true;
            ConvertContext.Instance.DQInfo = ConvertContext.Instance.GetCurrentAreaCode(); //获取当前地区
            // The settings dictionary is reloaded from Area.ini before showDataTree, which reads
            // its "Cj" entry.
            Dictionary<string, string> dic = getDiQu();
            ConvertContext.Instance.dic = dic;
            if (!File.Exists(ProjectFilePath))
            {
                FormNewZB frm = new Bizlogic.Common().GetFrm("FormNewZB") as FormNewZB; //打开标段验 证页面
                if (frm.ShowDialog() != DialogResult.OK)
                    return false;
            }

            showDataTree();
            return true;
        }

        /// <summary>
        /// Reads Area.ini from the current working directory as GB2312 and throws if the file
        /// cannot be read. Each line containing '=' gives a key (text before the first '=') and a
        /// value (text up to the second '='), so "Cj=1" gives ["Cj"]="1" and "a=b=c" gives
        /// ["a"]="b". Lines without '=' are skipped, and a later duplicate key overwrites an
        /// earlier one.
        /// </summary>
        public static Dictionary<string, string> getDiQu()
        {

            Dictionary<string, string> dic = new Dictionary<string, string>();
            string dqLocation = "Area.ini";
            string[] iniValue = File.ReadAllLines(dqLocation, System.Text.Encoding.GetEncoding("GB2312"));
            foreach (string s in iniValue)
            {
                if (s.Contains("="))
                {
                    dic[s.Split('=')[0]] = s.Split('=')[1];
                }

            }

            return dic;
        }

        /// <summary>
        /// With a non-empty diqu, the singleton is first replaced by a new instance for that area,
        /// so every assignment below goes to the new instance.
        /// </summary>
        public virtual bool StartTB(string ZhaoBiaoQDFile, string BiaoDuanNo, string BiaoDuanName, string DanWeiName, string ProjectType, string BiaoDuanType, string DQInfo, string ProjectFilePath, string QDPDFWriterDllPath, string QDPath, string diqu = "", int qdtype = 1)
        {
            //加载程序参数
            if (diqu != "")
            {
                ConvertContext.Instance = ConvertContext.CreateInstance(diqu);
            }
            ConvertContext.Instance.CurrentProjectFilePath = ProjectFilePath; //加载文件路径
            ConvertContext.Instance.BiaoDuanNo = BiaoDuanNo;  //标段PMS编号
            ConvertContext.Instance.BiaoDuanName = BiaoDuanName;  //标段名称
            ConvertContext.Instance.DanWeiName = DanWeiName;  //项目单位名称
            ConvertContext.Instance.ProjectType = ProjectType; //工程类型
            ConvertContext.Instance.BiaoDuanType = BiaoDuanType; //标段类型
            ConvertContext.Instance.DQInfo = DQInfo; //所在地区
            // SysType "2" marks this path, so the constructor's export-button check can apply in
            // later forms.
            ConvertContext.Instance.SysType = "2";
            ConvertContext.Instance.SaveQDPath = QDPath;
            ConvertContext.Instance.IsFromZTBTool = true;
            ConvertContext.Instance.QDType = qdtype;
            Dictionary<string, string> dic = getDiQu();
            ConvertContext.Instance.dic = dic;
            // Only the placeholder "00" is replaced by the current area code; any other DQInfo
            // argument is kept.
            if (ConvertContext.Instance.DQInfo == "00")
            {
                ConvertContext.Instance.DQInfo = ConvertContext.Instance.GetCurrentAreaCode(); //获取当前地区
            }
            // A missing project file is generated and then filled by importing the raw bytes of
            // ZhaoBiaoQDFile; an existing file is opened as is. The method always returns true.
            if (!File.Exists(ProjectFilePath))
            {
                Bizlogic.Common.GenProjectFile(ProjectFilePath);
                byte[] dataXZ = File.ReadAllBytes(ZhaoBiaoQDFile);
                ConvertContext.Instance.ImportZBQD(dataXZ);
            }
            showDataTree();
            return true;
        }

        /// <summary>
        /// Gives a host access to the main content panel.
        /// </summary>
        public Panel GetMainPanel()
        {
            return this.panelMain;
        }

        /// <summary>
        /// Runs the same code as clicking GenBtn, with this form as sender.
        /// </summary>
        public virtual void GenQD()
        {
            GenBtn_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// 显示数据抬头。
        /// </summary>
        public virtual void showDataTree()
        {
            treeView1.Nodes.Clear();
            #region 加载标段

            DataView dv = ConvertContext.Instance.GetBiaoDuanInfo();


            TreeNode tnBDroot = null;
            if (dv.Count > 0)
            {
                // For area "13" with project type "3", the stored unit projects are cleared and
                // replaced by one fixed entry before they are read back below.
                if (ConvertContext.Instance.DQInfo == "13" && ConvertContext.Instance.ProjectType == "3")
                {
                    ConvertContext.Instance.ClearDWGC();
                    ConvertContext.Instance.AddGCToDB("水利项目", "水利项目", "1", "");
                }
                tnBDroot = new TreeNode(dv[0]["BiaoDuanName"].ToString());
                tnBDroot.Tag = "BD*";
                treeView1.Nodes.Add(tnBDroot);

                #region 改写支持

                #region 加载单项工程/单位工程

                //++++++++++++++++++++++++加载单项工程/单位工程++++++++++++++++++++++++
                DataView dvdanxiang = ConvertContext.Instance.GetGCFromDB("");
                // Requires a "Cj" entry in the settings dictionary, because the indexer throws on
                // a missing key. When checkCj is false the tree has two levels; otherwise it is
                // flat.
                if (!ConvertContext.Instance.checkCj(ConvertContext.Instance.dic["Cj"].ToString(), ConvertContext.Instance.ProjectType))
                {
                    // A separate view over the same table, so changing dvdanxiang's RowFilter
                    // inside the loop does not disturb this enumeration.
                    DataView danxiang = new DataView(dvdanxiang.Table);
                    // Top-level rows, those with no Parent_No, become single-item nodes.
                    danxiang.RowFilter = "Parent_No is null or Parent_No=''";
                    danxiang.Sort = "Row_ID asc";
                    foreach (DataRowView drv in danxiang)
                    {
                        TreeNode dxgc = new TreeNode(drv["DanWeiGCName"].ToString());
                        dxgc.Tag = "DX*" + drv["DanWeiGCNo"]?.ToString();
                        tnBDroot.Nodes.Add(dxgc);
                        TreeNode tn3 = null;

                        // Selects the children of the current single-item project. Single quotes
                        // are doubled for the filter literal, so number A'1 becomes 'A''1'.
                        dvdanxiang.RowFilter = "Parent_No = '" + (drv["DanWeiGCNo"]?.ToString() ?? "").Replace("'", "''") + "'";
                        dvdanxiang.Sort = "Row_ID asc";

                        foreach (DataRowView drvv in dvdanxiang)
                        {
                            // Unit labels have the form "Name(No)"; treeView1_AfterSelect relies
                            // on this form when it looks up the project name.
                            tn3 = new TreeNode(drvv["DanWeiGCName"]?.ToString() + "(" + drvv["DanWeiGCNo"]?.ToString() + ")");
                            tn3.Tag = "DW*" + drvv["DanWeiGCNo"]?.ToString();
                            dxgc.Nodes.Add(tn3);
                        }
                    }
                }
                else
                {
                    // Flat layout: every row of the unfiltered view becomes a unit node directly
                    // under the root.
                    for (int i = 0; i < dvdanxiang.Count; i++)
                    {
                        string strGCName = dvdanxiang[i]["DanWeiGCName"]?.ToString() + "(" + dvdanxiang[i]["DanWeiGCNo"]?.ToString() + ")";
                        TreeNode tn3 = new TreeNode(strGCName);
                        tn3.Tag = "DW*" + dvdanxiang[i]["DanWeiGCNo"]?.ToString();
                        tnBDroot.Nodes.Add(tn3);
                    }
                }

                //++++++++++++++++++++++++加载单项工程/单位工程++++++++++++++++++++++++

                #endregion 加载单项工程/单位工程

                #endregion 改写支持
                treeView1.ExpandAll();
                // Selecting the root raises treeView1_AfterSelect, which loads the bid-section
                // grid.
                treeView1.SelectedNode = tnBDroot;
            }
            else
            {
                // No bid-section row means the project file could not be loaded, so the user is
                // warned and the form closes.
                MsgBox.ShowWarning("工程文件加载失败！");
                Close();
            }
            #endregion
        }

        /// <summary>
        /// 显示数据抬头。
        /// </summary>
        public virtual void showDwDataTree()
        {
            treeView1.Nodes.Clear();
            #region 加载标段

            DataView dv = ConvertContext.Instance.GetBiaoDuanInfo();


            TreeNode tnBDroot = null;
            if (dv.Count > 0)
            {
                tnBDroot = new TreeNode(dv[0]["BiaoDuanName"].ToString());
                tnBDroot.Tag = "BD*";
                treeView1.Nodes.Add(tnBDroot);

                #region 改写支持

                #region 加载单项工程/单位工程

                //++++++++++++++++++++++++加载单项工程/单位工程++++++++++++++++++++++++
                DataView dvdanxiang = ConvertContext.Instance.GetGCFromDB("");
                if (ConvertContext.Instance.SupportDXGC())
                {
                    DataView danxiang = new DataView(dvdanxiang.Table);
                    danxiang.RowFilter = "Parent_No is null or Parent_No=''";
                    danxiang.Sort = "Row_ID asc";
                    foreach (DataRowView drv in danxiang)
                    {
                        TreeNode dxgc = new TreeNode(drv["DanWeiGCName"].ToString());
                        dxgc.Tag = "DX*" + drv["DanWeiGCNo"]?.ToString();
                        tnBDroot.Nodes.Add(dxgc);
                        TreeNode tn3 = null;

                        dvdanxiang.RowFilter = "Parent_No = '" + (drv["DanWeiGCNo"]?.ToString() ?? "").Replace("'", "''") + "'";
                        dvdanxiang.Sort = "Row_ID asc";

                        foreach (DataRowView drvv in dvdanxiang)
                        {
                            tn3 = new TreeNode(drvv["DanWeiGCName"]?.ToString() + "(" + drvv["DanWeiGCNo"]?.ToString() + ")");
                            tn3.Tag = "DW*" + drvv["DanWeiGCNo"]?.ToString();
                            dxgc.Nodes.Add(tn3);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < dvdanxiang.Count; i++)
                    {
                        string strGCName = dvdanxiang[i]["DanWeiGCName"]?.ToString() + "(" + dvdanxiang[i]["DanWeiGCNo"]?.ToString() + ")";
                        TreeNode tn3 = new TreeNode(strGCName);
                        tn3.Tag = "DW*" + dvdanxiang[i]["DanWeiGCNo"]?.ToString();
                        tnBDroot.Nodes.Add(tn3);
                    }
                }

                //++++++++++++++++++++++++加载单项工程/单位工程++++++++++++++++++++++++

                #endregion 加载单项工程/单位工程

                #endregion 改写支持
                treeView1.ExpandAll();
                treeView1.SelectedNode = tnBDroot;
            }
            else
            {
                MsgBox.ShowWarning("工程文件加载失败！");
                Close();
            }
            #endregion
        }


        /// <summary>
        /// 刷新当前选择节点的Grid数据
        /// </summary>
        /// <param name="OperateUserName"></param>
        public virtual void RefreshGridData(string OperateUserName)
        {
            // Requires a selected node whose tag contains '*'; on the root ("BD*") the number is
            // empty. Each tab is expected to hold at least one control.
            string[] strDanWeiGCNo = treeView1.SelectedNode.Tag.ToString().Split('*');
            string DanWeiGCNo = strDanWeiGCNo[1];
            foreach (TabPage t in this.tabControl1.TabPages)
            {
                if (t.Controls[0] is EpDataGridView)
                {
                    DataGridView dgv = t.Controls[0] as DataGridView;
                    // The operator name is passed in the Typelb position of the four-argument
                    // overload.
                    RefreshGridData(dgv, t, DanWeiGCNo, OperateUserName);
                }
            }
        }


        /// <summary>
        /// TreeView节点改变事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null) return;
            // Every node built by showDataTree/showDwDataTree carries a tag with one '*', so
            // tagParts[1] is always present for those nodes, even if it is empty.
            string[] tagParts = e.Node.Tag.ToString().Split('*');
            string noType = tagParts[0];

            string DanWeiGCNo = tagParts[1];
            // Bid-section node: shows the section grid with only Save available and empties both
            // error panels.
            if (noType == "BD")
            {
                setBiaoDuanGrid();
                btnSave.Visible = true;
                btnImportExcel.Visible = false;
                btnClear.Visible = false;
                btnroute.Visible = false;
                dockPanelSideBottom2.dataGridView1.DataSource = null;
                dockPanelSideBottom2.dataGridView1.Refresh();
                dockPanelSideBottom.dataGridView1.DataSource = null;
                dockPanelSideBottom.dataGridView1.Refresh();
            }
            else if (noType == "DX")
            {
                // Single-item node: same section grid and cleared panels, but Save is hidden too.
                setBiaoDuanGrid();
                btnSave.Visible = false;
                btnImportExcel.Visible = false; 
                btnClear.Visible = false;
                btnroute.Visible = false;
                dockPanelSideBottom2.dataGridView1.DataSource = null;
                dockPanelSideBottom2.dataGridView1.Refresh();
                dockPanelSideBottom.dataGridView1.DataSource = null;
                dockPanelSideBottom.dataGridView1.Refresh();
            }
            else if (noType == "DW")
            {
                // Tabs are rebuilt only when coming from a non-unit node; moving from one unit
                // node to another keeps the existing tabs and reloads their data.
                if (Oldtype != "DW") showDwGcTab(DanWeiGCNo);
                RefreshGridData();
                btnSave.Visible = false;

                TreeNode tnode = treeView1.SelectedNode;
                string gcno = tnode.Tag.ToString().Split('*')[1];
                string gcname = "";
                // For a "Name(No)" label, the name is taken from the last unit row whose name and
                // number both appear in the label text. Because this is a substring test, label
                // "Main(02)" matches a row "Main"/"02" and would also match a row "Mai"/"0".
                if (tnode.Text.Contains("("))
                {
                    DataView dvgcno = ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGC where BiaoDuanGuid='BiaoDuanGuid' and DanWeiGuid='ZB001' order by Row_ID");
                    foreach (DataRowView drv in dvgcno)
                    {
                        if (!tnode.Text.Contains(drv["DanWeiGCName"].ToString()) || !tnode.Text.Contains(drv["DanWeiGCNo"].ToString())) continue;
                        gcname = drv["DanWeiGCName"].ToString();
                    }
                }
                else
                {
                    gcname = tnode.Text;
                }
                btnSave.Text = "保存";
                // With a stored record whose QuFeiLB is non-empty and project type "3", Clear and
                // Import are hidden. With a record that fails that test they keep their previous
                // visibility, and with no record both are shown.
                DataView exceldv = ConvertContext.Instance.IsEpointexcel(gcname, gcno, "select");
                if (exceldv.Count > 0)
                {
                    if (exceldv.Table.Rows[0]["QuFeiLB"].ToString() != "" && ConvertContext.Instance.ProjectType == "3")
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
                btnroute.Visible = false;

                string strDanWeiGCNo = treeView1.SelectedNode.Tag.ToString().Split('*')[1];
                dockPanelSideBottom.DanWeiGCNo = strDanWeiGCNo;
                dockPanelSideBottom2.DanWeiGCNo = strDanWeiGCNo;
                // Needs a selected tab, since its Tag gives the table the format-error panel
                // loads.
                dockPanelSideBottom2.TableGuid = tabControl1.SelectedTab.Tag.ToString();
                dockPanelSideBottom2.LoadInfo();
                dockPanelSideBottom.LoadInfo();
            }
            // Recorded for every node kind, so the next unit selection can tell whether the tabs
            // must be rebuilt.
            Oldtype = noType;
        }

        /// <summary>
        /// Rebuilds every tab for the unit project: rows matching 'XM*%' are filtered out and the
        /// rest are sorted by OrderNum. Each page is captioned with TableName, tagged with
        /// TableGuid and given its grid by showTabGrid before it is added. Every branch below
        /// builds pages the same way.
        /// </summary>
        public virtual void showDwGcTab(string DanWeiGCNo)
        {
            tabControl1.TabPages.Clear();
            DataView dvTab = ConvertContext.Instance.GetForTabInfo();
            dvTab.RowFilter = "TableGuid not like 'XM*%'";
            dvTab.Sort = "OrderNum asc";
            if (ConvertContext.Instance.ProjectType == "1")
            {
                for (int i = 0; i < dvTab.Count; i++)
                {
                    if (ConvertContext.Instance.SysType == "1")
                    {
                        var table = new TabPage(dvTab[i]["TableName"].ToString());
                        table.Tag = dvTab[i]["TableGuid"].ToString();
                        showTabGrid(table, DanWeiGCNo);
                        tabControl1.TabPages.Add(table);
                    }
                    else
                    {
                        var table = new TabPage(dvTab[i]["TableName"].ToString());
                        table.Tag = dvTab[i]["TableGuid"].ToString();
                        showTabGrid(table, DanWeiGCNo);
                        tabControl1.TabPages.Add(table);
                    }
                }
            }
            else
            {
                for (int i = 0; i < dvTab.Count; i++)
                {
                    var table = new TabPage(dvTab[i]["TableName"].ToString());
                    table.Tag = dvTab[i]["TableGuid"].ToString();
                    showTabGrid(table, DanWeiGCNo);
                    tabControl1.TabPages.Add(table);
                }
            }
        }

        /// <summary>
        /// Same tab building as showDwGcTab, but when GetForTabInfo returns null it falls back to
        /// the bid-section grid and empties both error panels.
        /// </summary>
        public virtual void showDxGcTab(string DanWeiGCNo)
        {
            tabControl1.TabPages.Clear();
            DataView dvTab = ConvertContext.Instance.GetForTabInfo();
            if (dvTab != null)
            {
                dvTab.RowFilter = "TableGuid not like 'XM*%'";
                dvTab.Sort = "OrderNum asc";
                if (ConvertContext.Instance.ProjectType == "1")
                {
                    for (int i = 0; i < dvTab.Count; i++)
                    {
                        if (ConvertContext.Instance.SysType == "1")
                        {
                            var table = new TabPage(dvTab[i]["TableName"].ToString());
                            table.Tag = dvTab[i]["TableGuid"].ToString();
                            showTabGrid(table, DanWeiGCNo);
                            tabControl1.TabPages.Add(table);
                        }
                        else
                        {
                            var table = new TabPage(dvTab[i]["TableName"].ToString());
                            table.Tag = dvTab[i]["TableGuid"].ToString();
                            showTabGrid(table, DanWeiGCNo);
                            tabControl1.TabPages.Add(table);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < dvTab.Count; i++)
                    {
                        var table = new TabPage(dvTab[i]["TableName"].ToString());
                        table.Tag = dvTab[i]["TableGuid"].ToString();
                        showTabGrid(table, DanWeiGCNo);
                        tabControl1.TabPages.Add(table);
                    }
                }
            }
            else
            {
                setBiaoDuanGrid();
                dockPanelSideBottom2.dataGridView1.DataSource = null;
                dockPanelSideBottom2.dataGridView1.Refresh();
                dockPanelSideBottom.dataGridView1.DataSource = null;
                dockPanelSideBottom.dataGridView1.Refresh();
            }
        }
    }
}
