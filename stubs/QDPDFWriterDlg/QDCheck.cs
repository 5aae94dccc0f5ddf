// Stand-in for the maker's bill engine (QDPDFWriterDlg.dll): words a schema error of a bill file for the user.
// ConvertContext.CheckQDXML finds GetXSDCheckDesc by name and calls it statically, (kind, message) → text.
using System.Collections.Generic;

namespace QDPDFWriterDlg
{
    public static class QDCheck
    {
        static readonly Dictionary<string, string> Names = new Dictionary<string, string>
        {
            { "QingDan", "清单文件" }, { "Kind", "清单类别" }, { "ProjectType", "工程类型" }, { "BiaoDuan", "标段" },
            { "DanWeiGC", "单位工程" }, { "DanWeiGCNo", "单位工程编号" }, { "Table", "清单表" }, { "Name", "表名" }, { "Row", "清单行" },
        };

        /// <summary>The message with the bill format's names given in Chinese; kind ("TB") is the caller's bill kind.</summary>
        public static string GetXSDCheckDesc(string kind, string message)
        {
            foreach (KeyValuePair<string, string> n in Names)
                message = message.Replace("'" + n.Key + "'", "'" + n.Value + "'");
            return message;
        }
    }
}
