// Part of the stand-ins for the maker's PDF printers (ConvertToPDF, QDPDFCreate): writes lines of
// text as a plain PDF, A4 pages of 50 lines, in the standard Chinese font STSong-Light.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace StubShared
{
    public static class PlainPdf
    {
        public static void Write(string path, IList<string> lines)
        {
            var objects = new List<string>();
            var pages = new List<int>();
            const int perPage = 50;
            int pageCount = System.Math.Max(1, (lines.Count + perPage - 1) / perPage);
            // 1 catalog, 2 pages, 3-5 fonts, then a page and its content per page.
            objects.Add("<</Type/Catalog/Pages 2 0 R>>");
            objects.Add(null);
            objects.Add("<</Type/Font/Subtype/Type0/BaseFont/STSong-Light/Encoding/UniGB-UCS2-H/DescendantFonts[4 0 R]>>");
            objects.Add("<</Type/Font/Subtype/CIDFontType0/BaseFont/STSong-Light/CIDSystemInfo<</Registry(Adobe)/Ordering(GB1)/Supplement 2>>/FontDescriptor 5 0 R>>");
            objects.Add("<</Type/FontDescriptor/FontName/STSong-Light/Flags 6/FontBBox[0 -200 1000 900]/ItalicAngle 0/Ascent 880/Descent -120/CapHeight 880/StemV 80>>");
            for (int p = 0; p < pageCount; p++)
            {
                var text = new StringBuilder("BT /F1 10 Tf 40 800 Td 14 TL\n");
                for (int i = p * perPage; i < System.Math.Min(lines.Count, (p + 1) * perPage); i++)
                {
                    text.Append('<');
                    foreach (char c in lines[i] ?? "")
                    {
                        text.Append(((int)c).ToString("X4"));
                    }
                    text.Append("> Tj T*\n");
                }
                text.Append("ET");
                pages.Add(objects.Count + 1);
                objects.Add("<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 3 0 R>>>>/Contents " + (objects.Count + 2) + " 0 R>>");
                objects.Add("<</Length " + text.Length + ">>\nstream\n" + text + "\nendstream");
            }
            objects[1] = "<</Type/Pages/Kids[" + string.Join(" ", pages.ConvertAll(n => n + " 0 R")) + "]/Count " + pageCount + ">>";

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets)
            {
                pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<</Size ").Append(objects.Count + 1).Append("/Root 1 0 R>>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
        }
    }
}
