// Stand-in for the maker's bill engine (QDPDFWriterDlg.dll): facts about the area it serves and about a bill
// file. ConvertContext.SupportDXGC / GetCurrentAreaCode / GetQDProjectType create it by reflection.
using System.Xml.Linq;

namespace QDPDFWriterDlg
{
    public class QingDanInfo : Alvorio.ZTB.Core.QingDanInfo
    {
        /// <summary>The area the engine's bills are for: DQInfo AreaCode "00" of the tool's table configuration.</summary>
        public override string GetCurrentAreaCode() => "00";

        /// <summary>Single works (units grouped under a Parent_No) are carried by the bill for every project type.</summary>
        public override bool SupportDXGC(string projectType) => true;

        /// <summary>The project type the bill was written for (QingDan/@ProjectType).</summary>
        public override string GetQDProjectType(byte[] bts) => (string)Bill.Parse(bts).Attribute("ProjectType");
    }
}
