/*
 * Shows review-error counts for the current section and bidder and exports review results to
 * Excel. On load, each tagged LinkLabel in groupBox2 gets a row count from the table its Tag
 * names, filtered by the BiaoDuanGuid and DanWeiGuid on the shared ConvertContext singleton, and
 * ds is filled with unfiltered copies of several tables. The export button asks for a path, stores
 * it on ConvertContext and calls EptExcel, which builds a summary table through Sheet_qbjghz and a
 * mapped list-compliance table through Sheet_qdfhxjc and getqdfhxjc, then hands both to
 * ExportToExcel. DataSetToExcel and GetValue form a separate static path that writes any DataSet
 * to an xlsx workbook; nothing in this class calls them.
 */
using System;
using System.ComponentModel;
using GalneNix.Bizlogic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NPOI.HSSF.Util;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.Data.OracleClient;
using System.Resources;

namespace GalneNix
{
    /// <summary>
    /// Each method that reads the database builds its own DB from the current project file path, so
    /// while EptExcel holds one connection open, Sheet_qbjghz opens and closes a second one.
    /// </summary>
    public class QBMainForm : Form
    {
        #region 控件
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.LinkLabel linkLabel71;
        private System.Windows.Forms.LinkLabel linkLabel72;
        private System.Windows.Forms.Label label106;
        private System.Windows.Forms.Label label108;
        private System.Windows.Forms.LinkLabel linkLabel45;
        private System.Windows.Forms.LinkLabel linkLabel40;
        private System.Windows.Forms.LinkLabel linkLabel39;
        private System.Windows.Forms.LinkLabel linkLabel37;
        private System.Windows.Forms.LinkLabel linkLabel36;
        private System.Windows.Forms.LinkLabel linkLabel34;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label45;
        protected System.Windows.Forms.Label label43;
        protected System.Windows.Forms.Label label42;
        private System.Windows.Forms.Panel panel1;
        private Label label1;
        /// <summary>
        /// Filled by QBMainForm_Load with one DataTable per listed source table, each named after
        /// that table; it stays null until the form has loaded, and nothing in this class reads it
        /// afterwards.
        /// </summary>
        public DataSet ds = null;
        protected Alvorio.CtlSkin.EpButton btnQR;
        #endregion
        #region 变量
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region 构造器
        /// <summary>
        /// The constructor only builds the controls; the counts and ds are filled later, when the
        /// Load event fires.
        /// </summary>
        public QBMainForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        #endregion

