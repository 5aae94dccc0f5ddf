// Stand-in for the maker's bid clearing library (Alvorio.PingBiao.QingBiao.dll): QingBiaoHelper, which
// MainForm.FhxCheck/FhxCheck2 create by reflection from <app>/清标/ and call with exact parameter types, QingBiaoReset
// first and then CheckItem, on the supplementary project file (BFCurrentProjectFilePath) through the Database and the
// open connection they hand in (the Access engine stand-in, or SQLite). CheckItem compares one bidder's bid bill with
// the section's tender bill in that file (the rules are in Checks.cs) and writes what it finds into the result tables
// that QBMainForm counts per section and bidder and exports.
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao
{
    public class QingBiaoHelper
    {
        /// <summary>The result tables: those MainForm.ClearFhxCheck empties.</summary>
        internal static readonly string[] Results =
        {
            "PingBiao_Eval_QingDanAccordCheck", "PingBiao_Eval_OtherAccordCheck", "PingBiao_Eval_MathErrors", "PingBiao_Eval_QuFeiCheck",
            "PingBiao_Eval_QuFeiErrors", "PingBiao_Eve_Resource", "PingBiao_Eval_MeasureAccordCheck"
        };

        /// <summary>The bid tables: a bidder with rows in none of them has no bid in the file.</summary>
        static readonly string[] Bids = { "PingBiao_TB_QingDanItem", "PingBiao_TB_MeasureItem", "PingBiao_TB_Csxm1Mx", "PingBiao_TB_FywjMx" };

        /// <summary>
        /// Removes the section's results that no bid backs any more: those of bidders with no row left in the bid
        /// tables. Other bidders' results stay, since QBMainForm shows them bidder by bidder. resultsInfo and
        /// projectType play no part in it.
        /// </summary>
        public void QingBiaoReset(string biaoDuanGuid, Database db, DbConnection conn, string resultsInfo, string projectType)
        {
            foreach (string table in Results)
                Checks.Execute(conn, "delete from [" + table + "] where BiaoDuanGuid=@p0 and DanWeiGuid not in (" + string.Join(" union ",
                    Bids.Select((t, i) => "select DanWeiGuid from [" + t + "] where BiaoDuanGuid=@p" + (i + 1))) + ")",
                    Enumerable.Repeat(biaoDuanGuid, Bids.Length + 1).ToArray());
        }

        /// <summary>
        /// Checks the bidder's bid against the section's tender bill, in place of the bidder's earlier results. The
        /// project type tells the title rows of the bill item tables. danWeiName is not needed (the results carry the
        /// bidder's guid), and resultsInfo comes by value, so nothing can be handed back in it.
        /// </summary>
        public void CheckItem(string biaoDuanGuid, string danWeiGuid, string danWeiName, Database db, DbConnection conn, string resultsInfo, string projectType)
        {
            foreach (string table in Results)
                Checks.Execute(conn, "delete from [" + table + "] where BiaoDuanGuid=@p0 and DanWeiGuid=@p1", biaoDuanGuid, danWeiGuid);
            new Checks(conn, biaoDuanGuid, danWeiGuid, projectType).Run();
        }
    }
}
