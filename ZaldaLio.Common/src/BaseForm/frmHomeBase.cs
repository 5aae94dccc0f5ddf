/*
 * Hosts the application's main window. It builds the top menu and the toolbar from a menu XML
 * resource, turns each XML node into an EpModule, and sends every click through DoItemClick.
 * DoItemClick handles a few reserved module codes itself, switches skins, opens URLs, or creates a
 * form by reflection in OpenCustomForm, which either shows it as a modal dialog or docks it into a
 * tab of the TabControl supplied through Parent_TabControl. Every module created while loading is
 * kept in htAllMenuItems, keyed by module code, so that OpenFormByModuleCode can open it later by
 * code. Activation registers a Ctrl+F12 hot key that WndProc turns into a screenshot, and leaving
 * the form releases it; closing asks for confirmation and then ends the whole process.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Web.Services.Description;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.GZip;

using System.Xml;

using Alvorio.CtlSkin;
using ZaldaLio.Common.Controls;
using ZaldaLio.Common.Entity;
using ZaldaLio.Common.Enum;
using ZaldaLio.Common.Interfaces;
using System.Text.RegularExpressions;
using ZaldaLio.Common.SysForms;
using System.Drawing.Imaging;
using Microsoft.Win32;
using CCWin.SkinControl;
using CCWin;


namespace ZaldaLio.Common.BaseForm
{
    /// <summary>
    /// 程序框架的主窗体
    /// </summary>
    public class frmHomeBase : CCSkinMain
    {
        /// <summary>
        /// key：ModuleCode, value:EpModule,加载菜单和工具栏的时候初始化
        /// </summary>
        protected Hashtable htAllMenuItems;

        /// <summary>
        /// Created lazily by the first call to Url2MainMenu and reused on later calls, so the main
        /// menu holds a single link label whose text and target are overwritten each time.
        /// </summary>
        private ToolStripLabel lblLink;
        #region  窗体控件属性

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 状态条的步骤说明
        /// </summary>
        public System.Windows.Forms.ToolStripStatusLabel uclblStepInfo;

        /// <summary>
        /// 状态条的项目说明
        /// </summary>
        public System.Windows.Forms.ToolStripStatusLabel uclblProjectName;
        /// <summary>
        /// Status strip holding, in order, the message, project name, step and version labels.
        /// </summary>
        public System.Windows.Forms.StatusStrip ucStatus;
        /// <summary>
        /// Filled in the constructor from AppSetting.SysOption after AppSetting.Read has run.
        /// </summary>
        public System.Windows.Forms.ToolStripStatusLabel uclblVer;
        /// <summary>
        /// Made visible by the designer, then hidden again in the constructor; CtxLabel_Click and
        /// ExitApplication also hide it.
        /// </summary>
        private NotifyIcon notifyIcon;
        private System.Windows.Forms.Timer tim;
        private SkinPictureBox pictureBox1;
        /// <summary>
        /// Designer-only menu strip; the dynamic menu loading in this class writes to ucMainMenu
        /// instead.
        /// </summary>
        private SkinMenuStrip ucMenu;
        /// <summary>
        /// 右键菜单
        /// </summary>
        public SkinMenuStrip ucMainMenu;
        /// <summary>
        /// Designer item already in ucMainMenu; DynamicLoadMenu inserts the XML menus before it, by
        /// index.
        /// </summary>
        private ToolStripMenuItem RightMenu_General;
        /// <summary>
        /// 状态栏信息
        /// </summary>
        public System.Windows.Forms.ToolStripStatusLabel uclblMsg;
        /// <summary>
        /// Receives the large EpMenuButton toolbar buttons for modules not marked to align right.
        /// </summary>
        public FlowLayoutPanel navToolLeft;
        /// <summary>
        /// Receives the 44×44 icon panels for right-aligned modules; the designer sets RightToLeft
        /// to Yes, so they flow from the right edge.
        /// </summary>
        public FlowLayoutPanel navToolRight;
        private Panel panel1;
        private EpLine epLine1;


        /// <summary>
        /// Returns the module code stored by the last ChangeSkin call, or null if no skin item has
        /// been clicked yet.
        /// </summary>
        private string GetCurSkinName()
        {
            return _skinName;
        }
        private void SetCurSkinName(string value)
        {
            _skinName = value;
        }
        /// <summary>
        /// Written only through SetCurSkinName, which ChangeSkin calls with the clicked module's
        /// original-case code.
        /// </summary>
        private string _skinName;
        /// <summary>
        /// 根据程序配置动态控制窗体显示
        /// </summary>
        private int _IsShowMessage;

        /// <summary>
        /// 主窗体所在的TabControl, 当目标框Target为Tab时使用
        /// </summary>
        private TabControl tabHome;
        /// <summary>
        /// Exposes the configuration-driven display flag; no method in this class reads it.
        /// </summary>
        public int IsShowMessage
        {
            get { return _IsShowMessage; }
            set { _IsShowMessage = value; }
        }


        /// <summary>
        /// 用于程序多个模块的切换
        /// </summary>
        public TabControl Parent_TabControl
        {
            // The tab field is shared by InTabControl and OpenFormInTab, so it must be assigned
            // before any module whose target is tab is opened.
            get { return tabHome; }
            set { tabHome = value; }
        }
        #endregion

        /// <summary>
        /// Plain storage for the program name; nothing in this class reads it.
        /// </summary>
        private string _applicationName;
        /// <summary>
        /// 程序名
        /// </summary>
        public string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }
        public frmHomeBase()
        {

            // This call is required by the Windows Form Designer.
            components = null;

            // Must run first, because every statement below uses controls it creates.
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
            // Created before the menus load, since both DynamicLoadMenu and DynamicLoadToolbar add
            // to it.
            htAllMenuItems = new Hashtable();

            notifyIcon.Visible = false;
            // Loading is skipped in the Visual Studio designer, so the form can be edited without
            // reading the menu resource or wiring handlers.
            if (!LicenseManager.CurrentContext.UsageMode.Equals(LicenseUsageMode.Designtime))
            {
                DynamicLoadMenu();
                DynamicLoadToolbar();
            }

            // Settings are read here, so the version labels and the LogoApp lookup below see
            // current values.
            AppSetting.Read();
            uclblVer.Text = "版本:" + AppSetting.SysOption.Version;
            uclblVer.ToolTipText = "版本更新日期:" + AppSetting.SysOption.LastUpdateTime;
            string LogoApp = AppSetting.ConfigGetValue("LogoApp");

            // With no LogoApp setting, the designer's default logo image stays in place.
            if (!string.IsNullOrEmpty(LogoApp))
            {
                this.pictureBox1.BackgroundImage = ResourceHelper.getImageFromResource(AppSetting.ConfigGetValue("LogoApp"));
            }
            // Handlers are wired last, after menus, toolbar and labels are ready.
            this.Load += new EventHandler(frmHome_Load);
            this.Activated += new EventHandler(frmHome_Activated);
            this.Leave += new EventHandler(frmHome_Leave);
            this.FormClosed += new FormClosedEventHandler(frmHome_FormClosed);
            this.FormClosing += new FormClosingEventHandler(frmHome_FormClosing);

        }

        /// <summary>
        /// 主窗体激活，可以注册系统级热键
        /// </summary>
        protected virtual void ActivatedHotKey()
        {
        }

        /// <summary>
        /// 处于工具栏的按钮文字和图片显示效果
        /// </summary>
        /// <param name="tool">参数为应用到的工具栏</param>
        private void ChangeDisplayStyle(ref ToolStripButton tool)
        {
            // The value is read from the INI file on every call, so a changed setting takes effect
            // the next time a button is styled.
            String StrReader = Utils.IniRead("系统设置", "工具栏样式", AppSetting.IniFileName);
            // One setting puts the image above the text and another shows the image only. Any
            // other value, including an empty one, puts the image beside the text.
            if (StrReader.Trim() == "文字和图片")
            {
                tool.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;//工具栏上的文字和图片
                tool.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            else if (StrReader.Trim() == "只显示图片")
            {
                tool.DisplayStyle = ToolStripItemDisplayStyle.Image;//只有图片
            }
            else
            {
                tool.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;//工具栏上的文字和图片
                tool.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }

        /// <summary>
        /// 更换皮肤，记录当前皮肤名称
        /// </summary>
        /// <param name="styleName">皮肤名称</param>
        protected void ChangeSkin(string styleName)
        {
            // Only records the name; whatever restyling follows from it happens outside this
            // method.
            try
            {
                SetCurSkinName(styleName);
            }
            catch
            {
            }

        }


        /// <summary>
        /// 退出系统
        /// </summary>
        protected virtual void ExitApplication()
        {
            // Processes pending window messages before hiding the tray icon. Environment.Exit then
            // ends the process at once, so later code and the remaining form events do not run.
            Application.DoEvents();
            notifyIcon.Visible = false;
            Environment.Exit(0);
        }

        /// <summary>
        /// 主窗体加载时执行的方法
        /// </summary>
        protected virtual void InitApp_OnHomePage()
        {
        }


        /// <summary>
        /// 动态加载系统菜单
        /// </summary>
        public virtual void DynamicLoadMenu()
        {
            // Insertion index, so the XML menus appear in file order ahead of the designer's
            // RightMenu_General item.
            int iMenu = 0;
            //读取菜单配置文件
            //加载菜单
            XmlDocument xmlDoc = ResourceHelper.ReadMenuBarXml_From_Resource();
            // The "//MenuBar/Menu" path matches Menu elements at any depth whose parent is
            // MenuBar; their direct Module children become drop-down entries.
            XmlNodeList listMenu = xmlDoc.SelectNodes("//MenuBar/Menu");


            //循环加载顶级菜单
            foreach (XmlNode node in listMenu)
            {
                // Top-level menus get no image and no shortcut; their click handler only acts if
                // the menu ends up with no drop-down items.
                EpModule mine = CreateMenuInfo(node);
                ToolStripMenuItem mnu = new ToolStripMenuItem(mine.ModuleName);
                mnu.Tag = mine;
                mnu.Click += new EventHandler(OnMenuClick);
                this.ucMainMenu.Items.Insert(iMenu++, mnu);
                //循环加载子菜单
                XmlNodeList childNodes = node.SelectNodes("Module");
                // When two nodes share a module code, the first one wins; later ones still appear
                // in the menu but cannot be found through OpenFormByModuleCode.
                if (!htAllMenuItems.ContainsKey(mine.ModuleCode))
                {
                    htAllMenuItems.Add(mine.ModuleCode, mine);
                }
                foreach (XmlNode cNode in childNodes)
                {
                    LoadSubACM(mnu, cNode);
                }
            }
        }


        /// <summary>
        /// 根据菜单子节点的信息创建菜单对象，并且递归加载菜单树
        /// </summary>
        /// <param name="oOwner"></param>
        /// <param name="oChildNode"></param>
        private void LoadSubACM(ToolStripMenuItem oOwner, XmlNode oChildNode)
        {
            // Recurses depth-first through nested Module elements, so drop-down order follows
            // document order.
            var refEpModule = CreateMenuInfo(oChildNode);
            // A separator node ends the recursion here: it gets no click handler, no lookup entry,
            // and its child nodes are not loaded.
            if (refEpModule.blnSeperator)
            {
                ToolStripSeparator oSeparator = new ToolStripSeparator();
                oSeparator.Tag = refEpModule;
                oOwner.DropDownItems.Add(oSeparator);
            }
            else
            {
                ToolStripMenuItem mnu = new ToolStripMenuItem(refEpModule.ModuleName);
                mnu.Tag = refEpModule;
                mnu.Image = ResourceHelper.GetImage(refEpModule.AssemblyName_Icon, refEpModule.ResourceName_Icon);
                mnu.Click += new EventHandler(OnMenuClick);
                // The attribute must be a Keys member name, which is combined with Control; for
                // example "F5" yields Ctrl+F5. A name that is not a Keys member makes Enum.Parse
                // throw ArgumentException, which escapes menu loading.
                if (refEpModule.ShortKey != "")
                {
                    mnu.ShortcutKeys = System.Windows.Forms.Keys.Control | (Keys)System.Enum.Parse(typeof(System.Windows.Forms.Keys), refEpModule.ShortKey);
                }
                oOwner.DropDownItems.Add(mnu);
                // Same first-wins rule as the top-level menus.
                if (!this.htAllMenuItems.ContainsKey(refEpModule.ModuleCode))
                {
                    this.htAllMenuItems.Add(refEpModule.ModuleCode, refEpModule);
                }
                XmlNodeList listSubMenu = oChildNode.SelectNodes("Module");
                foreach (XmlNode oSubNode in listSubMenu)
                {
                    this.LoadSubACM(mnu, oSubNode);
                }
            }
        }

        /// <summary>
        /// 根据XML数据封装模块菜单及模块信息
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private EpModule CreateMenuInfo(System.Xml.XmlNode node)
        {
            // Builds a module record from one XML node's attributes without any UI; menus,
            // sub-menus and toolbar items all share it.
            EpModule epMenu = new EpModule();
            epMenu.ModuleName = XmlHelper.getXmlAttribute(node, "菜单名称");
            epMenu.ModuleCode = XmlHelper.getXmlAttribute(node, "菜单编码");

            epMenu.ToolTip = XmlHelper.getXmlAttribute(node, "提示信息");

            epMenu.ShortKey = XmlHelper.getXmlAttribute(node, "快捷键");
            epMenu.VisibleBindInfo = XmlHelper.getXmlAttribute(node, "显示绑定");
            epMenu.EnableBindInfo = XmlHelper.getXmlAttribute(node, "可用绑定");
            epMenu.ShortKeyIcon = XmlHelper.getXmlAttribute(node, "快捷键图标");
            // The icon value is "assembly;resource". For "Asm;Img.icon", part 0 is "Asm" and part
            // 1 is "Img.icon". With no ';', indexing part 1 throws and the catch stores an empty
            // string.
            string _iconUrl = XmlHelper.getXmlAttribute(node, "图标");
            try
            {
                epMenu.AssemblyName_Icon = _iconUrl.Split(';')[0];
            }
            catch
            {
                epMenu.AssemblyName_Icon = "";
            }
            try
            {
                epMenu.ResourceName_Icon = _iconUrl.Split(';')[1];
            }
            catch
            {
                epMenu.ResourceName_Icon = "";
            }
            // The form value uses the same "assembly;full class name" layout that
            // Reflect.GetFormObject later consumes; the unsplit value is also kept in ModuleUrl,
            // which DoItemClick opens for http codes.
            string _moduleUrl = XmlHelper.getXmlAttribute(node, "窗体名");
            epMenu.ModuleUrl = _moduleUrl;
            try
            {
                epMenu.AssemblyName_Form = _moduleUrl.Split(';')[0];
            }
            catch
            {
                epMenu.AssemblyName_Form = "";
            }
            try
            {
                epMenu.FullClassName_Form = _moduleUrl.Split(';')[1];
            }
            catch
            {
                epMenu.FullClassName_Form = "";
            }
            // A blank or whitespace-only name marks the node as a separator. If ModuleName is
            // null, Trim throws and the catch also treats the node as a separator.
            try
            {
                if (epMenu.ModuleName.Trim() == "")
                {
                    epMenu.blnSeperator = true;
                }
                else
                {
                    epMenu.blnSeperator = false;
                }

            }
            catch
            {
                epMenu.blnSeperator = true;
            }
            var targetName = XmlHelper.getXmlAttribute(node, "目标框");
            // Only the exact value "选项卡" gives tab. Any other value, including a missing
            // attribute, gives blank.
            if (targetName == "选项卡")
            {
                epMenu.Target = FormTarget.tab;
            }
            else
            {
                epMenu.Target = FormTarget.blank;
            }
            // The comparison is case-sensitive, so only the exact text "true" sends the item to
            // the right-hand toolbar.
            var alignRight = XmlHelper.getXmlAttribute(node, "置右");
            if (alignRight != "true")
            {
                epMenu.RightToLeft = false;
            }
            else
            {
                epMenu.RightToLeft = true;
            }
            return epMenu;
        }


        /// <summary>
        /// 动态加载工具栏
        /// </summary>
        protected void DynamicLoadToolbar()
        {
            //读取菜单配置文件
            //加载工具栏

            XmlDocument xmlDoc = ResourceHelper.ReadMenuBarXml_From_Resource();
            // The rooted path "/MenuBar/Module" picks only Module elements directly under the
            // document root, unlike the descendant path that DynamicLoadMenu uses for Menu.
            XmlNodeList listTools = xmlDoc.SelectNodes("/MenuBar/Module");
            foreach (XmlNode node in listTools)
            {
                EpModule moduleTool = CreateMenuInfo(node);
                if (!htAllMenuItems.ContainsKey(moduleTool.ModuleCode))
                {
                    htAllMenuItems.Add(moduleTool.ModuleCode, moduleTool);
                }
                // Separators among these nodes are still registered above, but AddItem2Toolbar
                // returns before creating a control for them.
                this.AddItem2Toolbar(moduleTool);
            }
        }

        /// <summary>
        /// 菜单栏按钮样式控制
        /// </summary>
        /// <param name="tool">
        /// EpMenuButton</param>
        private void SetMenuBarStyle(EpMenuButton tool)
        {
            // Applies a fixed transparent, flat look to each left toolbar button.
            tool.Cursor = Cursors.Hand;
            tool.FlatAppearance.BorderSize = 0;
            tool.FlatStyle = FlatStyle.Flat;

            tool.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tool.ForeColor = System.Drawing.Color.White;
            tool.ImageOffset = 13;
            tool.IsPressed = true;
            tool.KeepPress = false;
            tool.Location = new System.Drawing.Point(1, 0);
            tool.MaxImageSize = new System.Drawing.Point(32, 32);
            tool.MenuPos = new System.Drawing.Point(0, 0);
            tool.ShowBase = ZaldaLio.Common.Controls.EpMenuButton.e_showbase.Yes;

            tool.Size = new System.Drawing.Size(75, 80);
            tool.UseVisualStyleBackColor = true;

            tool.ColorBase = System.Drawing.Color.Transparent;
            tool.ColorBaseStroke = System.Drawing.Color.Transparent;
            tool.ColorOn = System.Drawing.Color.LightGray;
            tool.ColorOnStroke = System.Drawing.Color.LightGray;
            tool.ColorPress = System.Drawing.Color.Transparent;
            tool.ColorPressStroke = System.Drawing.Color.Transparent;
            // This assignment and the next replace the earlier Size and ImageOffset values, so
            // buttons end up 65×75 with an image offset of 0.
            tool.Size = new Size(65, 75);
            tool.ImageOffset = 0;

            tool.BackColor = Color.Transparent;
            tool.BackgroundImage = null;

        }

        /// <summary>
        /// 识别类型增加工具栏
        /// </summary>
        /// <param name="item"></param>
        protected void AddItem2Toolbar(EpModule item)
        {
            //分隔
            if (item.blnSeperator)
                return;
            // The RightToLeft flag comes from the align-right XML attribute and chooses between
            // the two toolbar panels.
            if (item.RightToLeft)
            {
                //增加系统升级按钮
                if (item.ModuleCode == "SystemUpdate")
                {
                    // For the update module, an EpTip control is added just before its button in
                    // the right-hand panel.
                    navToolRight.Controls.Add(new EpTip());
                }
                ToolTip tp = new ToolTip();
                Panel button = new Panel();
                button.BackColor = System.Drawing.Color.Transparent;
                button.BackgroundImage = ResourceHelper.GetImage(item.AssemblyName_Icon, item.ResourceName_Icon);
                button.BackgroundImageLayout = ImageLayout.Stretch;
                // The module travels in Tag, and OnToolBarClick casts it back. Any control given
                // this click handler must carry an EpModule there.
                button.Tag = item;
                button.Cursor = System.Windows.Forms.Cursors.Hand;
                button.Location = new System.Drawing.Point(371, 5);
                button.Margin = new System.Windows.Forms.Padding(5, 5, 6, 3);
                button.Name = item.ModuleCode;
                button.Padding = new System.Windows.Forms.Padding(0, 8, 10, 0);
                button.Size = new System.Drawing.Size(44, 44);
                button.Click += new EventHandler(OnToolBarClick);
                // A new ToolTip component is created for each right-hand button.
                tp.SetToolTip(button, item.ToolTip);
                navToolRight.Controls.Add(button);
            }
            else
            {
                EpMenuButton menuButton = new EpMenuButton();
                this.SetMenuBarStyle(menuButton);
                menuButton.Tag = item;
                // The module name is used as the control name, the text and the title alike.
                menuButton.Name = menuButton.Text = menuButton.Title = item.ModuleName;
                menuButton.Image = menuButton.ClickImage = menuButton.NormalImage =
                 ResourceHelper.GetImage(item.AssemblyName_Icon, item.ResourceName_Icon);
                menuButton.Click += new EventHandler(OnToolBarClick);
                this.navToolLeft.Controls.Add(menuButton);
            }
        }
        /// <summary>
        /// 超链接点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_Click(object sender, EventArgs e)
        {
            ToolStripLabel item = (ToolStripLabel)sender;
            // The URL stored in Tag by Url2MainMenu is passed as the argument to iexplore.exe.
            Process.Start("iexplore.exe", item.Tag.ToString());
        }


        /// <summary>
        /// 离开主窗体，注销系统级热键
        /// </summary>
        protected virtual void LeaveHotKey()
        {
        }

        /// <summary>
        /// 菜单项单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMenuClick(object sender, EventArgs e)
        {
            // The sender must be a ToolStripMenuItem whose Tag holds an EpModule, as the menu
            // loaders set up.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // Items that have a drop-down only open their sub-menu and never dispatch a module.
            if (item.DropDownItems.Count > 0)
                return;
            this.DoItemClick((EpModule)item.Tag);
        }

        /// <summary>
        /// 工具栏按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnToolBarClick(object sender, EventArgs e)
        {
            // Casting to Control covers both the Panel icons and the EpMenuButtons, which carry
            // their module in Tag.
            Control toolItem = (Control)sender;
            this.DoItemClick((EpModule)toolItem.Tag);
        }

        /// <summary>
        /// 打开菜单对应的窗体,菜单的Tag属性是对应的窗体类型
        /// </summary>
        /// <param name="menuTag"></param>
        public void DoItemClick(EpModule menuTag)
        {
            // Codes are lowercased, so the switch and the substring tests below ignore case.
            // ChangeSkin still receives the original-case ModuleCode.
            string code = menuTag.ModuleCode.ToLower();
            switch (code)
            {
                case "logout":
                    // Exits only if the user answers yes; otherwise nothing happens.
                    if (MsgBox.ShowQuestionYesNo("确定退出系统?"))
                    {
                        ExitApplication();
                    }
                    return;
                case "error":
                    frmError errorForm = new frmError();
                    errorForm.Text = menuTag.ModuleName;
                    errorForm.ShowDialog();
                    return;
                case "softupdate":
                    // Passing true makes SoftUpdate report missing files and launch the updater
                    // with its UI.
                    this.SoftUpdate(true);
                    return;
                case "teambuilding":
                    // With no class name configured, a built-in MainDialog is shown; otherwise the
                    // configured form is created by reflection and shown modally.
                    if (string.IsNullOrEmpty(menuTag.FullClassName_Form))
                    {
                        new MainDialog().ShowDialog();
                    }
                    else
                    {
                        Form frm = (Form)Reflect.GetFormObject(menuTag.AssemblyName_Form, menuTag.FullClassName_Form);
                        frm.ShowDialog();
                    }
                    // Returning here, as the cases above do, skips the substring dispatch below.
                    return;
                default:
                    break;
            }
            // Substring tests are checked in order, so a code containing both "skin" and "http" is
            // treated as a skin change. For example, "SkinBlue" becomes "skinblue" and calls
            // ChangeSkin("SkinBlue").
            if (code.IndexOf("skin") > -1)
            {
                //更换主窗体的皮肤
                ChangeSkin(menuTag.ModuleCode);
            }
            else if (code.IndexOf("http") > -1)
            {
                //打开外部网址
                Process.Start("iexplore.exe", menuTag.ModuleUrl);
            }
            else
            {
                //窗体切换
                OpenCustomForm(menuTag, null);
            }
        }


        /// <summary>
        /// 窗体逻辑模塊通用窗體打開過程
        /// </summary>
        /// <param name="moduleItem"></param>
        /// <param name="args"></param>
        public virtual void OpenCustomForm(EpModule moduleItem, object[] args)
        {
            // Creates the form by reflection from the module's assembly and class name, passing
            // args through. A null result means nothing is shown.
            object obj = Reflect.GetFormObject(moduleItem.AssemblyName_Form, moduleItem.FullClassName_Form, args);
            if (obj == null)//未找到窗体
                return;
            //触发OnLoad事件
            try
            {
                (obj as IModule).RunModule(new object[0]);
            }
            catch
            { }
            // RunModule runs before the form is shown. If the object is not an IModule, the null
            // reference this causes is caught above and the form still opens.
            if (obj is Form)
            {
                // blank targets open as a modal dialog titled with the module name; every other
                // target is docked into a tab.
                if (moduleItem.Target.Equals(FormTarget.blank))
                {
                    ((Form)obj).Text = moduleItem.ModuleName;
                    ((Form)obj).ShowDialog();
                }
                else
                {
                    // If a tab with the same name already exists, InTabControl selects it and no
                    // second tab is added.
                    if (!InTabControl(((Form)obj).Name))
                    {
                        this.OpenFormInTab((Form)obj, moduleItem.ModuleName);
                    }
                }
            }
        }

        /// <summary>
        /// 判断当前窗体是否存在
        /// </summary>
        /// <param name="frmName"></param>
        /// <returns></returns>
        private bool InTabControl(string frmName)
        {
            // Tab names match the form names set by OpenFormInTab, compared without regard to
            // case.
            for (int k = 0; k < Parent_TabControl.Controls.Count; k++)
            {
                if (this.Parent_TabControl.TabPages[k].Name.ToUpper() == frmName.ToUpper())
                {
                    this.Parent_TabControl.TabPages[k].Select();
                    this.Parent_TabControl.SelectedTab = this.Parent_TabControl.TabPages[k];
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 将窗体加载到指定TabControl中
        /// </summary>
        /// <param name="_f"></param>
        public virtual void OpenFormInTab(Form _f, string menuText)
        {
            if (_f != null)
            {
                // Removes four characters starting one position before an "(&1)" marker in the
                // caption.
                int i = menuText.IndexOf("(&1)");
                if (i > -1)
                {
                    menuText = menuText.Remove(i - 1, 4);
                }
                TabPage tp = new TabPage();
                // Padding spaces are added around the caption.
                tp.Text = "  " + menuText + "  ";                 //末尾的空格是用于分隔符离中间远一点
                tp.Name = _f.Name;
                tp.Tag = new Random().Next(20); //int类型的Tag值将覆盖本属性，int类型Tag做为双击关闭窗体的唯一返回值，0分配给带按钮的首页
                this.tabHome.TabPages.Add(tp);
                //选中新增的tabpage
                this.tabHome.TabPages[this.tabHome.TabPages.Count - 1].Select();
                this.tabHome.SelectedTab = tp;
                //窗体样式
                tp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                tp.AutoScroll = true;
                _f.Location = new System.Drawing.Point(0, 0);
                // A form must not be top-level before it can be parented to a TabPage, so TopLevel
                // is cleared before Parent is assigned.
                _f.TopLevel = false;
                _f.TopMost = false;
                _f.ControlBox = false;
                _f.FormBorderStyle = FormBorderStyle.None;
                _f.StartPosition = FormStartPosition.WindowsDefaultLocation;
                _f.Parent = tp;
                _f.Tag = "true"; //让子窗体在主面板中显示，而不是弹出
                // Fill docking makes the embedded form follow the tab page's size.
                _f.Dock = DockStyle.Fill;
                _f.Visible = true;
                _f.Focus();
                //在Tab标签上显示工作详情。
                try
                {
                    // If the form is not an IModule, the cast throws and a message box names the
                    // form; the tab stays open with the menu caption.
                    if (((IModule)_f).DisplayInfo != "")
                    {
                        tp.Text = ((IModule)_f).DisplayInfo;
                    }
                }
                catch
                {
                    MessageBox.Show("子窗体：" + _f.Name + "未实现IModule接口");
                }
            }
        }
        public void OpenFormByModuleCode(string ModuleCode, object[] args)
        {
            // Only codes registered while the menu and toolbar were loading can be opened; lookup
            // is case-sensitive and unknown codes are ignored.
            if (htAllMenuItems.ContainsKey(ModuleCode))
            {
                EpModule epModule = (EpModule)htAllMenuItems[ModuleCode];
                OpenCustomForm(epModule, args);
            }
        }


        /// <summary>
        /// 截取屏幕
        /// </summary>
        /// <remarks>
        /// 1.保存图片文件放于执行程序同一目录下的Capture目录
        /// 2.保存图片文件名格式:yyyyMMddHHmmss.jpeg
        /// </remarks>
        protected void ScreenCapture()
        {
            // Captures only the screen at index 0 of Screen.AllScreens, at that screen's full size
            // from (0, 0).
            Image myImage = new Bitmap(Screen.AllScreens[0].Bounds.Width, Screen.AllScreens[0].Bounds.Height);
            Graphics g = Graphics.FromImage(myImage);
            g.CopyFromScreen(new Point(0, 0), new Point(0, 0), Screen.AllScreens[0].Bounds.Size);
            // The path is built by plain concatenation, so Config.AppPath must end with a
            // directory separator.
            string path = Config.AppPath + "Capture";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // File names go down to the second, so two captures within the same second target the
            // same file name.
            myImage.Save(Path.Combine(path, DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpeg"), ImageFormat.Jpeg);
        }

        /// <summary>
        /// 主窗体激活监控热键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void frmHome_Activated(object sender, EventArgs e)
        {
            //Ctrl + F12
            HotKey.RegisterHotKey(Handle, 100, HotKey.KeyModifiers.Ctrl, Keys.F12);

            // Runs after the base hot key is registered, so subclasses can add their own hot keys.
            ActivatedHotKey();
        }

        /// <summary>
        /// 程序退出，执行后退出程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void frmHome_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Ends the process right after the form closes, including any secondary forms.
            ExitApplication();
        }


        /// <summary>
        /// 关闭窗体前的确认过程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void frmHome_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling keeps the form open, so FormClosed and ExitApplication never run.
            if (!MsgBox.ShowQuestionOKCancel("确认退出系统吗?"))
            {
                e.Cancel = true;
            }
        }


        /// <summary>
        /// 从主窗体推出的执行业务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void frmHome_Leave(object sender, EventArgs e)
        {
            //切换窗体的热键释放
            HotKey.UnregisterHotKey(this.Handle, 100);
            // Ids 100 to 103 are released whether or not they were registered; only 100 is
            // registered in this class.
            HotKey.UnregisterHotKey(this.Handle, 101);
            HotKey.UnregisterHotKey(this.Handle, 102);
            HotKey.UnregisterHotKey(this.Handle, 103);
            LeaveHotKey();
        }

        /// <summary>
        /// 主窗体加载时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void frmHome_Load(object sender, EventArgs e)
        {
            //窗体最大化
            this.WindowState = FormWindowState.Maximized;
            // Maximises and activates the window, which raises Activated and registers the hot
            // key.
            this.Activate();

            //状态栏清空
            this.uclblStepInfo.Text = "";
            // Clears the step label and disables its link behaviour before subclass initialisation
            // runs.
            this.uclblStepInfo.IsLink = false;
            this.uclblStepInfo.Enabled = false;
            //初始化
            InitApp_OnHomePage();
        }

        private void CtxLabel_Click(object sender, EventArgs e)
        {
            // Restores the window and hides the tray icon again.
            this.Show();
            this.Activate();
            notifyIcon.Visible = false;
        }

        /// <summary>
        /// 转换链接为菜单连接
        /// </summary>
        /// <param name="strUrl"></param>
        /// <param name="strTitle"></param>
        public void Url2MainMenu(string strUrl, string strTitle)
        {
            if (lblLink == null)
            {
                lblLink = new ToolStripLabel();
            }

            // Each call overwrites the single label's text and URL and attaches another Click
            // handler to it.
            lblLink.LinkColor = System.Drawing.Color.Red;
            lblLink.Text = strTitle;
            lblLink.Tag = strUrl;
            lblLink.IsLink = true;
            lblLink.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            lblLink.AutoToolTip = true;
            lblLink.Click += new System.EventHandler(this.lbl_Click);
            this.ucMainMenu.Items.Add(lblLink);
        }

        /// <summary>
        /// 快捷键监听
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            //处理系统消息
            if (m.Msg == 0x0312)
            {
                // 0x0312 is the Windows WM_HOTKEY message; WParam carries the id passed to
                // RegisterHotKey, so 100 is the Ctrl+F12 key registered in frmHome_Activated.
                IntPtr hotKey = m.WParam;
                switch (hotKey.ToInt32())
                {
                    case 100: //Ctrl + F12 截图
                        this.ScreenCapture();
                        break;
                    case 101:
                        // The answer is not acted on here; unlike the logout item, this branch
                        // does not exit.
                        MsgBox.ShowQuestionYesNo("确定退出系统?");
                        break;
                    case 102: //F2
                        break;
                    case 103: //F3
                        break;
                    case 119:
                        break;
                }
            }

            try
            {
                // Exceptions from base message handling are swallowed, so one failing message does
                // not end the message loop.
                base.WndProc(ref m);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 执行升级命令，启动Loader中的UpdateForm
        /// </summary>
        /// <param name="ShowDialog">是否显示升级对话框，true表示带UI，false为静默方式</param>
        protected virtual void SoftUpdate(bool ShowDialog)
        {

            // The updater executable and the marker file must both sit in the startup folder.
            string StrExe_Loader = Path.Combine(Application.StartupPath, "EpUpdate.exe");
            //检查升级程序是否存在标志文件
            string flgExistsUpdateFile = Path.Combine(Application.StartupPath, "Exp_lo_ad_.edf");
            // In silent mode, missing files produce no message and no launch.
            if (!File.Exists(StrExe_Loader))
            {
                if (ShowDialog)
                    MsgBox.ShowError("升级程序不存在,请将本程序的Bin目录下的upgrader文件夹拷贝到主程序目录下。");
            }
            else if (!File.Exists(flgExistsUpdateFile))
            {
                if (ShowDialog)
                    MsgBox.ShowError("升级程序配置文件不存在,请将Bin目录下的upgrader文件夹拷贝到主程序目录下。");
            }
            else
            {
                if (ShowDialog)
                {
                    // The "show" argument asks the updater for its UI; both forms pass the marker
                    // file path last.
                    Process.Start(StrExe_Loader, "updt show " + flgExistsUpdateFile);
                }
                else
                {
                    Process.Start(StrExe_Loader, "updt " + flgExistsUpdateFile);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components, including the tray icon and timer, then
            // lets the base class clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHomeBase));
            this.uclblStepInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.uclblProjectName = new System.Windows.Forms.ToolStripStatusLabel();
            this.ucStatus = new System.Windows.Forms.StatusStrip();
            this.uclblMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.uclblVer = new System.Windows.Forms.ToolStripStatusLabel();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.tim = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new CCWin.SkinControl.SkinPictureBox();
            this.ucMenu = new CCWin.SkinControl.SkinMenuStrip();
            this.ucMainMenu = new CCWin.SkinControl.SkinMenuStrip();
            this.RightMenu_General = new System.Windows.Forms.ToolStripMenuItem();
            this.navToolLeft = new System.Windows.Forms.FlowLayoutPanel();
            this.navToolRight = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.epLine1 = new Alvorio.CtlSkin.EpLine();
            this.ucStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.ucMainMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // uclblStepInfo
            // 
            this.uclblStepInfo.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.uclblStepInfo.Name = "uclblStepInfo";
            this.uclblStepInfo.Size = new System.Drawing.Size(72, 21);
            this.uclblStepInfo.Text = "欢迎使用！";
            // 
            // uclblProjectName
            // 
            this.uclblProjectName.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.uclblProjectName.Name = "uclblProjectName";
            this.uclblProjectName.Size = new System.Drawing.Size(676, 21);
            this.uclblProjectName.Spring = true;
            this.uclblProjectName.Text = "ePoint系统框架";
            this.uclblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucStatus
            // 
            this.ucStatus.BackColor = System.Drawing.Color.LightGray;
            this.ucStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uclblMsg,
            this.uclblProjectName,
            this.uclblStepInfo,
            this.uclblVer});
            this.ucStatus.Location = new System.Drawing.Point(4, 435);
            this.ucStatus.Name = "ucStatus";
            this.ucStatus.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.ucStatus.Size = new System.Drawing.Size(849, 26);
            this.ucStatus.SizingGrip = false;
            this.ucStatus.TabIndex = 7;
            // 
            // uclblMsg
            // 
            this.uclblMsg.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.uclblMsg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uclblMsg.Name = "uclblMsg";
            this.uclblMsg.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.uclblMsg.Size = new System.Drawing.Size(36, 21);
            this.uclblMsg.Text = "Now1";
            // 
            // uclblVer
            // 
            this.uclblVer.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.uclblVer.Name = "uclblVer";
            this.uclblVer.Size = new System.Drawing.Size(48, 21);
            this.uclblVer.Text = "Version1";
            // 
            // notifyIcon
            // 
            this.notifyIcon.Text = "电子惠民消费系统客户端";
            this.notifyIcon.Visible = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::ZaldaLio.Common.Properties.Resources.epointlogo;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(2, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(43, 22);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // ucMenu
            // 
            this.ucMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucMenu.Arrow = System.Drawing.Color.Black;
            this.ucMenu.AutoSize = false;
            this.ucMenu.Back = System.Drawing.Color.White;
            this.ucMenu.BackRadius = 4;
            this.ucMenu.BackRectangle = new System.Drawing.Rectangle(10, 10, 10, 10);
            this.ucMenu.Base = System.Drawing.Color.FromArgb(78, 132, 218);
            this.ucMenu.BaseFore = System.Drawing.Color.Black;
            this.ucMenu.BaseForeAnamorphosis = true;
            this.ucMenu.BaseForeAnamorphosisBorder = 4;
            this.ucMenu.BaseForeAnamorphosisColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(167)))), ((int)(((byte)(237)))));
            this.ucMenu.BaseHoverFore = System.Drawing.Color.FromArgb(126, 167, 237);
            this.ucMenu.BaseItemAnamorphosis = false;
            this.ucMenu.BaseItemBorder = System.Drawing.Color.White;
            this.ucMenu.BaseItemBorderShow = false;
            this.ucMenu.BaseItemDown = ((System.Drawing.Image)(resources.GetObject("ucMenu.BaseItemDown")));
            this.ucMenu.BaseItemHover = System.Drawing.Color.FromArgb(126, 167, 237);
            this.ucMenu.BaseItemMouse = ((System.Drawing.Image)(resources.GetObject("ucMenu.BaseItemMouse")));
            this.ucMenu.BaseItemPressed = System.Drawing.Color.FromArgb(126, 167, 237);
            this.ucMenu.BaseItemRadius = 1;
            this.ucMenu.BaseItemRadiusStyle = CCWin.SkinClass.RoundStyle.None;
            this.ucMenu.BaseItemSplitter = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(148)))), ((int)(((byte)(212)))));
            this.ucMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.ucMenu.DropDownImageSeparator = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.ucMenu.Fore = System.Drawing.Color.Black;
            this.ucMenu.HoverFore = System.Drawing.Color.White;
            this.ucMenu.ItemAnamorphosis = false;
            this.ucMenu.ItemBorder = System.Drawing.Color.White;
            this.ucMenu.ItemBorderShow = false;
            this.ucMenu.ItemHover = System.Drawing.Color.FromArgb(218, 235, 255);
            this.ucMenu.ItemPressed = System.Drawing.Color.FromArgb(218, 235, 255);
            this.ucMenu.ItemRadius = 4;
            this.ucMenu.ItemRadiusStyle = CCWin.SkinClass.RoundStyle.None;
            this.ucMenu.Location = new System.Drawing.Point(12, 2);
            this.ucMenu.Name = "ucMenu";
            this.ucMenu.Padding = new System.Windows.Forms.Padding(0);
            this.ucMenu.RadiusStyle = CCWin.SkinClass.RoundStyle.None;
            this.ucMenu.Size = new System.Drawing.Size(14, 24);
            this.ucMenu.SkinAllColor = true;
            this.ucMenu.TabIndex = 1;
            this.ucMenu.Tag = "System";
            this.ucMenu.TitleAnamorphosis = true;
            this.ucMenu.TitleColor = System.Drawing.Color.FromArgb(209, 228, 236);
            this.ucMenu.TitleRadius = 4;
            this.ucMenu.TitleRadiusStyle = CCWin.SkinClass.RoundStyle.None;
            // 
            // ucMainMenu
            // 
            this.ucMainMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucMainMenu.Arrow = System.Drawing.Color.Black;
            this.ucMainMenu.AutoSize = false;
            this.ucMainMenu.Back = System.Drawing.Color.White;
            this.ucMainMenu.BackRadius = 4;
            this.ucMainMenu.BackRectangle = new System.Drawing.Rectangle(10, 10, 10, 10);
            this.ucMainMenu.Base = System.Drawing.Color.FromArgb(78, 132, 218);
            this.ucMainMenu.BaseFore = System.Drawing.Color.White;
            this.ucMainMenu.BaseForeAnamorphosis = false;
            this.ucMainMenu.BaseForeAnamorphosisBorder = 4;
            this.ucMainMenu.BaseForeAnamorphosisColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(167)))), ((int)(((byte)(237)))));
            this.ucMainMenu.BaseHoverFore = System.Drawing.Color.White;
            this.ucMainMenu.BaseItemAnamorphosis = false;
            this.ucMainMenu.BaseItemBorder = System.Drawing.Color.White;
            this.ucMainMenu.BaseItemBorderShow = false;
            this.ucMainMenu.BaseItemDown = null;
            this.ucMainMenu.BaseItemHover = System.Drawing.Color.Black;
            this.ucMainMenu.BaseItemMouse = null;
            this.ucMainMenu.BaseItemPressed = System.Drawing.Color.Black;
            this.ucMainMenu.BaseItemRadius = 1;
            this.ucMainMenu.BaseItemRadiusStyle = CCWin.SkinClass.RoundStyle.None;
            this.ucMainMenu.BaseItemSplitter = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(148)))), ((int)(((byte)(212)))));
            this.ucMainMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.ucMainMenu.DropDownImageSeparator = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.ucMainMenu.Fore = System.Drawing.Color.Black;
            this.ucMainMenu.HoverFore = System.Drawing.Color.White;
            this.ucMainMenu.ItemAnamorphosis = false;
            this.ucMainMenu.ItemBorder = System.Drawing.Color.FromArgb(126, 167, 237);
            this.ucMainMenu.ItemBorderShow = false;
            this.ucMainMenu.ItemHover = System.Drawing.Color.FromArgb(126, 167, 237);
            this.ucMainMenu.ItemPressed = System.Drawing.Color.FromArgb(126, 167, 237);
            this.ucMainMenu.ItemRadius = 4;
            this.ucMainMenu.ItemRadiusStyle = CCWin.SkinClass.RoundStyle.None;
            this.ucMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RightMenu_General});
            this.ucMainMenu.Location = new System.Drawing.Point(0, 30);
            this.ucMainMenu.Name = "ucMainMenu";
            this.ucMainMenu.Padding = new System.Windows.Forms.Padding(0);
            this.ucMainMenu.RadiusStyle = CCWin.SkinClass.RoundStyle.None;
            this.ucMainMenu.ShowItemToolTips = true;
            this.ucMainMenu.Size = new System.Drawing.Size(857, 24);
            this.ucMainMenu.SkinAllColor = true;
            this.ucMainMenu.TabIndex = 11;
            this.ucMainMenu.Tag = "";
            this.ucMainMenu.TitleAnamorphosis = false;
            this.ucMainMenu.TitleColor = System.Drawing.Color.FromArgb(209, 228, 236);
            this.ucMainMenu.TitleRadius = 4;
            this.ucMainMenu.TitleRadiusStyle = CCWin.SkinClass.RoundStyle.None;
            // 
            // RightMenu_General
            // 
            this.RightMenu_General.Name = "RightMenu_General";
            this.RightMenu_General.Size = new System.Drawing.Size(12, 24);
            // 
            // navToolLeft
            // 
            this.navToolLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.navToolLeft.Location = new System.Drawing.Point(2, 1);
            this.navToolLeft.Name = "navToolLeft";
            this.navToolLeft.Size = new System.Drawing.Size(438, 52);
            this.navToolLeft.TabIndex = 12;
            // 
            // navToolRight
            // 
            this.navToolRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.navToolRight.Location = new System.Drawing.Point(446, 0);
            this.navToolRight.Name = "navToolRight";
            this.navToolRight.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.navToolRight.Size = new System.Drawing.Size(408, 52);
            this.navToolRight.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.navToolRight);
            this.panel1.Controls.Add(this.navToolLeft);
            this.panel1.Location = new System.Drawing.Point(0, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(857, 55);
            this.panel1.TabIndex = 14;
            // 
            // epLine1
            // 
            this.epLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.epLine1.BackColor = System.Drawing.Color.Transparent;
            this.epLine1.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(205)))), ((int)(((byte)(221)))));
            this.epLine1.LineHeight = 2;
            this.epLine1.Location = new System.Drawing.Point(0, 109);
            this.epLine1.Name = "epLine1";
            this.epLine1.Size = new System.Drawing.Size(856, 10);
            this.epLine1.TabIndex = 15;
            this.epLine1.Text = "epLine1";
            // 
            // frmHomeBase
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackShade = false;
            this.CanResize = false;
            this.CaptionBackColorBottom = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(82)))), ((int)(((byte)(123)))));
            this.CaptionBackColorTop = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(82)))), ((int)(((byte)(123)))));
            this.CaptionFont = new System.Drawing.Font("楷体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.CaptionHeight = 25;
            this.ClientSize = new System.Drawing.Size(857, 465);
            this.CloseBoxSize = new System.Drawing.Size(27, 22);
            this.CloseDownBack = ((System.Drawing.Image)(resources.GetObject("$this.CloseDownBack")));
            this.CloseMouseBack = ((System.Drawing.Image)(resources.GetObject("$this.CloseMouseBack")));
            this.CloseNormlBack = ((System.Drawing.Image)(resources.GetObject("$this.CloseNormlBack")));
            this.Controls.Add(this.epLine1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ucMainMenu);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ucStatus);
            this.EffectBack = System.Drawing.Color.Black;
            this.EffectCaption = CCWin.TitleType.EffectTitle;
            this.ForeColor = System.Drawing.Color.White;
            this.MaxDownBack = ((System.Drawing.Image)(resources.GetObject("$this.MaxDownBack")));
            this.MaxMouseBack = ((System.Drawing.Image)(resources.GetObject("$this.MaxMouseBack")));
            this.MaxNormlBack = ((System.Drawing.Image)(resources.GetObject("$this.MaxNormlBack")));
            this.MiniDownBack = ((System.Drawing.Image)(resources.GetObject("$this.MiniDownBack")));
            this.MiniMouseBack = ((System.Drawing.Image)(resources.GetObject("$this.MiniMouseBack")));
            this.MiniNormlBack = ((System.Drawing.Image)(resources.GetObject("$this.MiniNormlBack")));
            this.MiniSize = new System.Drawing.Size(27, 22);
            this.Name = "frmHomeBase";
            this.RestoreDownBack = ((System.Drawing.Image)(resources.GetObject("$this.RestoreDownBack")));
            this.RestoreMouseBack = ((System.Drawing.Image)(resources.GetObject("$this.RestoreMouseBack")));
            this.RestoreNormlBack = ((System.Drawing.Image)(resources.GetObject("$this.RestoreNormlBack")));
            this.ShowBorder = false;
            this.ShowDrawIcon = false;
            this.SkinOpacity = 0.99D;
            this.Special = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ePoint系统框架";
            this.TitleColor = System.Drawing.Color.White;
            this.TitleOffset = new System.Drawing.Point(45, 1);
            this.ucStatus.ResumeLayout(false);
            this.ucStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ucMainMenu.ResumeLayout(false);
            this.ucMainMenu.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
