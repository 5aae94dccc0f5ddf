/*
 * Converts a DataSet into an .xls workbook and reads a specific .xls layout back into a DataTable.
 * Export(DataSet) lays each table on its own sheet with a merged title row holding the table name,
 * an optional bold header row and typed data cells, continuing on extra sheets when rows pass the
 * .xls limit. It returns the bytes in a MemoryStream, which the file overload writes to disk.
 * ExcelToDataTable takes the column span from a sheet's second row, reads a text column and
 * numeric columns from the rows after it, renames the default column names through
 * ReplaceColumnName and adds a GUID to each row.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HPSF;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.Util;
using NPOI.HSSF.Util;
using ICSharpCode.SharpZipLib.Zip;

namespace GalneNix.Bizlogic
{
    public class ExportToExcel
    {
        /// <summary>
        /// FileMode.Create replaces any existing file at strFileName; the workbook is built fully
        /// in memory first, so an error there leaves the file untouched.
        /// </summary>
        public static void Export(DataSet ds, string strFileName)
        {
            //下面语句为从内存生成EXCEL文件
            using (MemoryStream ms = Export(ds))
            {
                //把内存中的数据写入磁盘，生成XLS文件
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                {
                    byte[] data = ms.ToArray();
                    fs.Write(data, 0, data.Length);
                    fs.Flush();
                }
            }
        }


        /// <summary>
        /// 把数据集中的表的每列头文本及所有数据行写入Execle文件
        /// </summary>
        /// <param name="ds">数据集</param>
        public static MemoryStream Export(DataSet ds)
        {
            //创建工作簿
            HSSFWorkbook wk = new HSSFWorkbook();

            // These styles are created once per workbook and shared by every sheet. Later changes
            // to them affect every cell that already uses them, so dates have a style of their own.
            HSSFCellStyle cellStyleTitle = (HSSFCellStyle)wk.CreateCellStyle();
            HSSFCellStyle cellStyleHead = (HSSFCellStyle)wk.CreateCellStyle();
            HSSFCellStyle cellStyle = (HSSFCellStyle)wk.CreateCellStyle();
            HSSFCellStyle cellStyleDate = (HSSFCellStyle)wk.CreateCellStyle();


            //对工作簿添加文档属性
            DocumentSummaryInformation document = PropertySetFactory.CreateDocumentSummaryInformation();
            // The document properties are fixed text plus the creation time and are the same for
            // every export.
            document.Company = "Alvorio";
            wk.DocumentSummaryInformation = document;

            SummaryInformation summaryInfo = PropertySetFactory.CreateSummaryInformation();
            summaryInfo.Author = "文件作者信息";
            summaryInfo.ApplicationName = "创建程序信息";
            summaryInfo.LastAuthor = "最后保存者信息";
            summaryInfo.Comments = "作者信息";
            summaryInfo.Title = "标题信息";
            summaryInfo.Subject = "主题信息";
            summaryInfo.CreateDateTime = DateTime.Now;
            wk.SummaryInformation = summaryInfo;

            //把每一个表写到一个sheet
            for (int s = 0; s < ds.Tables.Count; s++)
            {
                //取得数据表
                DataTable dt = ds.Tables[s];
                //创建sheet
                HSSFSheet sheet = (HSSFSheet)wk.CreateSheet(dt.TableName);
                // GetFormat on this object maps a format string such as yyyy-mm-dd to the
                // workbook's format index used by cell styles.
                HSSFDataFormat format = (HSSFDataFormat)wk.CreateDataFormat();

                //用于保存每列的最大长度
                int[] arrColWidth = new int[dt.Columns.Count];

                //初始化保存列宽的数组，每列的长度最少和列头的长度相同
                foreach (DataColumn item in dt.Columns)
                {
                    // Widths are measured as byte counts of the text under code page 936, not as
                    // character counts, starting from the column name's length.
                    arrColWidth[item.Ordinal] = Encoding.GetEncoding(936).GetBytes(item.ColumnName).Length;
                }

                //依次比较每条数据的每列的长度，将每列最大的长度保存到arrColWidth数组中
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // DBNull values become empty strings here and so never widen a column.
                        int intTemp = Encoding.GetEncoding(936).GetBytes(dt.Rows[i][j].ToString()).Length;

                        if (intTemp > arrColWidth[j])
                        {
                            arrColWidth[j] = intTemp;
                        }
                    }
                }

                // Row 0 holds the title; the merged region below spans from column 0 to the last
                // column so the centred title covers the whole table width.
                HSSFRow titleRow = (HSSFRow)sheet.CreateRow(0);
                titleRow.HeightInPoints = 25;
                titleRow.CreateCell(0).SetCellValue(dt.TableName);

                //设置每一个cell的样式
                cellStyleTitle.Alignment = HorizontalAlignment.Center;
                HSSFFont fontTitle = (HSSFFont)wk.CreateFont();
                fontTitle.FontHeightInPoints = 20;
                fontTitle.Boldweight = 700;
                cellStyleTitle.SetFont(fontTitle);
                titleRow.GetCell(0).CellStyle = cellStyleTitle;

                sheet.AddMergedRegion(new Region(0, 0, 0, dt.Columns.Count - 1));


                //写数据行

                bool IsNoHeaderBlank = true;                        //判断是不是不需要写列头

                // Tables with these two names get no header row, so their data starts at row 1,
                // directly under the title.
                if (dt.TableName == "投标总价" || dt.TableName == "措施费合价")
                {
                    IsNoHeaderBlank = false;
                }

                //表头标题样式

                if (IsNoHeaderBlank)
                {
                    HSSFRow rowHead = (HSSFRow)sheet.CreateRow(1);

                    cellStyleHead.Alignment = HorizontalAlignment.Center;
                    HSSFFont fontHead = (HSSFFont)wk.CreateFont();
                    fontHead.FontHeightInPoints = 10;
                    fontHead.Boldweight = 700;
                    cellStyleHead.SetFont(fontHead);

                    foreach (DataColumn cl in dt.Columns)
                    {
                        rowHead.CreateCell(cl.Ordinal).SetCellValue(cl.ColumnName);
                        rowHead.GetCell(cl.Ordinal).CellStyle = cellStyleHead;

                        //设置列宽
                        if (arrColWidth[cl.Ordinal] > 255)
                        {
                            // A column is widened only when a header row is written and its
                            // longest text exceeds 255 bytes; 20000 is in 1/256-character units,
                            // about 78 characters. Every other column keeps the default width.
                            sheet.SetColumnWidth(cl.Ordinal, 20000);
                        }
                    }

                }

                // 0 marks the first data row: the check below moves it to 2, after the title and
                // header, or to 1 for tables without a header.
                int rowIndex = 0;
                foreach (DataRow row in dt.Rows)
                {
                    // An .xls sheet holds 65536 rows (0..65535). When rowIndex reaches 65535 a new
                    // sheet is started, and it gets no title or header. Its name is the table's
                    // followed by the number of sheets before it, as sheet names must differ.
                    if (rowIndex == 65535 || rowIndex == 0)
                    {
                        if (rowIndex != 0)
                        {
                            sheet = (HSSFSheet)wk.CreateSheet(dt.TableName + wk.NumberOfSheets);
                        }
                        rowIndex = 2;
                        if (!IsNoHeaderBlank)
                            rowIndex = 1;
                    }
                    HSSFRow dataRow = (HSSFRow)sheet.CreateRow(rowIndex);

                    foreach (DataColumn column in dt.Columns)
                    {

                        HSSFCell newCell = (HSSFCell)dataRow.CreateCell(column.Ordinal);
                        string drValue = row[column].ToString();

                        // Each value is turned into text and parsed back by column type, and a
                        // failed parse leaves the default: DBNull in an Int32 column becomes 0, in
                        // a Boolean column false, and in a DateTime column DateTime.MinValue.
                        switch (column.DataType.ToString())
                        {
                            case "System.String":
                                newCell.SetCellValue(drValue);
                                break;

                            case "System.DateTime":
                                DateTime dateV;
                                DateTime.TryParse(drValue, out dateV);
                                newCell.SetCellValue(dateV);

                                // The date format goes on the date cells' own style only.
                                cellStyleDate.DataFormat = format.GetFormat("yyyy-mm-dd");
                                break;

                            case "System.Boolean":
                                bool boolV = false;
                                bool.TryParse(drValue, out boolV);
                                newCell.SetCellValue(boolV);
                                break;

                            case "System.Int16":
                            case "System.Int32":
                            case "System.Int64":
                            case "System.Byte":
                                // Int16, Int32, Int64 and Byte values all go through long, so none
                                // of them is truncated.
                                long intV = 0;
                                long.TryParse(drValue, out intV);
                                newCell.SetCellValue(intV);
                                break;

                            case "System.Decimal":
                            case "System.Double":
                                // Decimal values pass through double, so digits beyond double
                                // precision are lost.
                                double doubV = 0;
                                double.TryParse(drValue, out doubV);
                                newCell.SetCellValue(doubV);
                                break;
                            case "System.DBNull":
                                newCell.SetCellValue("");
                                break;
                            default:
                                // Any other column type, such as Guid or Single, is written as an
                                // empty text cell.
                                newCell.SetCellValue("");
                                break;
                        }
                        // Non-date cells share cellStyle, which this method never changes, so they
                        // keep the workbook's default look.
                        newCell.CellStyle = column.DataType == typeof(DateTime) ? cellStyleDate : cellStyle;

                    }
                    rowIndex++;
                }
            }
            // The stream is returned open, at position 0; the caller disposes it.
            MemoryStream ms = new MemoryStream();
            wk.Write(ms);
            ms.Flush();
            ms.Position = 0;

            return ms;
        }

        /// <summary>
        /// 将excel中的数据导入到DataTable中
        /// </summary>
        /// <param name="fileName">excel文件路径</param>
        /// <returns>DataTable</returns>
        public static DataTable ExcelToDataTable(string fileName)
        {
            #region 定义变量

            // Stays null if no sheet has a usable second row; each usable sheet replaces it, so
            // the result comes only from the last such sheet.
            DataTable dataTable = null;
            #endregion

            #region 获取excel sheet页,并给datatable定义行列
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // HSSFWorkbook reads only the binary .xls format.
                HSSFWorkbook wk1 = new HSSFWorkbook(fs);
                int sheetNum = wk1.NumberOfSheets;
                for (int i = 0; i < sheetNum; i++)
                {
                    HSSFSheet sheet = (HSSFSheet)wk1.GetSheetAt(i);
                    if (sheet == null)
                    {
                        continue;
                    }
                    HSSFRow headerRow = (HSSFRow)sheet.GetRow(1); //读取excel第二行数据:为什么读取第二行数据，只是因为表格样式问题
                    if (headerRow == null)
                    {
                        continue;//如果该sheet页中第二行为空的话，则跳过该sheet页的读取
                    }
                    // Only the span of the second row is used; the texts in its cells are never
                    // read as column names.
                    int cellCount = headerRow.FirstCellNum; //excel定义的开始列
                    int colCount = headerRow.LastCellNum; //excel定义的结束体
                    if (cellCount == colCount)
                    {
                        continue;//如果开始列与结束列一样的话，跳过该Excel的读取，因为excel还没有定义表头
                    }
                    dataTable = new DataTable(sheet.SheetName);
                    for (int c = cellCount; c < colCount; c++)
                    {
                        // Columns.Add() without a name yields Column1, Column2 and so on, which
                        // ReplaceColumnName then maps; a 3-cell span becomes DanWeiName, XiaFuLv,
                        // TouBiaoPrice.
                        dataTable.Columns.Add();
                    }
                    //定义datatable列名
                    for (int m = cellCount; m < colCount; m++)
                    {
                        dataTable.Columns[m].ColumnName = ReplaceColumnName(dataTable.Columns[m].ColumnName);
                    }

                    // This column lands at index colCount - cellCount; when cellCount is 0 that
                    // equals colCount, the index the loop below fills with a GUID.
                    dataTable.Columns.Add("DanWeiGuid");
                    #endregion

                    #region 循环读取excel数据，将其添加到datatable中
                    // Data starts at row index 2, right after the span row, and LastRowNum is
                    // inclusive.
                    for (int j = 2; j <= sheet.LastRowNum; j++)
                    {
                        DataRow dataRow = dataTable.Rows.Add();

                        // The loop runs to colCount inclusive, so the extra GUID column is filled.
                        // Column 0 must be a text cell, and every other column must be parseable
                        // as a number, or the import throws. A missing row or cell stays empty.
                        for (int columnIndex = cellCount; columnIndex < colCount + 1; columnIndex++)
                        {

                            if (columnIndex < colCount && sheet.GetRow(j)?.GetCell(columnIndex) == null)
                                continue;
                            if (columnIndex == 0)
                                dataRow[columnIndex] = sheet.GetRow(j).GetCell(columnIndex).StringCellValue;
                            else if (columnIndex == colCount)
                                dataRow[columnIndex] = Guid.NewGuid().ToString();//添加一个行对一个GUID
                            else
                            {
                                sheet.GetRow(j).GetCell(columnIndex).SetCellType(CellType.String);
                                dataRow[columnIndex] = Convert.ToDouble(sheet.GetRow(j).GetCell(columnIndex).StringCellValue);
                            }
                        }
                    }
                }
                #endregion

                #region 返回datatable数据
                return dataTable;
                #endregion

            }
        }

        /// <summary>
        /// 在导入的过程中替换表头列名
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        private static string ReplaceColumnName(string Name)
        {
            // Names outside Column1 to Column6 come back unchanged, so columns past the sixth keep
            // their default names.
            switch (Name)
            {
                case "Column1":
                    Name = "DanWeiName";
                    break;
                case "Column2":
                    Name = "XiaFuLv";
                    break;
                case "Column3":
                    Name = "TouBiaoPrice";
                    break;
                case "Column4":
                    Name = "JiZhunZhi";
                    break;
                case "Column5":
                    Name = "ChaELv";
                    break;
                case "Column6":
                    Name = "EcoMark";
                    break;
            }
            return Name;
        }
    }
}
