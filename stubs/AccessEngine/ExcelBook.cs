// Stand-in for the Access database engine's Excel driver ("Extended Properties='Excel 12.0;HDR=NO;IMEX=1'"):
// lists a workbook's sheets and reads a sheet as text, through NPOI. Read only, as the project only reads.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;

namespace AccessEngine
{
    internal class ExcelBook
    {
        readonly IWorkbook workbook;
        readonly DataFormatter formatter = new DataFormatter(CultureInfo.CurrentCulture);

        /// <summary>Reads an .xls or .xlsx (told apart by content), shared so that a workbook open elsewhere reads.</summary>
        public ExcelBook(string path)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    workbook = WorkbookFactory.Create(stream);
            }
            catch (Exception e) when (!(e is AccessException))
            {
                throw new AccessException("External table is not in the expected format.", e);
            }
        }

        /// <summary>
        /// One row per sheet, TABLE_TYPE "TABLE", TABLE_NAME as the Excel driver writes it: the sheet name with '.'
        /// shown as '#' and '$' after it, wrapped in single quotes when the name holds anything but letters, digits
        /// and '_' or starts with a digit ("Sheet1$", "'my sheet$'", "'表1#2$'"); sorted by name as the driver
        /// lists them. The callers trim the quotes, keep names ending in '$' and turn '#' back into '.'.
        /// </summary>
        public DataTable Tables()
        {
            var t = new DataTable("Tables");
            foreach (var name in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" }) t.Columns.Add(name);
            var names = Enumerable.Range(0, workbook.NumberOfSheets).Select(i => TableName(workbook.GetSheetName(i)));
            foreach (var name in names.OrderBy(n => n, StringComparer.OrdinalIgnoreCase)) t.Rows.Add(null, null, name, "TABLE");
            return t;
        }

        static string TableName(string sheet)
        {
            bool plain = sheet.Length > 0 && !char.IsDigit(sheet[0]) && sheet.All(c => char.IsLetterOrDigit(c) || c == '_');
            string name = sheet.Replace('.', '#') + "$";
            return plain ? name : "'" + name.Replace("'", "''") + "'";
        }

        /// <summary>
        /// "select * from [Sheet1$]" (the name also as listed, quoted or with '#'): every row of the sheet's used
        /// range, blank rows in between included, as text columns F1..Fn (HDR=NO); a cell reads as shown, a formula
        /// by its cached value, a blank cell as DBNull.
        /// </summary>
        public DataTable Select(string sql)
        {
            var m = Regex.Match(sql ?? "", @"^\s*select\s+\*\s+from\s+\[([^\]]*)\]\s*;?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success) throw new AccessException("The Excel source takes only \"select * from [Sheet$]\", not: " + sql);
            string wanted = m.Groups[1].Value;
            if (wanted.Length > 1 && wanted.StartsWith("'") && wanted.EndsWith("'")) wanted = wanted.Substring(1, wanted.Length - 2).Replace("''", "'");
            ISheet sheet = null;
            for (int i = 0; i < workbook.NumberOfSheets && sheet == null && wanted.EndsWith("$"); i++)
            {
                string name = workbook.GetSheetName(i) + "$";
                if (name == wanted || name.Replace('.', '#') == wanted) sheet = workbook.GetSheetAt(i);
            }
            if (sheet == null)
                throw new AccessException("The Microsoft Access database engine could not find the object '" + m.Groups[1].Value + "'.");

            int firstCol = int.MaxValue, lastCol = -1;
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null || row.FirstCellNum < 0) continue;
                firstCol = Math.Min(firstCol, row.FirstCellNum);
                lastCol = Math.Max(lastCol, row.LastCellNum - 1);
            }
            var t = new DataTable(sheet.SheetName);
            if (lastCol < 0)
            {
                t.Columns.Add("F1");
                return t;
            }
            for (int c = firstCol; c <= lastCol; c++) t.Columns.Add("F" + (c - firstCol + 1));
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
            {
                DataRow dr = t.NewRow();
                IRow row = sheet.GetRow(r);
                for (int c = firstCol; row != null && c <= lastCol; c++)
                {
                    string text = Text(row.GetCell(c));
                    if (!string.IsNullOrEmpty(text)) dr[c - firstCol] = text;
                }
                t.Rows.Add(dr);
            }
            return t;
        }

        string Text(ICell cell)
        {
            if (cell == null) return null;
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue ? "TRUE" : "FALSE";
                case CellType.Numeric:
                    string format = cell.CellStyle.GetDataFormatString();
                    double value = cell.NumericCellValue;
                    // General (and text-formatted) numbers in full, with no trailing ".0" and no exponent.
                    if (format == null || format == "General" || format == "@")
                        return value.ToString("0.###############", CultureInfo.CurrentCulture);
                    return formatter.FormatRawCellContents(value, cell.CellStyle.DataFormat, format);
                default:
                    return null;
            }
        }
    }
}
