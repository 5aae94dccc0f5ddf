/*
 * Loads an Excel workbook, .xls or .xlsx, into the public workbook field and turns its sheets into
 * DataTables of text. One of the InitWorkbook overloads has to run first; the other methods read
 * the field, and most return null while it is null. ExcelToDataTable picks one sheet, or several
 * named sheets, and passes each to GetOneSheetData. That method appends a DataRow for each
 * existing sheet row into a shared table and adds F-numbered columns as wider rows appear. When
 * iscovYsdata is true, cell text is reshaped by the cell's number format through ConvFormat.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Windows.Forms;

namespace GalneNix.Bizlogic
{
    public class ImportExcelData
    {
        /// <summary>
        /// Shared by every method; it stays null until an InitWorkbook call assigns it and becomes
        /// null again after Dispose.
        /// </summary>
        public IWorkbook workbook = null;
        /// <summary>
        /// 初始化workbook
        /// </summary>
        /// <param name="fileName"></param>
        public void InitWorkbook(string fileName)
        {
            FileStream fs = null;

            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                // WorkbookFactory.Create picks .xls or .xlsx from the file's header bytes rather
                // than its name.
                workbook = WorkbookFactory.Create(fs);
            }
            catch (Exception) //有可能会出现错误：System.IO.IOException: No file type matching header
            {
                //根据路径通过已存在的excel来创建workbook，即整个excel表
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                // Only the name decides here, and .xlsx is tested first because ".xls" also occurs
                // inside ".xlsx". If neither appears, workbook keeps its previous value and the
                // method returns without an exception.
                if (fileName.IndexOf(".xlsx") > 0) // 2007
                    workbook = new XSSFWorkbook(fs);
                else if (fileName.IndexOf(".xls") > 0) // 2007以下
                    workbook = new HSSFWorkbook(fs);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// 初始化workbook
        /// </summary>
        /// <param name="fileName"></param>
        public void InitWorkbook(byte[] stream, string fileName)
        {
            // Create writes the bytes into a file at fileName, replacing what an existing file held.
            FileStream fs = new FileStream(fileName, FileMode.Create); // FileMode.Open会导致return Directory.Exists(Path.GetFullPath(path)); 报路径中有非法字符
            // Rewinding the same stream lets the workbook constructor read back the bytes just
            // written.
            fs.Write(stream, 0, stream.Length);
            fs.Position = 0;

            workbook = null;
            try
            {
                //根据路径通过已存在的excel来创建HSSFWorkbook，即整个excel表
                workbook = new HSSFWorkbook(fs);

                if (workbook == null)
                {
                    workbook = new XSSFWorkbook(fs);
                }
            }
            catch (Exception) //有可能会出现错误：System.IO.IOException: No file type matching header
            {
                // workbook is still null here, as it was cleared before the .xls read failed, so
                // the bytes are read again as .xlsx.
                if (workbook == null)
                {
                    fs.Close();
                    // The failed read leaves the stream at an unknown position, so it is closed
                    // and the file reopened; the same bytes are written again from the start
                    // before the .xlsx read.
                    fs = new FileStream(fileName, FileMode.OpenOrCreate);
                    fs.Write(stream, 0, stream.Length);
                    fs.Position = 0;
                    workbook = new XSSFWorkbook(fs);
                }

            }
            finally
            {
                // Closes whichever stream is current; the file written at fileName stays on disk.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Only drops the reference; the file streams were already closed inside InitWorkbook.
            workbook = null;
        }

        /// <summary>
        /// 返回所有sheet
        /// </summary>
        /// <returns></returns>
        public DataTable GetExcelSheets()
        {
            // Holds one row per sheet, in workbook order, in a single Name column; null rather
            // than an empty table when no workbook is loaded.
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");

            try
            {
                if (workbook == null)
                    return null;
                int sheetNum = workbook.NumberOfSheets;

                for (int i = 0; i < sheetNum; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["Name"] = workbook.GetSheetAt(i).SheetName;
                    dt.Rows.Add(dr);
                }

                return dt;
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        /// 按sheet名获取sheet
        /// </summary>
        /// <returns></returns>
        public ISheet GetExcelSheet(string sheetname)
        {
            try
            {
                //获取sheet
                return workbook.GetSheet(sheetname);

            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        ///     读取Excel sheet并装载到DataTable中
        /// </summary>
        /// <param name="sheetName">sheet名称，找不到时读取第一个sheet</param>
        /// <param name="iscovYsdata">是否按单元格格式转换数据</param>
        /// <returns>返回DataTable</returns>
        public virtual DataTable ExcelToDataTable(string sheetName, bool iscovYsdata = false)
        {
            if (workbook == null) return null;

            ISheet sheet = null;
            DataTable data = new DataTable();

            try
            {
                //获取sheet
                if (sheetName != null)
                {
                    // A name that matches no sheet falls back to the first sheet, as null does,
                    // and the returned table does not show which sheet was read.
                    sheet = workbook.GetSheet(sheetName);
                    if (sheet == null)
                    {
                        sheet = workbook.GetSheetAt(0);
                    }
                }
                else
                {
                    sheet = workbook.GetSheetAt(0);
                }

                if (sheet != null)
                {
                    GetOneSheetData(sheet, data, iscovYsdata);
                }

                return data;
            }
            catch (Exception E)
            {
                throw E;
            }

        }

        /// <summary>
        /// Copies values and formulas only, not styles, merged regions or widths. Every source row
        /// index gets a row in newSheet even where the source row is missing, and each cell index
        /// below LastCellNum gets a cell, left blank when the source cell is missing. Other cell
        /// types only get their type set.
        /// </summary>
        public void CopySheet(ref ISheet newSheet, ISheet sheet)
        {
            //循环数据rows
            for (int j = 0; j <= sheet.LastRowNum; j++)
            {
                IRow row = sheet.GetRow(j);
                IRow dataRow = newSheet.CreateRow(j);
                //循环columns
                if (row != null)
                {
                    for (int c = 0; c < row.LastCellNum; c++)
                    {

                        ICell getcell = row.GetCell(c);
                        ICell setcell = dataRow.CreateCell(c);

                        if (getcell != null)
                        {

                            setcell.SetCellType(getcell.CellType);
                            //根据不同的数据类型获取值
                            switch (getcell.CellType)
                            {
                                case CellType.String:
                                    setcell.SetCellValue(getcell.StringCellValue);
                                    break;

                                case CellType.Numeric:
                                    setcell.SetCellValue(getcell.NumericCellValue);
                                    break;

                                case CellType.Boolean:
                                    setcell.SetCellValue(getcell.BooleanCellValue);
                                    break;

                                case CellType.Formula:
                                    setcell.CellFormula = getcell.CellFormula;
                                    break;

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     读取多个Excel sheet并装载到同一个DataTable中
        /// </summary>
        /// <param name="lstSheetName">sheet名称列表，找不到的sheet跳过</param>
        /// <param name="iscovYsdata">是否按单元格格式转换数据</param>
        /// <returns>返回DataTable</returns>
        public virtual DataTable ExcelToDataTable(List<string> lstSheetName, bool iscovYsdata = false)
        {

            // All listed sheets go into one table: columns grow to the widest row seen across them
            // and rows follow in list order. Null or unknown names are skipped, so an empty or
            // all-unknown list returns an empty table.
            if (workbook == null) return null;

            ISheet sheet = null;
            DataTable data = new DataTable();

            try
            {
                //获取sheet
                foreach (string sheetName in lstSheetName)
                {
                    if (sheetName != null)
                    {
                        sheet = workbook.GetSheet(sheetName);
                        if (sheet == null)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }

                    GetOneSheetData(sheet, data, iscovYsdata);
                }

                return data;
            }
            catch (Exception E)
            {
                throw E;
            }


        }

        /// <summary>
        /// Reformats a cell's text by its Excel format string through .NET custom numeric
        /// formatting of the parsed decimal; with iscovYsdata false, or for General and @, the text
        /// is returned unchanged.
        /// </summary>
        public string ConvFormat(string cellval,string format, bool iscovYsdata)
        {
            string retval = "";
            if (iscovYsdata==true)
            {
                if (format == "General")
                {
                    retval = cellval;
                }
                else if (format.Contains("_"))
                {
                    decimal m = 0;
                    decimal.TryParse(cellval, out m);
                    // Example: format "0.00_ " becomes "0.00" after the underscores are removed
                    // and the text trimmed; cellval "3.5" parses to 3.5, whose text matches, so
                    // the result is "3.50". Text that does not round-trip, such as "abc" (parsed
                    // as 0) or "1E-05", comes back unchanged.
                    if (m.ToString() != cellval) //如果转换后的值与转换前的值不相等
                        retval = cellval;
                    else
                        retval = string.Format("{0:" + format.Replace("_","").Trim() + "}", m);
                }
                else if (format == "@")
                {
                    retval = cellval;
                }
                else
                {
                    // Example: format "0.00%" with cellval "0.25" gives "25.00%".
                    decimal m = 0;
                    // Non-numeric text, such as a text cell or a date string, is kept as it is.
                    // This branch also covers date and other custom formats.
                    if (decimal.TryParse(cellval, out m))
                        retval = string.Format("{0:" + format + "}", m);
                    else
                        retval = cellval;
                }
            }
            else
            { retval = cellval; }
            

            return retval;
            
        }



         /// <summary>
         /// Handles number text in exponent form, which NumberStyles.Float accepts, and rounds to
         /// four decimal places: "1.5E-05" gives 0.0000 and "1.2E+20" gives 120000000000000000000.
         /// </summary>
         private decimal ChangeToDecimal(string strData)
        {
            decimal val = 0.0000M;
            if (strData.Contains("E"))
            {
                val = decimal.Parse(strData, System.Globalization.NumberStyles.Float);
            }
            else
            {
                val = Convert.ToDecimal(strData);
            }
            return Math.Round(val, 4);
        }




        /// <summary>
        /// Appends one DataRow per existing sheet row to data, with every value stored as a string.
        /// Missing rows are skipped, so table row positions stop matching sheet row numbers after a
        /// gap. Missing cells, and cells whose read throws, become empty strings.
        /// </summary>
        public virtual void GetOneSheetData(ISheet sheet, DataTable data, bool iscovYsdata = false)
        {

            //每一行包含的列数（最大列数)
            int cellCnt = data.Columns.Count;

            // cellCnt tracks the widest row so far and addcolumn the next F number; both start at
            // the table's current column count, so columns from an earlier sheet are kept and the
            // numbering continues after them.
            int addcolumn = data.Columns.Count;
            try
            {
                int rowCnt = sheet.LastRowNum + 1;
                for (int j = 0; j < rowCnt; j++)
                {
                    IRow row = sheet.GetRow(j);

                    if (row == null) continue;

                    int lastcell;
                    // Rows are capped at 255 cells, so cells at index 255 or beyond are never
                    // read.
                    if (row.LastCellNum <= 255)
                        lastcell = row.LastCellNum;
                    else
                        lastcell = 255;
                    if (cellCnt < lastcell)
                    {
                        // Example: an empty table meeting a 3-cell row gets F1, F2, F3; a later
                        // 5-cell row adds F4 and F5, and rows added before that hold no value in
                        // them.
                        int addcolumnTemp = lastcell - cellCnt;
                        cellCnt = lastcell;
                        for (int i = 0; i < addcolumnTemp; i++)
                        {
                            DataColumn d = new DataColumn();

                            d.ColumnName = "F" + (addcolumn + 1).ToString();
                            data.Columns.Add(d);
                            addcolumn++;
                        }
                    }

                    //DataRow数据行
                    DataRow dataRow = data.NewRow();

                    //循环columns
                    for (int c = 0; c < cellCnt; c++)
                    {
                        try
                        {
                            // A row shorter than cellCnt returns null for the missing cells, which
                            // then become empty strings.
                            ICell cell = row.GetCell(c);

                            if (cell != null)
                            {
                                // The style's format index is turned back into its format string,
                                // such as General or 0.00, for ConvFormat.
                                IDataFormat format = workbook.CreateDataFormat();
                                string formatstr = format.GetFormat(cell.CellStyle.DataFormat);
                                if (cell.CellType == CellType.Formula)
                                {

                                    // Formula cells use the cached result, so nothing is
                                    // recalculated; error results become empty strings.
                                    switch (cell.CachedFormulaResultType)
                                    {
                                        case NPOI.SS.UserModel.CellType.Error:
                                            dataRow[c] = "";
                                            break;
                                        case NPOI.SS.UserModel.CellType.Numeric:

                                            if (NPOI.SS.UserModel.DateUtil.IsCellDateFormatted(cell))
                                            {

                                                // Date-formatted results skip ConvFormat and are
                                                // written with DateTime.ToString, which follows the
                                                // current culture.
                                                dataRow[c] = cell.DateCellValue.ToString();
                                            }
                                            else
                                            {
                                               
                                                dataRow[c] = ConvFormat(cell.NumericCellValue.ToString(), formatstr, iscovYsdata);
                                            }
                                            break;
                                        case NPOI.SS.UserModel.CellType.String:
                                            dataRow[c] = cell.StringCellValue;
                                            break;
                                        case NPOI.SS.UserModel.CellType.Boolean:
                                            dataRow[c] = cell.BooleanCellValue.ToString();
                                            break;
                                        case NPOI.SS.UserModel.CellType.Blank:
                                            dataRow[c] = "";
                                            break;
                                        default:
                                            dataRow[c] = cell.ToString();
                                            break;

                                    }
                                }
                                else if (cell.CellType == CellType.Numeric)
                                {




                                    // A number whose double text uses exponent notation bypasses
                                    // ConvFormat and is written in full by ChangeToDecimal,
                                    // rounded to four decimals.
                                    if (cell.NumericCellValue.ToString().Trim().Contains("E"))
                                    {
                                        string cellval = ChangeToDecimal(cell.NumericCellValue.ToString().Trim()).ToString();
                                        dataRow[c] = cellval ;
                                    }
                                    else
                                    {
                                        dataRow[c] = ConvFormat(cell.ToString().Trim(), formatstr, iscovYsdata);
                                    }

                                    
                                }
                                else
                                {

                                    // String, boolean and other cells use the cell's own text,
                                    // then ConvFormat, which leaves non-numeric text unchanged.
                                    dataRow[c] = ConvFormat(cell.ToString().Trim(), formatstr, iscovYsdata);
                                }
                            }
                            else
                            {
                                dataRow[c] = "";
                            }
                        }
                        catch (Exception)
                        {
                            dataRow[c] = "";
                        }
                    }
                    data.Rows.Add(dataRow);
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }

    }

}
