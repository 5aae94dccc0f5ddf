using System.Drawing;
using System.Windows.Forms;

namespace GalneNix
{
    public partial class MainForm
    {
        /// <summary>
        /// _lopen 的打开方式与失败返回值
        /// </summary>
        public const int OF_READWRITE = 0x2;
        public const int OF_SHARE_DENY_NONE = 0x40;
        public const int HFILE_ERROR = -1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new FlowLayoutPanel();
            this.GenBtn = new PictureBox();
            this.btnPrint = new PictureBox();
            this.btnBurn = new PictureBox();
            this.btnView = new PictureBox();
            this.picOutExcel = new PictureBox();
            this.Pldrbtn = new PictureBox();
            this.btnExit = new PictureBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.panelMain = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.treeView1 = new TreeView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.menuItemBatchImport = new ToolStripMenuItem();
            this.addDw = new ToolStripMenuItem();
            this.deleteDw = new ToolStripMenuItem();
            this.menuItemClear = new ToolStripMenuItem();
            this.panel2 = new Panel();
            this.btnImportExcel = new Alvorio.CtlSkin.EpButton(this.components);
            this.btnroute = new Alvorio.CtlSkin.EpButton(this.components);
            this.btnpdf = new Alvorio.CtlSkin.EpButton(this.components);
            this.btnClear = new Alvorio.CtlSkin.EpButton(this.components);
            this.btnSave = new Alvorio.CtlSkin.EpButton(this.components);
            this.tabControl1 = new Alvorio.CtlSkin.EpTabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.imageList1 = new ImageList(this.components);
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.statusStrip2 = new StatusStrip();
            this.toolStripStatusLabel2 = new ToolStripStatusLabel();
            this.saveFileDialog1 = new SaveFileDialog();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.timer1 = new Timer(this.components);
            this.panel1.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1: the toolbar of picture buttons, laid out in a row (MainForm_Load's move of
            // GenBtn is laid out again, so 生成 does not cover 刻录)
            // 
            PictureBox[] tools = { this.GenBtn, this.btnPrint, this.btnBurn, this.btnView, this.picOutExcel, this.Pldrbtn, this.btnExit };
            string[] toolNames = { "GenBtn", "btnPrint", "btnBurn", "btnView", "picOutExcel", "Pldrbtn", "btnExit" };
            string[] toolTips = { "生成", "打印", "刻录", "导出", "导出Excel", "批量导入", "退出" };
            Image[] toolImages = { Properties.Resources._1, Properties.Resources._2, Properties.Resources._3, Properties.Resources.btndcbb, Properties.Resources._4, Properties.Resources.Pldr, Properties.Resources._5 };
            ToolTip tip = new ToolTip(this.components);
            for (int i = 0; i < tools.Length; i++)
            {
                tools[i].Name = toolNames[i];
                tools[i].Image = toolImages[i];
                tools[i].SizeMode = PictureBoxSizeMode.StretchImage;
                tools[i].Cursor = Cursors.Hand;
                tools[i].Size = new Size(56, 56);
                tip.SetToolTip(tools[i], toolTips[i]);
                this.panel1.Controls.Add(tools[i]);
            }
            this.GenBtn.Click += new System.EventHandler(this.GenBtn_Click);
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.btnBurn.Click += new System.EventHandler(this.btnBurn_Click);
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            this.picOutExcel.Click += new System.EventHandler(this.picOutExcel_Click);
            this.Pldrbtn.Click += new System.EventHandler(this.Pldrbtn_Click);
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.label1.AutoSize = true;
            this.label1.Name = "label1";
            this.label2.AutoSize = true;
            this.label2.Name = "label2";
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1084, 68);
            this.panel1.BackColor = Color.FromArgb(226, 234, 244);
            // 
            // contextMenuStrip1: the unit node's menu
            // 
            this.menuItemBatchImport.Name = "menuItemBatchImport";
            this.menuItemBatchImport.Text = "批量导入";
            this.menuItemBatchImport.Click += new System.EventHandler(this.menuItemBatchImport_Click);
            this.addDw.Name = "addDw";
            this.addDw.Text = "新增单位工程";
            this.addDw.Click += new System.EventHandler(this.addDw_Click);
            this.deleteDw.Name = "deleteDw";
            this.deleteDw.Text = "删除单位工程";
            this.deleteDw.Click += new System.EventHandler(this.deleteDw_Click);
            this.menuItemClear.Name = "menuItemClear";
            this.menuItemClear.Text = "清除";
            this.menuItemClear.Click += new System.EventHandler(this.menuItemClear_Click);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.menuItemBatchImport, this.addDw, this.deleteDw, this.menuItemClear });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // treeView1
            // 
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.BeforeSelect += new TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
            // 
            // panel2: the tab buttons
            // 
            Alvorio.CtlSkin.EpButton[] buttons = { this.btnImportExcel, this.btnroute, this.btnpdf, this.btnClear, this.btnSave };
            string[] buttonNames = { "btnImportExcel", "btnroute", "btnpdf", "btnClear", "btnSave" };
            string[] buttonTexts = { "导入Excel", "路径", "导入PDF", "清除", "保存" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Name = buttonNames[i];
                buttons[i].Text = buttonTexts[i];
                buttons[i].Location = new Point(6 + i * 90, 4);
                buttons[i].Size = new Size(84, 26);
                buttons[i].UseVisualStyleBackColor = true;
                buttons[i].AutoSize = true;
                this.panel2.Controls.Add(buttons[i]);
            }
            this.btnroute.Visible = false;
            this.btnpdf.Visible = false;
            this.btnImportExcel.Click += new System.EventHandler(this.btnImportExcel_Click);
            this.btnroute.Click += new System.EventHandler(this.btnroute_Click);
            this.btnpdf.Click += new System.EventHandler(this.btnpdf_Click);
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.AutoSize = true;
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(760, 34);
            // 
            // tabControl1
            // 
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "tabPage2";
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.Selecting += new TabControlCancelEventHandler(this.TabControl1_Selecting);
            this.tabControl1.Deselecting += new TabControlCancelEventHandler(this.TabControl1_Deselecting);
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            // 
            // splitContainer1: tree on the left, tabs on the right
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new Size(1084, 560);
            this.splitContainer1.SplitterDistance = 260;
            this.panelMain.Controls.Add(this.splitContainer1);
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Name = "panelMain";
            // 
            // dockPanel1: holds the main panel; the error panels auto-hide at its bottom
            // 
            this.dockPanel1.Controls.Add(this.panelMain);
            this.dockPanel1.Dock = DockStyle.Fill;
            this.dockPanel1.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.AllowEndUserDocking = false;
            this.dockPanel1.Theme = new WeifenLuo.WinFormsUI.Docking.PlainTheme();
            // 
            // statusStrip1, statusStrip2
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Text = "请在左侧选择单位工程，导入Excel后生成清单";
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel1 });
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.statusStrip2.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel2 });
            this.statusStrip2.Name = "statusStrip2";
            this.saveFileDialog1.Filter = "清单文件|*.*";
            // 
            // timer1: the untested-software notice
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 300000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1084, 680);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.statusStrip2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panel1);
            this.IsMdiContainer = false;
            NameParts(this);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "清单转换";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// AutoSizeHelperEx keeps one size ratio per Name: the parts not named above (the
        /// SplitterPanels, DockPanel's own windows) get a name each, so none takes another's size.
        /// </summary>
        static void NameParts(Control parent)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                if (parent.Controls[i].Name == "") parent.Controls[i].Name = parent.Name + "_" + i;
                NameParts(parent.Controls[i]);
            }
        }
    }
}