        #region Main表单的窗体加载
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; a null value
        /// becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Runs when the form loads, so the counts reflect the section and bidder held on
        /// ConvertContext at that moment; changing them later does not refresh the labels.
        /// </summary>
        private void QBMainForm_Load(object sender, EventArgs e)
        {
            // The connection string is built from the project file path on ConvertContext, so the
            // form reads whichever project database is current when it loads.
            DB db = new DB(Common.GetConnStr(ConvertContext.Instance.BFCurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            // Only direct children of groupBox2 are visited, and the type test skips plain Labels
            // and the export button.
            foreach (var c in groupBox2.Controls)
            {
                int count = 0;
                //获取控件的类型
                if (c is LinkLabel)
                {
                    // A LinkLabel whose Tag is null throws here, so every LinkLabel in the group
                    // box needs a Tag, even an empty one, which skips it.
                    if (((LinkLabel)c).Tag.ToString() == "")
                    {
                        continue;
                    }
                    else if (((LinkLabel)c).Tag.ToString() == "PingBiao_TB_QingDanItem")
                    {
                        // Counts list items whose composite unit price rounds to zero at six
                        // decimal places, so a price of 0.0000004 still counts as zero while
                        // 0.000001 does not.
                        count = db.ExecuteToInt("select count(*) from PingBiao_TB_QingDanItem where round(ZongHeUnitPrice*1000000)=0 and BiaoDuanGuid='" + SqlText(ConvertContext.Instance.BiaoDuanGuid) + "' and DanWeiGuid='" + SqlText(ConvertContext.Instance.DanWeiGuid) + "'");
                    }
                    else if (((LinkLabel)c).Tag.ToString() == "PingBiao_Eval_QuFeiErrors")
                    {
                        // Only fee errors where the calculated amount and the bid amount differ by
                        // more than 0.5 are counted; a gap of exactly 0.5 is not an error.
                        count = db.ExecuteToInt("select count(*) from PingBiao_Eval_QuFeiErrors where BiaoDuanGuid='" + SqlText(ConvertContext.Instance.BiaoDuanGuid) + "' and DanWeiGuid='" + SqlText(ConvertContext.Instance.DanWeiGuid) + "'and abs(CalJE-TouBiaoJE)>0.5");
                    }
                    else if (((LinkLabel)c).Tag.ToString() == "PingBiao_Eve_Resource")//资源储量评价
                    {
                        // This builds the same query the general branch below would build for this
                        // tag.
                        count = db.ExecuteToInt("select count(*) from PingBiao_Eve_Resource where BiaoDuanGuid='" + SqlText(ConvertContext.Instance.BiaoDuanGuid) + "' and DanWeiGuid='" + SqlText(ConvertContext.Instance.DanWeiGuid) + "'");
                    }
                    else
                    {
                        // Any other tag is used directly as the table name, so each LinkLabel in
                        // the group box must carry a Tag that names a table with BiaoDuanGuid and
                        // DanWeiGuid columns, or the count query fails.
                        count = db.ExecuteToInt("select count(*) from " + ((LinkLabel)c).Tag?.ToString() + " where BiaoDuanGuid='" + SqlText(ConvertContext.Instance.BiaoDuanGuid) + "' and DanWeiGuid='" + SqlText(ConvertContext.Instance.DanWeiGuid) + "'");
                    }
                    string countText = "0";
                    try
                    {
                        countText = count.ToString();
                    }
                    catch
                    {
                    }
                    ((LinkLabel)c).Text = countText + "条";
                }
            }


            #region 组装导出数据源
            // These tables are loaded whole, without the section and bidder filter the counts use,
            // so ds holds rows for every section and bidder.
            string[] tables = new string[] { "PingBiao_Eval_QingDanAccordCheck", "PingBiao_Eval_OtherAccordCheck", "PingBiao_Eval_MathErrors", "PingBiao_Eval_QuFeiCheck", "PingBiao_Eval_QuFeiErrors", "PingBiao_Eve_Resource", "PingBiao_TB_QingDanItem", "PingBiao_Eval_MeasureAccordCheck" };
            // A fresh DataSet replaces any earlier one, so a repeated load never adds a second
            // table with the same name, which Tables.Add would reject.
            ds = new DataSet();
            foreach (string tName in tables)
            {
                string sql = "select * from " + tName;
                DataView dv = db.ExecuteDataView(sql);
                DataTable dt = dv.ToTable();
                // Renaming each copy after its source lets ds.Tables be indexed by the database
                // table name, whatever name ExecuteDataView gave the view's table.
                dt.TableName = tName;
                ds.Tables.Add(dt);
            }
            #endregion
            // The connection is closed only on the normal path; an exception in a query above
            // leaves it open and escapes the Load handler.
            db.CloseConn();
        }
        #endregion

        #region 导出
        /// <summary>
        /// Cancelling the dialog does nothing. Errors raised by the dialog, or any that escape an
        /// override of EptExcel, are shown in one message box.
        /// </summary>
        private void btnQR_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = "清标结果.xls";
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so later relative paths do not depend on where the user browsed.
            sfd.RestoreDirectory = true;
            sfd.Filter = "Excel文件(*.xls)|*.xls";
            try
            {
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen path is kept on the shared context as well as passed on, so other
                    // code reading SaveExcelPath sees the last export target.
                    ConvertContext.Instance.SaveExcelPath = sfd.FileName.ToString();
                    // The check keeps an empty path from reaching EptExcel.
                    if (!String.IsNullOrEmpty(ConvertContext.Instance.SaveExcelPath))
                    {
                        EptExcel(ConvertContext.Instance.SaveExcelPath);
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("清标结果导出失败" + ex.Message);
            }
        }


        /// <summary>
        /// Builds the summary sheet and the list-compliance sheet, writes them to filepath, then
        /// opens the folder that holds the file. Any failure is reported with a generic message and
        /// the exception text is dropped.
        /// </summary>
        public virtual void EptExcel(string filepath)
        {
            // Declared before the try so the finally block can close the connection on success and
            // on failure; the null check covers a failure while the DB is being constructed.
            DB db = null;
            try
            {
                //数据库
                db = new DB(Common.GetConnStr(ConvertContext.Instance.BFCurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                // All three tables are queried, but only the list-compliance table becomes a
                // sheet; the other two results are read and discarded.
                string[] mergeTables = new string[] { "PingBiao_Eval_QingDanAccordCheck", "PingBiao_Eval_MathErrors", "PingBiao_Eval_MeasureAccordCheck" };
               
                //sheet1 汇总表
                DataSet printds = new DataSet();
                // The summary table is added first, so it is the first table in printds.
                DataTable dt1 = Sheet_qbjghz();
                printds.Tables.Add(dt1);

                //组装sheet2 
                foreach (string tName in mergeTables)
                {
                    string sql = "select * from " + tName;
                    DataView dv = db.ExecuteDataView(sql);
                    DataTable dt = dv.ToTable();
                    dt.TableName = tName;
                    // Only the list-compliance table is converted. Reassigning dt1 does not remove
                    // the summary table, which is already in printds.
                    if (tName == "PingBiao_Eval_QingDanAccordCheck")
                    {
                        dt1 = Sheet_qdfhxjc(dt);
                        printds.Tables.Add(dt1);
                    }
                }

                // At this point printds holds two tables: the summary and the list-compliance
                // sheet.
                GalneNix.Bizlogic.ExportToExcel.Export(printds, filepath);
                // Reached only when Export returns without throwing; a failure in Export skips
                // both this message and the opening of the folder.
                MessageBox.Show("清标结果导出完成！");


                // Opening the folder comes after the success message, so the user dismisses the
                // message before the folder appears.
                string directorypath = Path.GetDirectoryName(filepath);
                try { Process.Start(directorypath); } catch (System.ComponentModel.Win32Exception) { } // no file manager (Mono without one): the file is written
            }
            catch (Exception) { MessageBox.Show("清标结果导出失败"); }
            finally { if (db != null) db.CloseConn(); }
        }
        /// <summary>
        /// Builds the one-row summary sheet. The count covers the whole list-compliance table, not
        /// only the current section and bidder, so it can differ from the number shown on the form.
        /// </summary>
        public virtual DataTable Sheet_qbjghz()
        {
            //创建导出标表
            DataTable table = new DataTable();
            table.TableName = "清标结果汇总表";
            table.Columns.Add("清标项", typeof(string));
            table.Columns.Add("清标项错误个数", typeof(int));
            // This opens a connection of its own, separate from the one EptExcel keeps open while
            // it calls this method.
            DB db = new DB(Common.GetConnStr(ConvertContext.Instance.BFCurrentProjectFilePath, ""), DB.ProviderType.Access2007);
            DataRow row = table.NewRow();

            row["清标项"] = "清单符合性检查";
            int count1 = db.ExecuteToInt("select count(*) from PingBiao_Eval_QingDanAccordCheck");
            // The column is typed int; the string is converted back to int when it is assigned.
            row["清标项错误个数"] = Convert.ToString(count1);

            table.Rows.Add(row);

            db.CloseConn();
            return table;
        }
        /// <summary>
        /// Maps raw list-compliance rows to the exported column layout; dt must have the
        /// DanWeiGCNo, DanWeiGCName, QingDanNO, QingDanName, ErrorType, ErrorContent and
        /// RightContent columns, in any order.
        /// </summary>
        public DataTable Sheet_qdfhxjc(DataTable dt)
        {
            // The output columns are fixed and in display order; each source column is read by
            // name, so the column order in dt does not matter.
            DataTable table = new DataTable();
            table.TableName = "清单符合性检查";
            table.Columns.Add("单位工程编号", typeof(string));
            table.Columns.Add("单位工程名称", typeof(string));
            table.Columns.Add("清单项编码", typeof(string));
            table.Columns.Add("清单项名称", typeof(string));
            table.Columns.Add("不符合原因", typeof(string));
            table.Columns.Add("错误项", typeof(string));
            table.Columns.Add("正确项", typeof(string));
            // With no sort or filter set on DefaultView, rows come out in the table's own row
            // order.
            foreach (DataRowView row in dt.DefaultView)
            {
                DataRow dr = table.NewRow();
                // Convert.ToString turns a DBNull cell into an empty string, so missing values
                // export as blank cells.
                dr["单位工程编号"] = Convert.ToString(row["DanWeiGCNo"]);
                dr["单位工程名称"] = Convert.ToString(row["DanWeiGCName"]);
                dr["清单项编码"] = Convert.ToString(row["QingDanNO"]);
                dr["清单项名称"] = Convert.ToString(row["QingDanName"]);
                // If ErrorType is stored as a number, Convert.ToString gives its digits; for
                // example, 3 becomes "3", which matches a case in getqdfhxjc.
                string ErrorType=Convert.ToString(row["ErrorType"]);
                // The error code is turned into readable reasons here, so the sheet shows text
                // rather than the stored code.
                string ErrorReason= getqdfhxjc(ErrorType);
                dr["不符合原因"] = ErrorReason;
                dr["错误项"] = Convert.ToString(row["ErrorContent"]);
                dr["正确项"] = Convert.ToString(row["RightContent"]);
                table.Rows.Add(dr);
            }
            return table;
        }

        /// <summary>
        /// Maps a stored error code to its reason text. Numeric codes stand for fixed combinations
        /// of errors, for example "3" is unit plus quantity. Text codes map to themselves. Any
        /// unknown or empty code gives an empty string.
        /// </summary>
        public virtual string getqdfhxjc(string ErrorType)
        {
            string reason = "";
            // Matching is exact and case-sensitive: a code with surrounding spaces, such as " 3",
            // matches no case and gives an empty reason.
            switch (ErrorType)
            {
                // The numeric cases are not in numeric order. Each case stands alone, so their
                // order does not change any result.
                case "10": reason="名称错误、项目特征错误、单位错误、数量错误";
                    break;
                case "11": reason = "名称错误、项目特征错误、单位错误";
                    break;
                case "14": reason = "名称错误、项目特征错误";
                    break;
                case "5": reason = "名称错误";
                    break;
                case "1": reason = "名称错误、单位错误、数量错误";
                    break;
                case "2": reason = "名称错误、单位错误";
                    break;
                case "4": reason = "名称错误、数量错误";
                    break;
                case "12": reason = "项目特征错误、单位错误、数量错误";
                    break;
                case "15": reason = "项目特征错误、单位错误";
                    break;
                case "16": reason = "项目特征错误、数量错误";
                    break;
                case "17": reason = "项目特征错误";
                    break;
                case "3": reason = "单位错误、数量错误";
                    break;
                case "6": reason = "单位错误";
                    break;
                case "7": reason = "数量错误";
                    break;
                case "18": reason = "清单重复";
                    break;
                case "13": reason = "名称错误、项目特征错误、数量错误";
                    break;
                case "19": reason = "单价措施重复";
                    break;
                case "8": reason = "缺项";
                    break;
                case "9": reason = "多项";
                    break;
                // From here on each text code maps to itself, so stored text passes through
                // unchanged only when it is one of these listed values.
                case "清单标题缺项目": reason = "清单标题缺项目";
                    break;
                case "清单标题多项目": reason = "清单标题多项目";
                    break;
                case "甲供材料缺项目": reason = "甲供材料缺项目";
                    break;
                case "甲供材料多项目": reason = "甲供材料多项目";
                    break;
                case "暂估材料缺项目": reason = "暂估材料缺项目";
                    break;
                case "暂估材料多项目": reason = "暂估材料多项目";
                    break;
                case "计日工缺项目": reason = "计日工缺项目";
                    break;
                case "计日工多项目": reason = "计日工多项目";
                    break;
                case "暂列金额多项目": reason = "暂列金额多项目";
                    break;
                case "暂列金额缺项目": reason = "暂列金额缺项目";
                    break;
                case "专业工程暂估价缺项目": reason = "专业工程暂估价缺项目";
                    break;
                case "专业工程暂估价多项目": reason = "专业工程暂估价多项目";
                    break;
                case "清单标题重复": reason = "清单标题重复";
                    break;
            }
            return reason;
        }
        /// <summary>
        /// 导出数据Excel
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static bool DataSetToExcel(DataSet ds, string Path)
        {
            // result becomes true only after Write finishes inside the using block. Any exception
            // propagates to the caller, so the method never returns false.
            bool result = false;
            FileStream file = null;
            // One workbook gets one sheet per DataTable, in the order of ds.Tables.
            XSSFWorkbook workbook = new XSSFWorkbook();
            for (int t = 0; t < ds.Tables.Count; t++)
            {
                // The sheet is named straight from TableName, so two tables with the same name
                // make NPOI throw on the second CreateSheet.
                XSSFSheet sheet = (XSSFSheet)workbook.CreateSheet(ds.Tables[t].TableName);
                XSSFCellStyle dateStyle = (XSSFCellStyle)workbook.CreateCellStyle();
                XSSFDataFormat format = (XSSFDataFormat)workbook.CreateDataFormat();
                dateStyle.DataFormat = format.GetFormat("yyyy-mm-dd");
                // r is always 0 here, so the header row is always written and data starts at row
                // 1.
                int r = 0;
                if (r == 0)
                {
                    XSSFRow headerRow = (XSSFRow)sheet.CreateRow(0);
                    //设置列头样式
                    XSSFCellStyle headStyle = (XSSFCellStyle)workbook.CreateCellStyle();
                    XSSFFont font = (XSSFFont)workbook.CreateFont();
                    // Boldweight 700 is the bold weight, so the header row is bold 10-point text.
                    font.FontHeightInPoints = 10;
                    font.Boldweight = 700;
                    headStyle.SetFont(font);
                    //创建列头标题
                    string tableName = ds.Tables[t].TableName;
                    // Only these two table names get display titles; any other table shows its own
                    // TableName across its header row.
                    if (tableName == "PingBiao_Eval_QingDanAccordCheck")
                    {
                        tableName = "清单符合性检查错误";
                    }
                    else if (tableName == "PingBiao_TB_QingDanItem")
                    {
                        tableName = "清单项检查为0";
                    }
                    for (int i = 0; i < ds.Tables[t].Columns.Count; i++)
                    {
                        // Every header cell gets the table's display name, not the column name, so
                        // the first row repeats one title across all columns.
                        headerRow.CreateCell(i).SetCellValue(tableName);
                        headerRow.GetCell(i).CellStyle = headStyle;
                    }
                    r = 1;
                }
                foreach (DataRow row in ds.Tables[t].Rows)
                {
                    // r continues from 1 after the header, so the first data row has index 1 and
                    // each table's rows are consecutive.
                    XSSFRow dataRow = (XSSFRow)sheet.CreateRow(r);
                    foreach (DataColumn column in ds.Tables[t].Columns)
                    {
                        // Cells are placed by column ordinal, so the output column order matches
                        // the DataTable's column order.
                        XSSFCell newCell = (XSSFCell)dataRow.CreateCell(column.Ordinal);

                        // The cell type comes from the runtime value, so a DBNull in any column
                        // falls through to an empty cell.
                        string typeName = row[column].GetType().FullName.ToString();
                        // Values are always written as strings, so numbers and dates land in Excel
                        // as text and the date style above is never applied.
                        newCell.SetCellValue(GetValue(row[column].ToString(), typeName));
                    }
                    r++;
                }
            }
            // The workbook is written in the xlsx format, whatever extension Path has.
            using (file = File.Create(Path))
            {

                // File.Create overwrites any existing file at Path before the workbook is written.
                workbook.Write(file);
                result = true;
            }
            return result;
        }
        /// <summary>
        ///  数据类型转换
        /// </summary>
        /// <param name="cellValue"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetValue(string cellValue, string type)
        {
            // Parses the text into the type named by type and returns that value's ToString; for
            // example, a System.Boolean cell holding "True" returns "True", while "yes" fails the
            // parse and returns "False".
            object val = string.Empty;
            switch (type)
            {
                case "System.String"://字符串类型
                    val = cellValue;
                    break;
                case "System.DateTime"://日期类型
                    DateTime dateV;
                    // A failed parse leaves dateV at DateTime.MinValue, so unparseable date text
                    // comes back as that value's text, not as an empty string.
                    DateTime.TryParse(cellValue, out dateV);
                    val = dateV;
                    break;
                case "System.Boolean"://布尔型
                    bool boolV = false;
                    bool.TryParse(cellValue, out boolV);
                    val = boolV;
                    break;
                case "System.Int16"://整型
                case "System.Int32":
                case "System.Int64":
                case "System.Byte":
                    int intV = 0;
                    int.TryParse(cellValue, out intV);
                    val = intV;
                    break;
                case "System.Decimal"://浮点型
                case "System.Double":
                    double doubV = 0;
                    double.TryParse(cellValue, out doubV);
                    val = doubV;
                    break;
                case "System.DBNull"://空值处理
                    val = ("");
                    break;
                // Types not listed above, such as Guid or byte[], also give an empty string, the
                // same as DBNull.
                default:
                    val = ("");
                    break;
            }
            return val.ToString();
        }




        #endregion
        #region 释放所有正在使用的资源。
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components, and btnQR is constructed with it.
            // base.Dispose then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Besides layout, the Tag set on each LinkLabel here decides which table QBMainForm_Load
        /// counts for it. Only linkLabel34 stays visible, so the other counts are computed but
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GalneNix.QBMainForm));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnQR = new Alvorio.CtlSkin.EpButton(this.components);
            label1 = new System.Windows.Forms.Label();
            this.linkLabel71 = new System.Windows.Forms.LinkLabel();
            this.linkLabel72 = new System.Windows.Forms.LinkLabel();
            this.label106 = new System.Windows.Forms.Label();
            this.label108 = new System.Windows.Forms.Label();
            this.linkLabel45 = new System.Windows.Forms.LinkLabel();
            this.linkLabel40 = new System.Windows.Forms.LinkLabel();
            this.linkLabel39 = new System.Windows.Forms.LinkLabel();
            this.linkLabel37 = new System.Windows.Forms.LinkLabel();
            this.linkLabel36 = new System.Windows.Forms.LinkLabel();
            this.linkLabel34 = new System.Windows.Forms.LinkLabel();
            this.label51 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            this.groupBox2.SuspendLayout();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.groupBox2.Controls.Add(this.btnQR);
            this.groupBox2.Controls.Add(label1);
            this.groupBox2.Controls.Add(this.linkLabel71);
            this.groupBox2.Controls.Add(this.linkLabel72);
            this.groupBox2.Controls.Add(this.label106);
            this.groupBox2.Controls.Add(this.label108);
            this.groupBox2.Controls.Add(this.linkLabel45);
            this.groupBox2.Controls.Add(this.linkLabel40);
            this.groupBox2.Controls.Add(this.linkLabel39);
            this.groupBox2.Controls.Add(this.linkLabel37);
            this.groupBox2.Controls.Add(this.linkLabel36);
            this.groupBox2.Controls.Add(this.linkLabel34);
            this.groupBox2.Controls.Add(this.label51);
            this.groupBox2.Controls.Add(this.label48);
            this.groupBox2.Controls.Add(this.label46);
            this.groupBox2.Controls.Add(this.label45);
            this.groupBox2.Controls.Add(this.label43);
            this.groupBox2.Controls.Add(this.label42);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.groupBox2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.groupBox2.Size = new System.Drawing.Size(608, 433);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            // 
            // btnQR
            // 
            this.btnQR.BackColor = System.Drawing.SystemColors.MenuBar;
            this.btnQR.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnQR.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnQR.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnQR.Font = new System.Drawing.Font("宋体", 8F);
            this.btnQR.ForeColor = System.Drawing.Color.Black;
            this.btnQR.Location = new System.Drawing.Point(388, 345);
            this.btnQR.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnQR.Name = "btnQR";
            this.btnQR.Size = new System.Drawing.Size(99, 34);
            this.btnQR.TabIndex = 35;
            this.btnQR.Text = "一键导出";
            this.btnQR.UseVisualStyleBackColor = false;
            this.btnQR.Click += new System.EventHandler(this.btnQR_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("宋体", 13F);
            label1.Location = new System.Drawing.Point(201, 42);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(98, 22);
            label1.TabIndex = 33;
            label1.Text = "清标错误";
            // 
            // linkLabel71
            // 
            this.linkLabel71.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel71.AutoSize = true;
            this.linkLabel71.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel71.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel71.Location = new System.Drawing.Point(983, 121);
            this.linkLabel71.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel71.Name = "linkLabel71";
            this.linkLabel71.Size = new System.Drawing.Size(38, 15);
            this.linkLabel71.TabIndex = 32;
            this.linkLabel71.Tag = "PingBiao_Eve_Resource";
            this.linkLabel71.Text = "__条";
            this.linkLabel71.Visible = false;
            // 
            // linkLabel72
            // 
            this.linkLabel72.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel72.AutoSize = true;
            this.linkLabel72.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel72.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel72.Location = new System.Drawing.Point(983, 62);
            this.linkLabel72.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel72.Name = "linkLabel72";
            this.linkLabel72.Size = new System.Drawing.Size(38, 15);
            this.linkLabel72.TabIndex = 31;
            this.linkLabel72.Tag = "PingBiao_Eval_QuFeiErrors";
            this.linkLabel72.Text = "__条";
            this.linkLabel72.Visible = false;
            // 
            // label106
            // 
            this.label106.AutoSize = true;
            this.label106.Location = new System.Drawing.Point(664, 121);
            this.label106.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(128, 15);
            this.label106.TabIndex = 30;
            this.label106.Text = "材料评审(江西)：";
            // 
            // label108
            // 
            this.label108.AutoSize = true;
            this.label108.Location = new System.Drawing.Point(664, 62);
            this.label108.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(158, 15);
            this.label108.TabIndex = 29;
            this.label108.Text = "取费检查错误(江西)：";
            // 
            // linkLabel45
            // 
            this.linkLabel45.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel45.AutoSize = true;
            this.linkLabel45.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel45.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel45.Location = new System.Drawing.Point(470, 180);
            this.linkLabel45.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel45.Name = "linkLabel45";
            this.linkLabel45.Size = new System.Drawing.Size(38, 15);
            this.linkLabel45.TabIndex = 28;
            this.linkLabel45.Tag = "PingBiao_Eval_MathErrors";
            this.linkLabel45.Text = "__条";
            this.linkLabel45.Visible = false;
            // 
            // linkLabel40
            // 
            this.linkLabel40.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel40.AutoSize = true;
            this.linkLabel40.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel40.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel40.Location = new System.Drawing.Point(470, 232);
            this.linkLabel40.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel40.Name = "linkLabel40";
            this.linkLabel40.Size = new System.Drawing.Size(38, 15);
            this.linkLabel40.TabIndex = 27;
            this.linkLabel40.Tag = "PingBiao_Eval_QuFeiCheck";
            this.linkLabel40.Text = "__条";
            this.linkLabel40.Visible = false;
            // 
            // linkLabel39
            // 
            this.linkLabel39.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel39.AutoSize = true;
            this.linkLabel39.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel39.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel39.Location = new System.Drawing.Point(470, 121);
            this.linkLabel39.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel39.Name = "linkLabel39";
            this.linkLabel39.Size = new System.Drawing.Size(38, 15);
            this.linkLabel39.TabIndex = 26;
            this.linkLabel39.Tag = "PingBiao_Eval_OtherAccordCheck";
            this.linkLabel39.Text = "__条";
            this.linkLabel39.Visible = false;
            // 
            // linkLabel37
            // 
            this.linkLabel37.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel37.AutoSize = true;
            this.linkLabel37.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel37.LinkArea = new System.Windows.Forms.LinkArea(0, 3);
            this.linkLabel37.Location = new System.Drawing.Point(321, 306);
            this.linkLabel37.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel37.Name = "linkLabel37";
            this.linkLabel37.Size = new System.Drawing.Size(38, 15);
            this.linkLabel37.TabIndex = 25;
            this.linkLabel37.TabStop = true;
            this.linkLabel37.Tag = "PingBiao_Eval_MeasureAccordCheck";
            this.linkLabel37.Text = "__条";
            this.linkLabel37.Visible = false;
            // 
            // linkLabel36
            // 
            this.linkLabel36.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel36.AutoSize = true;
            this.linkLabel36.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel36.LinkArea = new System.Windows.Forms.LinkArea(0, 3);
            this.linkLabel36.Location = new System.Drawing.Point(445, 329);
            this.linkLabel36.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel36.Name = "linkLabel36";
            this.linkLabel36.Size = new System.Drawing.Size(38, 15);
            this.linkLabel36.TabIndex = 24;
            this.linkLabel36.TabStop = true;
            this.linkLabel36.Tag = "PingBiao_TB_QingDanItem";
            this.linkLabel36.Text = "__条";
            this.linkLabel36.Visible = false;
            // 
            // linkLabel34
            // 
            this.linkLabel34.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkLabel34.AutoSize = true;
            this.linkLabel34.ForeColor = System.Drawing.Color.Blue;
            this.linkLabel34.Location = new System.Drawing.Point(444, 147);
            this.linkLabel34.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.linkLabel34.Name = "linkLabel34";
            this.linkLabel34.Size = new System.Drawing.Size(38, 15);
            this.linkLabel34.TabIndex = 23;
            this.linkLabel34.TabStop = true;
            this.linkLabel34.Tag = "PingBiao_Eval_QingDanAccordCheck";
            this.linkLabel34.Text = "__条";
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(0, 0);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(89, 19);
            this.label51.TabIndex = 36;
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(0, 0);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(89, 19);
            this.label48.TabIndex = 37;
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(0, 0);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(89, 19);
            this.label46.TabIndex = 38;
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Font = new System.Drawing.Font("宋体", 10.5F);
            this.label45.Location = new System.Drawing.Point(664, 224);
            this.label45.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(224, 18);
            this.label45.TabIndex = 19;
            this.label45.Text = "措施项目符合性检查错误：";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(118, 282);
            this.label43.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(555, 30);
            this.label43.TabIndex = 18;
            this.label43.ForeColor = Color.Red;
            this.label43.Text = "联系热线：王工  13900000000";
            this.label43.Visible = false;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(118, 147);
            this.label42.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(157, 15);
            this.label42.TabIndex = 17;
            this.label42.Text = "清单符合性检查错误：";
            // 
            // panel1
            // 
            panel1.Controls.Add(this.groupBox2);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(608, 433);
            panel1.TabIndex = 3;
            // 
            // QBMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(608, 433);
            this.Controls.Add(panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.Name = "QBMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "清标";
            this.Load += new System.EventHandler(this.QBMainForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
