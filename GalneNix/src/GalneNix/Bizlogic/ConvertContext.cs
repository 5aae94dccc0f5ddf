/*
 * Holds the state of one conversion session and does its data work: grid data is read from and
 * written to an Access project file, and list XML is imported, checked, exported and rendered to
 * PDF. A single shared object is reached through Instance. CreateInstance reads Area.ini, and when
 * the area folder holds ObraVan.dll with an ObraVan.ConvertContext type it builds that subclass
 * instead, which is why most methods are virtual. Table and header layouts come from the TableInfo
 * XML resource, looked up by area code, ZB/TB type and project type, and turned into DataViews
 * through an XSD schema. Those views drive GetProjectData, which reads, and the ImportTable
 * overloads, which write a grid whose columns are named F1..Fn and whose FF column carries each
 * row's level. Export, PDF creation and XSD checking go by reflection to the writer assembly in
 * the area folder, and static helpers zip and unzip files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Reflection;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;

namespace GalneNix.Bizlogic
{
    /// <summary>
    /// Settings are plain properties and each method opens its own DB connection, so a method sees
    /// whatever CurrentProjectFilePath, BiaoDuanGuid, DanWeiGuid, SysType, ProjectType and DQInfo
    /// hold at the moment it is called. Several methods read these through the static Instance
    /// rather than through this object; that difference matters only when a second object exists
    /// beside the shared one.
    /// </summary>
    public class ConvertContext
    {

        /// <summary>
        /// Backing store for Instance. Each CreateInstance call overwrites it, so references taken
        /// earlier keep pointing to the object that was replaced.
        /// </summary>
        protected static ConvertContext m_Instance;
        /// <summary>
        /// Cache behind FormTypelst; it stays null until the first read and is then reused for the
        /// life of the object.
        /// </summary>
        Dictionary<string, Type> m_Typelst;
        /// <summary>
        /// Null means the area folder has not been searched yet. An empty string records a search
        /// that found nothing, so that search is not repeated.
        /// </summary>
        string m_ExtDllFile;
        /// <summary>
        /// 清单pdf输出dll路径
        /// </summary>
        string m_QDPDFWriterDllPath;

        public string genPath = "";
        /// <summary>
        /// Area folder name, taken from Area.ini or from CreateInstance(diqu). The ExtDllFile and
        /// QDPDFWriterDllPath searches build their file patterns from Instance.area.
        /// </summary>
        public string area = "";
        /// <summary>
        /// All key/value pairs parsed from Area.ini; CreateInstance replaces the whole dictionary.
        /// </summary>
        public Dictionary<string, string> dic = new Dictionary<string, string>();
        /// <summary>
        /// Last item number seen at each level, keyed by the numeric FF value of a grid row. Getval
        /// both fills and reads it, and entries survive between calls, so later rows can build on
        /// numbers stored by earlier ones.
        /// </summary>
        Dictionary<int, string> dicgl = new Dictionary<int, string>();

        System.Reflection.Assembly _assQingBiao;
        public System.Reflection.Assembly assQingBiao
        {
            get
            {
                // Loaded once from the 清标 folder under the startup directory, and QingBiaoFilePath
                // is set as a side effect. If LoadFrom throws, the field stays null and the next
                // read tries again.
                if (_assQingBiao == null)
                {
                    QingBiaoFilePath = Application.StartupPath + "\\清标\\" + "Alvorio.PingBiao.QingBiao" + ".dll";
                    _assQingBiao = Assembly.LoadFrom(QingBiaoFilePath);
                }
                return _assQingBiao;
            }

        }

        System.Reflection.Assembly _assQDPDFWriterDlg;
        public System.Reflection.Assembly assQDPDFWriterDlg
        {
            get
            {
                // This sets QDPDFWriterFilePath, not QDPDFWriterDllPath. The two are separate
                // values, and the methods that call into the writer load it from
                // QDPDFWriterDllPath.
                if (_assQDPDFWriterDlg == null)
                {
                    QDPDFWriterFilePath = Application.StartupPath + "\\清标\\" + "QDPDFWriterDlg" + ".dll";
                    _assQDPDFWriterDlg = Assembly.LoadFrom(QDPDFWriterFilePath);
                }
                return _assQDPDFWriterDlg;
            }
        }

        System.Reflection.Assembly _assDataLib;
        public System.Reflection.Assembly assDataLib
        {
            get
            {
                // The data library is loaded by path from the startup directory, so typeDatabase
                // can resolve its Database type from that assembly directly.
                if (_assDataLib == null)
                {
                    MicrosoftFilePath = Application.StartupPath + "\\" + "Microsoft.Practices.EnterpriseLibrary.Data" + ".dll";

                    _assDataLib = Assembly.LoadFrom(MicrosoftFilePath);
                }
                return _assDataLib;
            }
        }

        Type _typeDatabase;
        public Type typeDatabase
        {
            get
            {
                // Assembly.GetType returns null when the name is not found. In that case the field
                // stays null and each read repeats the lookup.
                if (_typeDatabase == null)
                    _typeDatabase = assDataLib.GetType("Microsoft.Practices.EnterpriseLibrary.Data.Database");
                return _typeDatabase;
            }
        }


        string m_ResourceDllPath;
        /// <summary>
        /// Cached resource manager. Setting it to null makes the next ResourceM read rebuild it
        /// from ExtDllFile, which the area constructor relies on.
        /// </summary>
        System.Resources.ResourceManager m_ResourceM;
        /// <summary>
        /// Cached copies of the TableInfo, TableInfoXSD and TableStructXSD resource strings; null
        /// in any of them means reload on the next read.
        /// </summary>
        String m_TableInfo;
        String m_TableInfoXSD;
        String m_TableStructXSD;
        public ConvertContext()
        {
            // Defaults for a fresh session. The history list lives in pList.mdb beside the
            // executable, and ProjectType, BiaoDuanType and DQInfo start at "1", "1" and "00"
            // until the caller sets real values. BiaoDuanGuid starts as the literal text
            // BiaoDuanGuid, which is also the value AddDw and importEcoFJ write into new rows.
            pListFilePath = Application.StartupPath + "\\pList.mdb";
            ProjectType = "1";
            BiaoDuanType = "1";
            DQInfo = "00";
            BiaoDuanGuid = "BiaoDuanGuid";
            // These are the same values the SysType setter assigns for "1"; setting SysType later
            // overwrites both.
            DanWeiGuid = "ZB001";
            DanWeiName = "ZB001";
            BasicDBPath = Application.StartupPath + "\\BasicDB\\ZJOpenGC.accdb";
            PassWord = "<BASIC_DB_PASSWORD>";
            // The decryption key is the setting's Chinese display name. InitFromDB decrypts
            // Frame_Config values with their ConfigName, and its two handled names are these same
            // texts, so both sources share one key scheme.
            string strKey = "PDF打开方式";
            string val1 = System.Configuration.ConfigurationManager.AppSettings["PDFType"];
            // A missing or empty setting skips decryption, and PDFType keeps that null or empty
            // value.
            if (!string.IsNullOrEmpty(val1))
            {
                var dec = new ZaldaLio.Common.Trip3DES();
                val1 = dec.DecryptString(val1, strKey);
            }
            PDFType = val1;

            //显示码
            strKey = "PDF显示码";
            val1 = System.Configuration.ConfigurationManager.AppSettings["FoxitReaderKey"];
            if (!string.IsNullOrEmpty(val1))
            {
                var dec = new ZaldaLio.Common.Trip3DES();
                val1 = dec.DecryptString(val1, strKey);
            }
            FoxitReaderKey = val1;

            //是否经过测试
            string strKey2 = "是否经过测试";
            // IsZhengShi is read straight into the property and decrypted in place only when
            // present; when the setting is absent it stays null.
            IsZhengShi = System.Configuration.ConfigurationManager.AppSettings["IsZhengShi"];
            if (!string.IsNullOrEmpty(IsZhengShi))
            {
                var dec = new ZaldaLio.Common.Trip3DES();
                IsZhengShi = dec.DecryptString(IsZhengShi, strKey2);
            }

        }

        public ConvertContext(string diqu)
            : this()
        {
            // The area constructor points both DLL paths straight at the named area folder,
            // instead of searching below the startup directory as the lazy getters do.
            QDPDFWriterDllPath = Application.StartupPath + "\\" + diqu + "\\" + "QDPDFWriterDlg" + ".dll";
            ExtDllFile = Application.StartupPath + "\\" + diqu + "\\" + "ObraVan" + ".dll";
            // Order matters here. ExtDllFile is set first, ResourceM is then cleared so its next
            // read loads resources from that file, and only after that are the three cached
            // strings cleared.
            ResourceM = null;
            //重新加载配置
            TableInfo = null;
            // Reading each property into an unused local forces its getter to reload the value
            // now, from the new area's resources, rather than at first use.
            string tableInfo = TableInfo;
            TableInfoXSD = null;
            string tableInfoXSD = TableInfoXSD;
            TableStructXSD = null;
            string tableStructXSD = TableStructXSD;
        }
        ///结构化清表主要是全部的根据tableguid获取关系

        public virtual DataView GetallTableInfo(string TableGuid)
        {
            // Finds the single Table entry with a matching TableGuid inside the Config for the
            // current area code, ZB/TB type and ProjectType. It returns that entry as a one-row
            // view built with the TableInfoXSD schema, or null when the Config or the Table is
            // missing.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            // The type is chosen from SysType read through Instance, not this object. "1" gives
            // ZB; any other value, null included, gives TB.
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                  "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            // A Config carrying a refArea attribute borrows the Config of another area code with
            // the same type and project type. Only one hop is followed, so a refArea on the
            // borrowed Config is not followed again.
            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "'" +
                    " and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null) return null;
            // ImportNode with deep=false copies the Table element and its attributes but not its
            // child header cells. Wrapping that copy in a new Config makes GetTableByXMLNode,
            // which creates one row per child, return exactly one row holding the Table's
            // attributes.
            XmlNode newnode = doc.CreateElement("Config");
            newnode.AppendChild(doc.ImportNode(node, false));
            return GetTableByXMLNode(newnode, TableInfoXSD);
        }

        public virtual DataView GetForLBTabInfo()
        {
            // Returns one row per child element of the matching Config, that is the list of tables
            // configured for the area, type and project type; null when no Config matches.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                  "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "'" +
                    " and @ProjectType='" + ProjectType + "']");
            }


            return GetTableByXMLNode(node, TableInfoXSD);
        }

        public DataView GetDXDWInfo(string projectPath)
        {
            // Reads the unit-project table of the project file given as the argument, not of
            // CurrentProjectFilePath, and applies no filter.
            var connStr = Common.GetConnStr(projectPath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from PingBiao_ZB_DanWeiGC";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;

        }

        /// <summary>
        /// 获取表头配置信息
        /// </summary>
        /// <param name="TableGuid"></param>
        /// <returns></returns>
        public virtual DataView GetAllTableHeaderInfo(string TableGuid)
        {
            // Unlike GetallTableInfo, this passes the Table node itself, so each child of Table (a
            // header cell definition) becomes a row under the TableStructXSD schema. A Table with
            // no children returns null rather than an empty view.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null || node.ChildNodes.Count == 0) return null;
            return GetTableByXMLNode(node, TableStructXSD);
        }

        public virtual int GetColIndex(string ColHeadName, DataTable dt, DataView HeaderTbl)
        {
            // Finds the grid column for a header name and returns 0 when it is not found. Two
            // forms are accepted: "Parent*Child" for a cell under a merged header, and a plain
            // name.
            int headerCol = 0;
            int colIndex = 0; //列索引
            int LastTopRowIndex = 0; //上一列的列索引
            int mcolspan = 0;
            // This second view is built over the header's table, so the filter set on d below does
            // not disturb the filter on HeaderTbl.
            DataView d = new DataView(HeaderTbl.Table);
            if (ColHeadName.Contains("*"))
            {
                // The filter is set on the view the caller passed in and remains after return. A
                // caller that passes a DataTable's DefaultView leaves that shared view filtered on
                // "Row>1" or "ShowLength>0".
                HeaderTbl.RowFilter = "Row>1";
                foreach (DataRowView dr in HeaderTbl)
                {
                    if (dr["CellName"].ToString().Trim().Equals(ColHeadName.Split('*')[0]))
                    {
                        // The child is searched among the row-1 cells under the parent's span.
                        // Example: a parent at Col 5 with Colspan 3 gives the filter Row=1 and
                        // Col>=5 and Col<=7. In this form the header Col value itself is returned,
                        // not a grid position.
                        LastTopRowIndex = int.Parse(dr["Col"].ToString());
                        mcolspan = int.Parse(dr["Colspan"].ToString());
                        d.RowFilter = "Row=1 and Col>=" + LastTopRowIndex.ToString() + " and Col<=" + (LastTopRowIndex + mcolspan - 1).ToString();
                        foreach (DataRowView dr1 in d)
                        {
                            if (dr1["CellName"].ToString().Trim().Equals(ColHeadName.Split('*')[1]))
                            {
                                colIndex = int.Parse(dr1["Col"].ToString());
                            }
                        }

                    }
                }
            }
            else
            {
                // Plain names match header cells that have ShowLength>0; when several match, the
                // last one wins.
                HeaderTbl.RowFilter = "ShowLength>0";
                foreach (DataRowView dr in HeaderTbl)
                {
                    if (dr["CellName"].ToString().Trim().Equals(ColHeadName))
                    {
                        headerCol = int.Parse(dr["Col"].ToString());
                    }
                }
                // A name with no matching header cell returns 0 before the grid is scanned.
                if (headerCol == 0)
                {
                    return 0;
                }

                // The first data row of the grid holds each grid column's header column number, so
                // the 1-based position of the cell equal to headerCol is the grid column. Example:
                // headerCol 4 with first-row values 1, 2, 4 gives colIndex 3, that is column F3.
                // The grid needs at least one row.
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    if (dt.Rows[0][j].ToString() == headerCol.ToString()) //列的第一行指的列/行索引
                    {
                        colIndex = j + 1;   //计算真正的列/行索引
                    }
                }
            }
            return colIndex;
        }


        /// <summary>
        /// Builds the shared instance from Area.ini, which is read relative to the current
        /// directory; the Area key must be present or the dictionary lookup throws. When the area
        /// folder yields ObraVan.dll containing ObraVan.ConvertContext, that type is created
        /// through its parameterless constructor, otherwise the base class is used.
        /// </summary>
        public static ConvertContext CreateInstance()
        {
            //解析Area.ini获取到配置的地区类型
            var area = getDiQu();
            string diqu = area["Area"];
            //加载对应dll
            Type t = null;
            // The pattern carries the area folder. For example Area=abc looks for abc\ObraVan.dll
            // below the startup directory, and the first hit is used.
            string[] files = Directory.GetFiles(Application.StartupPath, diqu + "\\ObraVan.dll", SearchOption.AllDirectories);
            if (files.Length != 0 && File.Exists(files[0]))
            {
                Assembly assem = Assembly.LoadFile(files[0]);
                string TypeName = "ObraVan.ConvertContext";
                t = assem.GetType(TypeName);
            }
            // area and dic are assigned only after construction, so a subclass constructor cannot
            // rely on them.
            if (t != null) m_Instance = Activator.CreateInstance(t) as ConvertContext;
            else m_Instance = new ConvertContext();

            m_Instance.area = diqu;
            m_Instance.dic = area;
            return m_Instance;
        }
        /// <summary>
        /// Builds the hierarchical number of a grid row's ancestors. Example with flag false: an
        /// earlier row at FF 0 stored "A" and one at FF 1 stored "1"; for a row at FF 2 the result
        /// is "A.1". With flag true the parts are joined with no separator, giving "A1".
        /// </summary>
        public string Getval(DataRow dr, DataTable dt, DataView HeaderTbl, bool flag = true)
        {
            string strRet = "";
            //判断是否有子目号，细目号，找到列的序号进行获取
            int val = GetColIndex("子目号", dt, HeaderTbl);
            if (val == 0)
            {
                val = GetColIndex("细目号", dt, HeaderTbl);
            }
            string tmpval = "";
            if (val > 0)
                tmpval = dr["F" + val.ToString()].ToString();

            int index = 0;
            // A non-numeric or empty FF parses to 0, so such a row stores its value at level 0 and
            // its own result is empty.
            int.TryParse(dr["FF"].ToString(), out index);
            // The row's own value is stored before the loop, but the loop stops below index, so
            // the value only reaches later, deeper rows. Every level below index must already have
            // been stored, or the dictionary lookup throws.
            dicgl[index] = tmpval;

            for (int i = 0; i < index; i++)
            {
                strRet += dicgl[i] + (flag ? "" : ".");

            }
            // Trimming removes the final separator, and also any dots at the end of the last
            // stored value.
            return strRet.TrimEnd('.');

        }
        //获取地区信息
        private static Dictionary<string, string> getDiQu()
        {
            // Reads Area.ini from the current directory in the GB2312 code page. For each line
            // holding '=', the key is the text before the first '=' and the value is the text up
            // to the second one, so "Area=abc=x" stores Area as "abc". Repeated keys keep the last
            // value, and lines without '=' are ignored.
            var dic = new Dictionary<string, string>();
            string path = "Area.ini";

            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("GB2312"));
            foreach (var s in lines)
            {
                if (s.Contains("="))
                {
                    dic[s.Split('=')[0]] = s.Split('=')[1];

                }
            }

            return dic;
        }

        /// <summary>
        /// Same as CreateInstance() but with the area given by the caller. The subclass is created
        /// with the diqu argument, so it needs a constructor taking one string. Area.ini is still
        /// read, to fill dic.
        /// </summary>
        public static ConvertContext CreateInstance(string diqu)
        {
            //加载对应dll
            Type t = null;
            string[] files = Directory.GetFiles(Application.StartupPath, diqu + "\\ObraVan.dll", SearchOption.AllDirectories);
            if (files.Length != 0 && File.Exists(files[0]))
            {
                Assembly assem = Assembly.LoadFile(files[0]);
                string TypeName = "ObraVan.ConvertContext";
                t = assem.GetType(TypeName);
            }
            if (t != null) m_Instance = Activator.CreateInstance(t, diqu) as ConvertContext;
            else m_Instance = new ConvertContext(diqu);

            m_Instance.area = diqu;
            m_Instance.dic = getDiQu();
            return m_Instance;
        }

        public static ConvertContext Instance
        {
            get
            {
                // The first read creates the shared object from Area.ini. The setter discards its
                // value, so replacing the instance has to go through CreateInstance.
                if (m_Instance == null) m_Instance = CreateInstance();
                return m_Instance;
            }
            set
            {

            }

        }

        public Dictionary<string, Type> FormTypelst
        {
            get
            {
                // Filled once; later changes to ExtDllFile do not refresh the cached list.
                if (m_Typelst == null) m_Typelst = GetFormTypelst();
                return m_Typelst;
            }

        }

        /// <summary>
        /// 获取导出窗体列表
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Type> GetFormTypelst()
        {
            // Maps simple type names to types, taken first from the area extension assembly and
            // then from GalneNix.dll. ContainsKey keeps the first type seen, so an area type hides
            // a base type of the same name. Missing files, including an empty ExtDllFile, are
            // skipped, and types named Resources are left out. DoEvents runs after each type so
            // the window keeps repainting during long scans.
            Dictionary<string, Type> typelst = new Dictionary<string, Type>();
            string[] fileslst = new string[2] { ExtDllFile, Application.StartupPath + "\\" + "GalneNix" + ".dll" };
            foreach (string fn in fileslst)
            {
                if (!System.IO.File.Exists(fn)) continue;
                Assembly ass = Assembly.LoadFrom(fn);
                foreach (Type type in ass.GetTypes())
                {
                    if (type.Name.Equals("Resources")) continue;
                    if (!typelst.ContainsKey(type.Name)) typelst.Add(type.Name, type);
                    Application.DoEvents();
                }
            }
            return typelst;
        }


        public string ExtDllFile
        {
            get
            {
                // The search uses Instance.area, so reading this on a second object still searches
                // the shared instance's area. Assigning null through the setter forces a new
                // search on the next read.
                if (m_ExtDllFile == null)
                {
                    string[] files = Directory.GetFiles(Application.StartupPath, Instance.area + "\\ObraVan.dll", SearchOption.AllDirectories);
                    if (files.Length < 1)
                        m_ExtDllFile = "";
                    else m_ExtDllFile = files[0];
                }
                return m_ExtDllFile;
            }
            set
            {
                m_ExtDllFile = value;
            }
        }

        public string QDPDFWriterDllPath
        {
            get
            {
                // Same lazy search as ExtDllFile, here for QDPDFWriterDlg.dll. The writer-based
                // methods below load the assembly from this path each time they run.
                if (m_QDPDFWriterDllPath == null)
                {
                    string[] files = Directory.GetFiles(Application.StartupPath, Instance.area + "\\QDPDFWriterDlg.dll", SearchOption.AllDirectories);
                    if (files.Length < 1)
                        m_QDPDFWriterDllPath = "";
                    else m_QDPDFWriterDllPath = files[0];
                }
                return m_QDPDFWriterDllPath;
            }
            set
            {
                m_QDPDFWriterDllPath = value;
            }

        }

        public System.Resources.ResourceManager ResourceM
        {
            get
            {
                if (m_ResourceM == null)
                {
                    // With an extension assembly, its ObraVan.Properties.Resources set is used;
                    // otherwise the GalneNix.Properties.Resources set from GalneNix.dll in the
                    // startup folder.
                    if (ExtDllFile != "")
                    {
                        Assembly ass1 = Assembly.LoadFile(ExtDllFile);
                        m_ResourceM = new System.Resources.ResourceManager("ObraVan.Properties.Resources", ass1);
                    }
                    else
                    {
                        Assembly ass1 = Assembly.LoadFile(Application.StartupPath + "\\GalneNix.dll");
                        m_ResourceM = new System.Resources.ResourceManager("GalneNix.Properties.Resources", ass1);
                    }

                }
                return m_ResourceM;
            }
            set
            {
                m_ResourceM = value;
            }
        }

        public String TableInfo
        {
            get
            {
                if (m_TableInfo == null)
                {
                    // The area's resource set is preferred. When it has no TableInfo entry, or an
                    // empty one, the copy compiled into this assembly is used; the two XSD
                    // properties below follow the same rule.
                    m_TableInfo = ResourceM.GetString("TableInfo");
                    if (String.IsNullOrEmpty(m_TableInfo)) m_TableInfo = GalneNix.Properties.Resources.TableInfo;
                }
                return m_TableInfo;
            }
            set
            {
                m_TableInfo = value;
            }
        }
        public String TableInfoXSD
        {
            get
            {
                if (m_TableInfoXSD == null)
                {
                    m_TableInfoXSD = ResourceM.GetString("TableInfoXSD");
                    if (String.IsNullOrEmpty(m_TableInfoXSD)) m_TableInfoXSD = GalneNix.Properties.Resources.TableInfoXSD;
                }
                return m_TableInfoXSD;
            }
            set
            {
                m_TableInfoXSD = value;
            }
        }
        public String TableStructXSD
        {
            get
            {
                if (m_TableStructXSD == null)
                {
                    m_TableStructXSD = ResourceM.GetString("TableStructXSD");
                    if (String.IsNullOrEmpty(m_TableStructXSD)) m_TableStructXSD = GalneNix.Properties.Resources.TableStructXSD;
                }
                return m_TableStructXSD;
            }
            set
            {
                m_TableStructXSD = value;
            }
        }
        /// <summary>
        /// 当前编辑的工程的工程文件mdb
        /// </summary>
        public string CurrentProjectFilePath
        {
            // Project-file methods that take no path argument open this file, some of them through
            // Instance.CurrentProjectFilePath, so it has to be set on the shared instance before
            // they run.
            set;
            get;
        }

        /// <summary>
        /// 补录使用的mdb
        /// </summary>
        public string BFCurrentProjectFilePath
        {
            set;
            get;
        }
        /// <summary>
        /// 清单pdf输出dll路径
        /// </summary>
        public string QDPDFWriterFilePath
        {
            set;
            get;
        }
        /// <summary>
        /// 清标dll路径
        /// </summary>
        public string QingBiaoFilePath
        {
            set;
            get;
        }
        /// <summary>
        /// 微软库
        /// </summary>
        public string MicrosoftFilePath
        {
            set;
            get;
        }
        /// <summary>
        /// 标段部件唯一码
        /// </summary>
        public string BiaoDuanGuid
        {
            // Key of the current section in the project tables. Many reads filter on it, and the
            // insert methods write it into new rows. In the ImportTable, ImportPDF and CheckBM
            // methods, a parameter of the same name hides this property.
            set;
            get;
        }
        /// <summary>
        /// 标段编号
        /// </summary>
        public string BiaoDuanNo
        {
            set;
            get;
        }

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version
        {
            get; set;
        }
        public string ExcelPath
        {
            get; set;
        }

        public string ExcelPDF
        {
            get; set;
        }
        /// <summary>
        /// 标段名称
        /// </summary>
        public string BiaoDuanName
        {
            set;
            get;
        }
        /// <summary>
        /// 建设单位
        /// </summary>
        public string JianSheDanWei
        {
            set;
            get;
        }
        /// <summary>
        /// 单位guid
        /// </summary>
        public string DanWeiGuid
        {
            set;
            get;
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string DanWeiName
        {
            set;
            get;
        }

        /// <summary>
        /// 项目类型，土建，安装，市政
        /// </summary>
        public string ProjectType
        {
            // Becomes the ProjectType attribute in the TableInfo XPath queries. The import special
            // cases compare it with "1", and the Mbinfo lookups compare it with "3".
            get; set;
        }


        /// <summary>
        /// 是否编制预算类
        /// 如果是false则为结算类 结算类不做某些操作
        /// </summary>
        public bool IsYc
        {
            get; set;
        }

        /// <summary>
        /// 是否是汇编excel
        /// </summary>
        public bool IsEopintExcel { get; set; }

        /// <summary>
        /// 单项工程编号
        /// </summary>
        public string ProjectParent_No
        {
            get; set;
        }
        /// <summary>
        /// 标段类型
        /// </summary>
        public string BiaoDuanType
        {
            get; set;
        }

        string m_SysType;
        public string SysType
        {
            get
            {
                return m_SysType;
            }
            set
            {
                // Assigning SysType also resets DanWeiGuid and DanWeiName: "1" gives ZB001, and
                // any other value, null included, gives TB001. Set SysType first and any custom
                // DanWeiGuid afterwards, or the custom value is lost.
                if (value == "1")
                {
                    DanWeiGuid = "ZB001";
                    DanWeiName = "ZB001";
                }
                else
                {
                    DanWeiGuid = "TB001";
                    DanWeiName = "TB001";
                }
                m_SysType = value;

            }
        }

        public string DQInfo
        {
            // Area code matched against the AreaCode attribute in TableInfo. XSDCheckQD(string)
            // may overwrite it from the project file.
            get; set;
        }




        /// <summary>
        /// 后缀
        /// </summary>
        public string HouZhuizb
        {
            get; set;
        }
        public string HouZhuitb
        {
            get; set;
        }
        public string HouZhuikz
        {
            get; set;
        }

        /// <summary>
        /// 清单类型
        /// </summary>
        public int QDType
        {
            // Outside SysType "1", a value of 1 selects the tender path (title label, PDF mode TB,
            // export IsTB, check code), and any other value selects the control-price path.
            get;
            set;
        }

        /// <summary>
        /// 临时转换中间文件路径
        /// </summary>
        public string SaveQDPath
        {
            get;
            set;
        }
        /// <summary>
        /// 临时转换的esp路径
        /// </summary>
        public string SaveExcelPath
        {
            get;
            set;
        }
        /// <summary>
        /// 是否从招标文件制作工具里面过来
        /// </summary>
        public bool IsFromZTBTool
        {
            get;
            set;
        }
        /// <summary>
        /// PDF阅读器显示码
        /// </summary>
        public string FoxitReaderKey { set; get; }

        /// <summary>
        /// PDF阅读器打开方式
        /// </summary>
        public string PDFType { set; get; }
        /// <summary>
        /// 是否经过测试
        /// </summary>
        public string IsZhengShi { set; get; }
        /// <summary>
        /// 基础数据库路径
        /// </summary>
        public string BasicDBPath
        {
            set;
            get;
        }

        /// <summary>
        /// 基础数据库使用的密码
        /// </summary>
        public string PassWord
        {
            set;
            get;
        }

        public string BuildXmmc
        {
            get; set;
        }
        public string BuildXmbh
        {
            get; set;
        }
        public string BuildDxmc
        {
            get; set;
        }
        public string BuildDxbh
        {
            get; set;
        }
        public string BuildDwmc
        {
            get; set;
        }
        public string BuildDwbh
        {
            get; set;
        }

        public string BuildType
        {
            get; set;
        }

        private int _result;

        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        public DataView GetHistoryProject()
        {
            // Lists the project history from pList.mdb in the startup folder, not from the current
            // project.
            var connStr = Common.GetConnStr(pListFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from pgList";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// The constructor points this at the startup folder's pList.mdb, and the history methods
        /// open that file.
        /// </summary>
        string pListFilePath = "";

        public bool DeleteDataFromHSDB(int ID)
        {
            var connStr = Common.GetConnStr(pListFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Returns true whatever the number of deleted rows, including none.
            String sql = "DELETE FROM pgList WHERE id = " + ID;
            db.ExecuteNonQuery(sql);
            db.CloseConn();
            return true;
        }

        public bool DeleteDataFromHSDB(String strPath)
        {
            var connStr = Common.GetConnStr(pListFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            // OLE DB binds parameters by position, not by name, so the order of Parameters.Add has
            // to follow the order of the placeholders in the SQL text. The same rule applies to
            // the other commands built in this class.
            String sql = "DELETE FROM pgList WHERE projectFilePath = @projectFilePath";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@projectFilePath", System.Data.OleDb.OleDbType.VarChar);
            // A null path is sent as an empty string, so it matches only rows whose
            // projectFilePath is empty.
            oleDbCommand.Parameters["@projectFilePath"].Value = strPath ?? "";
            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
            return true;
        }

        public int AddDataToHSDB(string Xmbh, string Xmmc, string ProjectFilePath, string Domain)
        {
            //首先移除重复数据，解决重复数据产生的方法
            DeleteDataFromHSDB(ProjectFilePath);


            var connStr = Common.GetConnStr(pListFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "";
            sql = "insert into pgList(";
            string temp = "";

            sql += "xmbh";
            temp += "@xmbh";

            sql += ",xmmc";
            temp += ",@xmmc";

            sql += ",projectFilePath";
            temp += ",@projectFilePath";

            sql += ",[Domain]";
            temp += ",@Domain";

            sql = sql + ")values(" + temp + ")";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@xmbh", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@xmmc", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@projectFilePath", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@Domain", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@xmbh"].Value = Xmbh;
            oleDbCommand.Parameters["@xmmc"].Value = Xmmc;
            oleDbCommand.Parameters["@projectFilePath"].Value = ProjectFilePath;
            oleDbCommand.Parameters["@Domain"].Value = Domain;

            int result = oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
            db.CloseConn();
            return result;
        }

        /// <summary>
        /// 添加单位工程
        /// </summary>
        /// <param name="DanWeiGCNO"></param>
        /// <param name="DanWeiGCName"></param>
        /// <param name="ProjectFilePath"></param>
        /// <param name="Parent_No"></param>
        /// <returns></returns>
        public int AddDw(string DanWeiGCNO, string DanWeiGCName, string ProjectFilePath, string Parent_No)
        {
            // Opens the project given as an argument. BiaoDuanGuid, DanWeiGuid and DanWeiName are
            // written as fixed texts rather than taken from the current properties, so the row
            // matches the defaults a fresh context starts with.
            var connStr = Common.GetConnStr(ProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "";
            sql = "insert into PingBiao_ZB_DanWeiGc(";
            string temp = "";

            sql += "DanWeiGCNO";
            temp += "@DanWeiGCNO";

            sql += ",DanWeiGCName";
            temp += ",@DanWeiGCName";

            sql += ",Parent_No";
            temp += ",@Parent_No";

            sql += ",BiaoDuanGuid";
            temp += ",@BiaoDuanGuid";

            sql += ",DanWeiGuid";
            temp += ",@DanWeiGuid";

            sql += ",DanWeiName";
            temp += ",@DanWeiName";

            sql = sql + ")values(" + temp + ")";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@DanWeiGCNO", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@Parent_No", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@DanWeiGCNO"].Value = DanWeiGCNO;
            oleDbCommand.Parameters["@DanWeiGCName"].Value = DanWeiGCName;
            oleDbCommand.Parameters["@Parent_No"].Value = Parent_No;
            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = "BiaoDuanGuid";
            oleDbCommand.Parameters["@DanWeiGuid"].Value = "ZB001";
            oleDbCommand.Parameters["@DanWeiName"].Value = "招标文件";
            int result = oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
            db.CloseConn();
            return result;
        }

        /// <summary>
        /// 删除单位工程
        /// </summary>
        /// <param name="DanWeiGCNO"></param>
        /// <param name="DanWeiGCName"></param>
        /// <param name="ProjectFilePath"></param>
        /// <param name="Parent_No"></param>
        public void DeleteDw(string DanWeiGCNO, string DanWeiGCName, string ProjectFilePath, string Parent_No)
        {
            var connStr = Common.GetConnStr(ProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "";
            // Rows are matched on the current BiaoDuanGuid and all three arguments, with null
            // arguments sent as empty strings. "delete *" is the Access form of DELETE.
            sql = "delete * from PingBiao_ZB_DanWeiGc where BiaoDuanGuid=@BiaoDuanGuid and DanWeiGCNO=@DanWeiGCNO and DanWeiGCName=@DanWeiGCName and Parent_No=@Parent_No";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCNO", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@Parent_No", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = BiaoDuanGuid ?? "";
            oleDbCommand.Parameters["@DanWeiGCNO"].Value = DanWeiGCNO ?? "";
            oleDbCommand.Parameters["@DanWeiGCName"].Value = DanWeiGCName ?? "";
            oleDbCommand.Parameters["@Parent_No"].Value = Parent_No ?? "";
            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
        }

        public string GetAreaName()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            // Returns the SysName attribute of the current area, or "" when the area code is
            // absent from TableInfo.
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']");
            if (node == null) return "";
            return node.Attributes["SysName"].Value;
        }

        /// <summary>
        /// 获取系统名称
        /// </summary>
        /// <returns></returns>
        public virtual string GetSysName()
        {
            // The title is the tool label, the area name in parentheses, and the Version app
            // setting. SysType "1" picks the 招标 label; otherwise QDType 1 picks the 投标 label and
            // any other value the 控制价 label.
            string strLoginXinDian = GetAreaName();
            if (SysType == "1")
                strLoginXinDian = "新点招标清单转换工具" + "(" + strLoginXinDian + ")" + System.Configuration.ConfigurationManager.AppSettings["Version"];
            else
            {
                if (QDType == 1)
                {
                    strLoginXinDian = "新点投标清单转换工具" + "(" + strLoginXinDian + ")" + System.Configuration.ConfigurationManager.AppSettings["Version"];
                }
                else
                {
                    strLoginXinDian = "新点控制价清单转换工具" + "(" + strLoginXinDian + ")" + System.Configuration.ConfigurationManager.AppSettings["Version"];
                }
            }
            return strLoginXinDian;
        }

        /// <summary>
        /// 获取系统名称
        /// </summary>
        /// <returns></returns>
        public virtual string GetSysName1()
        {
            // Same choice of label as GetSysName, without the version suffix.
            string strLoginXinDian = GetAreaName();
            if (SysType == "1")
                strLoginXinDian = "新点招标清单转换工具" + "(" + strLoginXinDian + ")";
            else
            {
                if (QDType == 1)
                {
                    strLoginXinDian = "新点投标清单转换工具" + "(" + strLoginXinDian + ")";
                }
                else
                {
                    strLoginXinDian = "新点控制价清单转换工具" + "(" + strLoginXinDian + ")";
                }
            }
            return strLoginXinDian;
        }

        /// <summary>
        /// 获取可用项目类型，根据配置读写判断
        /// </summary>
        /// <returns></returns>
        public virtual string GetSupportType()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            // Returns the EnableType attribute of the current area, or "" when the area code is
            // not configured.
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']");
            if (node == null) return "";
            return node.Attributes["EnableType"].Value;
        }

        /// <summary>
        /// 获取可用项目类型，根据配置读写判断
        /// </summary>
        /// <returns></returns>
        public virtual string GetDXWSupportType()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            // Uses DXWSupportType, not SysType, to choose ZB or TB. The path has no area filter,
            // so the first Config of that type in document order, from any area, supplies Typelb.
            String ZtbType = ConvertContext.Instance.DXWSupportType == "1" ? "ZB" : "TB";
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo/Config[@Type='" + ZtbType + "']");
            if (node == null) return "";
            return node.Attributes["Typelb"].Value;
        }

        /// <summary>
        /// 当前点项目标志
        /// </summary>
        public string DXWSupportType
        {
            get;
            set;

        }

        /// <summary>
        /// 添加工程文件中清单类型
        /// </summary>
        /// <param name="QDType"></param>
        public void UpdateQDType(int QDType)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // There is no WHERE clause, so every PingBiao_BiaoDuan row gets the value. getQDType
            // reads it back from the first row.
            string sql = "update PingBiao_BiaoDuan set [BeiZhu]='" + QDType + "'";

            db.ExecuteNonQuery(sql);
            db.CloseConn();
        }
        public string getQDType()
        {
            string varstr = "";
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "select [BeiZhu] from PingBiao_BiaoDuan ";
            DataView dv = db.ExecuteDataView(sql);
            // An empty section table gives "".
            if (dv.Count > 0)
            {
                varstr = dv[0]["BeiZhu"].ToString();
            }

            db.CloseConn();
            return varstr;
        }

        public void UpdateQD(string QD)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Writes column b1 of the PingBiao_KaiBiaoTouBiao row for the current section; null
            // values become empty strings.
            string sql = "update PingBiao_KaiBiaoTouBiao set [b1]=@b1 where BiaoDuanGuid  = @BiaoDuanGuid";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@b1", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@b1"].Value = QD ?? "";
            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = BiaoDuanGuid ?? "";
            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
            db.CloseConn();
        }
        public void UpdateData(string strSql)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // The caller supplies an UPDATE without a WHERE, and the section filter is appended
            // here, so strSql must not carry its own WHERE.
            strSql = strSql + " where BiaoDuanGuid  = '" + BiaoDuanGuid + "'";

            db.ExecuteNonQuery(strSql);
            db.CloseConn();
        }
        public DataView GetData(string strSql)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);


            // Runs the statement unchanged, with no section filter added.
            DataView dv = db.ExecuteDataView_Access(strSql);

            db.CloseConn();
            return dv;
        }

        public DataView GetData(string strSql, string CurrentProjectFilePath)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);


            DataView dv = db.ExecuteDataView_Access(strSql);

            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 判断工程是否是汇编excel
        /// </summary>
        /// <param name="DanWeiGCName"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="Czzt"></param>
        /// <returns></returns>
        public DataView IsEpointexcel(string DanWeiGCName, string DanWeiGCNo, string Czzt)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            DataView dv = null;
            // Czzt picks the action. "update" marks the unit project by setting QuFeiLB to '1' and
            // returns null; "select" returns its QuFeiLB; any other text does nothing and returns
            // null. The two ? placeholders are bound by position, name first and then number.
            switch (Czzt)
            {
                case "update":
                    db.ExecuteNoQuery_Access("update PingBiao_ZB_DanWeiGC set QuFeiLB = '1'  where   DanWeiGCName=? and DanWeiGCNo=?", DanWeiGCName, DanWeiGCNo);
                    break;
                case "select":
                    dv = db.ExecuteDataView_Access("select  QuFeiLB  from PingBiao_ZB_DanWeiGC   where   DanWeiGCName=? and DanWeiGCNo=?", DanWeiGCName, DanWeiGCNo);
                    break;
            }
            db.CloseConn();
            return dv;
        }

        public DataView xmlcontent(string DanWeiGCName, string DanWeiGCNo, string content)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // The method returns null; its work is the update of the MacAdress column for the
            // matching unit project.
            DataView dv = null;

            string sql = "";
            sql = "update PingBiao_ZB_DanWeiGC set MacAdress =";

            sql += "@content";
            sql += " where   DanWeiGCName=";
            sql += "@DanWeiGCName";
            sql += " and DanWeiGCNo=";
            sql += "@DanWeiGCNo";

            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@content", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCNo", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@content"].Value = content;
            oleDbCommand.Parameters["@DanWeiGCName"].Value = DanWeiGCName;
            oleDbCommand.Parameters["@DanWeiGCNo"].Value = DanWeiGCNo;
            oleDbCommand.ExecuteNonQuery();
            db.CloseConn();
            return dv;
        }


        public DataView EditBggscw(string strSql, string DanWeiGCNo, string DanWeiGCName, string UserGuid, string Bclb, string Czzt)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // The caller's statement gets a WHERE on OperateType, FromIP and UserGuid, fed with
            // the unit name, unit number and user guid, plus SubSystemCode IN (Bclb). Bclb is
            // inserted as written, so it has to be a ready SQL list such as '1','2'. Czzt works as
            // in IsEpointexcel.
            strSql = strSql + " where OperateType='" + DanWeiGCName + "' and FromIP='" + DanWeiGCNo + "' and UserGuid='" + UserGuid + "' and SubSystemCode in (" + Bclb + ")";
            DataView dv = null;

            switch (Czzt)
            {
                case "update":
                    db.ExecuteNoQuery_Access(strSql);
                    break;
                case "select":
                    dv = db.ExecuteDataView_Access(strSql);
                    break;
            }
            db.CloseConn();
            return dv;
        }

        public DataView EditBgcw(string strSql, string DanWeiGCNo, string DanWeiGCName, string Czzt)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Filters on the shared instance's BiaoDuanGuid, the unit number held in Attribute1,
            // and MarkValue '1.0'.
            strSql = strSql + " where BiaoDuanGuid='" + Instance.BiaoDuanGuid + "' and Attribute1='" + DanWeiGCNo + "' and MarkValue='1.0'";
            DataView dv = null;

            switch (Czzt)
            {
                case "update":
                    db.ExecuteNoQuery_Access(strSql);
                    break;
                case "select":
                    dv = db.ExecuteDataView_Access(strSql);
                    break;
            }
            db.CloseConn();
            return dv;
        }
        /// <summary>
        /// 获取某一单位工程的数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <returns></returns>
        public virtual DataView GetData(string strSql, string DanWeiGCNo, string DanWeiGCName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);

            // Four positional placeholders, bound in SQL order: section, DanWeiGuid, unit name,
            // unit number.
            strSql = strSql + " where BiaoDuanGuid  = ? and DanWeiGuid=? and DanWeiGCName=? and DanWeiGCNo=?";
            DataView dv = db.ExecuteDataView_Access(strSql, BiaoDuanGuid, DanWeiGuid, DanWeiGCName, DanWeiGCNo);

            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取单位工程信息
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <returns></returns>
        public DataView GetDwInfo(string strSql, string DanWeiGCNo, string DanWeiGCName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);

            // DanWeiGuid is fixed to ZB001 here, so rows with any other DanWeiGuid are not
            // returned, whatever SysType is.
            strSql = strSql + " where BiaoDuanGuid  = ? and DanWeiGuid='ZB001' and DanWeiGCName=? and DanWeiGCNo=?";
            DataView dv = db.ExecuteDataView_Access(strSql, BiaoDuanGuid, DanWeiGCName, DanWeiGCNo);

            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取单位工程信息
        /// </summary>
        public DataView GetDwInfo(string strSql, string Parent_No)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);

            // Returns the unit rows under one parent number. The values are written into the text,
            // not bound.
            strSql = strSql + " where BiaoDuanGuid  = '" + BiaoDuanGuid + "' and DanWeiGuid='ZB001' and Parent_No='" + Parent_No + "'";
            DataView dv = db.ExecuteDataView_Access(strSql);

            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取某一单位工程的数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <returns></returns>
        public virtual DataView GetData(string strSql, string DanWeiGCNo, string DanWeiGCName, string where)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);

            strSql = strSql + " where BiaoDuanGuid  = ? and DanWeiGuid=? and DanWeiGCName=? and DanWeiGCNo=?";
            // The extra condition is appended after the placeholders and must not contain ?
            // placeholders of its own, since only four values are bound.
            if (!string.IsNullOrEmpty(where))
                strSql = strSql + " and " + where;

            DataView dv = db.ExecuteDataView_Access(strSql, BiaoDuanGuid, DanWeiGuid, DanWeiGCName, DanWeiGCNo);

            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取某一单位工程的数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <returns></returns>
        public virtual DataView GetData(string strSql, string DanWeiGCNo, string DanWeiGCName, string where, string lb)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);

            // Here where is not appended. It is only tested for the text PingBiao_TB_Csxm1Mx,
            // which adds fixed Mc_OK and BelongXiaQuCode conditions, so where must not be null.
            // DanWeiGCNo is compared twice and bound twice to match.
            strSql = strSql + " where BiaoDuanGuid  = ? and DanWeiGuid=? and DanWeiGCName=? and DanWeiGCNo=? and DanWeiGCNo=?";
            if (where.Contains("PingBiao_TB_Csxm1Mx"))
                strSql = strSql + "and Mc_OK='13' and BelongXiaQuCode='3'";



            DataView dv = db.ExecuteDataView_Access(strSql, BiaoDuanGuid, DanWeiGuid, DanWeiGCName, DanWeiGCNo, DanWeiGCNo);

            db.CloseConn();
            return dv;
        }

        public virtual DataView GetForTabInfo()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            // Same result as GetForLBTabInfo: one row per Table entry of the matching Config.
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            }



            return GetTableByXMLNode(node, TableInfoXSD);
        }


        public virtual DataView GetTableInfo(string TableGuid)
        {
            // Same lookup as GetallTableInfo(string): one row with the attributes of the matching
            // Table.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                  "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "'" +
                    " and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null) return null;
            XmlNode newnode = doc.CreateElement("Config");
            newnode.AppendChild(doc.ImportNode(node, false));
            return GetTableByXMLNode(newnode, TableInfoXSD);
        }

        public virtual DataView GetTableInfoMbinfo(string TableGuid, string DanWeiGCNo)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";
            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            // The unit row with a non-empty Parent_No supplies SpecialtyName. If there is no such
            // row, Rows[0] throws, so the unit has to exist first; AddGCToDB writes it.
            DataView dv = db.ExecuteDataView_Access("select * from PingBiao_ZB_DanWeiGC Where BiaoDuanGuid ='" + BiaoDuanGuid + "' and DanWeiGCNo='" + DanWeiGCNo + "' and Parent_No <> ''");

            db.CloseConn();

            string Specialtyid = dv.Table.Rows[0]["SpecialtyName"].ToString();

            XmlNode node = null;

            //特定的项目类型
            if (ProjectType == "3")
            {
                if (Specialtyid == "2" || Specialtyid == "3")
                    node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='4']");
                else
                    node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            }
            else
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");


            if (node == null) return null;

            // The refArea redirect rebuilds its path from the ProjectType property, so after a
            // switch to '4' the borrowed Config is still searched with the property's value.
            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "'" +
                    " and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null) return null;
            XmlNode newnode = doc.CreateElement("Config");
            newnode.AppendChild(doc.ImportNode(node, false));
            return GetTableByXMLNode(newnode, TableInfoXSD);
        }

        public virtual DataView GetTableHeaderInfoMbinfo(string TableGuid, string DanWeiGCNo)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";
            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            DataView dv = db.ExecuteDataView_Access("select * from PingBiao_ZB_DanWeiGC Where BiaoDuanGuid ='" + BiaoDuanGuid + "' and DanWeiGCNo='" + DanWeiGCNo + "' and Parent_No <> ''");

            db.CloseConn();

            // Same Config choice as GetTableInfoMbinfo, but it returns the Table's header cells as
            // rows under TableStructXSD.
            string Specialtyid = dv.Table.Rows[0]["SpecialtyName"].ToString();

            XmlNode node = null;

            //特定的项目类型
            if (ProjectType == "3")
            {
                if (Specialtyid == "2" || Specialtyid == "3")
                    node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='4']");
                else
                    node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            }
            else
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");

            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "'" +
                    " and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null || node.ChildNodes.Count == 0) return null;
            return GetTableByXMLNode(node, TableStructXSD);
        }


        public virtual DataView GetForTabInfo(string DanWeiGCNo)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";
            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            DataView dv = db.ExecuteDataView_Access("select * from PingBiao_ZB_DanWeiGC Where BiaoDuanGuid ='" + BiaoDuanGuid + "' and DanWeiGCNo='" + DanWeiGCNo + "' and Parent_No <> ''");

            db.CloseConn();

            // Same Config choice as GetTableInfoMbinfo, but it returns every Table entry of that
            // Config.
            string Specialtyid = dv.Table.Rows[0]["SpecialtyName"].ToString();

            XmlNode node = null;

            //特定的项目类型
            if (ProjectType == "3")
            {
                if (Specialtyid == "2" || Specialtyid == "3")
                    node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='4']");
                else
                    node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            }
            else
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "'" +
                    " and @ProjectType='" + ProjectType + "']");
            }

            return GetTableByXMLNode(node, TableInfoXSD);
        }


        /// <summary>
        /// 获取指定工程，指定类型工程配置
        /// </summary>
        /// <param name="TableGuid"></param>
        /// <param name="ZTBType"></param>
        /// <returns></returns>
        public DataView GetTableInfo(string TableGuid, string ZTBType)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);

            // ZTBType is used as the Type attribute directly (ZB or TB), bypassing SysType.
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                  "/Config[@Type='" + ZTBType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZTBType + "'" +
                    " and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null) return null;
            XmlNode newnode = doc.CreateElement("Config");
            newnode.AppendChild(doc.ImportNode(node, false));
            return GetTableByXMLNode(newnode, TableInfoXSD);
        }
        /// <summary>
        /// 获取表头配置信息
        /// </summary>
        /// <param name="TableGuid"></param>
        /// <returns></returns>
        public virtual DataView GetTableHeaderInfo(string TableGuid)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            // Returns null both for a missing Table and for a Table without header children.
            if (node == null) return null; if (node.ChildNodes.Count == 0) return null;
            return GetTableByXMLNode(node, TableStructXSD);
        }


        /// <summary>
        /// 获取指定工程，指定类型工程配置
        /// </summary>
        /// <param name="TableGuid"></param>
        /// <param name="ZTBType"></param>
        /// <returns></returns>
        public DataView GetTableHeaderInfo(string TableGuid, string ZTBType)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);

            // Header cells for an explicit ZB/TB type instead of SysType.
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZTBType + "' and @ProjectType='" + ProjectType + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZTBType + "' and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null || node.ChildNodes.Count == 0) return null;
            return GetTableByXMLNode(node, TableStructXSD);
        }


        /// <summary>
        /// 获取工程量清单数据
        /// </summary>
        /// <param name="TableName">查询的表的名称</param>
        /// <param name="where">查询条件</param>
        /// <param name="HeaderTbl">表头列表数据</param>
        /// <returns></returns>
        public virtual DataView GetSCProjectData(string TableName, string where, DataTable HeaderTbl, string DanWeiGCNo, string Typelb)
        {
            // Builds one SELECT per table in TableName, joins them with union, then normalises the
            // numeric columns. TableName is comma-separated, and each entry may be "QDType:Table";
            // only the part after ':' is used here. A header FieldName may also be
            // comma-separated, with its i-th part belonging to the i-th table.
            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            System.Collections.ArrayList numericLst = new System.Collections.ArrayList();//存放数值列的列表
            string sql = "";//最终获取数据的sql
            string[] tables = TableName.Split(',');
            for (int i = 0; i < tables.Length; i++)
            {
                string source = "";
                if (tables[i].Split(':').Length > 1)
                    source = tables[i].Split(':')[1];
                else source = tables[i];
                //拼接sql语句，如果有多个表则多个sql语句通过union进行合并
                if (!string.IsNullOrEmpty(sql)) sql += " union ";
                string fields = "";
                string coltemp = "";
                foreach (DataRow dr in HeaderTbl.Rows)
                {
                    string fieldName = dr["FieldName"].ToString();
                    // coltemp ends up holding the FieldName of the last header row, whatever its
                    // type. The B/A/C/D exclusion below is applied to that column, and skipped
                    // when it is empty.
                    coltemp = dr["FieldName"].ToString();
                    // The DataRow indexer finds a column case-insensitively when the name is
                    // unique, so Fieldtype here reads the same column that other methods call
                    // FieldType.
                    if (dr["Fieldtype"].ToString() == "1")
                    {
                        if (!string.IsNullOrEmpty(fieldName) && !numericLst.Contains(fieldName))
                            numericLst.Add(fieldName);//数值列，解决null类型转换的报错问题

                    }
                    if (string.IsNullOrEmpty(fieldName)) continue;
                    //如果fieldname中存在“,”，则通过 在不同的表获取数据（一列的数据可能由不同的表中列的数据进行汇总）
                    var fieldArry = fieldName.Split(',');
                    // Example with tables A,B: FieldName Unit gives Unit from A and '' as Unit
                    // from B. FieldName QingDanNo,MeasureItemId gives QingDanNo as
                    // QingDanNo_MeasureItemId from A and MeasureItemId as QingDanNo_MeasureItemId
                    // from B, so both selects expose the same column names for the union.
                    if (i >= fieldArry.Length || string.IsNullOrEmpty(fieldArry[i]))
                        fields += "'' as " + fieldName.Replace(",", "_") + ",";//没有配置为null，则在sql语句中拼接''，表示该列为空
                    else if (fieldName.Equals(fieldArry[i]))//如果只有一个值且该值等于fieldname，则直接拼接
                        fields += fieldName + ",";
                    else fields += fieldArry[i] + " as " + fieldName.Replace(",", "_") + ",";
                }
                fields = fields.TrimEnd(',');
                // Each key is compared by value and by len(), so the stored text has to equal the
                // key and also have exactly the same length. DanWeiGuid is added only for SysType
                // "2".
                sql += "select " + fields + " from  " + source + " where BiaoDuanGuid='" + BiaoDuanGuid + "' and len(BiaoDuanGuid)=" + BiaoDuanGuid.Length;
                if (SysType == "2")
                    sql += " and DanWeiGuid='" + DanWeiGuid + "' and len(DanWeiGuid)=" + DanWeiGuid.Length;
                sql += " and DanWeiGCNo='" + DanWeiGCNo + "' and len(DanWeiGCNo)=" + DanWeiGCNo.Length;
                // In this overload, Typelb is matched against the OperateUserName column.
                sql += " and OperateUserName='" + Typelb  + "'";
                if (!string.IsNullOrEmpty(coltemp))
                {
                    sql += " and " + coltemp + " not in ('B','A','C','D')";
                }
                if (!string.IsNullOrEmpty(where)) sql += " and (" + where + ")";
                // The Row_ID ordering is appended only while the statement contains no union yet.
                if (!(sql.Contains("union")))
                {
                    sql += " Order by  Row_ID ";
                }
            }

            DataView dv = db.ExecuteDataView(sql);
            //判断是否有数值类型的列中有null值，解决sqlite中 该列如果设置为decimal类型还是无法解决null问题，此处在代码中进行处理
            foreach (DataRowView dr in dv)
            {
                foreach (string cl in numericLst)
                {
                    string td = cl.Replace(",", "_");
                    var dc = 0.0;

                    if (!double.TryParse(dr[td].ToString(), out dc)) dc = 0.0;
                    if (dc == 0)
                        dr[td] = 0;
                    else
                        dr[td] = dc.ToString();
                }
            }
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取所有类型的table配置
        /// </summary>
        /// <param name="TableGuid"></param>
        /// <returns></returns>
        public virtual DataView GetallTableInfo(string TableGuid, string Typelb)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            // Also filters the Config on Typelb. The refArea redirect below drops that filter and
            // takes the first Config of the referenced area with the same type and project type.
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                  "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "' and @Typelb='" + Typelb + "']");
            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "']");
            }

            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null) return null;
            XmlNode newnode = doc.CreateElement("Config");
            newnode.AppendChild(doc.ImportNode(node, false));
            return GetTableByXMLNode(newnode, TableInfoXSD);
        }

        /// <summary>
        /// 获取所有类型的tableheader配置
        /// </summary>
        /// <param name="TableGuid"></param>
        /// <returns></returns>
        public virtual DataView GetTableHeaderInfo(string TableGuid, string Typelb, string lb)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TableInfo);
            String ZtbType = ConvertContext.Instance.SysType == "1" ? "ZB" : "TB";

            // Unlike GetallTableInfo(TableGuid, Typelb), the refArea redirect here keeps the
            // Typelb filter.
            XmlNode node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + DQInfo + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "' and @Typelb='" + Typelb + "']");

            if (node == null) return null;

            if (node.Attributes["refArea"] != null)
            {
                string RefArea = node.Attributes["refArea"].Value;
                node = doc.SelectSingleNode("//ConvertConfig/DQInfo[@AreaCode='" + RefArea + "']" +
                    "/Config[@Type='" + ZtbType + "' and @ProjectType='" + ProjectType + "' and @Typelb='" + Typelb + "']");
            }


            node = node.SelectSingleNode("Table[@TableGuid='" + TableGuid + "']");
            if (node == null || node.ChildNodes.Count == 0) return null;
            return GetTableByXMLNode(node, TableStructXSD);
        }

        /// <summary>
        /// 从XmlNode中构造DataView
        /// </summary>
        /// <param name="QDConfig"></param>
        /// <param name="tblXSD"></param>
        /// <returns></returns>
        public DataView GetTableByXMLNode(XmlNode QDConfig, String tblXSD)
        {
            // The XSD text defines the columns, and each child of QDConfig becomes one row, filled
            // from the attribute of the same name or with "" when the attribute is absent. Because
            // empty strings are stored, the columns should be string-typed in the XSD. Children
            // are read through their Attributes collection, so they are expected to be elements.
            DataTable tbl = new DataTable();
            tbl.ReadXmlSchema(new MemoryStream(Encoding.UTF8.GetBytes(tblXSD)));
            foreach (XmlNode node in QDConfig.ChildNodes)
            {
                DataRow dr = tbl.NewRow();
                foreach (DataColumn col in tbl.Columns)
                {
                    if (node.Attributes[col.ColumnName] != null) dr[col] = node.Attributes[col.ColumnName].Value;
                    else dr[col] = "";
                }

                tbl.Rows.Add(dr);
            }
            return tbl.DefaultView;
        }
        /// <summary>
        /// 获取当前标段信息
        /// </summary>
        /// <returns></returns>
        public DataView GetBiaoDuanInfo()
        {
            // Uses the CurrentProjectFilePath of this object.
            return GetBiaoDuanInfo(CurrentProjectFilePath);
        }

        public DataView GetBiaoDuanInfo(string projectPath)
        {
            var connStr = Common.GetConnStr(projectPath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from PingBiao_BiaoDuan";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取开标信息
        /// </summary>
        /// <returns></returns>
        public DataView GetTouBiaoInfo()
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from PingBiao_KaiBiaoTouBiao";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取拼标配置信息
        /// </summary>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <returns></returns>
        public DataView GetPingBiao_PSCanS(string DanWeiGCNo, string DanWeiGCName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from PingBiao_PSCanS";
            // The section, name and number are written into the WHERE text rather than bound.
            sql = sql + " where BiaoDuanGuid  = '" + BiaoDuanGuid + "' and DanWeiGCName='" + DanWeiGCName + "' and DanWeiGCNo='" + DanWeiGCNo + "'";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取拼标配置信息
        /// </summary>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <returns></returns>
        public DataView GetPingBiao_PSCLCheck(string DanWeiGCNo, string DanWeiGCName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from PingBiao_PSCLCheck";
            sql = sql + " where BiaoDuanGuid  = '" + BiaoDuanGuid + "' and DanWeiGCName='" + DanWeiGCName + "' and DanWeiGCNo='" + DanWeiGCNo + "'";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取投标汇总信息
        /// </summary>
        /// <returns></returns>
        public DataView GetDwTouBiaoInfo()
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from PingBiao_TouBiao_DetailBaoJia";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取投标汇总信息
        /// </summary>
        /// <returns></returns>
        public DataView GetDwTouBiaoInfo(string DanWeiGCNo, string DanWeiGCName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            String sql = "select * from PingBiao_TouBiao_DetailBaoJia";
            sql = sql + " where BiaoDuanGuid  = '" + BiaoDuanGuid + "' and DanWeiGCName='" + DanWeiGCName + "' and DanWeiGCNo='" + DanWeiGCNo + "'";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 添加数据到数据库
        /// </summary>
        /// <param name="Xmbh"></param>
        /// <param name="Xmmc"></param>
        /// <param name="JianSheDanWei"></param>
        /// <param name="Domain"></param>
        public void addDataToDB(string Xmbh, string Xmmc, string JianSheDanWei, string Domain)
        {
            // The properties are set before the insert, so they hold the new values even if the
            // insert throws.
            BiaoDuanNo = Xmbh;
            BiaoDuanName = Xmmc;
            this.JianSheDanWei = JianSheDanWei;

            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            string sql = "";
            sql = "insert into PingBiao_BiaoDuan(";
            string temp = "";

            sql += "BiaoDuanGuid";
            temp += "@BiaoDuanGuid";

            sql += ",BiaoDuanNo";
            temp += ",@BiaoDuanNo";

            sql += ",BiaoDuanName";
            temp += ",@BiaoDuanName";

            sql += ",JianSheDanWei";
            temp += ",@JianSheDanWei";

            sql += ",[Domain]";
            temp += ",@Domain";

            sql = sql + ")values(" + temp + ")";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@BiaoDuanNo", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@BiaoDuanName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@JianSheDanWei", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@Domain", System.Data.OleDb.OleDbType.VarChar);

            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = BiaoDuanGuid;
            oleDbCommand.Parameters["@BiaoDuanNo"].Value = Xmbh;
            oleDbCommand.Parameters["@BiaoDuanName"].Value = Xmmc;
            oleDbCommand.Parameters["@JianSheDanWei"].Value = JianSheDanWei;
            oleDbCommand.Parameters["@Domain"].Value = Domain;

            oleDbCommand.ExecuteNonQuery();

            oleDbCommand.Dispose();

            db.CloseConn();
        }

        public void UpdateDomain(string Domain)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // There is no WHERE, so every section row gets the domain; null becomes an empty
            // string.
            string sql = "update PingBiao_BiaoDuan set [Domain]=@Domain";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@Domain", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@Domain"].Value = Domain ?? "";
            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
            db.CloseConn();
        }

        /// <summary>
        /// 更新数据到数据库
        /// </summary>
        /// <param name="Xmbh"></param>
        /// <param name="Xmmc"></param>
        /// <param name="JianSheDanWei"></param>
        public void updateDataToDB(string Xmbh, string Xmmc, string JianSheDanWei)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            // Updates only the row of the current section; null arguments become empty strings.
            string sql = "Update  PingBiao_BiaoDuan set BiaoDuanNo = @BiaoDuanNo, BiaoDuanName = @BiaoDuanName, JianSheDanWei = @JianSheDanWei" +
                " where BiaoDuanGuid = @BiaoDuanGuid";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@BiaoDuanNo", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@BiaoDuanName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@JianSheDanWei", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@BiaoDuanNo"].Value = Xmbh ?? "";
            oleDbCommand.Parameters["@BiaoDuanName"].Value = Xmmc ?? "";
            oleDbCommand.Parameters["@JianSheDanWei"].Value = JianSheDanWei ?? "";
            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = BiaoDuanGuid ?? "";
            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
        }

        /// <summary>
        /// 插入或更新项目信息数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public void addXMInfoToDB(DataView dv)
        {
            // Expects rows with Table, Field and Value columns. Distinct table names are collected
            // in order of first appearance, then the view is filtered to each table in turn and
            // passed on. Example: rows (T1,a), (T2,b), (T1,c) write T1 with a and c, then T2 with
            // b. Afterwards the view keeps the last table's RowFilter, and any filter present on
            // entry limits which tables are seen.
            List<string> tableList = new List<string>();
            for (int i = 0; i < dv.Count; i++)
            {
                string temptable = dv[i]["Table"].ToString();
                if (!tableList.Contains(temptable))
                {
                    tableList.Add(temptable);
                }
            }

            for (int i = 0; i < tableList.Count; i++)
            {
                dv.RowFilter = "Table='" + tableList[i].ToString() + "'";
                AddDVToDB(dv);
            }
        }

        /// <summary>
        /// 插入或更新单位信息数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public void addDWInfoToDB(DataView dv)
        {
            // Same grouping as addXMInfoToDB, but each table goes to AddDWDVToDB.
            List<string> tableList = new List<string>();
            for (int i = 0; i < dv.Count; i++)
            {
                string temptable = dv[i]["Table"].ToString();
                if (!tableList.Contains(temptable))
                {
                    tableList.Add(temptable);
                }
            }

            for (int i = 0; i < tableList.Count; i++)
            {
                dv.RowFilter = "Table='" + tableList[i].ToString() + "'";
                AddDWDVToDB(dv);
            }
        }

        /// <summary>
        /// 插入或更新DataView数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public virtual void AddDVToDB(DataView dv)
        {
            if (dv.Count > 0)
            {
                // The whole table is queried, not just the current section, so any existing row
                // sends the data down the update path. That path's WHERE then narrows the update
                // to the current BiaoDuanGuid.
                string varTable = dv[0]["Table"].ToString();
                DataView _dv = GetTableView(varTable);
                if (!(_dv.Count > 0))
                {
                    insertDVToDB(dv);
                }
                else
                {
                    updateDVToDB(dv);
                }
            }
        }

        /// <summary>
        /// 插入或更新DataView数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public void AddDWDVToDB(DataView dv)
        {
            if (dv.Count > 0)
            {
                string varTable = dv[0]["Table"].ToString();
                // Unit number and name come from the first row of the filtered view, and decide
                // between insert and update for that unit.
                string DanWeiGCNo = dv[0]["DanWeiGCNo"].ToString();
                string DanWeiGCName = dv[0]["DanWeiGCName"].ToString();
                DataView _dv = GetDWTableView(varTable, DanWeiGCNo, DanWeiGCName);
                if (!(_dv.Count > 0))
                {
                    insertDWDVToDB(dv);
                }
                else
                {
                    updateDWDVToDB(dv);
                }
            }
        }

        /// <summary>
        /// 插入数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public virtual void insertDVToDB(DataView dv)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            // One row is inserted. Each view row contributes a column named by Field and a
            // parameter named @Field, added in the same order so positional binding lines up.
            // Example: rows (BiaoDuanNo," X1 ") and (JianSheDanWei,Y) give insert into
            // T(BiaoDuanGuid, BiaoDuanNo,
            // JianSheDanWei)values(@BiaoDuanGuid,@BiaoDuanNo,@JianSheDanWei) with values X1 and Y.
            string varTable = dv[0]["Table"].ToString();
            string sql = "insert into " + varTable + "(";
            string temp = "";

            sql += "BiaoDuanGuid";
            temp += "@BiaoDuanGuid";

            for (int i = 0; i < dv.Count; i++)
            {
                sql += ", " + dv[i]["Field"].ToString();
                temp += ",@" + dv[i]["Field"];

            }
            sql = sql + ")values(" + temp + ")";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            for (int i = 0; i < dv.Count; i++)
            {
                oleDbCommand.Parameters.Add("@" + dv[i]["Field"], System.Data.OleDb.OleDbType.VarChar);
            }


            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = BiaoDuanGuid;

            for (int i = 0; i < dv.Count; i++)
            {
                // Values are sent as trimmed text, and the provider converts them to the column
                // types.
                oleDbCommand.Parameters["@" + dv[i]["Field"]].Value = dv[i]["Value"].ToString().Trim();
            }

            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();

            db.CloseConn();
        }

        /// <summary>
        /// 插入单位数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public virtual void insertDWDVToDB(DataView dv)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            // Unit number and name are taken from the first row and sent as WChar; the remaining
            // fields follow as in insertDVToDB.
            string varTable = dv[0]["Table"].ToString();
            string DanWeiGCNo = dv[0]["DanWeiGCNo"].ToString();
            string DanWeiGCName = dv[0]["DanWeiGCName"].ToString();
            string sql = "insert into " + varTable + "(";
            string temp = "";

            sql += "BiaoDuanGuid, DanWeiGCNo, DanWeiGCName";
            temp += "@BiaoDuanGuid, @DanWeiGCNo, @DanWeiGCName";

            for (int i = 0; i < dv.Count; i++)
            {
                sql += ", " + dv[i]["Field"].ToString();
                temp += ",@" + dv[i]["Field"];

            }
            sql = sql + ")values(" + temp + ")";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCNo", System.Data.OleDb.OleDbType.WChar);
            oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.WChar);
            for (int i = 0; i < dv.Count; i++)
            {
                oleDbCommand.Parameters.Add("@" + dv[i]["Field"], System.Data.OleDb.OleDbType.VarChar);
            }


            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = BiaoDuanGuid;
            oleDbCommand.Parameters["@DanWeiGCNo"].Value = DanWeiGCNo;
            oleDbCommand.Parameters["@DanWeiGCName"].Value = DanWeiGCName;

            for (int i = 0; i < dv.Count; i++)
            {
                oleDbCommand.Parameters["@" + dv[i]["Field"]].Value = dv[i]["Value"].ToString().Trim();
            }

            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();

            db.CloseConn();
        }

        /// <summary>
        /// 更新数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public virtual void updateDVToDB(DataView dv)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Builds a single UPDATE with the values quoted into the text. Each pair is followed
            // by " , ", and TrimEnd then TrimEnd(',') remove the last separator. Example: "set A =
            // '1' , B = '2' , " becomes "set A = '1' , B = '2' ".
            string sql = "update  " + dv[0]["Table"].ToString() + " set ";
            for (int i = 0; i < dv.Count; i++)
            {
                sql = sql + dv[i]["Field"].ToString() + " = '" + dv[i]["Value"].ToString().Trim() + "' , ";
            }
            sql = sql.TrimEnd();
            sql = sql.TrimEnd(',');
            sql = sql + " where BiaoDuanGuid  = '" + BiaoDuanGuid + "'";

            db.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 更新数据到数据库
        /// </summary>
        /// <param name="dv"></param>
        public virtual void updateDWDVToDB(DataView dv)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "update  " + dv[0]["Table"].ToString() + " set ";
            string DanWeiGCNo = dv[0]["DanWeiGCNo"].ToString();
            string DanWeiGCName = dv[0]["DanWeiGCName"].ToString();
            for (int i = 0; i < dv.Count; i++)
            {
                sql = sql + dv[i]["Field"].ToString() + " = '" + dv[i]["Value"].ToString().Trim() + "' , ";
            }
            sql = sql.TrimEnd();
            sql = sql.TrimEnd(',');
            // Same as updateDVToDB, with the unit number and name of the first row added to the
            // filter.
            sql = sql + " where BiaoDuanGuid  = '" + BiaoDuanGuid + "'and DanWeiGCNo='" + DanWeiGCNo + "'and DanWeiGCName='" + DanWeiGCName + "'";

            db.ExecuteNonQuery(sql);
        }
        /// <summary>
        /// 获取单位信息
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public DataView GetTableView(string TableName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Returns all rows of the table, across sections.
            string sql = "select * from " + TableName;
            return db.ExecuteDataView(sql);
        }
        /// <summary>
        /// 获取单位工程信息
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public DataView GetTableView(string TableName, string DanWeiGCNo, string DanWeiGCName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "select * from " + TableName + " where DanWeiGCNo  = '" + DanWeiGCNo + "'and DanWeiGCName='" + DanWeiGCName + "'";
            return db.ExecuteDataView(sql);
        }
        /// <summary>
        /// 获取单位工程信息
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public DataView GetDWTableView(string TableName, string DanWeiGCNo, string DanWeiGCName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Filters by unit number and name only, not by section.
            string sql = "select * from " + TableName + " where DanWeiGCNo  = '" + DanWeiGCNo + "'and DanWeiGCName='" + DanWeiGCName + "'";
            return db.ExecuteDataView(sql);
        }

        /// <summary>
        /// 添加单位工程配置
        /// </summary>
        /// <param name="Xmbh"></param>
        /// <param name="Xmmc"></param>
        /// <param name="zy"></param>
        public virtual void AddGCToDB(string Xmbh, string Xmmc, string zy, string Parent_No)
        {
            // Writes the unit row that the Mbinfo lookups read. zy goes into SpecialtyName, which
            // decides whether ProjectType 3 uses the ProjectType 4 layout. DanWeiGuid and
            // DanWeiName come from the properties, which the SysType setter resets.
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            string sql = "";
            sql = "insert into PingBiao_ZB_DanWeiGC(";
            string temp = "";
            sql += "BiaoDuanGuid";
            temp += "@BiaoDuanGuid";

            sql += ",DanWeiGuid";
            temp += ",@DanWeiGuid";

            sql += ",DanWeiName";
            temp += ",@DanWeiName";

            sql += ",DanWeiGCNO";
            temp += ",@DanWeiGCNO";

            sql += ",DanWeiGCName";
            temp += ",@DanWeiGCName";

            sql += ",SpecialtyName";
            temp += ",@SpecialtyName";

            sql += ",Parent_No";
            temp += ",@Parent_No";

            sql = sql + ")values(" + temp + ")";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGuid", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCNO", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@SpecialtyName", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters.Add("@Parent_No", System.Data.OleDb.OleDbType.VarChar);

            oleDbCommand.Parameters["@BiaoDuanGuid"].Value = BiaoDuanGuid;
            oleDbCommand.Parameters["@DanWeiGuid"].Value = DanWeiGuid;
            oleDbCommand.Parameters["@DanWeiName"].Value = DanWeiName;
            oleDbCommand.Parameters["@DanWeiGCNO"].Value = Xmbh;
            oleDbCommand.Parameters["@DanWeiGCName"].Value = Xmmc;
            oleDbCommand.Parameters["@SpecialtyName"].Value = zy;
            oleDbCommand.Parameters["@Parent_No"].Value = Parent_No;

            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();

            db.CloseConn();
        }
        /// <summary>
        /// 清空单位工程配置
        /// </summary>
        public virtual void ClearDWGC()
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            // Deletes every unit row of the project file, across sections.
            string sql = "delete from  PingBiao_ZB_DanWeiGC ";

            db.ExecuteNonQuery(sql);
            db.CloseConn();
        }
        /// <summary>
        /// 读取数据中项目配置的数据
        /// </summary>
        /// <returns></returns>
        public DataView GetXmInfoFromDB()
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "select * from PingBiao_BiaoDuan ";
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 读取数据中单位工程配置的数据
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public DataView GetGCFromDB(string where)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "select * from PingBiao_ZB_DanWeiGC ";
            // where is appended as written, so it has to start with its own WHERE keyword; an
            // empty string reads the whole table.
            sql += where;
            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// Keeps value, in order, for the statement being built and gives its placeholder "?".
        /// </summary>
        static string Bind(List<object> values, object value)
        {
            // Because ? placeholders bind by position, the statement text and this list must grow
            // in step; callers pass values.ToArray() with the finished text.
            values.Add(value);
            return "?";
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="HeaderTbl"></param>
        /// <param name="TableName"></param>
        public virtual int ImportTable(DataTable dt, DataTable HeaderTbl, string TableName, string BiaoDuanGuid, string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, out string ErrorInfo, out int missingCount)
        {

            #region "入库"
            // Writes grid rows to one or more tables and returns how many rows went through the
            // normal insert. In this overload BiaoDuanGuid, DanWeiGuid, DanWeiGCNo and
            // DanWeiGCName are the arguments, which hide the properties of the same names, while
            // SysType is the property. Rows sent to the MeasureItem or DEZJ paths below are not
            // counted.
            int importedCount = 0;

            string qdNo = "";
            ErrorInfo = "";
            missingCount = 0;
            int errorCount = 0;
            //根据第一行表头查询对应的列，导入数据

            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            int q = 0;
            // TableName is comma-separated, and q is both the table index and the index into each
            // comma-separated FieldName. Empty entries are skipped but still advance q, so ",B"
            // imports table B using the second part of each FieldName.
            while (q < TableName.Split(',').Length)
            {
                if (string.IsNullOrEmpty(TableName.Split(',')[q]))
                {
                    //如果这张表为空，默认执行下一张表
                    q++;
                    continue;
                }
                string tablename = TableName.Split(',')[q];
                string QDType = "";
                // An entry "QDType:Table" restricts that table to grid rows whose FF equals
                // QDType. Example: "3:PingBiao_X" takes only FF 3 rows.
                if (TableName.Split(',')[q].Split(':').Length > 1)
                {
                    tablename = TableName.Split(',')[q].Split(':')[1];
                    QDType = TableName.Split(',')[q].Split(':')[0];
                }

                // dv is the header table's shared DefaultView, so filters set on it here and below
                // stay on it after the method returns.
                var dv = HeaderTbl.DefaultView;
                dv.RowFilter = "FieldName is not null and FieldName<>''";

                string sql = "insert into " + tablename + "(";

                //取得导入列插入数据语句值
                string p = "";

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    // Header rows with no field for this table, or whose column is not in the
                    // grid, are left out of the insert. The placeholder is @F plus the grid column
                    // from getcol: @F3 reads column F3, a Col of _x supplies the constant x, and a
                    // Col of F gives @FF, the level column.
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;
                    //grid中对应列的索引
                    var col = getcol(dt, drv);
                    if (col == "") continue;
                    sql += fieldarr[q] + ",";
                    p += "@F" + col + ",";
                }

                sql += "BiaoDuanGuid";
                p += "@BiaoDuanGuid";

                // For SysType "2" the unit guid column is added; other types leave it out.
                if (SysType == "2")
                {//如果是投标，拼接投标单位唯一码
                    sql += ",DanWeiGuid";
                    p += ",@DanWeiGuid";
                }

                sql += ",DanWeiGCNo";
                p += ",@DanWeiGCNo";

                sql += ",DanWeiGCName";
                p += ",@DanWeiGCName";

                sql = sql + ")values(" + p + ")";
                // The command is built once per table and reused for each grid row, with only the
                // parameter values changing.
                System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;

                    var col = getcol(dt, drv);
                    // Parameters are added once per name, in header order. FieldType "1" makes a
                    // Decimal parameter and any other value a VarChar one.
                    if (oleDbCommand.Parameters.Contains("@F" + col)) continue;
                    if (col == "") continue;

                    if (drv["FieldType"].ToString() == "1")
                        oleDbCommand.Parameters.Add("@F" + col, System.Data.OleDb.OleDbType.Decimal);
                    else
                        oleDbCommand.Parameters.Add("@F" + col, System.Data.OleDb.OleDbType.VarChar);
                }

                // Key parameters follow the header ones, in the same order as their placeholders
                // in p.
                oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.WChar);
                if (SysType == "2")
                    oleDbCommand.Parameters.Add("@DanWeiGuid", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCNo", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.WChar);

                // Grid rows are visited again for each table entry, so a row can land in several
                // tables when no QDType separates them.
                foreach (DataRow dr in dt.Rows)
                {
                    //没有层级标识的行（如合并单元格）不导入
                    if (dr["FF"].ToString() == "-1" || dr["FF"].ToString() == "") continue;
                    if (!string.IsNullOrEmpty(QDType))
                    {
                        if (!dr["FF"].ToString().Equals(QDType)) continue;
                    }

                    // This label is rewritten to "8" in the caller's DataTable. The check runs
                    // after the QDType filter, so the row has already been matched under its
                    // original label.
                    if (dr["FF"].ToString() == "其他费用（不在工程造价内）")
                    {
                        dr["FF"] = "8";
                    }

                    // This test compares the whole TableName argument, so it applies only when
                    // TableName is exactly one of the two list tables. With ProjectType "1", rows
                    // at FF 3 or 4 go to the matching MeasureItem table instead: the item with the
                    // same F2 number is deleted, then a new one is inserted.
                    if ((TableName == "PingBiao_TB_QingDanItem" || TableName == "PingBiao_ZB_QingDanItem") && (dr["FF"].ToString() == "3" || dr["FF"].ToString() == "4") && Instance.ProjectType == "1")
                    {
                        string Sqldelete = "";
                        string InsertInto = "";
                        List<object> values = new List<object>();
                        if (TableName == "PingBiao_ZB_QingDanItem")
                        {
                            Sqldelete = "delete * from PingBiao_ZB_MeasureItem where BiaoDuanGuid=? and DanWeiGcNO=? and DanWeiGCName=? and MeasureItemID=?";
                            InsertInto = "insert into  PingBiao_ZB_MeasureItem (OrderNum,MeasureItemID,MeasureItemName,Xmtz,GCType,Unit,Quantity,HJBHF,AQSGF,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DanWeiGcNO,DanWeiGCName) values (";
                        }
                        else
                        {
                            Sqldelete = "delete * from PingBiao_TB_MeasureItem where BiaoDuanGuid=? and DanWeiGcNO=? and DanWeiGCName=?  and MeasureItemId=?";
                            InsertInto = "insert into  PingBiao_TB_MeasureItem (OrderNum,MeasureItemId,MeasureItemName,Xmtz,GCType,Unit,Quantity,ZongHeUnitPrice,ZongHeTotalPrice,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DANWEIGCNO,DanWeiGuid,DanWeiGCName) values (";
                        }

                        // Every header cell of row 1 supplies a value, in header order, so there
                        // has to be one per fixed column of the INSERT, twelve before the key
                        // columns. A text field (FieldType "0") with no grid column becomes '',
                        // other types become 0, and an empty numeric cell becomes "0".
                        dv.RowFilter = "Row =1";
                        int s = 1;
                        foreach (DataRowView drv in dv)
                        {
                            var colv = getcol(dt, drv);

                            if (drv["FieldType"].ToString() == "0")
                            {
                                if (colv == "")
                                    InsertInto += "''";
                                else
                                    InsertInto = InsertInto + Bind(values, dr["F" + colv].ToString());
                            }
                            else
                            {
                                if (colv == "")
                                    InsertInto += "0";
                                else
                                    InsertInto = InsertInto + Bind(values, dr["F" + colv].ToString() == "" ? "0" : dr["F" + colv]);
                            }
                            if (s < dv.Count)
                            {
                                InsertInto = InsertInto + ",";
                            }

                            s++;
                        }
                        InsertInto = InsertInto + "," + Bind(values, BiaoDuanGuid);
                        InsertInto = InsertInto + "," + Bind(values, DanWeiGCNo);
                        // The ZB measure table has no DanWeiGuid column, so only the TB form binds
                        // it; the order matches the column lists above.
                        if (TableName != "PingBiao_ZB_QingDanItem")
                        {
                            InsertInto = InsertInto + "," + Bind(values, DanWeiGuid);
                        }
                        InsertInto = InsertInto + "," + Bind(values, DanWeiGCName);
                        InsertInto = InsertInto + ")";

                        // The delete uses the F2 cell as the measure item number, whatever the
                        // header mapping says.
                        db.ExecuteNoQuery_Access(Sqldelete, BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, dr["F2"].ToString());

                        db.ExecuteNoQuery_Access(InsertInto, values.ToArray());
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "1" && Instance.ProjectType == "1")
                    {
                        // For a DEZJ import with ProjectType "1", an FF 1 row updates its list
                        // item's price columns from the fixed grid columns F7 to F12, with empty
                        // cells sent as "0", and its F2 number is kept in qdNo. The update filters
                        // only on QingDanNO.
                        qdNo = dr["F2"].ToString();
                        string Sqlupdate = "update PingBiao_TB_QingDanItem set ";
                        List<object> values = new List<object>();
                        Sqlupdate = Sqlupdate + "LaborUnitPrice=" + Bind(values, dr["F7"].ToString().Trim() == "" ? "0" : dr["F7"].ToString());
                        Sqlupdate = Sqlupdate + ",MaterialUnitPrice=" + Bind(values, dr["F8"].ToString().Trim() == "" ? "0" : dr["F8"].ToString());
                        Sqlupdate = Sqlupdate + ",MachineUnitPrice=" + Bind(values, dr["F9"].ToString().Trim() == "" ? "0" : dr["F9"].ToString());
                        Sqlupdate = Sqlupdate + ",EquipmentRate=" + Bind(values, dr["F10"].ToString().Trim() == "" ? "0" : dr["F10"].ToString());
                        Sqlupdate = Sqlupdate + ",RestRate=" + Bind(values, dr["F11"].ToString().Trim() == "" ? "0" : dr["F11"].ToString());
                        Sqlupdate = Sqlupdate + ",LawfeeRate=" + Bind(values, dr["F12"].ToString().Trim() == "" ? "0" : dr["F12"].ToString());
                        Sqlupdate = Sqlupdate + " where QingDanNO=" + Bind(values, qdNo);
                        db.ExecuteNoQuery_Access(Sqlupdate, values.ToArray());
                    }
                    else
                    {
                        // FF 2 rows under that item take qdNo into F2, and F1 is set to the number
                        // of rows inserted so far plus one, before the normal insert below.
                        if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "2" && Instance.ProjectType == "1")
                        {
                            dr["F2"] = qdNo;
                            dr["F1"] = importedCount + 1;
                        }

                        try
                        {
                            // Walks the placeholders in SQL order and fills the parameter of the
                            // same name for this row.
                            foreach (string s in p.Split(','))
                            {
                                System.Data.OleDb.OleDbParameter oleDbp = oleDbCommand.Parameters[s];
                                object obj = null;
                                if (s == "@BiaoDuanGuid") obj = BiaoDuanGuid;
                                else if (s == "@DanWeiGuid") obj = DanWeiGuid;
                                else if (s == "@DanWeiGCNo") obj = DanWeiGCNo;
                                else if (s == "@DanWeiGCName") obj = DanWeiGCName;
                                //前3个字符为@F_，这种情况直接将后面的值赋值
                                else if (s.StartsWith("@F_")) obj = s.Substring(3);
                                else
                                {
                                    // A placeholder beginning @FA reads the grid column named by
                                    // the text after those three characters.
                                    if (s.StartsWith("@FA"))
                                    {
                                        obj = dr[s.Substring(3)].ToString();
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // A grid column missing from dt gives "" and raises
                                            // missingCount, so the row is still inserted.
                                            obj = dr[s.TrimStart('@')];
                                        }
                                        catch (Exception)
                                        {
                                            obj = "";
                                            missingCount++;
                                        }
                                    }
                                    //如果为数值类型则判断是否是数值，非数值转为0
                                    if (oleDbp.DbType == DbType.Decimal)
                                    {
                                        // Values such as "-" or "" become 0 for Decimal
                                        // parameters; every value is still passed as trimmed text.
                                        decimal val = new decimal();
                                        if (!decimal.TryParse(obj.ToString(), out val)) obj = 0;
                                    }
                                }

                                oleDbp.Value = obj.ToString().Trim();
                            }
                            oleDbCommand.ExecuteNonQuery();
                            importedCount++;

                        }
                        catch (Exception exp)
                        {
                            // Each failing row is counted, and its message is added only if not
                            // already present, so identical errors are not repeated.
                            errorCount++;
                            if (!ErrorInfo.Contains(exp.Message)) ErrorInfo += exp.Message;
                        }
                    }
                }

                q++; //进行下一行表数据导入
            }

            // The count is prefixed at the end, e.g. "3条出错:" followed by the distinct messages.
            if (errorCount > 0) ErrorInfo = errorCount + "条出错:" + ErrorInfo;
            db.CloseConn();
            return importedCount;

            #endregion
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="HeaderTbl"></param>
        /// <param name="TableName"></param>
        public virtual int ImportTable(DataTable dt, DataTable HeaderTbl, string TableName, string BiaoDuanGuid, string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, out string ErrorInfo)
        {

            #region "入库"
            // Simpler overload: the placeholder is @F plus the header's Col as written, so Col has
            // to name the grid column directly, and no MeasureItem or DEZJ special cases apply.
            // Key arguments hide the properties as in the first overload, and SysType is the
            // property.
            int importedCount = 0;
            ErrorInfo = "";
            int errorCount = 0;
            //根据第一行表头查询对应的列，导入数据

            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            int q = 0;

            // Same table list handling as the first overload: empty entries advance q, and
            // "QDType:Table" filters rows by FF.
            while (q < TableName.Split(',').Length)
            {
                if (string.IsNullOrEmpty(TableName.Split(',')[q]))
                {
                    //如果这张表为空，默认执行下一张表
                    q++;
                    continue;
                }
                string TABLENAME = TableName.Split(',')[q];
                string QDType = "";
                if (TableName.Split(',')[q].Split(':').Length > 1)
                {
                    TABLENAME = TableName.Split(',')[q].Split(':')[1];
                    QDType = TableName.Split(',')[q].Split(':')[0];
                }

                var dv = HeaderTbl.DefaultView;
                dv.RowFilter = "FieldName is not null and FieldName<>''";

                string sql = "insert into " + TABLENAME + "(";

                string p = "";
                // zwp lists the field names in the same order as the @F placeholders in p, so
                // params1[i] gives the field behind the i-th placeholder.
                string zwp = "";

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;
                    sql += fieldarr[q] + ",";
                    zwp += fieldarr[q] + ",";
                    // Col is used without getcol, so a header Col of 3 reads grid column F3, and a
                    // Col that is not a grid column name makes the row fail.
                    p += "@F" + drv["Col"] + ",";
                }

                sql += "BiaoDuanGuid";
                p += "@BiaoDuanGuid";

                if (SysType == "2")
                {
                    sql += ",DanWeiGuid";
                    p += ",@DanWeiGuid";
                }

                sql += ",DanWeiGCNo";
                p += ",@DanWeiGCNo";

                sql += ",DanWeiGCName";
                p += ",@DanWeiGCName";

                sql = sql + ")values(" + p + ")";
                System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;
                    if (oleDbCommand.Parameters.Contains("@F" + drv["Col"])) continue;
                    // Duplicate Col values create one parameter; FieldType "1" makes it Decimal.
                    if (drv["FieldType"].ToString() == "1") oleDbCommand.Parameters.Add("@F" + drv["Col"], System.Data.OleDb.OleDbType.Decimal);
                    else oleDbCommand.Parameters.Add("@F" + drv["Col"], System.Data.OleDb.OleDbType.VarChar);
                }

                oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.WChar);
                if (SysType == "2")
                    oleDbCommand.Parameters.Add("@DanWeiGuid", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCNo", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.WChar);

                //层级编号计数
                int foregin1 = 0;
                // They are declared inside the table loop, so the numbering starts again for each
                // table.
                int foregin2 = 0;
                int foregin3 = 0;

                foreach (DataRow dr in dt.Rows)
                {
                    // Only FF "-1" is skipped here, so rows with an empty FF are imported unless a
                    // QDType filter excludes them.
                    if (dr["FF"].ToString() == "-1") continue;
                    if (!string.IsNullOrEmpty(QDType))
                    {
                        if (!dr["FF"].ToString().Equals(QDType)) continue;
                    }

                    try
                    {
                        string[] params1 = zwp.Split(',');
                        int i = 0;
                        foreach (string s in p.Split(','))
                        {
                            System.Data.OleDb.OleDbParameter oleDbp = oleDbCommand.Parameters[s];
                            object obj = null;
                            if (s == "@BiaoDuanGuid") obj = BiaoDuanGuid;
                            else if (s == "@DanWeiGuid") obj = DanWeiGuid;
                            else if (s == "@DanWeiGCNo") obj = DanWeiGCNo;
                            else if (s == "@DanWeiGCName") obj = DanWeiGCName;
                            //前3个字符为@F_，这种情况直接将后面的值赋值
                            else if (s.StartsWith("@F_")) obj = s.Substring(3);
                            else if (s.StartsWith("@Fa"))
                            {
                                // A header Col of a yields @Fa, which gets an outline number
                                // generated from the row level: FF 1 starts a new top number, FF 2
                                // a sub-number, and any other level a third tier. Example: levels
                                // 1, 2, 3, 3, 2, 1 give 1, 1.1, 1.1.1, 1.1.2, 1.2, 2.
                                if (dr["FF"].ToString() == "1")
                                {
                                    foregin1++;
                                    foregin2 = 0;
                                    foregin3 = 0;
                                    obj = foregin1;
                                }
                                else if (dr["FF"].ToString() == "2")
                                {
                                    foregin2++;
                                    foregin3 = 0;
                                    obj = foregin1.ToString() + "." + foregin2.ToString();
                                }
                                else
                                {
                                    foregin3++;
                                    obj = foregin1.ToString() + "." + foregin2.ToString() + "." + foregin3.ToString();
                                }

                            }
                            else
                            {
                                // Unlike the other overloads, a missing grid column is not caught
                                // here, so the whole row fails and is counted as an error.
                                obj = dr[s.TrimStart('@')];
                                //如果为数值类型则判断是否是数值，非数值转为0
                                if (oleDbp.DbType == DbType.Decimal)
                                {
                                    decimal val = new decimal();
                                    if (!decimal.TryParse(obj.ToString(), out val)) obj = 0;
                                    // The match is a substring test on the upper-cased field name,
                                    // so JE, ZONGHETOTALPRICE and ZHHJ all match. Matching values
                                    // are rounded to 2 places with Math.Round's default
                                    // half-to-even rule: 12.345 becomes 12.34 and 12.355 becomes
                                    // 12.36.
                                    if ("@JE;@ZONGHETOTALPRICE;@ZHHJ".Contains(params1[i].ToUpper()))
                                    {
                                        obj = Math.Round(val, 2);
                                    }
                                }
                            }

                            oleDbp.Value = obj.ToString().Trim();
                            i++;
                        }
                        oleDbCommand.ExecuteNonQuery();
                        importedCount++;

                    }
                    catch (Exception exp)
                    {
                        errorCount++;
                        if (!ErrorInfo.Contains(exp.Message)) ErrorInfo += exp.Message;
                    }
                }

                q++; //进行下一行表数据导入
            }


            if (errorCount > 0) ErrorInfo = errorCount + "条出错:" + ErrorInfo;
            db.CloseConn();
            return importedCount;

            #endregion
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="HeaderTbl"></param>
        /// <param name="TableName"></param>
        public virtual int ImportTable(DataTable dt, DataTable HeaderTbl, string TableName, string BiaoDuanGuid, string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, out string ErrorInfo, out int missingCount, string SysType)
        {

            #region "入库"
            // Same flow as the first overload, except that SysType comes from the argument, so
            // whether the unit guid column is written depends on the caller rather than on the
            // property. DEZJ rows also locate their columns by header name instead of fixed
            // positions.
            int importedCount = 0;

            string qdNo = "";
            ErrorInfo = "";
            missingCount = 0;
            int errorCount = 0;
            //根据第一行表头查询对应的列，导入数据

            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            int q = 0;
            while (q < TableName.Split(',').Length)
            {
                if (string.IsNullOrEmpty(TableName.Split(',')[q]))
                {
                    //如果这张表为空，默认执行下一张表
                    q++;
                    continue;
                }
                string TABLENAME = TableName.Split(',')[q];
                string QDType = "";
                if (TableName.Split(',')[q].Split(':').Length > 1)
                {
                    TABLENAME = TableName.Split(',')[q].Split(':')[1];
                    QDType = TableName.Split(',')[q].Split(':')[0];
                }

                var dv = HeaderTbl.DefaultView;
                // dv is the shared DefaultView of HeaderTbl; the GetColIndex calls below change
                // its filter too.
                dv.RowFilter = "FieldName is not null and FieldName<>''";

                string sql = "insert into " + TABLENAME + "(";

                string p = "";

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;
                    var grdCol = getcol(dt, drv);
                    if (grdCol == "") continue;

                    sql += fieldarr[q] + ",";//拼接表字段，用于后面拼接insert sql
                    // The grid column comes from getcol, so a header Col number is matched against
                    // the grid's first row.
                    p += "@F" + grdCol + ",";//拼接参数，用于后面生成oledb对象参数
                }

                sql += "BiaoDuanGuid";
                p += "@BiaoDuanGuid";


                // Uses the SysType argument, not the property.
                if (SysType == "2")
                {//如果是投标，拼接投标单位唯一码
                    sql += ",DanWeiGuid";
                    p += ",@DanWeiGuid";
                }

                sql += ",DanWeiGCNo";
                p += ",@DanWeiGCNo";

                sql += ",DanWeiGCName";
                p += ",@DanWeiGCName";

                sql = sql + ")values(" + p + ")";
                System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;

                    var col = getcol(dt, drv);
                    if (oleDbCommand.Parameters.Contains("@F" + col))
                    {
                        continue;
                    }
                    if (col == "") continue;

                    if (drv["FieldType"].ToString() == "1")
                        oleDbCommand.Parameters.Add("@F" + col, System.Data.OleDb.OleDbType.Decimal);
                    else
                        oleDbCommand.Parameters.Add("@F" + col, System.Data.OleDb.OleDbType.VarChar);
                }

                oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.WChar);
                if (SysType == "2")
                    oleDbCommand.Parameters.Add("@DanWeiGuid", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCNo", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.WChar);



                // The insert command above is complete before this loop, so filters that
                // GetColIndex or the "Row =1" case put on dv do not alter it.
                foreach (DataRow dr in dt.Rows)
                {
                    //没有层级标识的行（如合并单元格）不导入
                    if (dr["FF"].ToString() == "-1" || dr["FF"].ToString() == "") continue;
                    if (!string.IsNullOrEmpty(QDType))
                    {
                        if (!dr["FF"].ToString().Equals(QDType)) continue;
                    }

                    if (dr["FF"].ToString() == "其他费用（不在工程造价内）")
                    {
                        dr["FF"] = "8";
                    }

                    // Same MeasureItem redirect as in the first overload: with ProjectType "1", FF
                    // 3 and 4 rows of a single list table replace their item in the measure table.
                    if ((TableName == "PingBiao_TB_QingDanItem" || TableName == "PingBiao_ZB_QingDanItem") && (dr["FF"].ToString() == "3" || dr["FF"].ToString() == "4") && Instance.ProjectType == "1")
                    {
                        string Sqldelete = "";
                        string InsertInto = "";
                        List<object> values = new List<object>();
                        if (TableName == "PingBiao_ZB_QingDanItem")
                        {
                            Sqldelete = "delete * from PingBiao_ZB_MeasureItem where BiaoDuanGuid=? and DanWeiGcNO=? and DanWeiGCName=? and MeasureItemID=?";
                            InsertInto = "insert into  PingBiao_ZB_MeasureItem (OrderNum,MeasureItemID,MeasureItemName,Xmtz,GCType,Unit,Quantity,HJBHF,AQSGF,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DanWeiGcNO,DanWeiGCName) values (";
                        }
                        else
                        {
                            Sqldelete = "delete * from PingBiao_TB_MeasureItem where BiaoDuanGuid=? and DanWeiGcNO=? and DanWeiGCName=?  and MeasureItemId=?";
                            InsertInto = "insert into  PingBiao_TB_MeasureItem (OrderNum,MeasureItemId,MeasureItemName,Xmtz,GCType,Unit,Quantity,ZongHeUnitPrice,ZongHeTotalPrice,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DANWEIGCNO,DanWeiGuid,DanWeiGCName) values (";
                        }



                        dv.RowFilter = "Row =1";
                        int s = 1;
                        foreach (DataRowView drv in dv)
                        {
                            var colv = getcol(dt, drv);

                            if (drv["FieldType"].ToString() == "0")
                            {
                                if (colv == "")
                                {
                                    InsertInto += "''";
                                }
                                else
                                {
                                    InsertInto = InsertInto + Bind(values, dr["F" + colv].ToString());

                                }
                            }
                            else
                            {
                                if (colv == "")
                                {
                                    InsertInto += "0";
                                }
                                else
                                {
                                    InsertInto = InsertInto + Bind(values, dr["F" + colv].ToString() == "" ? "0" : dr["F" + colv]);

                                }

                            }
                            if (s < dv.Count)
                            {
                                InsertInto = InsertInto + ",";
                            }

                            s++;

                        }
                        InsertInto = InsertInto + "," + Bind(values, BiaoDuanGuid);
                        InsertInto = InsertInto + "," + Bind(values, DanWeiGCNo);
                        if (TableName != "PingBiao_ZB_QingDanItem")
                        {
                            InsertInto = InsertInto + "," + Bind(values, DanWeiGuid);
                        }
                        InsertInto = InsertInto + "," + Bind(values, DanWeiGCName);

                        InsertInto = InsertInto + ")";

                        db.ExecuteNoQuery_Access(Sqldelete, BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, dr["F2"].ToString());

                        db.ExecuteNoQuery_Access(InsertInto, values.ToArray());
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "1" && Instance.ProjectType == "1")
                    {
                        //按编码定位
                        int s = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        // For ProjectType "1", an FF 1 row of a list DEZJ import updates its list
                        // item. 编码 gives the item number, kept in qdNo, while 人工费, 材料费, 机械费, 计费基础
                        // and 管理费和利润 feed LaborUnitPrice, MaterialUnitPrice, MachineUnitPrice,
                        // EquipmentRate and RestRate. A column that is not found is left out of
                        // the SET list.
                        if (s > 0)
                            qdNo = dr["F" + s.ToString()].ToString();
                        else qdNo = "";

                        string Sqlupdate = "update PingBiao_TB_QingDanItem set ";
                        List<object> values = new List<object>();

                        // GetColIndex sets ShowLength>0 on HeaderTbl.DefaultView, which is the
                        // same view as dv.
                        s = GetColIndex("人工费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "LaborUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("材料费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MaterialUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("机械费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MachineUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("计费基础", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "EquipmentRate=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("管理费和利润", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "RestRate=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        // The update is narrowed to the item number and all four key arguments,
                        // bound in the order they appear.
                        Sqlupdate = Sqlupdate.TrimEnd(',') + " where QingDanNO=" + Bind(values, qdNo) + " and BiaoDuanGuid=" + Bind(values, BiaoDuanGuid) + " and DANWEIGCNO=" + Bind(values, DanWeiGCNo) + " and DanWeiGuid =" + Bind(values, DanWeiGuid) + " and DanWeiGCName=" + Bind(values, DanWeiGCName);
                        db.ExecuteNoQuery_Access(Sqlupdate, values.ToArray());

                    }
                    else if (TableName == "PingBiao_TB_MeasureItemDEZJ" && dr["FF"].ToString() == "1" && Instance.ProjectType == "1")
                    {
                        //按编码定位
                        int s = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        // Measure-item DEZJ rows use the same header names but write 计费基础 to RGFJC
                        // and 管理费和利润 to RCJJC, matching on MeasureItemId.
                        if (s > 0)
                            qdNo = dr["F" + s.ToString()].ToString();
                        else qdNo = "";

                        string Sqlupdate = "update PingBiao_TB_MeasureItem set ";
                        List<object> values = new List<object>();

                        s = GetColIndex("人工费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "LaborUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("材料费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MaterialUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("机械费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MachineUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("计费基础", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "RGFJC=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("管理费和利润", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "RCJJC=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        // Same key narrowing as the list update, with the item number compared to
                        // MeasureItemId.
                        Sqlupdate = Sqlupdate.TrimEnd(',') + " where MeasureItemId=" + Bind(values, qdNo) + " and BiaoDuanGuid=" + Bind(values, BiaoDuanGuid) + " and DANWEIGCNO=" + Bind(values, DanWeiGCNo) + " and DanWeiGuid =" + Bind(values, DanWeiGuid) + " and DanWeiGCName=" + Bind(values, DanWeiGCName);
                        db.ExecuteNoQuery_Access(Sqlupdate, values.ToArray());

                    }
                    else
                    {

                        try
                        {
                            // Normal insert for every other row; each placeholder is filled as in
                            // the first overload.
                            foreach (string s in p.Split(','))
                            {
                                System.Data.OleDb.OleDbParameter oleDbp = oleDbCommand.Parameters[s];
                                object obj = null;
                                if (s == "@BiaoDuanGuid") obj = BiaoDuanGuid;
                                else if (s == "@DanWeiGuid") obj = DanWeiGuid;
                                else if (s == "@DanWeiGCNo") obj = DanWeiGCNo;
                                else if (s == "@DanWeiGCName") obj = DanWeiGCName;
                                //前3个字符为@F_，这种情况直接将后面的值赋值
                                else if (s.StartsWith("@F_")) obj = s.Substring(3);

                                else
                                {
                                    // In this overload @FA placeholders receive qdNo, the item
                                    // number of the latest FF 1 row, instead of a grid column.
                                    if (s.StartsWith("@FA"))
                                    {
                                        //编码列的值作为清单编号
                                        obj = qdNo;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            obj = dr[s.TrimStart('@')];
                                        }
                                        catch (Exception)
                                        {
                                            obj = "";
                                            missingCount++;
                                        }
                                    }
                                    //如果为数值类型则判断是否是数值，非数值转为0
                                    if (oleDbp.DbType == DbType.Decimal)
                                    {
                                        // Values that fail to parse, such as "-" or "", become 0
                                        // for Decimal parameters.
                                        decimal val = new decimal();
                                        if (!decimal.TryParse(obj.ToString(), out val)) obj = 0;
                                    }

                                }

                                oleDbp.Value = obj.ToString().Trim();
                            }
                            oleDbCommand.ExecuteNonQuery();
                            importedCount++;

                        }
                        catch (Exception exp)
                        {
                            errorCount++;
                            if (!ErrorInfo.Contains(exp.Message)) ErrorInfo += exp.Message;
                        }


                    }
                }

                q++; //进行下一行表数据导入
            }

            if (errorCount > 0) ErrorInfo = errorCount + "条出错:" + ErrorInfo;
            db.CloseConn();
            return importedCount;

            #endregion
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="HeaderTbl"></param>
        /// <param name="TableName"></param>
        public virtual int ImportTable(DataTable dt, DataTable HeaderTbl, string TableName, string BiaoDuanGuid, string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, out string ErrorInfo, out int missingCount, out string imortXhname)
        {

            #region "入库"
            // Same as the overload that takes SysType, but SysType comes from the property.
            // imortXhname is set to an empty string and not changed afterwards.
            int importedCount = 0;

            string qdNo = "";
            ErrorInfo = "";
            imortXhname = "";
            missingCount = 0;
            int errorCount = 0;
            //根据第一行表头查询对应的列，导入数据

            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            int q = 0;
            while (q < TableName.Split(',').Length)
            {
                if (string.IsNullOrEmpty(TableName.Split(',')[q]))
                {
                    //如果这张表为空，默认执行下一张表
                    q++;
                    continue;
                }
                string TABLENAME = TableName.Split(',')[q];
                string QDType = "";
                if (TableName.Split(',')[q].Split(':').Length > 1)
                {
                    TABLENAME = TableName.Split(',')[q].Split(':')[1];
                    QDType = TableName.Split(',')[q].Split(':')[0];
                }

                // Filter on the shared header view, as in the other overloads; later GetColIndex
                // calls change it.
                var dv = HeaderTbl.DefaultView;
                dv.RowFilter = "FieldName is not null and FieldName<>''";

                string sql = "insert into " + TABLENAME + "(";

                string p = "";

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;
                    var grdCol = getcol(dt, drv);
                    if (grdCol == "") continue;

                    sql += fieldarr[q] + ",";
                    p += "@F" + grdCol + ",";
                }

                sql += "BiaoDuanGuid";
                p += "@BiaoDuanGuid";

                // Unit guid column for SysType "2", read from the property.
                if (SysType == "2")
                {
                    sql += ",DanWeiGuid";
                    p += ",@DanWeiGuid";
                }

                sql += ",DanWeiGCNo";
                p += ",@DanWeiGCNo";

                sql += ",DanWeiGCName";
                p += ",@DanWeiGCName";

                sql = sql + ")values(" + p + ")";
                System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);

                foreach (DataRowView drv in dv)
                {
                    var fieldarr = drv["FieldName"].ToString().Split(',');
                    if (fieldarr.Length <= q || string.IsNullOrEmpty(fieldarr[q])) continue;

                    var col = getcol(dt, drv);
                    if (oleDbCommand.Parameters.Contains("@F" + col)) continue;
                    if (col == "") continue;

                    if (drv["FieldType"].ToString() == "1") oleDbCommand.Parameters.Add("@F" + col, System.Data.OleDb.OleDbType.Decimal);
                    else oleDbCommand.Parameters.Add("@F" + col, System.Data.OleDb.OleDbType.VarChar);
                }

                oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.WChar);
                if (SysType == "2")
                    oleDbCommand.Parameters.Add("@DanWeiGuid", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCNo", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.WChar);

                // Each table entry walks the whole grid again, so one grid row can be written to
                // several tables.
                foreach (DataRow dr in dt.Rows)
                {
                    //没有层级标识的行（如合并单元格）不导入
                    if (dr["FF"].ToString() == "-1" || dr["FF"].ToString() == "") continue;
                    if (!string.IsNullOrEmpty(QDType))
                    {
                        if (!dr["FF"].ToString().Equals(QDType)) continue;
                    }

                    if (dr["FF"].ToString() == "其他费用（不在工程造价内）")
                    {
                        dr["FF"] = "8";
                    }

                    // Same MeasureItem redirect as in the first overload.
                    if ((TableName == "PingBiao_TB_QingDanItem" || TableName == "PingBiao_ZB_QingDanItem") && (dr["FF"].ToString() == "3" || dr["FF"].ToString() == "4") && Instance.ProjectType == "1")
                    {
                        string Sqldelete = "";
                        string InsertInto = "";
                        List<object> values = new List<object>();
                        if (TableName == "PingBiao_ZB_QingDanItem")
                        {
                            Sqldelete = "delete * from PingBiao_ZB_MeasureItem where BiaoDuanGuid=? and DanWeiGcNO=? and DanWeiGCName=? and MeasureItemID=?";
                            InsertInto = "insert into  PingBiao_ZB_MeasureItem (OrderNum,MeasureItemID,MeasureItemName,Xmtz,GCType,Unit,Quantity,HJBHF,AQSGF,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DanWeiGcNO,DanWeiGCName) values (";
                        }
                        else
                        {
                            Sqldelete = "delete * from PingBiao_TB_MeasureItem where BiaoDuanGuid=? and DanWeiGcNO=? and DanWeiGCName=?  and MeasureItemId=?";
                            InsertInto = "insert into  PingBiao_TB_MeasureItem (OrderNum,MeasureItemId,MeasureItemName,Xmtz,GCType,Unit,Quantity,ZongHeUnitPrice,ZongHeTotalPrice,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DANWEIGCNO,DanWeiGuid,DanWeiGCName) values (";
                        }

                        dv.RowFilter = "Row =1";
                        int s = 1;
                        foreach (DataRowView drv in dv)
                        {
                            var colv = getcol(dt, drv);

                            if (drv["FieldType"].ToString() == "0")
                            {
                                if (colv == "")
                                    InsertInto += "''";
                                else
                                    InsertInto = InsertInto + Bind(values, dr["F" + colv].ToString());
                            }
                            else
                            {
                                if (colv == "")
                                    InsertInto += "0";
                                else
                                    InsertInto = InsertInto + Bind(values, dr["F" + colv].ToString() == "" ? "0" : dr["F" + colv]);
                            }
                            if (s < dv.Count)
                            {
                                InsertInto = InsertInto + ",";
                            }

                            s++;
                        }
                        InsertInto = InsertInto + "," + Bind(values, BiaoDuanGuid);
                        InsertInto = InsertInto + "," + Bind(values, DanWeiGCNo);
                        if (TableName != "PingBiao_ZB_QingDanItem")
                        {
                            InsertInto = InsertInto + "," + Bind(values, DanWeiGuid);
                        }
                        InsertInto = InsertInto + "," + Bind(values, DanWeiGCName);
                        InsertInto = InsertInto + ")";

                        db.ExecuteNoQuery_Access(Sqldelete, BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, dr["F2"].ToString());

                        db.ExecuteNoQuery_Access(InsertInto, values.ToArray());
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "1" && Instance.ProjectType == "1")
                    {
                        //按编码定位
                        int s = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        // Same DEZJ list-item update as in the SysType overload: header names
                        // locate the columns, and missing ones are left out.
                        if (s > 0)
                            qdNo = dr["F" + s.ToString()].ToString();
                        else qdNo = "";

                        string Sqlupdate = "update PingBiao_TB_QingDanItem set ";
                        List<object> values = new List<object>();

                        s = GetColIndex("人工费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "LaborUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("材料费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MaterialUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("机械费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MachineUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("计费基础", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "EquipmentRate=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("管理费和利润", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "RestRate=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        Sqlupdate = Sqlupdate.TrimEnd(',') + " where QingDanNO=" + Bind(values, qdNo) + " and BiaoDuanGuid=" + Bind(values, BiaoDuanGuid) + " and DANWEIGCNO=" + Bind(values, DanWeiGCNo) + " and DanWeiGuid =" + Bind(values, DanWeiGuid) + " and DanWeiGCName=" + Bind(values, DanWeiGCName);
                        db.ExecuteNoQuery_Access(Sqlupdate, values.ToArray());
                    }
                    else if (TableName == "PingBiao_TB_MeasureItemDEZJ" && dr["FF"].ToString() == "1" && Instance.ProjectType == "1")
                    {
                        //按编码定位
                        int s = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        // Same DEZJ measure-item update as in the SysType overload.
                        if (s > 0)
                            qdNo = dr["F" + s.ToString()].ToString();
                        else qdNo = "";

                        string Sqlupdate = "update PingBiao_TB_MeasureItem set ";
                        List<object> values = new List<object>();

                        s = GetColIndex("人工费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "LaborUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("材料费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MaterialUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("机械费", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "MachineUnitPrice=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("计费基础", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "RGFJC=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        s = GetColIndex("管理费和利润", dt, HeaderTbl.DefaultView);
                        if (s > 0)
                            Sqlupdate = Sqlupdate + "RCJJC=" + Bind(values, dr["F" + s.ToString()].ToString().Trim() == "" ? "0" : dr["F" + s.ToString()].ToString()) + ",";

                        Sqlupdate = Sqlupdate.TrimEnd(',') + " where MeasureItemId=" + Bind(values, qdNo) + " and BiaoDuanGuid=" + Bind(values, BiaoDuanGuid) + " and DANWEIGCNO=" + Bind(values, DanWeiGCNo) + " and DanWeiGuid =" + Bind(values, DanWeiGuid) + " and DanWeiGCName=" + Bind(values, DanWeiGCName);
                        db.ExecuteNoQuery_Access(Sqlupdate, values.ToArray());
                    }
                    else
                    {
                        try
                        {
                            foreach (string s in p.Split(','))
                            {
                                System.Data.OleDb.OleDbParameter oleDbp = oleDbCommand.Parameters[s];
                                object obj = null;
                                if (s == "@BiaoDuanGuid") obj = BiaoDuanGuid;
                                else if (s == "@DanWeiGuid") obj = DanWeiGuid;
                                else if (s == "@DanWeiGCNo") obj = DanWeiGCNo;
                                else if (s == "@DanWeiGCName") obj = DanWeiGCName;
                                //前3个字符为@F_，这种情况直接将后面的值赋值
                                else if (s.StartsWith("@F_")) obj = s.Substring(3);
                                else
                                {
                                    // @FA placeholders receive qdNo, the item number of the latest
                                    // FF 1 row.
                                    if (s.StartsWith("@FA"))
                                    {
                                        //编码列的值作为清单编号
                                        obj = qdNo;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            obj = dr[s.TrimStart('@')];
                                        }
                                        catch (Exception)
                                        {
                                            obj = "";
                                            missingCount++;
                                        }
                                    }
                                    //如果为数值类型则判断是否是数值，非数值转为0
                                    if (oleDbp.DbType == DbType.Decimal)
                                    {
                                        decimal val = new decimal();
                                        if (!decimal.TryParse(obj.ToString(), out val)) obj = 0;
                                    }
                                }

                                oleDbp.Value = obj.ToString().Trim();
                            }
                            oleDbCommand.ExecuteNonQuery();
                            importedCount++;

                        }
                        catch (Exception exp)
                        {
                            errorCount++;
                            if (!ErrorInfo.Contains(exp.Message)) ErrorInfo += exp.Message;
                        }
                    }
                }

                q++; //进行下一行表数据导入
            }
            // The error count prefixes the distinct messages only when at least one row failed.
            if (errorCount > 0) ErrorInfo = errorCount + "条出错:" + ErrorInfo;
            db.CloseConn();
            return importedCount;

            #endregion
        }

        /// <summary>
        /// 根据表头配置的列获取表格中对应列的序号
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="drv"></param>
        /// <returns></returns>
        protected string getcol(DataTable dt, DataRowView drv)
        {
            // Maps a header row's Col to a grid column suffix. A non-numeric Col is returned as
            // written ("F", "_x", "Abc"), and a numeric Col becomes the 1-based position of the
            // first grid column whose first-row text equals it. Example: Col "4" with first-row
            // values 1, 2, 4 gives "3". "" means no column matched; a numeric Col needs the grid
            // to have at least one row.
            string col = "";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (drv["Col"].ToString() == "F")
                {
                    col = "F";
                }
                if (!IsInteger(drv["Col"].ToString()))
                {
                    col = drv["Col"].ToString();
                }
                else if (dt.Rows[0][i].ToString() == drv["Col"].ToString())
                {
                    if (col == "")
                    {
                        col = (i + 1).ToString();
                    }
                }
            }
            return col;
        }

        /// <summary>
        /// 判断字符串是否全部为数字
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        public bool IsInteger(string strIn)
        {
            // Empty text is not a number. Other text counts only if every character passes
            // char.IsNumber, which also accepts non-ASCII digits and other numeric symbols. Signs
            // and decimal points fail: "12" passes, while "-1" and "1.5" do not.
            bool isInteger = true;
            if (strIn == "")
            {
                isInteger = false;
            }
            else
            {
                foreach (char c in strIn)
                {
                    if (char.IsNumber(c)) continue;
                    isInteger = false;
                    break;
                }
            }
            return isInteger;
        }

        /// <summary>
        /// 导入PDF数据
        /// </summary>
        /// <param name="strPdfPath"></param>
        /// <param name="TableName"></param>
        /// <param name="BiaoDuanGuid"></param>
        public int ImportPDF(string strPdfPath, string TableName, string TableGuid, string BiaoDuanGuid,
            string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, out string ErrorInfo)
        {

            #region "入库"
            // Stores one PDF per listed table: each non-empty table name gets a row with
            // TableGuid, the whole file as bytes in BinFile, an empty PdfPath and the key columns.
            // The return value counts the tables written. A failure, such as a missing file, is
            // recorded per table as in ImportTable.
            int importedCount = 0;

            ErrorInfo = "";
            int errorCount = 0;

            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);



            int q = 0;
            while (q < TableName.Split(',').Length)
            {
                if (string.IsNullOrEmpty(TableName.Split(',')[q]))
                {
                    //如果这张表为空，默认执行下一张表
                    q++;
                    continue;
                }
                string TABLENAME = TableName.Split(',')[q];
                string QDType = "";
                if (TableName.Split(',')[q].Split(':').Length > 1)
                {
                    TABLENAME = TableName.Split(',')[q].Split(':')[1];
                    QDType = TableName.Split(',')[q].Split(':')[0];
                }

                string sql = "insert into " + TABLENAME + "(TableGuid,BinFile,PdfPath,";

                string DBSql = "@TableGuid,@BinFile,@PdfPath,";

                sql += "BiaoDuanGuid";
                DBSql += "@BiaoDuanGuid";

                if (SysType == "2")
                {
                    sql += ",DanWeiGuid";
                    DBSql += ",@DanWeiGuid";
                }

                sql += ",DanWeiGCNo";
                DBSql += ",@DanWeiGCNo";

                sql += ",DanWeiGCName";
                DBSql += ",@DanWeiGCName";

                sql = sql + ")values(" + DBSql + ")";
                System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);

                oleDbCommand.Parameters.Add("@TableGuid", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@BinFile", System.Data.OleDb.OleDbType.Binary);
                oleDbCommand.Parameters.Add("@PdfPath", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@BiaoDuanGuid", System.Data.OleDb.OleDbType.WChar);

                if (SysType == "2")
                    oleDbCommand.Parameters.Add("@DanWeiGuid", System.Data.OleDb.OleDbType.WChar);

                oleDbCommand.Parameters.Add("@DanWeiGCNo", System.Data.OleDb.OleDbType.WChar);
                oleDbCommand.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.WChar);

                try
                {
                    // Placeholders are looked up by name but were added in the order they appear,
                    // which keeps positional binding aligned.
                    foreach (string s in DBSql.Split(','))
                    {
                        System.Data.OleDb.OleDbParameter oleDbp = oleDbCommand.Parameters[s];
                        object obj = null;
                        if (s == "@BiaoDuanGuid") obj = BiaoDuanGuid;
                        else if (s == "@DanWeiGuid") obj = DanWeiGuid;
                        else if (s == "@DanWeiGCNo") obj = DanWeiGCNo;
                        else if (s == "@DanWeiGCName") obj = DanWeiGCName;
                        else if (s == "@TableGuid") obj = TableGuid;
                        else if (s == "@PdfPath") obj = "";
                        else if (s == "@BinFile") obj = File.ReadAllBytes(strPdfPath);

                        //前3个字符为@F_，这种情况直接将后面的值赋值
                        else if (s.StartsWith("@F_")) obj = s.Substring(3);

                        oleDbp.Value = obj;
                    }
                    oleDbCommand.ExecuteNonQuery();
                    importedCount++;

                }
                catch (Exception exp)
                {
                    errorCount++;
                    if (!ErrorInfo.Contains(exp.Message)) ErrorInfo += exp.Message;
                }

                q++; //进行下一行表数据导入
            }

            if (errorCount > 0) ErrorInfo = errorCount + "条出错:" + ErrorInfo;
            db.CloseConn();
            return importedCount;

            #endregion
        }

        /// <summary>
        /// 读取当前项目数据
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="where"></param>
        /// <param name="HeaderTbl"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <returns></returns>
        public virtual DataView GetProjectData(string TableName, string where, DataTable HeaderTbl, string DanWeiGCNo)
        {
            // Same statement building as GetSCProjectData, without the OperateUserName filter.
            // Here the caller's where is appended before the B/A/C/D exclusion.
            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            System.Collections.ArrayList numericLst = new System.Collections.ArrayList();//存放数值列的列表
            string sql = "";//最终获取数据的sql
            string[] tables = TableName.Split(',');
            for (int i = 0; i < tables.Length; i++)
            {
                string source = "";
                if (tables[i].Split(':').Length > 1)
                    source = tables[i].Split(':')[1];
                else source = tables[i];
                //拼接sql语句，如果有多个表则多个sql语句通过union进行合并
                if (!string.IsNullOrEmpty(sql)) sql += " union ";
                string fields = "";
                string coltemp = "";

                foreach (DataRow dr in HeaderTbl.Rows)
                {
                    string fieldName = dr["FieldName"].ToString();
                    coltemp = dr["FieldName"].ToString();
                    if (dr["Fieldtype"].ToString() == "1")
                    {
                        if (!string.IsNullOrEmpty(fieldName) && !numericLst.Contains(fieldName))
                            numericLst.Add(fieldName);//数值列，解决null类型转换的报错问题

                    }
                    if (string.IsNullOrEmpty(fieldName)) continue;
                    //如果fieldname中存在“,”，则通过 在不同的表获取数据（一列的数据可能由不同的表中列的数据进行汇总）
                    var fieldArry = fieldName.Split(',');
                    if (i >= fieldArry.Length || string.IsNullOrEmpty(fieldArry[i]))
                        fields += "'' as " + fieldName.Replace(",", "_") + ",";//没有配置为null，则在sql语句中拼接''，表示该列为空
                    else if (fieldName.Equals(fieldArry[i]))//如果只有一个值且该值等于fieldname，则直接拼接
                        fields += fieldName + ",";
                    else fields += fieldArry[i] + " as " + fieldName.Replace(",", "_") + ",";
                }
                fields = fields.TrimEnd(',');
                sql += "select " + fields + " from  " + source + " where BiaoDuanGuid='" + BiaoDuanGuid + "' and len(BiaoDuanGuid)=" + BiaoDuanGuid.Length;
                if (SysType == "2")
                    sql += " and DanWeiGuid='" + DanWeiGuid + "' and len(DanWeiGuid)=" + DanWeiGuid.Length;
                sql += " and DanWeiGCNo='" + DanWeiGCNo + "' and len(DanWeiGCNo)=" + DanWeiGCNo.Length;
                if (!string.IsNullOrEmpty(where)) sql += " and (" + where + ")";
                if (!string.IsNullOrEmpty(coltemp))
                {
                    sql += " and " + coltemp + " not in ('B','A','C','D')";
                }
                if (!(sql.Contains("union")))
                {
                    sql += " Order by  Row_ID ";
                }
            }

            DataView dv = db.ExecuteDataView(sql);
            //判断是否有数值类型的列中有null值，解决sqlite中 该列如果设置为decimal类型还是无法解决null问题，此处在代码中进行处理
            foreach (DataRowView dr in dv)
            {
                foreach (string cl in numericLst)
                {
                    string td = cl.Replace(",", "_");
                    decimal dc = decimal.Zero;
                    // Numbers go through decimal, which keeps their scale: "12.50" stays "12.50",
                    // where the double path would give "12.5". Zero and non-numbers become 0.
                    if (!decimal.TryParse(dr[td].ToString(), out dc)) dc = decimal.Zero;
                    if (dc == decimal.Zero)
                        dr[td] = 0;
                    else
                        dr[td] = dc.ToString();
                }
            }
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// Variant for an explicit ZB/TB type. Keys are compared without the len() checks,
        /// DanWeiGuid is added only for TB, and where is appended without parentheses, so an OR
        /// inside it combines with the earlier ANDs by normal SQL precedence.
        /// </summary>
        public DataView GetProjectData(string TableName, string where, DataTable HeaderTbl, string DanWeiGCNo, string ZTBType)
        {
            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);
            System.Collections.ArrayList numericLst = new System.Collections.ArrayList();//存放数值列的列表
            string sql = "";//最终获取数据的sql
            string[] tables = TableName.Split(',');
            for (int i = 0; i < tables.Length; i++)
            {
                string source = "";
                if (tables[i].Split(':').Length > 1)
                    source = tables[i].Split(':')[1];
                else source = tables[i];
                //拼接sql语句，如果有多个表则多个sql语句通过union进行合并
                if (!string.IsNullOrEmpty(sql)) sql += " union ";
                string fields = "";
                string coltemp = "";

                foreach (DataRow dr in HeaderTbl.Rows)
                {
                    string fieldName = dr["FieldName"].ToString();
                    coltemp = dr["FieldName"].ToString();
                    if (dr["Fieldtype"].ToString() == "1")
                    {
                        if (!string.IsNullOrEmpty(fieldName) && !numericLst.Contains(fieldName))
                            numericLst.Add(fieldName);//数值列，解决null类型转换的报错问题

                    }
                    if (string.IsNullOrEmpty(fieldName)) continue;
                    //如果fieldname中存在“,”，则通过 在不同的表获取数据（一列的数据可能由不同的表中列的数据进行汇总）
                    var fieldArry = fieldName.Split(',');
                    if (i >= fieldArry.Length || string.IsNullOrEmpty(fieldArry[i]))
                        fields += "'' as " + fieldName.Replace(",", "_") + ",";//没有配置为null，则在sql语句中拼接''，表示该列为空
                    else if (fieldName.Equals(fieldArry[i]))//如果只有一个值且该值等于fieldname，则直接拼接
                        fields += fieldName + ",";
                    else fields += fieldArry[i] + " as " + fieldName.Replace(",", "_") + ",";
                }
                fields = fields.TrimEnd(',');
                sql += "select " + fields + " from  " + source + " where BiaoDuanGuid='" + BiaoDuanGuid + "'";
                if (ZTBType == "TB")
                    sql += " and DanWeiGuid='" + DanWeiGuid + "'";

                sql += " and DanWeiGCNo='" + DanWeiGCNo + "'";
                if (!string.IsNullOrEmpty(where)) sql += " and " + where;
                if (!string.IsNullOrEmpty(coltemp))
                {
                    sql += " and " + coltemp + " not in ('B','A','C','D')";
                }
                if (!(sql.Contains("union")))
                {
                    sql += " Order by  Row_ID ";
                }
            }

            DataView dv = db.ExecuteDataView(sql);
            //判断是否有数值类型的列中有null值，解决sqlite中 该列如果设置为decimal类型还是无法解决null问题，此处在代码中进行处理
            foreach (DataRowView dr in dv)
            {
                foreach (string cl in numericLst)
                {
                    string td = cl.Replace(",", "_");
                    double dc = 0;
                    // Non-zero values are formatted with three decimals and trailing zeros
                    // removed. Example: 12.5 gives "12.500" then "12.5", 3.14159 gives "3.142",
                    // and 100 gives "100.000" then "100", because the decimal point stops the zero
                    // trimming.
                    if (!double.TryParse(dr[td].ToString(), out dc)) dc = 0;
                    if (dc == 0)
                        dr[td] = 0;
                    else
                        //保留3位小数，去掉末尾的0和小数点
                        dr[td] = dc.ToString("f3").TrimEnd('0').TrimEnd('.');
                }
            }
            db.CloseConn();
            return dv;
        }

        /// <summary>
        /// 获取指定单位工程的指定类型的PDF文件
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="TableGuid"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <returns></returns>
        public string GetPDFData(string TableName, string TableGuid, string DanWeiGCNo)
        {
            // Reads BinFile for one table and unit number and writes it to a new file named by a
            // fresh GUID under tmp in the current directory, returning that path. Returns "" when
            // there is no row or the blob is empty. Each call writes a new file, so earlier copies
            // stay in the folder.
            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            string sql = "select BinFile,PdfPath from " + TableName + " where TableGuid='" + TableGuid + "' and DanWeiGCNO='" + DanWeiGCNo + "'";

            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            cmd.ExecuteNonQuery();

            db.CloseConn();
            //连接数据库查询数据库是否存在文件

            DataView pdfdv = db.ExecuteDataView(sql);
            if (pdfdv.Count == 0) return "";
            byte[] bts = pdfdv[0]["BinFile"] as byte[];
            if (bts == null || bts.Length == 0) return "";
            //tmp目录如果不存在则建立tmp目录
            string dirpath = System.Environment.CurrentDirectory + "/tmp/";

            if (!Directory.Exists(dirpath)) Directory.CreateDirectory(dirpath);

            string filepath = dirpath + System.Guid.NewGuid().ToString() + ".pdf";

            //避免pdf阅读器没有退出重复读取
            try
            {
                if (System.IO.File.Exists(filepath)) File.Delete(filepath);
            }
            catch
            {
                return filepath;
            }

            File.WriteAllBytes(filepath, bts);

            return filepath;
        }

        /// <summary>
        /// 清空数据在添加数据之前执行
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="where"></param>
        public virtual void ClearData(string TableName, string DanWeiGCNo, string where)
        {
            // Deletes the unit's rows from each listed table, using the part after ':' of
            // "QDType:Table" entries. where is appended with AND, and rows of every section with
            // that unit number are matched.
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            foreach (string s in TableName.Split(','))
            {
                string sSource = "";
                if (s.Split(':').Length > 1) sSource = s.Split(':')[1]; else sSource = s;
                if (string.IsNullOrEmpty(sSource)) continue;
                string sql = "DELETE FROM  " + sSource + " Where DanWeiGCNo = '" + DanWeiGCNo + "'";
                if (!string.IsNullOrEmpty(where))
                    sql = sql + " and " + where;
                db.ExecuteNonQuery(sql);
            }
            db.CloseConn();
        }


        /// <summary>
        /// 清空数据在添加数据之前执行
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="DanWeiGCName"></param>
        /// <param name="where"></param>
        public virtual void ClearDataxm(string TableName, string DanWeiGCName, string where)
        {
            // Same as ClearData but keyed by unit name, which is bound as a parameter; where must
            // not add placeholders.
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            foreach (string s in TableName.Split(','))
            {
                string sSource = "";
                if (s.Split(':').Length > 1) sSource = s.Split(':')[1]; else sSource = s;
                if (string.IsNullOrEmpty(sSource)) continue;
                string sql = "DELETE FROM  " + sSource + " Where DanWeiGCName = ?";
                if (!string.IsNullOrEmpty(where))
                    sql = sql + " and " + where;
                db.ExecuteNoQuery_Access(sql, DanWeiGCName);
            }
            db.CloseConn();
        }

        /// <summary>
        /// 清空数据在添加数据之前执行
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="DanWeiGCName"></param>
        /// <param name="where"></param>
        /// <param name="OperateUserName"></param>
        public virtual void ClearDataxm(string TableName, string DanWeiGCName, string where, string OperateUserName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            foreach (string s in TableName.Split(','))
            {
                string sSource = "";
                if (s.Split(':').Length > 1) sSource = s.Split(':')[1]; else sSource = s;
                if (string.IsNullOrEmpty(sSource)) continue;
                string sql = "DELETE FROM  " + sSource + " Where DanWeiGCName = ?";
                if (!string.IsNullOrEmpty(where))
                    sql = sql + " and " + where;
                // A non-empty OperateUserName narrows the delete further; it is written into the
                // text.
                if (!string.IsNullOrEmpty(OperateUserName))
                    sql = sql + " and OperateUserName = '" + OperateUserName + "'";
                db.ExecuteNoQuery_Access(sql, DanWeiGCName);
            }
            db.CloseConn();
        }

        /// <summary>
        /// 判断地区是否支持多项工程
        /// </summary>
        /// <returns></returns>
        public bool SupportDXGC()
        {
            // Creates QDPDFWriterDlg.QingDanInfo from the area's writer assembly and asks it
            // whether the current ProjectType supports multiple single-item projects. The assembly
            // is loaded and a new object created on each call.
            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            Type t = assem.GetType("QDPDFWriterDlg.QingDanInfo");
            Alvorio.ZTB.Core.QingDanInfo l = Activator.CreateInstance(t) as Alvorio.ZTB.Core.QingDanInfo;
            return l.SupportDXGC(ProjectType);
        }

        /// <summary>
        /// 清空数据在添加数据之前执行
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="where"></param>
        /// <param name="OperateUserName"></param>
        public void ClearData(string TableName, string DanWeiGCNo, string where, string OperateUserName)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            foreach (string s in TableName.Split(','))
            {
                string sSource = "";
                if (s.Split(':').Length > 1) sSource = s.Split(':')[1]; else sSource = s;
                if (string.IsNullOrEmpty(sSource)) continue;
                string sql = "DELETE FROM  " + sSource + " Where DanWeiGCNo = '" + DanWeiGCNo + "'";
                if (!string.IsNullOrEmpty(where))
                    sql = sql + " and " + where;
                if (!string.IsNullOrEmpty(OperateUserName))
                    sql = sql + " and OperateUserName = '" + OperateUserName + "'";
                db.ExecuteNonQuery(sql);
            }
            db.CloseConn();
        }

        public string GetCurrentAreaCode()
        {
            // Same reflection pattern as SupportDXGC, returning the writer's current area code.
            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            Type t = assem.GetType("QDPDFWriterDlg.QingDanInfo");
            Alvorio.ZTB.Core.QingDanInfo l = Activator.CreateInstance(t) as Alvorio.ZTB.Core.QingDanInfo;
            return l.GetCurrentAreaCode();
        }

        public string GetQDProjectType(byte[] bts)
        {
            // Same pattern, passing the list bytes to the writer to get their project type.
            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            Type t = assem.GetType("QDPDFWriterDlg.QingDanInfo");
            Alvorio.ZTB.Core.QingDanInfo l = Activator.CreateInstance(t) as Alvorio.ZTB.Core.QingDanInfo;
            return l.GetQDProjectType(bts);
        }

        /// <summary>
        /// 导出当前工程的清单XML
        /// </summary>
        public virtual byte[] ExortEco()
        {
            // Exports the current project's list by reflection. An ACE OLE DB connection string is
            // built for Instance.CurrentProjectFilePath and handed to the area writer. SysType "1"
            // uses ZBExport with the section and ProjectType; any other value uses TBExport and
            // also passes DanWeiGuid.
            string ConnStr = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Instance.CurrentProjectFilePath + ";Persist Security Info=True";

            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            if (SysType == "1")
            {
                Type t = assem.GetType("QDPDFWriterDlg.QDExport.ZBExport");
                Alvorio.ZTB.Core.ZBExportBase l = Activator.CreateInstance(t) as Alvorio.ZTB.Core.ZBExportBase;
                return l.ExortEco(ConnStr, Instance.BiaoDuanGuid, ProjectType, "1");
            }
            else
            {
                Type t = assem.GetType("QDPDFWriterDlg.QDExport.TBExport");
                Alvorio.ZTB.Core.TBExportBase l = Activator.CreateInstance(t) as Alvorio.ZTB.Core.TBExportBase;
                // IsTB is set only when the export type has such a property; it is true for QDType
                // 1.
                PropertyInfo pi = t.GetProperty("IsTB");
                if (pi != null)
                    pi.SetValue(l, Instance.QDType == 1, null);
                return l.ExortEco(ConnStr, Instance.BiaoDuanGuid, Instance.DanWeiGuid, ProjectType, "1");
            }
        }

        /// <summary>
        /// 导出当前工程的清单XML
        /// </summary>
        /// <param name="SysType"></param>
        public byte[] ExortEco(string SysType)
        {
            // Same as ExortEco(), but SysType is supplied by the caller instead of the property.
            string ConnStr = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Instance.CurrentProjectFilePath + ";Persist Security Info=True";

            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            //如果是招标文件或者清单文件
            if (SysType == "1")
            {
                Type t = assem.GetType("QDPDFWriterDlg.QDExport.ZBExport");
                Alvorio.ZTB.Core.ZBExportBase l = Activator.CreateInstance(t) as Alvorio.ZTB.Core.ZBExportBase;
                return l.ExortEco(ConnStr, Instance.BiaoDuanGuid, ProjectType, "1");
            }
            else
            {
                Type t = assem.GetType("QDPDFWriterDlg.QDExport.TBExport");
                Alvorio.ZTB.Core.TBExportBase l = Activator.CreateInstance(t) as Alvorio.ZTB.Core.TBExportBase;
                PropertyInfo pi = t.GetProperty("IsTB");
                if (pi != null)
                    pi.SetValue(l, Instance.QDType == 1, null);
                return l.ExortEco(ConnStr, Instance.BiaoDuanGuid, Instance.DanWeiGuid, ProjectType, "1");
            }
        }

        /// <summary>
        ///导入qdxml文件,默认导入类型
        /// </summary>
        public virtual void importEco(string ZBQDXML, string ConnStr)
        {
            // Opens an Enterprise Library Database over ConnStr, then drives
            // QingDanImport.ZBImport from the writer assembly. DQInfo is set to empty, DelInfo
            // clears the section's existing data, and ImportEco loads the XML file's bytes with
            // the shared instance's ProjectType and BiaoDuanType. DelInfo runs before ImportEco,
            // on the same open connection.
            var db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(ConnStr, "System.Data.OleDb");
            var connection = db.CreateConnection();
            connection.Open();

            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            Type t = assem.GetType("QingDanImport.ZBImport");
            object l = Activator.CreateInstance(t);
            PropertyInfo pi = t.GetProperty("DQInfo");
            pi.SetValue(l, "", null);
            MethodInfo miDelInfo = t.GetMethod("DelInfo", new Type[] { typeof(string), typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database), typeof(System.Data.Common.DbConnection) });
            miDelInfo.Invoke(l, new object[] { BiaoDuanGuid, db, connection });
            MethodInfo mi = t.GetMethod("ImportEco", new Type[] { typeof(string), typeof(byte[]), typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database), typeof(System.Data.Common.DbConnection), typeof(string), typeof(string) });
            mi.Invoke(l, new object[] { BiaoDuanGuid, File.ReadAllBytes(ZBQDXML), db, connection, Instance.ProjectType, Instance.BiaoDuanType });
            connection.Close();

        }

        /// <summary>
        ///导入qdxml文件,专门用于分项分部导入
        /// </summary>
        public virtual void importEcoFJ(string ZBQDXML, string ConnStr)
        {
            // Parses a list XML file with XPath and writes single-item projects, their unit
            // projects and one section row into the Access file at ConnStr, which is a file path.
            // Only files whose root carries 版本号 "1.1(2016)" are processed; other versions return
            // without writing.
            XPathDocument xpathdocument = new XPathDocument(ZBQDXML);
            XPathNavigator xpathNavigator = xpathdocument.CreateNavigator();

            //连接目标Access文件
            var db = new DB(Common.GetConnStr(ConnStr, ""), DB.ProviderType.Access2007);
            string rootPath = "";
            // rootPath stays empty when the expected root element is absent, and versionStr then
            // stays empty too, so nothing is imported.
            XPathNodeIterator xpathNodeIterator = xpathNavigator.Select("/上海市工程量清单电子文件");
            if (xpathNodeIterator.Count > 0)
                rootPath = "/上海市工程量清单电子文件";

            string versionStr = "";
            if (xpathNodeIterator.MoveNext())
            {//通过versionStr区分版本号

                versionStr = xpathNodeIterator.Current.GetAttribute("版本号", "");
            }

            if (versionStr == "1.1(2016)")
            {
                long startTick = Alvorio.ZTB.Core.ImportCommon.GetStartTick();

                XPathNodeIterator node_xiangmugcb = xpathNavigator.Select(rootPath + "/正文/项目基本信息");
                node_xiangmugcb.MoveNext();
                XPathNodeIterator bh_Xmbh = node_xiangmugcb.Current.Select("工程报建号");
                bh_Xmbh.MoveNext();
                //项目编号
                string xmbh = bh_Xmbh.Current.Value;

                bh_Xmbh = node_xiangmugcb.Current.Select("工程名称");
                bh_Xmbh.MoveNext();
                //项目名称
                string xmmc = bh_Xmbh.Current.Value;

                XPathNodeIterator node_QDType = xpathNavigator.Select(rootPath + "/正文/清单文件编制属性信息");
                node_QDType.MoveNext();

                XPathNodeIterator node_xmInfo = node_QDType.Current.Select("招标清单编制信息");
                node_xmInfo.MoveNext();

                node_xmInfo = node_xmInfo.Current.Select("招标-招标人");
                node_xmInfo.MoveNext();
                //招标人
                string UnitName = node_xmInfo.Current.Value;

                XPathNodeIterator node_DanWeiGC = xpathNavigator.Select(rootPath + "/正文/工程量清单/单项工程");
                while (node_DanWeiGC.MoveNext())
                {
                    try
                    {
                        XPathNodeIterator bh1 = node_DanWeiGC.Current.Select("单项工程序号");
                        bh1.MoveNext();
                        //单项工程编号
                        string dwbh = bh1.Current.Value;

                        bh1 = node_DanWeiGC.Current.Select("单项工程名称");
                        bh1.MoveNext();
                        //单项工程名称
                        string dwmc = bh1.Current.Value;

                        string sql = "insert into PingBiao_ZB_DanWeiGc (";
                        // Single-item rows get fixed texts: the literals RowGuid and BiaoDuanGuid,
                        // DanWeiGuid ZB001, RecordType 1, GCType 1, an empty Parent_No and bh 2.
                        // The number and name are bound to the two ? in that order.
                        string valuess = "'RowGuid','BiaoDuanGuid','ZB001','招标文件','1','1','','2',";

                        valuess = valuess + "?,?";

                        string columns = "RowGuid,BiaoDuanGuid,DanWeiGuid,DanWeiName,RecordType,GCType,Parent_No,bh,DanWeiGCNO,DanWeiGcName";

                        string[] fieldsarr = columns.Split(',');

                        foreach (string s in fieldsarr)
                        {
                            sql = sql + s + ",";
                        }
                        sql = sql.Substring(0, sql.Length - 1);

                        sql = sql + ")values(" + valuess + ")";

                        System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
                        cmd.Parameters.AddWithValue("@DanWeiGCNO", dwbh);
                        cmd.Parameters.AddWithValue("@DanWeiGcName", dwmc);
                        cmd.ExecuteNonQuery();


                        //单项工程下的单位工程
                        XPathNodeIterator node_JFFXGC = node_DanWeiGC.Current.Select("单位工程");

                        while (node_JFFXGC.MoveNext())
                        {
                            XPathNodeIterator node_dwgc = node_JFFXGC.Current.Select("单位工程序号");
                            node_dwgc.MoveNext();
                            //单位工程编号
                            string dwbh1 = node_dwgc.Current.Value;

                            node_dwgc = node_JFFXGC.Current.Select("单位工程名称");
                            node_dwgc.MoveNext();
                            //单位工程名称
                            string dwmc1 = node_dwgc.Current.Value;

                            // The unit's specialty comes from 专业类别 of its first 分部分项专业工程清单 entry.
                            node_dwgc = node_JFFXGC.Current.Select("分部分项");
                            node_dwgc.MoveNext();

                            node_dwgc = node_dwgc.Current.Select("分部分项专业工程清单");
                            node_dwgc.MoveNext();

                            XPathNodeIterator node_dwgc1 = node_dwgc.Current.Select("专业类别");
                            node_dwgc1.MoveNext();
                            string zymc = node_dwgc1.Current.Value;



                            string sql1 = "insert into PingBiao_ZB_DanWeiGc (";
                            // Unit rows use GCType 2, store the project name in Gcmc and the
                            // parent single-item number in Parent_No. The five values are added in
                            // the same order as the trailing columns.
                            string valuess1 = "'RowGuid','BiaoDuanGuid','ZB001','招标文件','1','2','2',";
                            valuess1 = valuess1 + "?,?,?,?,?";

                            columns = "RowGuid,BiaoDuanGuid,DanWeiGuid,DanWeiName,RecordType,GCType,bh,DanWeiGCNO,DanWeiGcName,SpecialtyName,Gcmc,Parent_No";
                            string[] fieldsarr1 = columns.Split(',');

                            foreach (string s in fieldsarr1)
                            {
                                sql1 = sql1 + s + ",";
                            }
                            sql1 = sql1.Substring(0, sql1.Length - 1);

                            sql1 = sql1 + ")values(" + valuess1 + ")";

                            System.Data.OleDb.OleDbCommand cmd1 = new System.Data.OleDb.OleDbCommand(sql1, db.connection_oledb);
                            cmd1.Parameters.AddWithValue("@DanWeiGCNO", dwbh1);
                            cmd1.Parameters.AddWithValue("@DanWeiGcName", dwmc1);
                            cmd1.Parameters.AddWithValue("@SpecialtyName", zymc);
                            cmd1.Parameters.AddWithValue("@Gcmc", xmmc);
                            cmd1.Parameters.AddWithValue("@Parent_No", dwbh);
                            cmd1.ExecuteNonQuery();

                        }

                    }
                    catch (Exception) { throw; }
                }

                // The section row stores the issuer name, project number and project name; as
                // above, RowGuid and BiaoDuanGuid are written as literal texts.
                string columns_xmsj = "BiaoDuanGuid,RowGuid,ZBR_UnitName,BiaoDuanNo,BiaoDuanName";

                String sql_xmsj = "insert into PingBiao_BiaoDuan (";
                String vales_xmsj = "'BiaoDuanGuid','RowGuid',";
                vales_xmsj = vales_xmsj + "'" + UnitName + "','" + xmbh + "','" + xmmc + "'";

                string[] fieldvals = columns_xmsj.Split(',');
                foreach (string value in fieldvals)
                {
                    sql_xmsj = sql_xmsj + value + ",";
                }

                sql_xmsj = sql_xmsj.Substring(0, sql_xmsj.Length - 1);

                sql_xmsj = sql_xmsj + ")values(" + vales_xmsj + ")";

                System.Data.OleDb.OleDbCommand cmd_xmsj = new System.Data.OleDb.OleDbCommand(sql_xmsj, db.connection_oledb);
                cmd_xmsj.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 修改地区信息
        /// </summary>
        /// <param name="DQInfo"></param>
        public void UpdateDQInfo(string DQInfo)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Sets B1 on every section row; selectversion reads this same column back.
            string sql = "update PingBiao_BiaoDuan set B1=@B1";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@B1", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@B1"].Value = DQInfo ?? "";
            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
            db.CloseConn();
        }

        /// <summary>
        /// 修改版本信息
        /// </summary>
        /// <param name="DQInfo"></param>
        public void Updateversion(string DQInfo)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // Writes the given text to B2 of every section row; null becomes an empty string.
            string sql = "update PingBiao_BiaoDuan set B2=@B2";
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add("@B2", System.Data.OleDb.OleDbType.VarChar);
            oleDbCommand.Parameters["@B2"].Value = DQInfo ?? "";
            oleDbCommand.ExecuteNonQuery();
            oleDbCommand.Dispose();
            db.CloseConn();
        }

        /// <summary>
        /// 读取标段表B1字段的值
        /// </summary>
        public string selectversion()
        {
            string DQInfo = "";
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "select B1  from  PingBiao_BiaoDuan";
            // Returns B1 of the section table through ExecuteToString; XSDCheckQD compares this
            // value with "5.0" and "4.0".
            DQInfo = db.ExecuteToString(sql);
            db.CloseConn();
            return DQInfo;
        }

        /// <summary>
        /// 将xml转换为pdf
        /// </summary>
        /// <param name="SaveQDPath"></param>
        /// <param name="outPDFPath"></param>
        public virtual void ConvertToPDF(string SaveQDPath, string outPDFPath)
        {
            // Renders a list XML to PDF through QDPDFWriterDlg.QDPDFCreate, first making sure a
            // tmp folder exists under the startup directory. ExcelQD and GenZHQDFX are switched on
            // when the type has them.
            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            Type t = assem.GetType("QDPDFWriterDlg.QDPDFCreate");
            string dirpath = System.Windows.Forms.Application.StartupPath + "\\tmp";
            if (!Directory.Exists(dirpath)) Directory.CreateDirectory(dirpath);

            Object l = Activator.CreateInstance(t);

            PropertyInfo pi = t.GetProperty("ExcelQD");
            if (pi != null) pi.SetValue(l, true, null);
            pi = t.GetProperty("GenZHQDFX");
            if (pi != null) pi.SetValue(l, true, null);
            MethodInfo mi = t.GetMethod("ConvertQDPDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
            // Mode selection: SysType "2" with QDType 1 passes TB, SysType "2" otherwise passes
            // BD, and any other SysType passes ZB. The remaining arguments are the input, two
            // empty texts, the output path, ProjectType, BiaoDuanType and an empty text.
            if (SysType == "2")
            {
                if (Instance.QDType == 1)
                    mi.Invoke(l, new object[] { "TB", SaveQDPath, "", "", outPDFPath, Instance.ProjectType, Instance.BiaoDuanType, "" });
                else
                    mi.Invoke(l, new object[] { "BD", SaveQDPath, "", "", outPDFPath, Instance.ProjectType, Instance.BiaoDuanType, "" });
            }
            else
            {
                mi.Invoke(l, new object[] { "ZB", SaveQDPath, "", "", outPDFPath, Instance.ProjectType, Instance.BiaoDuanType, "" });
            }

        }


        /// <summary>
        ///导入清单xml到当前工程
        /// </summary>
        /// <param name="ZBQDbts"></param>
        public virtual void ImportZBQD(byte[] ZBQDbts)
        {
            // Same sequence as importEco, but the XML arrives as bytes and the connection is built
            // for CurrentProjectFilePath.
            string ConnStr = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + CurrentProjectFilePath + ";Persist Security Info=True";
            var db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(ConnStr, "System.Data.OleDb");
            var connection = db.CreateConnection();
            connection.Open();

            Assembly assem = Assembly.LoadFile(QDPDFWriterDllPath);
            Type t = assem.GetType("QingDanImport.ZBImport");
            object l = Activator.CreateInstance(t);
            PropertyInfo pi = t.GetProperty("DQInfo");
            pi.SetValue(l, "", null);
            MethodInfo miDelInfo = t.GetMethod("DelInfo", new Type[] { typeof(string), typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database), typeof(System.Data.Common.DbConnection) });
            miDelInfo.Invoke(l, new object[] { BiaoDuanGuid, db, connection });
            MethodInfo mi = t.GetMethod("ImportEco", new Type[] { typeof(string), typeof(byte[]), typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database), typeof(System.Data.Common.DbConnection), typeof(string), typeof(string) });
            mi.Invoke(l, new object[] { BiaoDuanGuid, ZBQDbts, db, connection, Instance.ProjectType, Instance.BiaoDuanType });
            connection.Close();
        }

        /// <summary>
        /// 保存二进制文件
        /// </summary>
        /// <param name="TableGuid"></param>
        /// <param name="FilePath"></param>
        /// <param name="Name"></param>
        public virtual void SaveBinFile(string TableGuid, string FilePath, string Name)
        {
            // Replaces the attachment: rows with this guid and name and a null ContentType are
            // deleted, then the file is stored with its full path in CliengTag. A second
            // connection then replaces the QingDan_ZTB_Pdffile row keyed by TableGuid, with Name
            // written as DanWeiGuid.
            DB db = new DB(Common.GetConnStr(Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            System.Data.OleDb.OleDbCommand delCommand = new System.Data.OleDb.OleDbCommand("delete from Frame_AttachStorage where AttachGuid=@AttachGuid and AttachFileName=@AttachFileName and ContentType IS Null", db.connection_oledb);
            delCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("AttachGuid", TableGuid ?? ""));
            delCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("AttachFileName", Name ?? ""));
            delCommand.ExecuteNonQuery();
            delCommand.Dispose();

            string sql = "insert into Frame_AttachStorage(AttachGuid,AttachFileName,Content,CliengTag)" +
              "values(@AttachGuid,@AttachFileName,@Content,@CliengTag)";
            // FilePath must contain a path separator and an extension in its file name, or the
            // Substring calls here throw.
            string tmpstring = FilePath.Substring(FilePath.LastIndexOfAny(new[] { '\\', '/' }));
            //没有带后缀的文件
            tmpstring = tmpstring.Substring(0, tmpstring.LastIndexOf("."));
            System.Data.OleDb.OleDbCommand oleDbCommand = new System.Data.OleDb.OleDbCommand(sql, db.connection_oledb);
            oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("AttachGuid", TableGuid));
            oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("AttachFileName", Name));
            oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Content", File.ReadAllBytes(FilePath)));
            oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("CliengTag", FilePath));
            oleDbCommand.ExecuteNonQuery();
            //PDF单独存一份



            db.CloseConn();

            DB dbTest = new DB(Common.GetConnStr(Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            System.Data.OleDb.OleDbCommand delCommand1 = new System.Data.OleDb.OleDbCommand("delete from QingDan_ZTB_Pdffile where TableGuid=@TableGuid and DanWeiGuid=@DanWeiGuid ", dbTest.connection_oledb);
            delCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("TableGuid", TableGuid ?? ""));
            delCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("DanWeiGuid", Name ?? ""));
            delCommand1.ExecuteNonQuery();
            delCommand1.Dispose();

            string sql1 = "insert into QingDan_ZTB_Pdffile(TableGuid,DanWeiGuid,BinFile,PdfPath)" +
                          "values(@TableGuid,@DanWeiGuid,@BinFile,@PdfPath)";
            string tmpstring1 = FilePath.Substring(FilePath.LastIndexOfAny(new[] { '\\', '/' }));
            //没有带后缀的文件
            tmpstring = tmpstring.Substring(0, tmpstring1.LastIndexOf("."));
            System.Data.OleDb.OleDbCommand oleDbCommand1 = new System.Data.OleDb.OleDbCommand(sql1, dbTest.connection_oledb);
            oleDbCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("TableGuid", TableGuid));
            oleDbCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("DanWeiGuid", Name));
            oleDbCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("BinFile", File.ReadAllBytes(FilePath)));
            oleDbCommand1.Parameters.Add(new System.Data.OleDb.OleDbParameter("PdfPath", FilePath));
            oleDbCommand1.ExecuteNonQuery();

            dbTest.CloseConn();
        }

        /// <summary>
        /// 删除附件信息
        /// </summary>
        /// <param name="TableGuid"></param>
        public void DelBinFile(string TableGuid)
        {
            DB db = new DB(Common.GetConnStr(Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // Deletes the guid's attachments with a null ContentType; the copy in
            // QingDan_ZTB_Pdffile is left in place.
            System.Data.OleDb.OleDbCommand delCommand = new System.Data.OleDb.OleDbCommand("delete from Frame_AttachStorage where AttachGuid=@AttachGuid and ContentType IS Null", db.connection_oledb);
            delCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("AttachGuid", TableGuid ?? ""));
            delCommand.ExecuteNonQuery();
            delCommand.Dispose();
            db.CloseConn();
        }

        /// <summary>
        /// 从basicDB初始化数据
        /// </summary>
        private void InitFromDB()
        {
            //如果没有这个access文件，则不读取
            if (!File.Exists(BasicDBPath)) return;

            // Reads Frame_Config from the basic database, opened with PassWord, and decrypts each
            // value using its own ConfigName as the key. Only the two PDF settings are taken; they
            // go into the same properties the constructor fills from the application settings.
            DB db = new DB(Common.GetConnStr(BasicDBPath, PassWord), DB.ProviderType.Access2007);

            String sql = "select ConfigName,ConfigValue from Frame_Config";

            DataView dv = db.ExecuteDataView(sql);

            db.CloseConn();
            foreach (DataRowView dr in dv)
            {
                string Name = dr["ConfigName"].ToString();
                string Value = dr["ConfigValue"].ToString();
                Value = new ZaldaLio.Common.Trip3DES().DecryptString(Value, Name);

                if (Name == "PDF打开方式")
                {
                    PDFType = Value;
                }
                else if (Name == "PDF显示码")
                {
                    FoxitReaderKey = (Value);
                }
            }
        }

        /// <summary>
        /// XSD检测清单文件
        /// </summary>
        /// <param name="XMLPath">xml路径</param>
        /// <returns>是否检测通过</returns>
        public virtual bool XSDCheckQD(string XMLPath)
        {
            // Project files whose B1 reads "5.0" or "4.0" switch DQInfo to fixed area codes before
            // checking, and this change stays on the object. Any other value keeps the current
            // DQInfo, and an empty DQInfo skips the check.
            string strPingBiaoVersion = Instance.selectversion();
            if (strPingBiaoVersion == "5.0")
            {
                DQInfo = "294";
            }
            else if (strPingBiaoVersion == "4.0")
            {
                DQInfo = "249";
            }
            if (!string.IsNullOrEmpty(DQInfo))
            {
                string strXMLCheckErr1 = CheckQDXML(XMLPath, DQInfo, ProjectType, BiaoDuanType, "");
                if (!string.IsNullOrEmpty(strXMLCheckErr1))
                {
                    // Long reports are cut to 300 characters plus "..." before being shown; a
                    // 450-character report shows its first 300 characters.
                    if (strXMLCheckErr1.Length > 300) strXMLCheckErr1 = strXMLCheckErr1.Substring(0, 300) + "...";
                    ZaldaLio.Common.MsgBox.ShowError("转换失败:清单XML文件存在问题:\r\n" + strXMLCheckErr1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// XSD检测清单文件
        /// </summary>
        /// <param name="XMLPath">xml路径</param>
        /// <param name="BFDQInfo">地区信息</param>
        /// <returns>是否检测通过</returns>
        public virtual bool XSDCheckQD(string XMLPath, string BFDQInfo, string systype)
        {
            if (!string.IsNullOrEmpty(BFDQInfo))
            {
                // Checks against the area code given by the caller instead of DQInfo, and skips
                // the check when it is empty.
                string strXMLCheckErr1 = CheckQDXML(XMLPath, BFDQInfo, ProjectType, BiaoDuanType, "");
                if (!string.IsNullOrEmpty(strXMLCheckErr1))
                {
                    if (strXMLCheckErr1.Length > 300) strXMLCheckErr1 = strXMLCheckErr1.Substring(0, 300) + "...";
                    ZaldaLio.Common.MsgBox.ShowError("转换失败:清单XML文件存在问题:\r\n" + strXMLCheckErr1);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// XSD检测清单文件
        /// </summary>
        /// <param name="XMLPath">xml路径</param>
        /// <param name="systype">系统类型</param>
        /// <returns>是否检测通过</returns>
        public bool XSDCheckQD(string XMLPath, string systype)
        {
            // The check runs only when the SysType property is "1", and the systype argument then
            // selects the check code in the private CheckQDXML. Other SysType values return true
            // without checking.
            if (SysType == "1")
            {
                if (!string.IsNullOrEmpty(DQInfo))
                {
                    string strXMLCheckErr1 = CheckQDXML(XMLPath, DQInfo, ProjectType, BiaoDuanType, "", systype);
                    if (!string.IsNullOrEmpty(strXMLCheckErr1))
                    {
                        if (strXMLCheckErr1.Length > 300) strXMLCheckErr1 = strXMLCheckErr1.Substring(0, 300) + "...";
                        ZaldaLio.Common.MsgBox.ShowError("转换失败:清单XML文件存在问题:\r\n" + strXMLCheckErr1);
                        return false;
                    }
                }
            }
            return true;
        }
        public virtual string CheckQDXML(string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode)
        {
            string errmsg = "";

            List<string> errors = null;
            // The fifth argument of CheckXSDFile is a check code chosen here: one value for
            // SysType "1", and otherwise separate values for QDType 1 and for the rest. Error
            // lines are joined with CRLF and prefixed with errmsg and a colon; no errors gives "".
            if (SysType == "1")
                errors = new AlvorioXSDCheck.FileXSDCheck().CheckXSDFile(XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, "15", strUseZBTempCode, "", "","", ref errmsg);
            else
            {//QDType == 1为投标清单，否则为控制价清单
                if (Instance.QDType == 1)
                    errors = new AlvorioXSDCheck.FileXSDCheck().CheckXSDFile(XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, "16", strUseZBTempCode, "", "","", ref errmsg);
                else
                    errors = new AlvorioXSDCheck.FileXSDCheck().CheckXSDFile(XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, "17", strUseZBTempCode, "", "","", ref errmsg);
            }
            string strMsg = "";
            foreach (string s in errors)
            {
                strMsg += s + "\r\n";
            }
            if (strMsg != "")
            {
                strMsg = errmsg + ":\r\n" + strMsg;
            }
            return strMsg;
        }

        /// <summary>
        /// 清单文件检查方法
        /// </summary>
        /// <param name="XmlFilePath"></param>
        /// <param name="clsDiQu"></param>
        /// <param name="clsProjectType"></param>
        /// <param name="clsBiaoDuanType"></param>
        /// <param name="strUseZBTempCode"></param>
        /// <returns></returns>
        private string CheckQDXML(string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode, string SysType)
        {
            string errmsg = "";
            List<string> errors = null;
            if (SysType == "1")
                errors = new AlvorioXSDCheck.FileXSDCheck().CheckXSDFile(XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, "15", strUseZBTempCode, "", "","", ref errmsg);
            else
            {
                if (Instance.QDType == 1)
                    errors = new AlvorioXSDCheck.FileXSDCheck().CheckXSDFile(XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, "16", strUseZBTempCode, "", "","", ref errmsg);
                else
                    errors = new AlvorioXSDCheck.FileXSDCheck().CheckXSDFile(XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, "17", strUseZBTempCode, "", "","", ref errmsg);
            }
            // Each error line is passed through the writer assembly's GetXSDCheckDesc with "TB"
            // when that method exists, and used unchanged when it does not.
            MethodInfo mi = GetXSDCheckDescMethod();
            string strMsg = "";
            foreach (string s in errors)
            {
                string ss = s;
                if (mi != null) ss = mi.Invoke(null, new object[] { "TB", s }).ToString();
                strMsg += ss + "\r\n";
            }
            if (strMsg != "")
            {
                strMsg = errmsg + ":\r\n" + strMsg;
            }
            return strMsg;
        }


        public virtual string CheckBM(string tablename, string coloum, string BiaoDuanGuid, string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, string where)
        {
            string strRet = "";


            var connStr = Common.GetConnStr(Instance.CurrentProjectFilePath, "");
            var db = new DB(connStr, DB.ProviderType.Access2007);

            //检测重复
            string sql = "select * from " + tablename + " where " + coloum + " in (select " + coloum + " from " + tablename + " group by " + coloum + " having count(" + coloum + ") > 1) ";
            if (where.Length > 0)
            {

                sql += " and " + where;

            }
            DataView dv = null;
            dv = db.ExecuteDataView_Access(sql);
            db.CloseConn();


            // Distinct duplicate values are listed; for example values 01, 01, 02 give one line
            // for 01. When any exist, all of the unit's rows matching where are deleted through
            // ClearData on the shared instance, not only the duplicates, and the message is
            // returned.
            var dt = dv.ToTable(true, coloum);

            if (dv.Count > 0)
            {
                foreach (DataRowView dr in dt.DefaultView)
                    strRet = strRet + @"“" + dr[coloum] + "”存在重复项\n";
                strRet += "请将以上重复项进行删除再进行上传！";
                Instance.ClearData(tablename, DanWeiGCNo, where);
            }
            return strRet;
        }

        /// <summary>
        /// 反射检测方法
        /// </summary>
        /// <returns></returns>
        public MethodInfo GetXSDCheckDescMethod()
        {
            string FileName = QDPDFWriterDllPath;
            Assembly assem = Assembly.LoadFile(FileName);
            if (assem == null) return null;

            // Returns null when the type or the method is missing; callers then keep the raw
            // messages.
            Type t = assem.GetType("QDPDFWriterDlg.QDCheck");
            if (t == null) return null;
            return t.GetMethod("GetXSDCheckDesc");

        }

        /// <summary>
        /// 文件压缩
        /// </summary>
        /// <param name="routePath">压缩文件中条目名称要去掉的路径前缀</param>
        /// <param name="filenameToZip">要压缩的文件列表</param>
        /// <param name="Zipedfiledname">压缩后文件名 如:d:\abc.zip</param>
        /// <param name="CompressionLevel">压缩级别(0无压缩-9压缩比最大)</param>
        /// <param name="password">压缩密码 如果不设置为明文</param>
        /// <param name="comment">注释</param>
        /// <returns>如果返回""表示压缩成功</returns>
        public static string MakeZipFile(string routePath, ArrayList filenameToZip, string Zipedfiledname, int CompressionLevel, string password, string comment)
        {
            try
            {
                // The pattern accepts a drive-letter or UNC path followed by a backslash and a
                // name, such as d:\abc.zip. A bare name like abc.zip is refused: the target is
                // deleted if present and an error text is returned.
                Regex r = new Regex(@"^(([a-zA-Z]:)|(\\{2}\w+)\$?)(\\(\w[\w   ]*.*))");//用于检查压缩文件生成路径上的合法性。文件名的合法性用File.Open去捕获检查。
                if (!r.Match(Zipedfiledname).Success)
                {
                    File.Delete(Zipedfiledname);
                    return "压缩文件的路径有误!";
                }
                ZipOutputStream s = new ZipOutputStream(File.Open(Zipedfiledname, FileMode.Create));
                // A non-empty password encrypts the entries; an empty or null one writes them
                // unencrypted.
                if (password != null && password.Length > 0) //加密
                {
                    s.Password = password;
                }
                if (comment != null && comment.Length > 0)
                {
                    s.SetComment(comment);
                }
                s.SetLevel(CompressionLevel);
                foreach (string filename in filenameToZip)
                {
                    string entryName = filename;
                    System.Windows.Forms.Application.DoEvents();//避免压缩过程中UI界面卡死

                    using (FileStream fs = File.OpenRead(entryName))
                    {
                        // Entry names drop the first routePath.Length characters, so each file
                        // path has to start with routePath. Example: routePath d:\work\ and file
                        // d:\work\a\b.txt give entry a\b.txt.
                        ZipEntry entry = new ZipEntry(entryName.Substring(routePath.Length));

                        entry.DateTime = DateTime.Now;
                        entry.Size = fs.Length;
                        s.PutNextEntry(entry);
                        if (!r.Match(Zipedfiledname).Success)
                        {
                            File.Delete(Zipedfiledname);
                            return "压缩文件目标路径不存在!";
                        }
                        int count;
                        byte[] buffer = new byte[2048];
                        try
                        {
                            do
                            {
                                // Copies in 2048-byte blocks until Read returns 0.
                                count = fs.Read(buffer, 0, buffer.Length);
                                s.Write(buffer, 0, count);
                            } while (count > 0);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }

                        fs.Flush();
                        fs.Close();
                    }
                }
                s.Finish();
                s.Close();
            }
            catch (Exception ex)
            {

                // On any failure the partial archive is deleted and the exception rethrown;
                // success returns "".
                File.Delete(Zipedfiledname);
                throw ex;
            }
            return "";
        }

        /// <summary>
        /// 压缩文件或者文件夹，生成的zip格式文件和本机的WinRar压缩软件兼容
        /// </summary>
        /// <param name="filesPath">要压缩的文件和目录的路径</param>
        /// <param name="zipFilePath">要压缩的zip文件路径</param>
        private static void CreateZipFile(string filesPath, string zipFilePath)
        {

            // A missing source folder is reported on the console and nothing is written.
            if (!Directory.Exists(filesPath))
            {
                Console.WriteLine("Cannot find directory '{0}'", filesPath);
                return;
            }

            try
            {

                // Collects files at the top level and one folder level below; deeper files are not
                // included. Entry names are the paths with the source folder prefix removed.
                List<String> filesList = new List<string>();

                //解析两层目录
                string[] filenames = Directory.GetFiles(filesPath);

                foreach (string file in filenames)
                {

                    filesList.Add(file);
                }

                //第一层目录
                string[] dirs = Directory.GetDirectories(filesPath);
                foreach (string dir in dirs)
                {

                    string[] files = Directory.GetFiles(dir);

                    foreach (string file in files)
                    {
                        filesList.Add(file);
                    }
                }




                string filepath = filesPath + "\\";

                using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFilePath)))
                {

                    s.SetLevel(9); // 压缩质量和压缩速度的平衡点

                    byte[] buffer = new byte[4096];

                    foreach (string file in filesList)
                    {

                        //定义压缩文件里的每一个文件
                        ZipEntry entry = new ZipEntry(file.Replace(filepath, string.Empty));

                        entry.DateTime = DateTime.Now;


                        s.PutNextEntry(entry);
                        using (FileStream fs = File.OpenRead(file))
                        {

                            int sourceBytes;


                            do
                            {

                                sourceBytes = fs.Read(buffer, 0, buffer.Length);

                                s.Write(buffer, 0, sourceBytes);

                            } while (sourceBytes > 0);


                        }

                    }

                    // Directory entries, marked by a trailing '/', are added after the files, one
                    // for each first-level folder.
                    foreach (string dir in dirs)
                    {

                        //定义压缩文件里的每一个目录
                        ZipEntry entry = new ZipEntry(dir.Replace(filepath, string.Empty) + "/");

                        s.PutNextEntry(entry);
                    }


                    s.Finish();

                    s.Close();
                }

            }

            catch (Exception ex)
            {

                // Errors are written to the console and not rethrown.
                Console.WriteLine("Exception during processing {0}", ex);

            }

        }

        /// <summary>
        /// 解压ZIP文件
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="unzipPath"></param>
        public static void UnZipFile(string zipFile, string unzipPath, string password = "")
        {
            // Delegates with no extension filter.
            UnZipFile(zipFile, unzipPath, null, password);
        }

        public static string GetSMJFilePath(string FilePath, string PBZBXMl, string FileCatalog)
        {
            // Builds a new UTF-8 XML file at FilePath whose root element holds copies of the
            // NetFileBT nodes of PBZBXMl whose ZLMC contains FileCatalog. Any existing file at
            // FilePath is deleted first, and each NetFileBT needs a ZLMC attribute.
            if (File.Exists(FilePath))
                File.Delete(FilePath);
            XmlDocument xmlDoc = new XmlDocument();
            XmlDocument xmlNewDoc = new XmlDocument();

            XmlDeclaration xmlDeclaration;
            xmlDeclaration = xmlNewDoc.CreateXmlDeclaration("1.0", "utf-8", null);

            xmlNewDoc.AppendChild(xmlDeclaration);

            XmlElement root = xmlNewDoc.CreateElement("root");
            xmlNewDoc.AppendChild(root);
            xmlDoc.Load(PBZBXMl);

            XmlNodeList xn = xmlDoc.SelectNodes("/XiangMuInfo/BiaoShu/NetFile/NetFileBT");
            for (int i = 0; i < xn.Count; i++)
            {
                if (xn[i].Attributes["ZLMC"].Value.ToString().Contains(FileCatalog))
                {
                    // Xh is removed from the loaded source document in memory before the copy; the
                    // source file on disk is not rewritten.
                    xn[i].Attributes.Remove(xn[i].Attributes["Xh"]);
                    XmlNode twonode = xmlNewDoc.ImportNode(xn[i], true);

                    root.AppendChild(twonode);
                }

            }
            xmlNewDoc.Save(FilePath);
            return FilePath;

        }
        /// <summary>
        /// 解压ZIP文件
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="unzipPath"></param>
        public static void UnZipFile(string zipFile, string unzipPath, string[] allowFiles, string password)
        {
            // Extracts into unzipPath, creating the folder if needed.
            if (!Directory.Exists(unzipPath))
            {
                Directory.CreateDirectory(unzipPath);
            }
            ArrayList arlAllowFiles;
            if (allowFiles == null)
            {
                arlAllowFiles = new ArrayList();
            }
            else
            {
                arlAllowFiles = new ArrayList(allowFiles);
            }
            try
            {
                Encoding gb2312 = Encoding.GetEncoding("gbk");
                // ZipConstants.DefaultCodePage is static, so switching it to GBK for entry names
                // affects every later SharpZipLib operation in the process.
                ZipConstants.DefaultCodePage = gb2312.CodePage;
                ZipInputStream s = new ZipInputStream(File.OpenRead(zipFile));
                if (!String.IsNullOrEmpty(password)) s.Password = password;

                string baseDir = Path.GetFullPath(unzipPath);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())) baseDir += Path.DirectorySeparatorChar;

                ZipEntry theEntry;

                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string entryPath = Path.GetFullPath(Path.Combine(baseDir, theEntry.Name));
                    // Entries whose resolved path leaves the target folder, such as ..\x.txt, are
                    // skipped.
                    if (!entryPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string directoryName = Path.GetDirectoryName(entryPath);
                    string fileName = Path.GetFileName(theEntry.Name);
                    string ext = Path.GetExtension(theEntry.Name);

                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // Directory entries have an empty file name and only create folders.
                    if (fileName != String.Empty)
                    {
                        if (ext.Length > 0) ext = ext.Substring(1);
                        // The filter compares extensions without the dot and case-sensitively:
                        // allowFiles {"xml"} keeps a.xml but skips a.XML and a.pdf. An empty list
                        // keeps everything.
                        if (arlAllowFiles != null && arlAllowFiles.Count > 0 && !(arlAllowFiles.Contains(ext)))
                        {
                            continue;
                        }
                        FileStream streamWriter = File.Create(entryPath);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                s.Close();
            }
            catch
            {
                //解压RAR文件

                var ext = Path.GetExtension(zipFile);
                // Any failure is treated as a RAR archive. The target becomes the archive path
                // with its extension removed, e.g. c:\d\a.rar extracts into c:\d\a, beside the
                // archive rather than into unzipPath. The filter and password are not passed on.
                var patch = Path.GetFullPath(zipFile).Replace(ext, "");
                UnRar(patch, zipFile);
            }
        }

        /// <summary>
        /// 使用WINRAR解压RAR包文件
        /// </summary>
        /// <param name="patch">要解压到的文件夹路径</param>
        /// <param name="rarName">rar文件路径</param>
        public static void UnRar(string patch, string rarName)
        {
            try
            {
                // Runs the RAR extractor from the Driver folder with the X command and both paths
                // quoted, in a hidden window, and returns after the process exits; the exit code
                // is not read.
                string WinRarPath = System.Windows.Forms.Application.StartupPath + "\\Driver\\" + "WinRAR.exe";
                string arguments = String.Format("X \"" + rarName + "\" \"" + patch + "\"");

                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.FileName = WinRarPath;
                startInfo.Arguments = arguments;
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo = startInfo;
                process.Start();
                process.WaitForExit();//阻塞进程，解压完成以后继续
                process.Close();
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// 更新甘肃项目
        /// </summary>
        /// <param name="isZJ"></param>
        public void UpdateZJ(string isZJ)
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            // ExecuteNoQuery_Access returns the affected-row count. Zero means the table had no
            // rows, so the statement is replaced by an insert of one row.
            string sql = "update Sys_OperationLog set [BelongXiaQuCode]='" + isZJ + "'";

            int result = db.ExecuteNoQuery_Access(sql);//如果更新失败说明没有记录，新增记录。
            if (result == 0)
                sql = "insert into Sys_OperationLog ( [BelongXiaQuCode]) values('" + isZJ + "')";
            db.ExecuteNoQuery_Access(sql);

            db.CloseConn();
        }

        /// <summary>
        /// 查询甘肃项目
        /// </summary>
        public DataView SelectZJ()
        {
            var connStr = Common.GetConnStr(CurrentProjectFilePath, "");

            var db = new DB(connStr, DB.ProviderType.Access2007);
            string sql = "select [BelongXiaQuCode] from Sys_OperationLog ";

            DataView dv = db.ExecuteDataView(sql);
            db.CloseConn();
            return dv;

        }

        public bool checkCj(string cj, string projectType)
        {
            // Parses a setting made of type:flag pairs. Example: "1:1,3:0" is true for project
            // type 1 and false for 3, and a single pair "3:1" is true for 3. Without ':' the whole
            // value decides: "1" is true and anything else false. In a comma list every entry
            // needs a ':'.
            if (cj.Contains(":"))
            {
                bool isHave = false;
                if (cj.Contains(","))
                {
                    string[] cjarr = cj.Split(',');
                    foreach (string s in cjarr)
                    {
                        if (s.Split(':')[0] == projectType && s.Split(':')[1] == "1")
                        {
                            isHave = true;
                        }
                    }
                    return isHave;
                }
                else
                {
                    if (cj.Split(':')[0] == projectType && cj.Split(':')[1] == "1")
                    {
                        return true;
                    }

                }
            }
            else
            {
                if (cj == "1")
                {
                    return true;
                }
                else if (cj == "2")
                    return false;
            }

            return false;
        }
    }
}
