// Stand-in for the maker's bill engine (QDPDFWriterDlg.dll): prints a bill file (format in Bill.cs) as a plain
// PDF, one line per row. ConvertContext.ConvertToPDF creates it by reflection and calls ConvertQDPDF with
// eight strings.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using StubShared;

namespace QDPDFWriterDlg
{
    public class QDPDFCreate
    {
        /// <summary>
        /// Prints the bill at qdFile to pdfFile. kind: "ZB" tender, "TB" bid, "BD" control price bill (the title).
        /// The caller hands "" for the three reserved arguments.
        /// </summary>
        public void ConvertQDPDF(string kind, string qdFile, string reserved3, string reserved4, string pdfFile, string projectType, string biaoDuanType, string reserved8)
        {
            XElement root = Bill.Parse(File.ReadAllBytes(qdFile));
            var lines = new List<string> { Bill.KindName(kind) };
            foreach (XElement section in root.Elements("BiaoDuan"))
                lines.Add("标段：" + (string)section.Attribute("BiaoDuanName") + "（" + (string)section.Attribute("BiaoDuanNo") + "）");
            foreach (XElement unit in root.Elements("DanWeiGC"))
            {
                lines.Add("");
                lines.Add((string.IsNullOrEmpty((string)unit.Attribute("Parent_No")) ? "单项工程：" : "单位工程：") +
                    (string)unit.Attribute("DanWeiGCName") + "（" + (string)unit.Attribute("DanWeiGCNo") + "）");
                foreach (XElement table in unit.Elements("Table"))
                {
                    lines.Add("  " + (Bill.Entry((string)table.Attribute("Name"))?[2] ?? (string)table.Attribute("Name")));
                    foreach (XElement row in table.Elements("Row"))
                        lines.AddRange(Wrap("    " + string.Join("  ", row.Attributes()
                            .Where(a => a.Value != "" && !Hidden.Contains(a.Name.LocalName))
                            .Select(a => a.Value.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ')))));
                }
            }
            PlainPdf.Write(pdfFile, lines);
        }

        // Fields that say where a row belongs rather than what it is.
        static readonly string[] Hidden = { "DanWeiGuid", "DanWeiGCName", "OperateUserName" };

        // The line cut to the page width: PlainPdf's font gives every character a full 10pt cell, 54 to a line.
        static IEnumerable<string> Wrap(string line)
        {
            for (int i = 0; i < line.Length; i += 54)
                yield return line.Substring(i, System.Math.Min(54, line.Length - i));
        }
    }
}
