/*
 * Loads the rows of a sheet, already read into a DataTable, into one or more tables of the Access
 * project database. Each row goes in as one parameterised INSERT, and some project and table types
 * get special rewrites instead. Each call opens its own connection and walks the comma-separated
 * target list. For each target it builds the INSERT column list from header rows whose FieldName
 * has an entry for that target, then routes every data row by its FF type marker: skip it, rewrite
 * it as a measure item, update prices on an existing bill item, or insert it. Getval and Getval2
 * build hierarchical serial numbers from level fields bt1 to bt4, which persist across rows, so
 * rows must arrive in sheet order. Arg, NumberArg and AddArgs collect positional values for the
 * hand-built DELETE, INSERT and UPDATE statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using GalneNix.Bizlogic;
using System.Text.RegularExpressions;

namespace ObraVan
{
    /// <summary>
    /// Overrides both ImportTable overloads of the base converter and relies on the inherited
    /// getcol, GetColIndex, SysType and ProjectType members.
    /// </summary>
    public class ConvertContext : GalneNix.Bizlogic.ConvertContext
    {
        public ConvertContext()
        {
        }

        /// <summary>
        /// 切换到地区 diqu（CreateInstance(diqu) 以此构造）
        /// </summary>
        public ConvertContext(string diqu) : base(diqu)
        {
        }

        //记录标段用
        private string bt1 = "";
        //记录单位工程(单项工程)用
        private string bt2 = "";
        //记录单位工程(单项工程)子项用
        private string bt3 = "";
        //记录单位工程(单项工程)子项工程目录用
        private string bt4 = "";
        
        /// <summary>
        /// 将DataTable数据导入到表中
        /// </summary>
        /// <param name="dt">要导入的DataTable</param>
        /// <param name="TableName">表名</param>
        /// <param name="BiaoDuanGuid">标段Guid</param>
        /// <param name="DanWeiGuid">单位工程Guid</param>
        /// <returns>更新记录数</returns>
        public override int ImportTable(DataTable dt, DataTable HeaderTbl, string TableName, string BiaoDuanGuid, string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, out string ErrorInfo, out int missingCount)
        {
            // i counts only rows written by the generic INSERT path. It is the return value, and
            // it also feeds the running number given to power-project detail rows.
            int i = 0;
            // Carries the bill code of the last header row seen across loop iterations, so detail
            // rows that follow a header row can reuse its code.
            string QingDanNO = "";
            ErrorInfo = "";
            // missingCount counts values whose source column was absent from dt; iError counts rows
            // whose INSERT threw.
            missingCount = 0;
            int iError = 0;
            // One connection to the current project's Access file is opened per call and closed at
            // the end of the method.
            GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), GalneNix.Bizlogic.DB.ProviderType.Access2007);
            // TableName is a comma-separated list of targets. Index is the position in that list,
            // and it also selects the matching entry of every header row's comma-separated
            // FieldName. Example: TableName "T1,T2" with FieldName "Code,Code2" sends the column
            // to T1.Code and to T2.Code2.
            for (int Index = 0; Index < TableName.Split(',').Length; Index++)
            {
                // Empty entries, such as one after a trailing comma, are skipped, but Index still
                // advances, so FieldName positions stay aligned with target positions.
                if (string.IsNullOrEmpty(TableName.Split(',')[Index]))
                    continue;
                string TH = TableName.Split(',')[Index];
                //用于那些可能导入到几张表中的目录检查
                string CheckMLtype = "";
                // An entry of the form type:table sends only rows whose FF equals type to that
                // table. Example: the entry "3:T1" gives TH = T1 and CheckMLtype = 3.
                if (TableName.Split(',')[Index].Split(':').Length > 1)
                {
                    TH = TableName.Split(',')[Index].Split(':')[1];
                    CheckMLtype = TableName.Split(',')[Index].Split(':')[0];
                }
                //将DataTable按格式转换存储于指定的表中
                DataView dataView = HeaderTbl.DefaultView;
                // Only header rows mapped to a database field take part. The filter is set again
                // on every pass because the power-project branch below narrows the same view to
                // Row = 1.
                dataView.RowFilter = "FieldName is not null and FieldName<>''";
                string sql = "insert into " + TH + "(";
                string sqlValue = "";
                // First header pass: builds the column list and the matching placeholders, each
                // named @F plus the suffix that getcol returns for the source column.
                foreach (DataRowView dr in dataView)
                {
                    string[] FieldTbs = dr["FieldName"].ToString().Split(',');
                    // A header row with fewer FieldName entries than Index + 1, or with an empty
                    // entry at Index, does not feed this target.
                    if (FieldTbs.Length <= Index)
                        continue;
                    else
                    {
                        if (string.IsNullOrEmpty(FieldTbs[Index]))
                            continue;
                    }
                    // An empty suffix means the header column has no source column in dt, so the
                    // field is left out of both the column list and the placeholder list.
                    string colIndex = getcol(dt, dr);
                    if (colIndex != "")
                    {
                        sql += FieldTbs[Index] + ",";
                        sqlValue += "@F" + colIndex + ",";
                    }
                }
                // Context columns are always appended last. Every mapped column adds a trailing
                // comma, so ending with these columns leaves no dangling comma.
                sql += "BiaoDuanGuid";
                sqlValue += "@BiaoDuanGuid";
                // The unit-project Guid column is written only when SysType is "2". Its parameter
                // is added further down under the same test, so column, placeholder and parameter
                // lists stay aligned.
                if (SysType == "2")
                {
                    sql += ",DanWeiGuid";
                    sqlValue += ",@DanWeiGuid";
                }
                sql += ",DanWeiGCNo";
                sqlValue += ",@DanWeiGCNo";
                sql += ",DanWeiGCName";
                sqlValue += ",@DanWeiGCName";
                // Example: with two mapped fields and SysType not "2", this gives insert into
                // T1(Code,Name,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName)values(@F2,@F3,@BiaoDuanGuid,@DanWeiGCNo,@DanWeiGCName).
                sql = sql + ")values(" + sqlValue + ")";

                // OleDb binds parameters by position, not by name. The second header pass must
                // therefore add parameters in exactly the order the first pass wrote placeholders.
                OleDbCommand cmd = new OleDbCommand(sql, db.connection_oledb);
                //通过sqlValue中的参数名逐一添加参数的值
                string[] Values = sqlValue.Split(',');
                // Second header pass: repeats the same skips as the first, so the parameter order
                // matches the placeholder order. FieldType "1" makes the parameter numeric;
                // anything else makes it text.
                foreach (DataRowView dr in dataView)
                {
                    string[] FieldTbs = dr["FieldName"].ToString().Split(',');
                    if (FieldTbs.Length <= Index)
                        continue;
                    else
                    {
                        if (string.IsNullOrEmpty(FieldTbs[Index]))
                            continue;
                    }
                    string colIndex = getcol(dt, dr);
                    if (cmd.Parameters.Contains("@F" + colIndex))
                        continue;
                    if (colIndex != "")
                    {
                        if (dr["FieldType"].ToString() == "1")
                            cmd.Parameters.Add("@F" + colIndex, OleDbType.Decimal);
                        else
                            cmd.Parameters.Add("@F" + colIndex, OleDbType.VarChar);
                    }
                }
                // Context parameters follow the mapped ones, mirroring the tail of sqlValue.
                cmd.Parameters.Add("@BiaoDuanGuid", OleDbType.WChar);
                if (SysType == "2")
                    cmd.Parameters.Add("@DanWeiGuid", OleDbType.WChar);
                cmd.Parameters.Add("@DanWeiGCNo", OleDbType.WChar);
                cmd.Parameters.Add("@DanWeiGCName", OleDbType.WChar);
                // Rows are handled in sheet order. QingDanNO, the running number i and the level
                // fields bt1 to bt4 all depend on that order.
                foreach (DataRow dr in dt.Rows)
                {
                    // FF is the row-type marker carried by every sheet row.
                    if (dr["FF"].ToString() == "-1" || dr["FF"].ToString() == "")//忽略的记录
                        continue;
                    // A typed target accepts only rows of its own type. This test runs before the
                    // relabelling just below, so it compares FF as it was read.
                    if (!string.IsNullOrEmpty(CheckMLtype))
                    {
                        if (!dr["FF"].ToString().Equals(CheckMLtype))
                            continue;
                    }
                    // The free-text label is replaced by type 8 in dt itself. The change persists,
                    // so later target passes over the same rows see "8".
                    if (dr["FF"].ToString() == "其他费用（不在工程造价内）")
                        dr["FF"] = "8";
                    // Power projects: bill rows of type 3 or 4 bound for a bill table are written
                    // as measure items instead. These tests compare the whole TableName string,
                    // not TH.
                    if ((TableName == "PingBiao_TB_QingDanItem" || TableName == "PingBiao_ZB_QingDanItem") && (dr["FF"].ToString() == "3" || dr["FF"].ToString() == "4")//如果是清单库
                        && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1")//电力项目
                    {
                        string SqlDel = "";
                        string SqlAdd = "";
                        List<object> delArgs = new List<object>();
                        List<object> addArgs = new List<object>();
                        if (TableName == "PingBiao_ZB_QingDanItem")
                        {
                            // Delete then insert replaces any measure item with the same code (F2)
                            // in the same tender section and unit project, so importing a sheet
                            // again does not duplicate items.
                            SqlDel = "delete * from PingBiao_ZB_MeasureItem where BiaoDuanGuid=" +
                                    Arg(delArgs, BiaoDuanGuid) + " and DanWeiGcNO=" + Arg(delArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(delArgs, DanWeiGCName) +
                                    " and MeasureItemID=" + Arg(delArgs, dr["F2"].ToString());
                            // The twelve columns before BiaoDuanGuid are filled positionally from
                            // the Row = 1 header entries. Those entries must match this list in
                            // count and order.
                            SqlAdd = "insert into  PingBiao_ZB_MeasureItem (OrderNum,MeasureItemID,MeasureItemName,Xmtz,GCType,Unit,Quantity,HJBHF,AQSGF,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DanWeiGcNO,DanWeiGCName) values (";

                        }
                        else
                        {
                            SqlDel = "delete * from PingBiao_TB_MeasureItem where BiaoDuanGuid=" +
                                     Arg(delArgs, BiaoDuanGuid) + " and DanWeiGcNO=" + Arg(delArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(delArgs, DanWeiGCName) +
                                     "  and MeasureItemId=" + Arg(delArgs, dr["F2"].ToString());
                            SqlAdd = "insert into  PingBiao_TB_MeasureItem (OrderNum,MeasureItemId,MeasureItemName,Xmtz,GCType,Unit,Quantity,ZongHeUnitPrice,ZongHeTotalPrice,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DANWEIGCNO,DanWeiGuid,DanWeiGCName) values (";

                        }
                        // Narrowing the view changes HeaderTbl.DefaultView itself. The generic
                        // INSERT is unaffected because its placeholders and parameters were fixed
                        // before the row loop.
                        dataView.RowFilter = "Row =1";
                        int Index1 = 1;
                        foreach (DataRowView drs in dataView)
                        {
                            string colIndex1 = getcol(dt, drs);
                            // FieldType "0" marks text: a header entry with no source column
                            // becomes an empty string literal. Any other type is numeric, and a
                            // missing column becomes the literal 0.
                            if (drs["FieldType"].ToString() == "0")
                            {
                                if (colIndex1 == "")
                                    SqlAdd += "''";
                                else
                                    SqlAdd += Arg(addArgs, dr["F" + colIndex1].ToString());
                            }
                            else
                            {
                                if (colIndex1 == "")
                                    SqlAdd += "0";
                                else
                                    SqlAdd += NumberArg(addArgs, dr["F" + colIndex1]);
                            }
                            // Commas go only between values. Example: three header entries give
                            // v1,v2,v3 with no comma after v3.
                            if(Index1<dataView.Count)
                                SqlAdd += ",";
                            Index1++;
                        }
                        // Context values follow in the order of the column list. Only the TB
                        // measure table has a DanWeiGuid column.
                        SqlAdd += "," + Arg(addArgs, BiaoDuanGuid);
                        SqlAdd += "," + Arg(addArgs, DanWeiGCNo);
                        if (TableName != "PingBiao_ZB_QingDanItem")
                            SqlAdd += "," + Arg(addArgs, DanWeiGuid);
                        SqlAdd += "," + Arg(addArgs, DanWeiGCName);
                        SqlAdd += ")";
                        // Each command receives its collected values in the order Arg and
                        // NumberArg were called, which is the left-to-right order of its ?
                        // placeholders.
                        OleDbCommand cmdDel = new OleDbCommand(SqlDel, db.connection_oledb);
                        AddArgs(cmdDel, delArgs);
                        cmdDel.ExecuteNonQuery();
                        OleDbCommand cmdAdd = new OleDbCommand(SqlAdd, db.connection_oledb);
                        AddArgs(cmdAdd, addArgs);
                        cmdAdd.ExecuteNonQuery();
                        // Measure-item rows never reach the generic INSERT and are not counted in
                        // i.
                        continue;
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "1"
                        && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1")//电力项目
                    {
                        // Power projects, definition table, type 1: the row's code F2 becomes
                        // QingDanNO for the detail rows after it. Its columns F7 to F12 overwrite
                        // the price and rate fields of the bill item with that code.
                        QingDanNO = dr["F2"].ToString();
                        List<object> updateArgs = new List<object>();
                        string SqlUpdate = "update PingBiao_TB_QingDanItem set ";
                        SqlUpdate += "LaborUnitPrice=" + NumberArg(updateArgs, dr["F7"]);
                        SqlUpdate += ",MaterialUnitPrice=" + NumberArg(updateArgs, dr["F8"]);
                        SqlUpdate += ",MachineUnitPrice=" + NumberArg(updateArgs, dr["F9"]);
                        SqlUpdate += ",EquipmentRate=" + NumberArg(updateArgs, dr["F10"]);
                        SqlUpdate += ",RestRate=" + NumberArg(updateArgs, dr["F11"]);
                        SqlUpdate += ",LawfeeRate=" + NumberArg(updateArgs, dr["F12"]);
                        SqlUpdate += " where QingDanNO=" + Arg(updateArgs, QingDanNO);
                        OleDbCommand cmdUpdate = new OleDbCommand(SqlUpdate, db.connection_oledb);
                        AddArgs(cmdUpdate, updateArgs);
                        cmdUpdate.ExecuteNonQuery();
                        // Type 1 rows of this table are only used for the update; they are not
                        // inserted.
                        continue;
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemRCJHL" && dr["FF"].ToString() == "4"//如果是清单基价库  
                        && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "2")//交通项目是清单基价库
                    {
                        // Transport projects: columns are looked up by header title, and
                        // GetColIndex returns a value greater than 0 when the title is found. Only
                        // titles present in the sheet are updated. The 编码 column supplies the code
                        // to match; without it the code is empty.
                        int ColIndex = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            QingDanNO = dr["F" + ColIndex].ToString();
                        else
                            QingDanNO = "";
                        List<object> updateArgs = new List<object>();
                        string SqlUpdate = "update PingBiao_TB_QingDanItem set ";
                        // Each column found adds its assignment followed by a comma.
                        ColIndex = GetColIndex("人工费*金额", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LaborUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("主材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MaterialUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("辅材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Fcjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";



                        ColIndex = GetColIndex("机械使用费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MachineUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("其他", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Sbjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("管理费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "EquipmentRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("利润", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "RestRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("税费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LawfeeRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        // YearFlag=123 is always the last assignment here, and it absorbs the
                        // comma left by the one before. Example: if only 人工费*金额 is found, the text
                        // becomes set LaborUnitPrice=?,YearFlag=123.
                        SqlUpdate += "YearFlag=123";
                        // The pattern is a leading wildcard followed by the code, so Jsgz matches
                        // when it ends with the code. Example: code 0102 matches Jsgz AB0102 but
                        // not 0102X.
                        SqlUpdate += " where Jsgz like " + Arg(updateArgs, "%" + QingDanNO) + " ";//用like后用户可以Jsgz字段用简单的统一模式，多个标段多个单位工程顺序，只需写其中一个的编号即可
                        // The match is further limited to the current tender section and unit
                        // project. Their values are collected in the same order as their
                        // placeholders.
                        SqlUpdate += " and BiaoDuanGuid=" + Arg(updateArgs, BiaoDuanGuid) + " and DanWeiGuid=" + Arg(updateArgs, DanWeiGuid) + " and  DanWeiGCNo=" + Arg(updateArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(updateArgs, DanWeiGCName);
                        OleDbCommand cmd1 = new OleDbCommand(SqlUpdate, db.connection_oledb);
                        AddArgs(cmd1, updateArgs);
                        // The branch moves on to the next row without inserting, and i is not
                        // increased.
                        cmd1.ExecuteNonQuery();
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemRCJHL" && dr["FF"].ToString() == "4")//如果是清单基价库
                    {
                        // Same as the transport branch but for other project types. No YearFlag is
                        // set to close the list, so the comma the last assignment found leaves is
                        // trimmed.
                        int ColIndex = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            QingDanNO = dr["F" + ColIndex].ToString();
                        else
                            QingDanNO = "";

                        List<object> updateArgs = new List<object>();
                        string SqlUpdate = "update PingBiao_TB_QingDanItem set ";
                        ColIndex = GetColIndex("人工费*金额", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LaborUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("主材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MaterialUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("辅材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Fcjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";



                        ColIndex = GetColIndex("机械使用费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MachineUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("其他", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Sbjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("管理费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "EquipmentRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("利润", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "RestRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("税费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LawfeeRate=" + NumberArg(updateArgs, dr["F" + ColIndex]);
                        SqlUpdate = SqlUpdate.TrimEnd(',');
                        // A sheet with none of the price columns has nothing to update.
                        if (updateArgs.Count == 0)
                            continue;
                        SqlUpdate += " where Jsgz like " + Arg(updateArgs, "%" + QingDanNO) + " ";//用like后用户可以Jsgz字段用简单的统一模式，多个标段多个单位工程顺序，只需写其中一个的编号即可
                        SqlUpdate += " and BiaoDuanGuid=" + Arg(updateArgs, BiaoDuanGuid) + " and DanWeiGuid=" + Arg(updateArgs, DanWeiGuid) + " and  DanWeiGCNo=" + Arg(updateArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(updateArgs, DanWeiGCName);
                        OleDbCommand cmd1 = new OleDbCommand(SqlUpdate, db.connection_oledb);
                        AddArgs(cmd1, updateArgs);
                        cmd1.ExecuteNonQuery();
                    }
                    else
                    {
                        // Power detail rows (type 2) take the code of the last type 1 row in F2
                        // and a running number in F1. Example: after four rows have been inserted,
                        // the next detail row gets F1 = 5.
                        if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "2"//如果是第二张表 则需替换QingDanNo和Number字段为第一张表中的
                           && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1")
                        {
                            dr["F2"] = QingDanNO;
                            dr["F1"] = (i + 1);//对于电力项目没有序号               
                        }

                        // Per-row guard: a failing row is counted, its message is kept, and the
                        // loop goes on with the next row.
                        try
                        {
                            // Values holds the placeholders in SQL order. Each placeholder picks
                            // its value by name or by name prefix.
                            foreach (string Value in Values)
                            {
                                OleDbParameter dataParm = cmd.Parameters[Value];
                                object dataObj = null;
                                //对比时增加的参数都是以@F_开头
                                if (Value == "@BiaoDuanGuid")
                                    dataObj = BiaoDuanGuid;
                                else if (Value == "@DanWeiGuid")
                                    dataObj = DanWeiGuid;
                                else if (Value == "@DanWeiGCNo")
                                    dataObj = DanWeiGCNo;
                                else if (Value == "@DanWeiGCName")
                                    dataObj = DanWeiGCName;
                                else if (Value.StartsWith("@F_"))
                                {
                                    // A suffix starting with an underscore marks a constant: the
                                    // text after @F_ is stored as written. Example: @F_abc stores
                                    // abc.
                                    dataObj = Value.Substring(3);
                                }
                                else
                                {
                                    if (Value.StartsWith("@FA"))
                                    {
                                        // @FA gets the dotted parent path from Getval, @FB gets
                                        // the current bill code, and @FC gets the concatenated
                                        // number from Getval2. Getval and Getval2 also record this
                                        // row's level number for the rows after it.
                                        dataObj = Getval(dr, dt, HeaderTbl.DefaultView);
                                    }
                                    else if (Value.StartsWith("@FB"))
                                    {
                                        dataObj = QingDanNO;
                                    }
                                    else if (Value.StartsWith("@FC"))
                                    {
                                        dataObj = Getval2(dr, dt, HeaderTbl.DefaultView);
                                    }
                                    else
                                    {
                                        //非数量则直接导入源数据
                                        try
                                        {
                                            // Plain column read. A column name absent from dt
                                            // makes the DataRow indexer throw; the value then
                                            // becomes empty and missingCount is increased.
                                            dataObj = dr[Value.TrimStart('@')];
                                        }
                                        catch (Exception)
                                        {
                                            dataObj = "";
                                            //记录出错次数
                                            missingCount++;
                                        }
                                    }
                                    // Numeric parameters get 0 when the text is not a decimal.
                                    // Example: "12.5" is kept and "n/a" becomes 0. Constants and
                                    // context values never reach this check.
                                    if (dataParm.DbType == DbType.Decimal)
                                    {
                                        decimal ds = 0;
                                        if (!decimal.TryParse(dataObj.ToString(), out ds))
                                            dataObj = 0;
                                    }
                                }
                                // Every value is bound as a trimmed string, and conversion to the
                                // column type is left to the provider.
                                dataParm.Value = dataObj.ToString().Trim();
                            }
                            // i counts only rows inserted here, across all target passes of this
                            // call.
                            cmd.ExecuteNonQuery();
                            i++;
                        }
                        catch (Exception ex)
                        {
                            iError++;
                            // Each distinct message is kept once, so repeated failures with the
                            // same message only raise the count.
                            if (!ErrorInfo.Contains(ex.Message))
                                ErrorInfo += ex.Message;
                        }
                    }
                }
            }
            // Example: three failed rows give "3条出错:" followed by the distinct messages.
            if (iError > 0)
                ErrorInfo = iError.ToString() + "条出错:" + ErrorInfo;
            db.CloseConn();
            // Returns the number of inserted rows. Updates and measure-item rewrites are not
            // included.
            return i;
        }


        /// <summary>
        /// 将DataTable数据导入到表中，并对序号进行验证
        /// </summary>
        /// <param name="dt">要导入的DataTable</param>
        /// <param name="TableName">表名</param>
        /// <param name="BiaoDuanGuid">标段Guid</param>
        /// <param name="DanWeiGuid">单位工程Guid</param>
        /// <returns>更新记录数</returns>
        public override int ImportTable(DataTable dt, DataTable HeaderTbl, string TableName, string BiaoDuanGuid, string DanWeiGuid, string DanWeiGCNo, string DanWeiGCName, out string ErrorInfo, out int missingCount, out string imortXhname)
        {
            // Same flow as the first overload, with one addition: in computer projects the serial
            // number in F1 is checked, and the outcome is reported through imortXhname.
            int i = 0;
            string QingDanNO = "";
            // badSerials counts serial numbers replaced by "0" in the computer-project check below.
            int badSerials = 0;
            ErrorInfo = "";
            // Stays empty unless at least one serial number was rejected.
            imortXhname = "";
            missingCount = 0;
            int iError = 0;
            // One connection per call, closed at the end of the method.
            GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), GalneNix.Bizlogic.DB.ProviderType.Access2007);
            // Target list handling, including type:table entries, works as in the first overload.
            for (int Index = 0; Index < TableName.Split(',').Length; Index++)
            {
                if (string.IsNullOrEmpty(TableName.Split(',')[Index]))
                    continue;
                string TH = TableName.Split(',')[Index];
                //用于那些可能导入到几张表中的目录检查
                string CheckMLtype = "";
                if (TableName.Split(',')[Index].Split(':').Length > 1)
                {
                    TH = TableName.Split(',')[Index].Split(':')[1];
                    CheckMLtype = TableName.Split(',')[Index].Split(':')[0];
                }
                //将DataTable按格式转换存储于指定的表中
                DataView dataView = HeaderTbl.DefaultView;
                // The filter is set again on every pass because the power-project branch narrows
                // the same view to Row = 1.
                dataView.RowFilter = "FieldName is not null and FieldName<>''";
                string sql = "insert into " + TH + "(";
                string sqlValue = "";
                foreach (DataRowView dr in dataView)
                {
                    string[] FieldTbs = dr["FieldName"].ToString().Split(',');
                    if (FieldTbs.Length <= Index)
                        continue;
                    else
                    {
                        if (string.IsNullOrEmpty(FieldTbs[Index]))
                            continue;
                    }
                    string colIndex = getcol(dt, dr);
                    if (colIndex != "")
                    {
                        sql += FieldTbs[Index] + ",";
                        // Placeholder suffixes come from getcol. A suffix starting with A, B, C or
                        // an underscore selects a derived or constant value when values are bound.
                        sqlValue += "@F" + colIndex + ",";
                    }
                }
                sql += "BiaoDuanGuid";
                sqlValue += "@BiaoDuanGuid";
                if (SysType == "2")
                {
                    sql += ",DanWeiGuid";
                    sqlValue += ",@DanWeiGuid";
                }
                sql += ",DanWeiGCNo";
                sqlValue += ",@DanWeiGCNo";
                sql += ",DanWeiGCName";
                sqlValue += ",@DanWeiGCName";
                sql = sql + ")values(" + sqlValue + ")";

                // Parameters must be added in placeholder order because OleDb binds them by
                // position.
                OleDbCommand cmd = new OleDbCommand(sql, db.connection_oledb);
                //通过sqlValue中的参数名逐一添加参数的值
                string[] Values = sqlValue.Split(',');
                foreach (DataRowView dr in dataView)
                {
                    string[] FieldTbs = dr["FieldName"].ToString().Split(',');
                    if (FieldTbs.Length <= Index)
                        continue;
                    else
                    {
                        if (string.IsNullOrEmpty(FieldTbs[Index]))
                            continue;
                    }
                    string colIndex = getcol(dt, dr);
                    if (cmd.Parameters.Contains("@F" + colIndex))
                        continue;
                    if (colIndex != "")
                    {
                        if (dr["FieldType"].ToString() == "1")
                            cmd.Parameters.Add("@F" + colIndex, OleDbType.Decimal);
                        else
                            cmd.Parameters.Add("@F" + colIndex, OleDbType.VarChar);
                    }
                }
                cmd.Parameters.Add("@BiaoDuanGuid", OleDbType.WChar);
                if (SysType == "2")
                    cmd.Parameters.Add("@DanWeiGuid", OleDbType.WChar);
                cmd.Parameters.Add("@DanWeiGCNo", OleDbType.WChar);
                cmd.Parameters.Add("@DanWeiGCName", OleDbType.WChar);
                // Rows are taken in sheet order; QingDanNO, i and the level fields carry over from
                // one row to the next.
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["FF"].ToString() == "-1" || dr["FF"].ToString() == "")//忽略的记录
                        continue;
                    if (!string.IsNullOrEmpty(CheckMLtype))
                    {
                        if (!dr["FF"].ToString().Equals(CheckMLtype))
                            continue;
                    }
                    if (dr["FF"].ToString() == "其他费用（不在工程造价内）")
                        dr["FF"] = "8";
                    // Power-project bill rows of type 3 or 4 are turned into measure items by
                    // delete then insert, as in the first overload.
                    if ((TableName == "PingBiao_TB_QingDanItem" || TableName == "PingBiao_ZB_QingDanItem") && (dr["FF"].ToString() == "3" || dr["FF"].ToString() == "4")//如果是清单库
                        && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1")//电力项目
                    {
                        string SqlDel = "";
                        string SqlAdd = "";
                        List<object> delArgs = new List<object>();
                        List<object> addArgs = new List<object>();
                        if (TableName == "PingBiao_ZB_QingDanItem")
                        {
                            SqlDel = "delete * from PingBiao_ZB_MeasureItem where BiaoDuanGuid=" +
                                    Arg(delArgs, BiaoDuanGuid) + " and DanWeiGcNO=" + Arg(delArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(delArgs, DanWeiGCName) +
                                    " and MeasureItemID=" + Arg(delArgs, dr["F2"].ToString());
                            SqlAdd = "insert into  PingBiao_ZB_MeasureItem (OrderNum,MeasureItemID,MeasureItemName,Xmtz,GCType,Unit,Quantity,HJBHF,AQSGF,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DanWeiGcNO,DanWeiGCName) values (";

                        }
                        else
                        {
                            SqlDel = "delete * from PingBiao_TB_MeasureItem where BiaoDuanGuid=" +
                                     Arg(delArgs, BiaoDuanGuid) + " and DanWeiGcNO=" + Arg(delArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(delArgs, DanWeiGCName) +
                                     "  and MeasureItemId=" + Arg(delArgs, dr["F2"].ToString());
                            SqlAdd = "insert into  PingBiao_TB_MeasureItem (OrderNum,MeasureItemId,MeasureItemName,Xmtz,GCType,Unit,Quantity,ZongHeUnitPrice,ZongHeTotalPrice,Bz,Hlb,SummaryFlag,BiaoDuanGuid,DANWEIGCNO,DanWeiGuid,DanWeiGCName) values (";

                        }
                        // The Row = 1 header entries supply the first twelve measure-item values
                        // positionally.
                        dataView.RowFilter = "Row =1";
                        int Index1 = 1;
                        foreach (DataRowView drs in dataView)
                        {
                            string colIndex1 = getcol(dt, drs);
                            if (drs["FieldType"].ToString() == "0")
                            {
                                if (colIndex1 == "")
                                    SqlAdd += "''";
                                else
                                    SqlAdd += Arg(addArgs, dr["F" + colIndex1].ToString());
                            }
                            else
                            {
                                if (colIndex1 == "")
                                    SqlAdd += "0";
                                else
                                    SqlAdd += NumberArg(addArgs, dr["F" + colIndex1]);
                            }
                            // Commas go only between the twelve values, never after the last one.
                            if(Index1<dataView.Count)
                                SqlAdd += ",";
                            Index1++;
                        }
                        SqlAdd += "," + Arg(addArgs, BiaoDuanGuid);
                        SqlAdd += "," + Arg(addArgs, DanWeiGCNo);
                        if (TableName != "PingBiao_ZB_QingDanItem")
                            SqlAdd += "," + Arg(addArgs, DanWeiGuid);
                        SqlAdd += "," + Arg(addArgs, DanWeiGCName);
                        SqlAdd += ")";
                        OleDbCommand cmdDel = new OleDbCommand(SqlDel, db.connection_oledb);
                        AddArgs(cmdDel, delArgs);
                        cmdDel.ExecuteNonQuery();
                        OleDbCommand cmdAdd = new OleDbCommand(SqlAdd, db.connection_oledb);
                        AddArgs(cmdAdd, addArgs);
                        cmdAdd.ExecuteNonQuery();
                        continue;
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "1"
                        && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1")//电力项目
                    {
                        // Power type 1 rows set QingDanNO for the detail rows after them and
                        // update the prices of the bill item with that code.
                        QingDanNO = dr["F2"].ToString();
                        List<object> updateArgs = new List<object>();
                        string SqlUpdate = "update PingBiao_TB_QingDanItem set ";
                        SqlUpdate += "LaborUnitPrice=" + NumberArg(updateArgs, dr["F7"]);
                        SqlUpdate += ",MaterialUnitPrice=" + NumberArg(updateArgs, dr["F8"]);
                        SqlUpdate += ",MachineUnitPrice=" + NumberArg(updateArgs, dr["F9"]);
                        SqlUpdate += ",EquipmentRate=" + NumberArg(updateArgs, dr["F10"]);
                        SqlUpdate += ",RestRate=" + NumberArg(updateArgs, dr["F11"]);
                        SqlUpdate += ",LawfeeRate=" + NumberArg(updateArgs, dr["F12"]);
                        SqlUpdate += " where QingDanNO=" + Arg(updateArgs, QingDanNO);
                        OleDbCommand cmdUpdate = new OleDbCommand(SqlUpdate, db.connection_oledb);
                        AddArgs(cmdUpdate, updateArgs);
                        cmdUpdate.ExecuteNonQuery();
                        continue;
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemRCJHL" && dr["FF"].ToString() == "4"//如果是清单基价库  
                        && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "2")//交通项目是清单基价库
                    {
                        // Transport projects: price columns are found by header title. The
                        // trailing YearFlag assignment closes the assignment list.
                        int ColIndex = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            QingDanNO = dr["F" + ColIndex].ToString();
                        else
                            QingDanNO = "";
                        List<object> updateArgs = new List<object>();
                        string SqlUpdate = "update PingBiao_TB_QingDanItem set ";
                        ColIndex = GetColIndex("人工费*金额", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LaborUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("主材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MaterialUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("辅材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Fcjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";



                        ColIndex = GetColIndex("机械使用费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MachineUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("其他", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Sbjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("管理费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "EquipmentRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("利润", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "RestRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("税费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LawfeeRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        SqlUpdate += "YearFlag=123";
                        SqlUpdate += " where Jsgz like " + Arg(updateArgs, "%" + QingDanNO) + " ";//用like后用户可以Jsgz字段用简单的统一模式，多个标段多个单位工程顺序，只需写其中一个的编号即可
                        SqlUpdate += " and BiaoDuanGuid=" + Arg(updateArgs, BiaoDuanGuid) + " and DanWeiGuid=" + Arg(updateArgs, DanWeiGuid) + " and  DanWeiGCNo=" + Arg(updateArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(updateArgs, DanWeiGCName);
                        OleDbCommand cmd1 = new OleDbCommand(SqlUpdate, db.connection_oledb);
                        AddArgs(cmd1, updateArgs);
                        cmd1.ExecuteNonQuery();
                    }
                    else if (TableName == "PingBiao_TB_QingDanItemRCJHL" && dr["FF"].ToString() == "4")//如果是清单基价库  
                    {
                        // Other project types: same lookup by header title, with no YearFlag
                        // assignment; the last comma is trimmed.
                        int ColIndex = GetColIndex("编码", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            QingDanNO = dr["F" + ColIndex].ToString();
                        else
                            QingDanNO = "";

                        List<object> updateArgs = new List<object>();
                        string SqlUpdate = "update PingBiao_TB_QingDanItem set ";
                        ColIndex = GetColIndex("人工费*金额", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LaborUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("主材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MaterialUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("辅材费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Fcjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";



                        ColIndex = GetColIndex("机械使用费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "MachineUnitPrice=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("其他", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "Sbjj=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("管理费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "EquipmentRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("利润", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "RestRate=" + NumberArg(updateArgs, dr["F" + ColIndex]) + ",";
                        ColIndex = GetColIndex("税费", dt, HeaderTbl.DefaultView);
                        if (ColIndex > 0)
                            SqlUpdate += "LawfeeRate=" + NumberArg(updateArgs, dr["F" + ColIndex]);
                        SqlUpdate = SqlUpdate.TrimEnd(',');
                        // A sheet with none of the price columns has nothing to update.
                        if (updateArgs.Count == 0)
                            continue;
                        SqlUpdate += " where Jsgz like " + Arg(updateArgs, "%" + QingDanNO) + " ";//用like后用户可以Jsgz字段用简单的统一模式，多个标段多个单位工程顺序，只需写其中一个的编号即可
                        SqlUpdate += " and BiaoDuanGuid=" + Arg(updateArgs, BiaoDuanGuid) + " and DanWeiGuid=" + Arg(updateArgs, DanWeiGuid) + " and  DanWeiGCNo=" + Arg(updateArgs, DanWeiGCNo) + " and DanWeiGCName=" + Arg(updateArgs, DanWeiGCName);
                        OleDbCommand cmd1 = new OleDbCommand(SqlUpdate, db.connection_oledb);
                        AddArgs(cmd1, updateArgs);
                        cmd1.ExecuteNonQuery();
                    }
                    else
                    {
                        // Power detail rows take the last header code and the next running number.
                        // Example: with i = 2 the row gets F1 = 3.
                        if (TableName == "PingBiao_TB_QingDanItemDEZJ" && dr["FF"].ToString() == "2"//如果是第二张表 则需替换QingDanNo和Number字段为第一张表中的
                           && GalneNix.Bizlogic.ConvertContext.Instance.ProjectType == "1")
                        {
                            dr["F2"] = QingDanNO;
                            dr["F1"] = (i + 1);//对于电力项目没有序号               
                        }

                        // Per-row guard: a failure is counted and the loop continues.
                        try
                        {
                            foreach (string Value in Values)
                            {
                                OleDbParameter dataParm = cmd.Parameters[Value];
                                object dataObj = null;
                                //对比时增加的参数都是以@F_开头
                                if (Value == "@BiaoDuanGuid")
                                    dataObj = BiaoDuanGuid;
                                else if (Value == "@DanWeiGuid")
                                    dataObj = DanWeiGuid;
                                else if (Value == "@DanWeiGCNo")
                                    dataObj = DanWeiGCNo;
                                else if (Value == "@DanWeiGCName")
                                    dataObj = DanWeiGCName;
                                else if (Value.StartsWith("@F_"))
                                {
                                    dataObj = Value.Substring(3);
                                }
                                else if (Value == "@F1" && ProjectType == "3")
                                {//微机项目：序号须以数字开头，否则记为0并计入序号问题
                                    // Computer projects: F1 must start with one or more digits.
                                    // Example: "12" and "3a" are kept, while "a3" becomes "0" and
                                    // raises badSerials. This branch bypasses the numeric check below, and
                                    // a missing F1 column throws and counts as a failed row.
                                    if (Regex.IsMatch(dr[Value.TrimStart('@')].ToString(), @"^\d+"))
                                   {
                                        dataObj = dr[Value.TrimStart('@')];
                                    }
                                    else
                                    {
                                        dataObj = "0";
                                        badSerials++;
                                    }
                                }
                                else
                                {
                                    if (Value.StartsWith("@FA"))
                                    {
                                        dataObj = Getval(dr, dt, HeaderTbl.DefaultView);
                                    }
                                    else if (Value.StartsWith("@FB"))
                                    {
                                        dataObj = QingDanNO;
                                    }
                                    else if (Value.StartsWith("@FC"))
                                    {
                                        dataObj = Getval2(dr, dt, HeaderTbl.DefaultView);
                                    }
                                    else
                                    {
                                        //非数量则直接导入源数据
                                        try
                                        {
                                            // An absent column name throws; the value becomes
                                            // empty and missingCount is increased.
                                            dataObj = dr[Value.TrimStart('@')];
                                        }
                                        catch (Exception)
                                        {
                                            dataObj = "";
                                            //记录出错次数
                                            missingCount++;
                                        }
                                    }
                                    // Numeric parameters whose text is not a decimal are bound as
                                    // 0.
                                    if (dataParm.DbType == DbType.Decimal)
                                    {
                                        decimal ds = 0;
                                        if (!decimal.TryParse(dataObj.ToString(), out ds))
                                            dataObj = 0;
                                    }
                                }
                                dataParm.Value = dataObj.ToString().Trim();
                            }
                            cmd.ExecuteNonQuery();
                            i++;
                        }
                        catch (Exception)
                        {
                            // Failures are only counted here, so ErrorInfo ends up with the count
                            // prefix and no messages.
                            iError++;
                        }
                    }
                }
            }

            // A single rejected serial number is enough to set the warning; how many there were is
            // not reported.
            if (badSerials > 0)
                imortXhname = "此表序号存在问题请修改！";
            if (iError > 0)
                ErrorInfo = iError.ToString() + "条出错:" + ErrorInfo;
            db.CloseConn();
            // Returns the number of rows inserted by the generic path.
            return i;
        }

        /// <summary>
        /// 单位工程汇总表序号
        /// </summary>
        private string Getval(DataRow dr, DataTable dt, DataView HeaderTbl)
        {
            string val = "";
            // Without a 子目号 column the row's number is empty. If every level is then empty, the
            // path keeps only the dots; a type 2 row gives ".".
            int ordercolindex = GetColIndex("子目号", dt, HeaderTbl);
            string addordernum = "";
            if (ordercolindex > 0)
                addordernum = dr["F" + ordercolindex.ToString()].ToString();
            // Rows of other types return an empty string and leave the level fields unchanged.
            if (dr["FF"].ToString() == "0")
            {//记录标段
                // Nothing here resets bt1 to bt4, so levels from earlier rows or calls stay until
                // a row of the same type overwrites them. Type 4 rows never store their own
                // number.
                bt1 = addordernum;
            }
            else if (dr["FF"].ToString() == "1")
            {//记录单位工程(单项工程)
                bt2 = addordernum;
                val = bt1;
            }
            else if (dr["FF"].ToString() == "2")
            {//记录单位工程(单项工程)子项
                bt3 = addordernum;
                val = bt1+"."+bt2;
            }
            else if (dr["FF"].ToString() == "3")
            {//记录单位工程(单项工程)子项工程目录
                bt4 = addordernum;
                val = bt1 + "." + bt2 + "." + bt3;
            }
            else if (dr["FF"].ToString() == "4")
            {//记录单位工程(单项工程)子项工程目录
                val = bt1 + "." + bt2 + "." + bt3 + "." + bt4;
            }
            return val;
        }

        /// <summary>
        /// 单位工程汇总表序号
        /// </summary>
        private string Getval2(DataRow dr, DataTable dt, DataView HeaderTbl)
        {
            // Returns the row's full number: its parents' numbers and its own joined with no
            // separator. Example: rows of types 0 to 4 with 子目号 1, 2, 3, 4, 5 give 1, 12, 123,
            // 1234, 12345.
            string val = "";
            int ordercolindex = GetColIndex("子目号", dt, HeaderTbl);
            string addordernum = "";
            if (ordercolindex > 0)
                addordernum = dr["F" + ordercolindex.ToString()].ToString();
            // Shares bt1 to bt4 with Getval. Both write the same numbers for the same row, so it
            // makes no difference whether one or both are called for it.
            if (dr["FF"].ToString() == "0")
            {//记录标段
                bt1 = addordernum;
                val =addordernum;
            }
            else if (dr["FF"].ToString() == "1")
            {//记录单位工程(单项工程)
                bt2 = addordernum;
                val = bt1+addordernum; ;
            }
            else if (dr["FF"].ToString() == "2")
            {//记录单位工程(单项工程)子项
                bt3 = addordernum;
                val = bt1 + bt2 + addordernum;
            }
            else if (dr["FF"].ToString() == "3")
            {//记录单位工程(单项工程)子项工程目录
                bt4 = addordernum;
                val = bt1 + bt2 + bt3 + addordernum;
            }
            else if (dr["FF"].ToString() == "4")
            {//记录单位工程(单项工程)子项工程目录
                // Type 4 adds its own number to the result but does not store it, because no
                // deeper level reads it.
                val = bt1 + bt2 + bt3 + bt4 + addordernum;
            }
            return val;
        }

        /// <summary>
        /// 记录一个SQL参数值，返回占位符
        /// </summary>
        private static string Arg(List<object> args, object value)
        {
            // Null becomes an empty string. The returned placeholder is a bare ?, so values must
            // be collected in the order their placeholders appear in the text; C# evaluates string
            // concatenation operands left to right, which keeps the two aligned.
            args.Add(value ?? "");
            return "?";
        }

        /// <summary>
        /// 记录一个数值型SQL参数值（空值为0），返回占位符
        /// </summary>
        private static string NumberArg(List<object> args, object value)
        {
            // Text is trimmed first. Example: " 12.50 " gives 12.50m, an empty or null value gives
            // 0m, and "abc" is passed on unchanged as text.
            string text = value == null ? "" : value.ToString().Trim();
            decimal number;
            if (text == "")
                args.Add(0m);
            else if (decimal.TryParse(text, out number))
                args.Add(number);
            else
                args.Add(text);
            return "?";
        }

        /// <summary>
        /// 按顺序把参数值加入命令
        /// </summary>
        private static void AddArgs(OleDbCommand command, List<object> args)
        {
            // Every parameter is named ?, and OleDb binds them by position, so the list order is
            // the binding order.
            foreach (object arg in args)
                command.Parameters.AddWithValue("?", arg);
        }
    }
}
