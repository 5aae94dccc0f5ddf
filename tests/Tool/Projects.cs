/*
 * Builds test fixtures through the tool's own classes. It makes project files, a bid project from
 * a tender's bill, .xls workbooks written with NPOI, imported bill rows, the opened window, and
 * tree and count lookups. Every helper works on ConvertContext.Instance or on the context passed
 * to it. NewProject resets that instance's SysType, ProjectType, DQInfo and file path each time,
 * so a case calls it before anything reads them. Files go to the temp folder under fresh GUID
 * names.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalneNix;
using GalneNix.Bizlogic;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Tests.Tool
{
    /// <summary>Project files, workbooks and windows made for the tool's tests through the tool's own classes.</summary>
    public static class Projects
    {
        /// <summary>
        /// A header row and two data rows. ImportBill overwrites the header row with column
        /// numbers.
        /// </summary>
        public static readonly string[][] BillSheet =
        {
            new[] { "序号", "项目编码", "项目名称", "项目特征描述", "计量单位", "工程量" },
            new[] { "1", "010101001001", "平整场地", "一类土", "m2", "120.5" },
            new[] { "2", "010101002001", "挖一般土方", "三类土", "m3", "86" }
        };

        /// <summary>A new project file with its section and units 01 > 0101, 0102, made as FormNewZB makes them.</summary>
        public static ConvertContext NewProject(string sysType = "1", string projectType = "1", params string[] units)
        {
            // Fails early unless the region plug-in's context is the shared instance.
            ConvertContext ctx = ConvertContext.Instance;
            Assert.Equal("ObraVan.ConvertContext", ctx.GetType().FullName);
            ctx.SysType = sysType;
            ctx.ProjectType = projectType;
            ctx.DQInfo = "00";
            // ".ezcp" is used for SysType "1" and ".etcp" for any other value.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + (sysType == "1" ? ".ezcp" : ".etcp"));
            GalneNix.Bizlogic.Common.GenProjectFile(path);
            ctx.CurrentProjectFilePath = path;
            ctx.addDataToDB("XM-01", "综合楼工程", "某建设单位", projectType);
            ctx.AddGCToDB("01", "综合楼", "", "");
            // Units are given as "code:name", and none means 0101 and 0102. A unit without ':'
            // throws IndexOutOfRangeException, and a name containing ':' is cut at it.
            foreach (string unit in units.Length == 0 ? new[] { "0101:土建", "0102:安装" } : units)
                ctx.AddGCToDB(unit.Split(':')[0], unit.Split(':')[1], "1", "01");
            return ctx;
        }

        /// <summary>A bid project made as StartTB makes it from the bill of a new tender project (NewProject's units).</summary>
        public static ConvertContext BidProject(string projectType = "3")
        {
            ConvertContext ctx = NewProject("1", projectType);
            // The tender's bill is taken as bytes before the context moves to the new file.
            byte[] bill = ctx.ExortEco();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".etcp");
            GalneNix.Bizlogic.Common.GenProjectFile(path);
            ctx.CurrentProjectFilePath = path;
            // SysType is switched to "2" before the import.
            ctx.SysType = "2";
            ctx.ImportZBQD(bill);
            return ctx;
        }

        /// <summary>
        /// Writes each (sheet, rows) pair as a sheet of string cells to a new .xls file and returns
        /// its path.
        /// </summary>
        public static string Workbook(params (string sheet, string[][] rows)[] sheets)
        {
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            HSSFWorkbook book = new HSSFWorkbook();
            foreach (var (name, rows) in sheets)
            {
                ISheet sheet = book.CreateSheet(name);
                for (int r = 0; r < rows.Length; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
                }
            }
            using (FileStream fs = File.Create(xls)) book.Write(fs);
            return xls;
        }

        /// <summary>Imports the bill sheet's two rows into a unit's table as the import screen does: mapping row first, rows typed 1.</summary>
        public static int ImportBill(ConvertContext ctx, string tableGuid, string unitNo, string unitName)
        {
            ImportExcelData excel = new ImportExcelData();
            excel.InitWorkbook(Workbook(("清单", BillSheet)));
            DataTable dt = excel.ExcelToDataTable("清单");
            dt.Columns.Add("FF");
            // Row 0 becomes the mapping row, numbering sheet columns 1 to 6 against the header's
            // Col.
            for (int c = 0; c < 6; c++) dt.Rows[0][c] = (c + 1).ToString();
            // FF types each data row, and "1" makes both of them bill rows.
            dt.Rows[1]["FF"] = "1";
            dt.Rows[2]["FF"] = "1";
            string error;
            int skipped;
            // The header and the target table both come from tableGuid's configuration. A guid
            // without configuration throws.
            int count = ctx.ImportTable(dt, ctx.GetTableHeaderInfo(tableGuid).Table, ctx.GetTableInfo(tableGuid)[0]["SaveDateTable"].ToString(),
                ctx.BiaoDuanGuid, ctx.DanWeiGuid, unitNo, unitName, out error, out skipped);
            // Any import error fails the case here.
            Assert.Equal("", error);
            return count;
        }

        /// <summary>The project's window as the host opens it, shown.</summary>
        public static MainForm Open(ConvertContext ctx)
        {
            // GetFrm creates the window by name with the project path as argument.
            MainForm main = (MainForm)new GalneNix.Bizlogic.Common().GetFrm("MainForm", new[] { ctx.CurrentProjectFilePath });
            Ui.Show(main);
            return main;
        }

        /// <summary>Selects the tree node whose tag is tag ("BD*", "DX*01", "DW*0101").</summary>
        public static void Select(MainForm main, string tag)
        {
            TreeView tree = Ui.Get<TreeView>(main, "treeView1");
            // First throws if no node has this tag, and a node with a null Tag makes ToString
            // throw.
            tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Tag.ToString() == tag);
            Ui.Pump();
        }

        public static TreeNode[] Nodes(TreeNodeCollection nodes)
        {
            // Flattens the tree parent first, each node followed by all its descendants.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes))).ToArray();
        }

        public static int Count(ConvertContext ctx, string sql)
        {
            // A connection is opened per call and closed once the value is read.
            DB db = new DB(GalneNix.Bizlogic.Common.GetConnStr(ctx.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            int n = db.ExecuteToInt(sql);
            db.CloseConn();
            return n;
        }
    }
}
