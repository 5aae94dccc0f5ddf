// Stand-in for the maker's Excel-to-PDF printer (Alvorio.Common.ConvertToPDF), which prints
// through a PDF printer driver that can't be had: a plain PDF of the sheet's cell text, row by row.
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;

namespace Alvorio.Common
{
    public class ConvertToPDF
    {
        public void ConvertExcel2PDF(string excelPath, string pdfPath, string printerName, string sheetName)
        {
            IWorkbook book;
            using (FileStream fs = File.OpenRead(excelPath))
            {
                book = WorkbookFactory.Create(fs);
            }
            ISheet sheet = book.GetSheet(sheetName);
            if (sheet == null)
            {
                return;
            }
            var formatter = new DataFormatter();
            var lines = new List<string>();
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                var cells = new List<string>();
                if (row != null)
                {
                    for (int c = 0; c < row.LastCellNum; c++)
                    {
                        cells.Add(formatter.FormatCellValue(row.GetCell(c)));
                    }
                }
                lines.Add(string.Join("  ", cells));
            }
            StubShared.PlainPdf.Write(pdfPath, lines);
        }
    }
}
