// Stand-in for the maker's bill engine (QDPDFWriterDlg.dll): writes a section of a project file as a bill
// (format in Bill.cs). ConvertContext.ExortEco creates these by reflection and calls them through the bases.
using Alvorio.ZTB.Core;

namespace QDPDFWriterDlg.QDExport
{
    /// <summary>The tender bill: the section, its units and the tender tables' rows.</summary>
    public class ZBExport : ZBExportBase
    {
        public override byte[] ExortEco(string connStr, string biaoDuanGuid, string projectType, string biaoDuanType) =>
            Bill.Export(connStr, biaoDuanGuid, null, "ZB", projectType, biaoDuanType);
    }

    /// <summary>The bid bill of one bidder unit: the section, its units and that unit's rows of the bid tables.</summary>
    public class TBExport : TBExportBase
    {
        /// <summary>True for a bid (投标) bill, false for a control price (招标控制价) bill; the caller sets it.</summary>
        public bool IsTB { get; set; }

        public override byte[] ExortEco(string connStr, string biaoDuanGuid, string danWeiGuid, string projectType, string biaoDuanType) =>
            Bill.Export(connStr, biaoDuanGuid, danWeiGuid, IsTB ? "TB" : "BD", projectType, biaoDuanType);
    }
}
