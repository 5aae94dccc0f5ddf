/*
 * Sorts the rows of an imported sheet into category codes and then reports which expected
 * categories never occurred. The rule set is picked by the project type from ConvertContext and by
 * the target table named in the first tableInfo row. Each rule finds its columns by header text
 * through GetColIndex, reads cells from columns named "F" plus that index, and writes a code into
 * FF and sometimes into FZ. Every code other than -1 is gathered into a Hashtable. Afterwards the
 * comma-separated expected codes from the configuration row are looked up in that set. If any are
 * absent, one message row is appended to the same DataTable, so callers see both the tags and the
 * report in dt.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GalneNix.Bizlogic;
using ZaldaLio.Common;
using Alvorio.CtlSkin;
using System.Collections;
using System.Data;



namespace GalneNix
{
    public partial class MainForm : PopupBaseForm
    {


        /// <summary>
        /// Tags each imported row's "FF" column with a category code for the current project type
        /// and target table. It then lists the expected categories that no row received. Sheet
        /// columns are addressed as "F" plus the index that GetColIndex returns, and an index of 0
        /// is treated as "header not found". If a required header is missing, the whole branch is
        /// skipped and no row is tagged.
        /// </summary>
        public virtual void CheckData(DataTable dt, DataView HeaderTbl, DataView tableInfo)
        {
            // Only project types "3", "4", "5" and "9" tag any rows. For any other type, hash
            // stays empty, so every expected category is reported as unmatched.
            string projType = ConvertContext.Instance.ProjectType;//项目的标段类型
            // Only the first row of tableInfo is read, so it must hold at least one row. Every
            // value below comes from that single configuration row.
            string sTable = tableInfo[0]["SaveDateTable"].ToString();
            // The display name of the table appears only in the final message. It plays no part in
            // choosing or applying a rule.
            string sTabName = tableInfo[0]["TableName"].ToString();
            // The comma-separated display texts that name each expected category in the report.
            // Entry i labels expected code i.
            string lbText = tableInfo[0]["ListText"].ToString();
            // The comma-separated expected codes. Each one that no row receives, except "-1", adds
            // its paired text to the report.
            string lbValue = tableInfo[0]["ListLb"].ToString();
            // Read here but tested only by the JiRiGMX rules of project types "4" and "9". Those
            // rules need the exact text "Lb='1'", "Lb='2'" or "Lb='3'". Any other value, even one
            // differing only by a space, matches none of them, so no row of that table is tagged.
            string sWhere = tableInfo[0]["Where"].ToString();
            // The expected category codes and their display texts are paired by position after
            // splitting on commas. Texts therefore needs at least as many entries as LBs, or the
            // report loop indexes past its end. For example, "1,2,3" pairs with "A,B,C".
            string[] LBs = lbValue.Split(',');
            // String.Split returns one empty entry for an empty string. An empty ListLb therefore
            // expects the code "", which no branch ever writes. Its empty text is then reported,
            // so Info becomes ";" and a message row is still added.
            string[] Texts = lbText.Split(',');
            // Holds each distinct non "-1" category code seen, keyed by its string form. This
            // makes an int 1 and a string "1" count as the same category.
            Hashtable hash = new Hashtable();
            // Holds the message text. It is reset just before the report is built, so the final
            // message depends only on what the report step writes into it.
            string CheckInfo;
            // Accumulates the display texts of the missing categories. The message row is added
            // only when it ends up non-empty.
            string Info;
            // The project type is compared as an exact string. dt must already contain an FF
            // column, and an FZ column for the rules that write FZ. FMainBQItem is the only column
            // this method adds.
            if (projType == "3")
            {
                // Table names are matched with ordinal, case-sensitive equality. A name differing
                // only in letter case selects no rule.
                if (sTable == "PingBiao_TB_FywjMx")
                {
                    // The header text contains a space between the two characters and must match
                    // the sheet exactly.
                    int HeadXH = GetColIndex("组 号", dt, HeaderTbl);
                    // The name column is where all the keyword tests of this rule are made. The
                    // group-number column only has to be non-empty and must not repeat its header.
                    int HeadName = GetColIndex("项目分组名称", dt, HeaderTbl);
                    // If either header is not found, the loop never runs and hash stays empty.
                    // Every configured code except "-1" is then listed as missing.
                    if (HeadXH > 0 && HeadName > 0)
                    {
                        CheckInfo = "";
                        // Starts at 1, so the first data row is never tagged or counted, whatever
                        // it contains.
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            // Converting the cell with ToString turns a DBNull cell into "", so
                            // empty cells take the empty-string branch. A column name built from
                            // an index that dt does not have makes the DataRow indexer throw.
                            string XH = dt.Rows[i]["F" + HeadXH.ToString()].ToString();
                            // Read from the same row as XH. Both cells must be present for the row
                            // to be considered at all.
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Rows with an empty group number or name, subtotal and total rows,
                            // and repeated header rows are all tagged -1 in the else branch.
                            if (XH.Length != 0 && Name.Length > 0 && !Name.Contains("小计") && !Name.Contains("合计") && !XH.Contains("组号"))
                            {
                                // The Contains checks run top to bottom and the first match wins.
                                // A name holding several keywords takes the earliest one, so
                                // reordering these branches changes the categories.
                                if (Name.Contains("分类分项工程"))
                                {
                                    // This test sits above the narrower 建筑工程 and 安装工程 tests. A
                                    // name containing 分类分项工程 takes "1" even when it also mentions
                                    // those words.
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (Name.Contains("建筑工程"))
                                {
                                    // For example, "建筑工程费" takes "1.1". A name that is both a
                                    // building and an installation item also lands here, because
                                    // this test comes first.
                                    dt.Rows[i]["FF"] = "1.1";
                                }
                                else if (Name.Contains("安装工程") && !Name.Contains("及安装工程"))
                                {
                                    // The 及安装工程 exclusion lets names like "金属结构及安装工程" pass this
                                    // test. They then reach the two more specific branches that
                                    // follow.
                                    dt.Rows[i]["FF"] = "1.2";
                                }
                                else if (Name.Contains("金属结构及安装工程"))
                                {
                                    // Comes before 设备及安装工程. A name holding both phrases therefore
                                    // takes "1.21".
                                    dt.Rows[i]["FF"] = "1.21";
                                }
                                else if (Name.Contains("设备及安装工程"))
                                {
                                    // Reached only by names containing 设备及安装工程 but not 金属结构及安装工程.
                                    dt.Rows[i]["FF"] = "1.22";
                                }
                                else if (Name.Contains("措施项目"))
                                {
                                    // Any name containing 措施项目 takes "2" here. Names such as
                                    // 安全生产措施 do not contain that phrase and go on to their own
                                    // branch further down.
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (Name.Contains("措施项目"))
                                {
                                    dt.Rows[i]["FF"] = "2.1";
                                }
                                else if (Name.Contains("基数"))
                                {
                                    // Matches any name containing 基数, wherever that word appears
                                    // in the text.
                                    dt.Rows[i]["FF"] = "2.2";
                                }
                                else if (Name.Contains("其他项目"))
                                {
                                    // 其他项目 is tested before the 其他费用 branches. A name holding both
                                    // words takes "3".
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (Name.Contains("零星工作项目"))
                                {
                                    // Maps names containing 零星工作项目 to "4".
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (Name.Contains("税金"))
                                {
                                    // Maps names containing 税金 to "5". Because this test comes
                                    // before 工程造价, a name with both words takes "5".
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if ((Name.Contains("工程造价") && !Name.Contains("其他费用")) || Name.Replace(" ", "").Contains("合计"))
                                {
                                    // The outer test already rejects names containing the exact
                                    // text 合计. The second half of this condition therefore catches
                                    // only totals written with spaces inside, for example "合 计",
                                    // which becomes "合计" after Replace and takes "6".
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (Name.Contains("其他费用（在工程造价内）"))
                                {
                                    // The parentheses here are full-width, so a name written with
                                    // ASCII parentheses does not match. Names containing 其他费用 skip
                                    // the 工程造价 branch above and can reach this one.
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (Name.Contains("其他费用（不在工程造价内）"))
                                {
                                    // Like the branch above, this needs the full-width parentheses
                                    // and the exact wording, including 不在.
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (Name.Contains("安全生产措施"))
                                {
                                    // Maps names containing 安全生产措施 to "9". It is reached only
                                    // because none of the earlier keywords occur in such names.
                                    dt.Rows[i]["FF"] = "9";
                                }
                                else if (Name.Contains("工程保险"))
                                {
                                    // Maps names containing 工程保险 to "10".
                                    dt.Rows[i]["FF"] = "10";
                                }
                                else if (Name.Contains("暂列金额"))
                                {
                                    // Maps names containing 暂列金额 to "11".
                                    dt.Rows[i]["FF"] = "11";
                                }
                                else if (Name.Contains("专业工程暂估价"))
                                {
                                    // Maps names containing 专业工程暂估价 to "12".
                                    dt.Rows[i]["FF"] = "12";
                                }
                                else if (Name.Contains("总承包服务"))
                                {
                                    // Maps names containing 总承包服务 to "13". Since this is a
                                    // substring test, 总承包服务费 also matches.
                                    dt.Rows[i]["FF"] = "13";
                                }
                                else
                                {
                                    // A valid row whose name matches no keyword is tagged -1, so
                                    // it never counts toward any category.
                                    dt.Rows[i]["FF"] = -1;
                                }
                            }
                            else
                            {
                                // Rows rejected by the outer filter get the int -1. Its ToString
                                // is "-1", the same as the string tag, so the hash check below
                                // treats both alike.
                                dt.Rows[i]["FF"] = -1;
                            }

                            // Only tagged rows feed the set of seen categories. The -1 rows are
                            // ignored when the missing categories are reported.
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                // Only the key matters. The stored value "1" is never read, and
                                // ContainsKey keeps each code as a single entry however many rows
                                // carry it.
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                        if (!string.IsNullOrEmpty(CheckInfo)) MsgBox.ShowInformation(CheckInfo);
                    }

                }
                else if (sTable == "PingBiao_TB_QingDanItem" || sTable == "PingBiao_ZSB_QingDanItem")
                {
                    // Falls back to the alternative header text when the first one is not found
                    // (index 0). The unit column below does the same.
                    int HeadXH = GetColIndex("序号", dt, HeaderTbl);
                    // The second header is searched only when the first one was not found. If both
                    // exist, the "序号" column wins.
                    if (HeadXH == 0) { HeadXH = GetColIndex("项目序号", dt, HeaderTbl); }
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    // The unit column decides between heading rows and priced rows. Its absence
                    // stops the whole rule, even when code and name are present.
                    int HeadUint = GetColIndex("单位", dt, HeaderTbl);
                    // Follows the same fallback pattern as the code column: "计量单位" is used only
                    // when "单位" is missing.
                    if (HeadUint == 0) { HeadUint = GetColIndex("计量单位", dt, HeaderTbl); }
                    // Adds the column if it is absent so that the table always has it for later
                    // steps, whether or not the headers below are found.
                    if (!dt.Columns.Contains("FMainBQItem"))
                    {
                        // DataColumnCollection.Add(string) creates a string column filled with
                        // DBNull in every existing row. No step of this method writes to it.
                        dt.Columns.Add("FMainBQItem");
                    }
                    // All three columns must be found. Otherwise no row is tagged and the report
                    // lists every expected code.
                    if (HeadXH > 0 && HeadName > 0 && HeadUint > 0)
                    {
                        // Starts at the second row, as the other rules do. The first data row
                        // never reaches hash.
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            // Cells are read by the "F" plus index naming, the same as in the
                            // other rules.
                            string XH = dt.Rows[i]["F" + HeadXH.ToString()].ToString();
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // The unit is compared with "" and not with IsNullOrEmpty. Because
                            // ToString turns DBNull into "", an empty or missing unit still counts
                            // as a heading.
                            string Uint = dt.Rows[i]["F" + HeadUint.ToString()].ToString();
                            // A row with a code and a name but no unit is a grouping heading. Its
                            // level is derived from the number of dots in its code.
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(Name) && !XH.Contains("组号") && !XH.Contains("序号") && Uint == "")
                            {
                                // Example: "1.2.3" has 2 dots and so takes FF "3". A code with no
                                // dot takes "1", and 9 or more dots fall through to "20".
                                int dotCount = SubstringCount(XH, ".");

                                // The dot count decides the level: 0 dots gives "1" and each
                                // further dot raises the level by one, up to 8 dots giving "9".
                                if (dotCount == 0)
                                {
                                    // Every tagged row of this rule also gets FZ "1", so FZ
                                    // separates tagged rows from skipped ones without regard to
                                    // level.
                                    dt.Rows[i]["FF"] = "1";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 1)
                                {
                                    // For example, "1.1" has one dot and takes "2".
                                    dt.Rows[i]["FF"] = "2";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 2)
                                {
                                    // For example, "1.1.1" has two dots and takes "3".
                                    dt.Rows[i]["FF"] = "3";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 3)
                                {
                                    dt.Rows[i]["FF"] = "4";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 4)
                                {
                                    // Four dots take "5".
                                    dt.Rows[i]["FF"] = "5";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 5)
                                {
                                    // Five dots take "6".
                                    dt.Rows[i]["FF"] = "6";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 6)
                                {
                                    // Six dots take "7".
                                    dt.Rows[i]["FF"] = "7";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 7)
                                {
                                    // Seven dots take "8".
                                    dt.Rows[i]["FF"] = "8";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else if (dotCount == 8)
                                {
                                    // Eight dots take "9", the deepest level with its own code.
                                    dt.Rows[i]["FF"] = "9";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else
                                {
                                    // The same "20" is used for rows that carry a unit, so deeply
                                    // nested headings and priced items share one code.
                                    dt.Rows[i]["FF"] = "20";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                            }
                            else if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(Name) && !XH.Contains("组号") && !XH.Contains("序号") && Uint != "")
                            {
                                // A row with a unit is an item whatever its dot count. For
                                // example, "1.2.3" with unit "m3" takes "20" and not "3".
                                dt.Rows[i]["FF"] = "20";
                                dt.Rows[i]["FZ"] = "1";
                            }
                            else
                            {
                                // Both FZ and FF are set to -1 so that the row is excluded under
                                // either marker.
                                dt.Rows[i]["FZ"] = -1;
                                // Rows with an empty code or name, and rows whose code repeats the
                                // 组号 or 序号 header, reach this branch.
                                dt.Rows[i]["FF"] = -1;
                            }

                            // Collects the heading levels and "20" actually found. These are later
                            // compared with the configured codes, so a level that is configured
                            // but never present is reported.
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }


                    }
                }
                else if (sTable == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    // Both the serial-number and project-name columns must be found before any row
                    // is tagged.
                    int xh = GetColIndex("序号", dt, HeaderTbl);
                    int HeadName = GetColIndex("工程名称", dt, HeaderTbl);
                    // If either header is missing, nothing is tagged. Unless "-1" is the only
                    // configured code, every expected code is reported.
                    if (xh > 0 && HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            // The serial number only has to be non-empty. Its text is not
                            // inspected further.
                            string XH = dt.Rows[i]["F" + xh.ToString()].ToString();
                            // The name cell is compared with the header text to skip repeated
                            // headers.
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // The comparison with the header text skips header rows repeated
                            // inside the sheet body, for example at page breaks.
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(Name) && Name != "工程名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            // This rule only ever produces the single code 1, so hash can hold at
                            // most the key "1".
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_ZB_ZongChengBFWFMX")
                {
                    // Same structure as the table above, with 项目名称 as the name header.
                    int xh = GetColIndex("序号", dt, HeaderTbl);
                    // The same header text is used in the equality test below.
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    if (xh > 0 && HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Rows with a code and a name other than the header text take the int
                            // 1. All other rows take -1.
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(Name) && Name != "项目名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            // At most one distinct key, "1", can enter hash from this rule.
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_LxgzMx")
                {
                    // The serial-number column must be found. Unlike the name column, it has no
                    // fallback header.
                    int xh = GetColIndex("序号", dt, HeaderTbl);
                    int HeadName = GetColIndex("名称", dt, HeaderTbl);
                    // Tried only when 名称 itself is missing. If both exist, 名称 is used.
                    if (HeadName == 0) { HeadName = GetColIndex("项目名称", dt, HeaderTbl); }
                    // Holds the code of the most recent group heading, so the item rows that
                    // follow inherit it. Rows before any heading default to 1.
                    int groupCode = 1;
                    // Worked sequence: 人工 → FF 7 with group 1; an item with serial "1" → 1; 材料 → 8
                    // with group 2; the next item → 2; an empty-serial row named "材料小计" → 5. A
                    // subtotal row that carries a serial number is tagged with the current group
                    // code instead, because the item test comes first.
                    if (xh > 0 && HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + xh.ToString()].ToString();
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Rows whose name equals the header are skipped entirely, and their FF
                            // is left as it was. In every other rule such rows are written -1.
                            if (Name != "项目名称")
                            {
                                // The headings 人工, 材料 and 机械 have to match the whole cell exactly.
                                // Each one both switches the current group (1, 2 or 3) and tags
                                // its own row 7, 8 or 9.
                                if (Name == "人工") { groupCode = 1; dt.Rows[i]["FF"] = 7; }
                                else if (Name == "材料") { groupCode = 2; dt.Rows[i]["FF"] = 8; }
                                else if (Name == "机械") { groupCode = 3; dt.Rows[i]["FF"] = 9; }
                                else if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(Name)) dt.Rows[i]["FF"] = groupCode;
                                else if (string.IsNullOrEmpty(XH) && Name.Contains("人工小计")) dt.Rows[i]["FF"] = 4;
                                else if (string.IsNullOrEmpty(XH) && Name.Contains("材料小计")) dt.Rows[i]["FF"] = 5;
                                else if (string.IsNullOrEmpty(XH) && Name.Contains("机械小计")) dt.Rows[i]["FF"] = 6;
                                else dt.Rows[i]["FF"] = -1;
                                // The three heading codes, the three group codes and the three
                                // subtotal codes can all enter hash, so up to nine keys are
                                // possible.
                                if (dt.Rows[i]["FF"].ToString() != "-1")
                                {
                                    if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                                }
                            }
                        }
                    }
                }
            }
            else if (projType == "4")
            {
                // For project type "4", the summary rule keys only on one summary-text column and
                // uses no serial column.
                if (sTable == "PingBiao_TB_FywjMx")
                {
                    // Rows are classified only by the text in this summary column.
                    int HeadName = GetColIndex("汇总内容", dt, HeaderTbl);
                    // Without this header, no row is tagged and the report lists every expected
                    // code.
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            // Every decision below depends on this one cell.
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Unlike the other branches, a row that is not empty and is not the
                            // header defaults to "10" further down, rather than -1.
                            if (Name != "" && Name != "汇总内容" && !Name.Contains("合计"))
                            {
                                // The longer phrase is tested before "专业工程暂估价", "暂估价" and "清单",
                                // because it contains all of those words and must win over them.
                                if (Name.Contains("清单小计中的材料、工程设备暂估价"))
                                {
                                    // Matches the full phrase only. A row reading just "暂估价"
                                    // reaches the later "6" branch instead.
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (Name.Contains("专业工程暂估价"))
                                {
                                    // Comes before the generic 暂估价 test, so "专业工程暂估价" takes "3"
                                    // and not "6".
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (Name.Contains("投标报价汇总表") || Name.Contains("标段"))
                                {
                                    // Title rows are written the string "-1". Its ToString matches
                                    // the int form, so they are left out of hash like any skipped
                                    // row.
                                    dt.Rows[i]["FF"] = "-1";
                                }
                                else if (Name.Contains("暂列金额"))
                                {
                                    // Maps names containing 暂列金额 to "4".
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (Name.Contains("计日工"))
                                {
                                    // Maps names containing 计日工 to "5".
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (Name.Contains("暂估价"))
                                {
                                    // Reached only by names containing 暂估价 that are neither the
                                    // long phrase nor 专业工程暂估价.
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (Name.Contains("规费"))
                                {
                                    // Maps names containing 规费 to "7".
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (Name.Contains("税金"))
                                {
                                    // Maps names containing 税金 to "8".
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (Name.Contains("投标报价"))
                                {
                                    // Because the 投标报价汇总表 test above runs first, only other names
                                    // containing 投标报价 land here. These share "11" with the total
                                    // rows.
                                    dt.Rows[i]["FF"] = "11";
                                }
                                else if (Name.Contains("其他费用（在工程造价内）"))
                                {
                                    // Tested after 投标报价 and the other keywords, so an 其他费用 name
                                    // that also contains one of those words takes that earlier
                                    // code.
                                    dt.Rows[i]["FF"] = "9";
                                }
                                else if (Name.Contains("其他费用（不在工程造价内）"))
                                {
                                    // Explicitly yields "10", the same code as the fallback below.
                                    // The two kinds of row cannot be told apart in hash.
                                    dt.Rows[i]["FF"] = "10";
                                }
                                else if (Name.Contains("清单"))
                                {
                                    // Tested last, so "清单小计" and other names containing 清单 take
                                    // "1" only when no earlier keyword matched.
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else
                                {
                                    // Names that match nothing still count as category "10", the
                                    // same code used for 其他费用（不在工程造价内）.
                                    dt.Rows[i]["FF"] = "10";
                                }
                            }
                            else if (Name.Contains("合计"))
                            {
                                // Names containing 合计 skip the keyword chain and take "11". For
                                // example, "合计" and "投标报价合计" both become "11".
                                dt.Rows[i]["FF"] = "11";
                            }
                            else
                            {
                                // Only empty cells and the header text "汇总内容" fall through to -1
                                // here.
                                dt.Rows[i]["FF"] = -1;
                            }

                            // Codes from 1 to 11 can enter hash from this rule, depending on which
                            // summary lines the sheet holds.
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }


                // This starts a new if chain rather than an else-if, so it is tested even after
                // the FywjMx branch above. The table names differ, so at most one of them runs.
                if (sTable == "PingBiao_TB_QingDanItem")
                {
                    // The item-table rule for type "4" looks only at the code column.
                    int HeadBM = GetColIndex("编码", dt, HeaderTbl);
                    if (HeadBM > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadBM.ToString()].ToString();
                            // Any cell containing 编码 is treated as a header, including repeated
                            // ones. Every other non-empty code is category "1".
                            if (!string.IsNullOrEmpty(Name) && !Name.Contains("编码"))
                            {
                                // Every valid row gets the same "1". If any row is valid, hash is
                                // exactly {"1"} and the final report is skipped for this table.
                                dt.Rows[i]["FF"] = "1";
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_JiRiGMX" && sWhere == "Lb='1'")
                {
                    // The three JiRiGMX rules differ only in the code written: 1, 2 or 3 according
                    // to sWhere.
                    int HeadName = GetColIndex("子目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Any non-empty name other than the exact header text counts. Subtotal
                            // rows are not filtered out.
                            if (!string.IsNullOrEmpty(Name) && Name != "子目名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_JiRiGMX" && sWhere == "Lb='2'")
                {
                    // The same test as the Lb='1' rule, but the tag is 2.
                    int HeadName = GetColIndex("子目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Only the tag value differs from the rule above.
                            if (!string.IsNullOrEmpty(Name) && Name != "子目名称")
                                dt.Rows[i]["FF"] = 2;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_JiRiGMX" && sWhere == "Lb='3'")
                {
                    // The same test again, with tag 3.
                    int HeadName = GetColIndex("子目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Rows are tagged 3, so a configuration for this table must expect "3"
                            // for the row to count.
                            if (!string.IsNullOrEmpty(Name) && Name != "子目名称")
                                dt.Rows[i]["FF"] = 3;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_OtherItem" || sTable == "PingBiao_TB_ZanLieJEMX")
                {
                    // Serves both tables with one header, 名称. Its text is also the repeated-header
                    // marker tested below.
                    int HeadName = GetColIndex("名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Only an exact match of 名称 is skipped. A cell such as "项目名称" is
                            // tagged 1.
                            if (!string.IsNullOrEmpty(Name) && Name != "名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    // Uses 专业工程名称, unlike the type "3" rule for the same table, which reads 工程名称.
                    int HeadName = GetColIndex("专业工程名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Every row with a name other than the header takes the int 1.
                            if (!string.IsNullOrEmpty(Name) && Name != "专业工程名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_QingDanItemDEZJ")
                {
                    // Tests the header with exact equality, whereas the QingDanItem rule uses
                    // Contains. A code cell reading "项目编码" is tagged 1 here but skipped there.
                    int HeadBM = GetColIndex("编码", dt, HeaderTbl);
                    if (HeadBM > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadBM.ToString()].ToString();
                            // The code cell alone decides the tag. No name column is read.
                            if (!string.IsNullOrEmpty(Name) && Name != "编码")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
            }
            else if (projType == "5")
            {
                // For project type "5", the summary table is the ZB variant, not the TB one used
                // by types "3", "4" and "9".
                if (sTable == "PingBiao_ZB_FywjMx")
                {
                    // All keyword tests run against this one column.
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            // The cell text drives the whole keyword chain below.
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Any other non-empty name that matches no keyword defaults to "5".
                            if (Name != "" && Name != "项目名称")
                            {
                                // First match wins. The broad words "措施" and "其他" sit early and
                                // pass over 安全生产措施 and 其他费用, which take their own codes.
                                if (Name.Contains("分类分项"))
                                {
                                    // Matches 分类分项 anywhere in the name. For example, "分类分项工程费"
                                    // takes "1".
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (Name.Contains("措施") && !Name.Contains("安全生产措施"))
                                {
                                    // For example, "措施项目费" takes "2", while "安全生产措施费" skips this
                                    // branch and takes "3.1" below.
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (Name.Contains("其他项目"))
                                {
                                    // For example, "其他项目费" takes "3". Such names never reach the
                                    // later "3.6" test.
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (Name.Contains("安全生产措施"))
                                {
                                    // Reached only because the 措施 branch above excludes this
                                    // phrase.
                                    dt.Rows[i]["FF"] = "3.1";
                                }
                                else if (Name.Contains("工程一切险及第三者责任险"))
                                {
                                    // The combined insurance phrase is tested before its two
                                    // parts, so it takes "3.2" and not "3.2.1".
                                    dt.Rows[i]["FF"] = "3.2";
                                }
                                else if (Name.Contains("工程一切险"))
                                {
                                    // Maps names containing 工程一切险 alone to "3.2.1".
                                    dt.Rows[i]["FF"] = "3.2.1";
                                }
                                else if (Name.Contains("第三者责任险"))
                                {
                                    // Maps names containing 第三者责任险 alone to "3.2.2".
                                    dt.Rows[i]["FF"] = "3.2.2";
                                }
                                else if (Name.Contains("暂列金额"))
                                {
                                    // Maps names containing 暂列金额 to "3.3".
                                    dt.Rows[i]["FF"] = "3.3";
                                }
                                else if (Name.Contains("专业工程暂估价"))
                                {
                                    // Maps names containing 专业工程暂估价 to "3.4".
                                    dt.Rows[i]["FF"] = "3.4";
                                }
                                else if (Name.Contains("总承包服务费"))
                                {
                                    // Matches 总承包服务费 with the 费 included.
                                    dt.Rows[i]["FF"] = "3.5";
                                }
                                else if (Name.Contains("其他") && !Name.Contains("其他费用"))
                                {
                                    // For example, a row named just "其他" takes "3.6". Rows naming
                                    // 其他费用 go on to the "5" or "6" tests.
                                    dt.Rows[i]["FF"] = "3.6";
                                }
                                else if (Name.Contains("税金"))
                                {
                                    // Maps names containing 税金 to "4".
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (Name.Contains("其他费用（在工程造价内）"))
                                {
                                    // Written "5", which is also the fallback code for unmatched
                                    // names, so both kinds share one hash entry.
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (Name.Contains("其他费用（不在工程造价内）"))
                                {
                                    // Maps names containing 其他费用（不在工程造价内） to "6", with full-width
                                    // parentheses.
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (Name.Contains("工程造价"))
                                {

                                    // Tested last, because the two 其他费用 phrases also contain 工程造价
                                    // and must take "5" and "6" first.
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else
                                    dt.Rows[i]["FF"] = "5";
                            }
                            else
                            {
                                // Only empty cells and the exact header 项目名称 are skipped.
                                dt.Rows[i]["FF"] = -1;
                            }

                            // Codes here include dotted forms such as "3.2.1", so the configured
                            // list must spell them the same way.
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_QingDanItem")
                {
                    // The code column is both the filter and the basis of the heading-or-item
                    // decision.
                    int HeadXH = GetColIndex("项目编号", dt, HeaderTbl);
                    // The name column only has to be non-empty.
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    // Both headers must be found before any row is tagged.
                    if (HeadXH > 0 && HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + HeadXH.ToString()].ToString();
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Contains is used, so any code cell mentioning 项目编号 counts as a
                            // header.
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(Name) && !XH.Contains("项目编号"))
                            {
                                // Codes of 12 or more characters, or codes starting with "AB", are
                                // detailed items and take "20". Shorter codes are headings and
                                // take "1". For example, "010101001001" has 12 characters and so
                                // takes "20", while "0101" takes "1".
                                if (XH.Length >= 12 || XH.StartsWith("AB"))
                                    dt.Rows[i]["FF"] = "20";
                                else
                                    dt.Rows[i]["FF"] = "1";
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                            // At most two keys, "1" and "20", come from this rule. If only
                            // headings are present, hash is {"1"} and the report is skipped.
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_ZyGcCsItemDEZJ")
                {
                    // A single-column rule: any named row takes 1.
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "项目名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_Csxm1Mx")
                {
                    // Same headers and filter as the type "5" item table, with FZ also written.
                    int HeadXH = GetColIndex("项目编号", dt, HeaderTbl);
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    if (HeadXH > 0 && HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string XH = dt.Rows[i]["F" + HeadXH.ToString()].ToString();
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(XH) && !string.IsNullOrEmpty(Name) && !XH.Contains("项目编号"))
                            {
                                // Uses the same length-or-prefix rule as the item table above, and
                                // additionally marks FZ with "1" for both kinds of row.
                                if (XH.Length >= 12 || XH.StartsWith("AB"))
                                {
                                    dt.Rows[i]["FF"] = "20";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = "1";
                                    dt.Rows[i]["FZ"] = "1";
                                }
                            }
                            else
                            {
                                // The int -1 in FF is excluded from hash, just like the string
                                // form.
                                dt.Rows[i]["FF"] = -1;
                                // FZ is written as the string "-1" here and as the int -1
                                // elsewhere. Both print the same, so any later ToString comparison
                                // treats them alike.
                                dt.Rows[i]["FZ"] = "-1";
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_ZB_OtherItem" || sTable == "PingBiao_TB_OtherItem")
                {
                    // Serves both the ZB and TB other-item tables with one keyword list.
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "项目名称")
                            {
                                if (Name.Contains("安全生产措施"))
                                {
                                    // Writes the int 1, whose ToString "1" gives the same hash key
                                    // as a string tag.
                                    dt.Rows[i]["FF"] = 1;
                                }
                                else if (Name.Contains("工程一切险及第三者责任险"))
                                {
                                    // The combined insurance phrase again takes precedence over
                                    // its two parts.
                                    dt.Rows[i]["FF"] = 2;
                                }
                                else if (Name.Contains("工程一切险"))
                                {
                                    // Maps names containing 工程一切险 alone to "2.1".
                                    dt.Rows[i]["FF"] = "2.1";
                                }
                                else if (Name.Contains("第三者责任险"))
                                {
                                    // Maps names containing 第三者责任险 alone to "2.2".
                                    dt.Rows[i]["FF"] = "2.2";
                                }
                                else if (Name.Contains("暂列金额"))
                                {
                                    // Maps names containing 暂列金额 to "3".
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (Name.Contains("专业工程暂估价"))
                                {
                                    // Maps names containing 专业工程暂估价 to "4".
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (Name.Contains("总承包服务费"))
                                {
                                    // Maps names containing 总承包服务费 to "5".
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (Name.Contains("合计"))
                                {
                                    // Total rows are excluded only after all the keyword tests. A
                                    // total line naming one of those items takes that item's code
                                    // instead.
                                    dt.Rows[i]["FF"] = "-1";
                                }
                                else
                                {
                                    // Any other named row counts as category "6".
                                    dt.Rows[i]["FF"] = "6";
                                }
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                            // Codes 1, 2, 2.1, 2.2 and 3 to 6 can appear in hash from this rule.
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_TechCSData")
                {
                    // Tags every row whose 工程类别 cell is non-empty and not the header.
                    int HeadName = GetColIndex("工程类别", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "工程类别")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_TsxmzgMx")
                {
                    // Keys on the 工种 column in the same way.
                    int HeadName = GetColIndex("工种", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "工种")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_CbrgyclMx")
                {
                    // Keys on 名称 with an exact-match header test.
                    int HeadName = GetColIndex("名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_Gcslbmx")
                {
                    // Keys on 混凝土强度等级. Any non-empty grade other than the header takes 1.
                    int HeadName = GetColIndex("混凝土强度等级", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "混凝土强度等级")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_ZbgyclMx" || sTable == "PingBiao_TB_SJCQResource" || sTable == "PingBiao_TB_ZyGcMeasureItemRCJHL")
                {
                    // Three tables share the 材料名称 column rule.
                    int HeadName = GetColIndex("材料名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "材料名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_CaiLiaoZGMX" || sTable == "PingBiao_TB_FbrgyclMx")
                {
                    // Both tables here are keyed on 机械名称.
                    int HeadName = GetColIndex("机械名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "机械名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_ZyGcCsItemDEZJ")
                {
                    int HeadName = GetColIndex("项目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "项目名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
            }
            else if (projType == "9")
            {
                // For project type "9", the summary rule follows the type "4" list, except for how
                // 清单小计 rows are split.
                if (sTable == "PingBiao_TB_FywjMx")
                {
                    int HeadName = GetColIndex("汇总内容", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            // Apart from the first test, this mirrors the project type "4" summary
                            // table. Unmatched names default to 10, written as an int, which the
                            // hash still sees as "10".
                            if (Name != "" && Name != "汇总内容" && !Name.Contains("合计"))
                            {
                                // This test runs first and passes over the longer 暂估价 phrase,
                                // which takes "2"; any other name containing 清单小计 takes "1".
                                if (Name.Contains("清单小计") && !Name.Contains("清单小计中的材料、工程设备暂估价"))
                                {
                                    dt.Rows[i]["FF"] = "1";
                                }
                                else if (Name.Contains("清单小计中的材料、工程设备暂估价"))
                                {
                                    dt.Rows[i]["FF"] = "2";
                                }
                                else if (Name.Contains("专业工程暂估价"))
                                {
                                    // Maps names containing 专业工程暂估价 to "3".
                                    dt.Rows[i]["FF"] = "3";
                                }
                                else if (Name.Contains("投标报价汇总表") || Name.Contains("标段"))
                                {
                                    // Title rows are given the string "-1" and so are left out of
                                    // hash.
                                    dt.Rows[i]["FF"] = "-1";
                                }
                                else if (Name.Contains("暂列金额"))
                                {
                                    dt.Rows[i]["FF"] = "4";
                                }
                                else if (Name.Contains("计日工"))
                                {
                                    dt.Rows[i]["FF"] = "5";
                                }
                                else if (Name.Contains("暂估价"))
                                {
                                    dt.Rows[i]["FF"] = "6";
                                }
                                else if (Name.Contains("规费"))
                                {
                                    dt.Rows[i]["FF"] = "7";
                                }
                                else if (Name.Contains("税金"))
                                {
                                    dt.Rows[i]["FF"] = "8";
                                }
                                else if (Name.Contains("投标报价"))
                                {
                                    // Shares "11" with the 合计 rows below.
                                    dt.Rows[i]["FF"] = "11";
                                }
                                else if (Name.Contains("其他费用（在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "9";
                                }
                                else if (Name.Contains("其他费用（不在工程造价内）"))
                                {
                                    dt.Rows[i]["FF"] = "10";
                                }
                                else
                                {
                                    dt.Rows[i]["FF"] = 10;
                                }
                            }
                            else if (Name.Contains("合计"))
                            {
                                // Total rows take "11", the same as 投标报价.
                                dt.Rows[i]["FF"] = "11";
                            }
                            else
                            {
                                dt.Rows[i]["FF"] = -1;
                            }
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_QingDanItem")
                {
                    // Identical to the type "4" item rule: any code cell not containing 编码 becomes
                    // "1".
                    int HeadBM = GetColIndex("编码", dt, HeaderTbl);
                    if (HeadBM > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadBM.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && !Name.Contains("编码"))
                            {
                                dt.Rows[i]["FF"] = "1";
                            }
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_JiRiGMX" && sWhere == "Lb='1'")
                {
                    // Day-work rows tagged 1 for Lb='1'.
                    int HeadName = GetColIndex("子目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "子目名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_JiRiGMX" && sWhere == "Lb='2'")
                {
                    // Day-work rows tagged 2 for Lb='2'.
                    int HeadName = GetColIndex("子目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "子目名称")
                                dt.Rows[i]["FF"] = 2;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_JiRiGMX" && sWhere == "Lb='3'")
                {
                    // Day-work rows tagged 3 for Lb='3'.
                    int HeadName = GetColIndex("子目名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "子目名称")
                                dt.Rows[i]["FF"] = 3;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_OtherItem" || sTable == "PingBiao_TB_ZanLieJEMX")
                {
                    // The other-item and provisional-sum tables share the 名称 rule with tag 1.
                    int HeadName = GetColIndex("名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    // Keys on 专业工程名称, as in the type "4" rule.
                    int HeadName = GetColIndex("专业工程名称", dt, HeaderTbl);
                    if (HeadName > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadName.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "专业工程名称")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
                else if (sTable == "PingBiao_TB_QingDanItemDEZJ")
                {
                    // Uses an exact 编码 header test, so codes merely containing that word are still
                    // tagged.
                    int HeadBM = GetColIndex("编码", dt, HeaderTbl);
                    if (HeadBM > 0)
                    {
                        for (int i = 1; i < dt.Rows.Count; i++)
                        {
                            string Name = dt.Rows[i]["F" + HeadBM.ToString()].ToString();
                            if (!string.IsNullOrEmpty(Name) && Name != "编码")
                                dt.Rows[i]["FF"] = 1;
                            else
                                dt.Rows[i]["FF"] = -1;
                            if (dt.Rows[i]["FF"].ToString() != "-1")
                            {
                                if (!hash.ContainsKey(dt.Rows[i]["FF"].ToString())) hash.Add(dt.Rows[i]["FF"].ToString(), "1");
                            }
                        }
                    }
                }
            }
            // Discards anything written to CheckInfo by the rules above. The message is rebuilt
            // from Info only.
            CheckInfo = "";
            // Starts empty, so each call reports only its own missing categories.
            Info = "";



            // For the item tables, finding only category "1" is accepted as complete, and no
            // missing-category report is built. This test also names PingBiao_ZB_QingDanItem,
            // which no branch above tags.
            if ((sTable == "PingBiao_TB_QingDanItem" || sTable == "PingBiao_ZB_QingDanItem") && (hash.Count == 1 && hash.ContainsKey("1")))
            {
                // For example, a type "4" item sheet with any valid code yields hash {"1"} and
                // lands here. A sheet with no valid row gives an empty hash and goes on to the
                // report.
                CheckInfo = "";
            }
            else
            {
                // Walks the expected codes in configuration order, so the missing texts appear in
                // that order in the message.
                for (int i = 0; i < LBs.Length; i++)
                {
                    // An expected code of "-1" is a placeholder in the configuration and is never
                    // reported.
                    if (LBs[i].ToString() == "-1") { continue; }
                    // Lookup is by string, so the configured codes must be written exactly as the
                    // tags, for example "1.21" and not "1.210".
                    if (!hash.ContainsKey(LBs[i].ToString()))
                    {
                        // Missing categories are joined with ";". For example, with codes "1,2,3",
                        // texts "A,B,C" and only "2" seen, Info becomes "A;C;".
                        Info = Info + Texts[i].ToString() + ";";
                    }
                }
            }
            // A message is built only when at least one expected category was not found.
            if (Info != "")
            {
                // The table name is followed by a fixed heading and a line break, then the
                // ";"-separated list of missing texts.
                CheckInfo = sTabName + "中未对应到数据的类别如下:\n" + Info;

                // The message goes in the first column of a new row from dt, and "B" in FF marks
                // that row as a message row rather than a data category.
                DataRow dr = dt.NewRow();
                // Written by position, so dt must have at least one column, and that column must
                // accept a string.
                dr[0] = CheckInfo;
                // FF must accept the text "B" as well as the numeric-looking codes written above.
                dr["FF"] = "B";
                // The message row is added after all data rows, so it is the last row of dt when
                // the method returns.
                dt.Rows.Add(dr);
            }


        }
    }
}
