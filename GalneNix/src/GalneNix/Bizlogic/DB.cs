/*
 * Wraps a single database connection of the kind chosen at construction (SQL Server, Oracle, or
 * OLE DB for Access) and runs SQL text through it. The constructor stores the connection string
 * and provider, creates only the matching connection and opens it at once; it stays open until
 * CloseConn. The provider-neutral Execute methods switch on DBProviderType and forward to the
 * provider-suffixed methods, which all use that one stored connection. The schema and
 * table-listing helpers each build catalog queries for one provider. The last two helpers only
 * rewrite SQL text and never touch the database.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data;
using System.Data.OracleClient;

namespace GalneNix.Bizlogic
{
    /// <summary>  
    /// 数据库访问类
    /// </summary> 
    public class DB
    {
        /// <summary>
        /// Only the field matching DBProviderType is ever created; the other two stay null for the
        /// object's lifetime, so provider-suffixed methods work only for the provider given to the
        /// constructor.
        /// </summary>
        public OleDbConnection connection_oledb;
        private OracleConnection connection_oracle;//使用Oracle数据库连接时使用的数据连接类 
        private SqlConnection connection_sql;//使用sql server数据库连接时使用的数据连接类
        
        //数据库连接类型
        public enum ProviderType
        {
            /// <summary>
            /// Each value selects which connection field the constructor builds and which
            /// provider-suffixed method every dispatcher calls.
            /// </summary>
            SqlClient,
            OracleClient,
            Access2007 
        }

        //数据库连接字符
        public string ConnectionString
        {
            // Kept after construction because GetTableSchema_Oracle opens a second connection from
            // it; changing it later does not affect the connection already opened.
            get;
            set;
        }

        // 获取当前数据库类型
        public ProviderType DBProviderType
        {
            // Read by every dispatcher and by CloseConn, so it has to keep the value given to the
            // constructor for them to reach the connection that was actually created.
            get;
            set;
        }

        /// <summary>
        /// The connection is opened here, so a bad connection string or an unreachable server
        /// throws from the constructor and no object is returned.
        /// </summary>
        public DB(string _ConnectionString,ProviderType _ProviderType)
        {
            this.ConnectionString = _ConnectionString;
            this.DBProviderType = _ProviderType;

            switch (DBProviderType)
            {
                case ProviderType.Access2007:
                    connection_oledb = new OleDbConnection(_ConnectionString);
                    connection_oledb.Open();
                    break;
                case ProviderType.OracleClient:
                    connection_oracle = new OracleConnection(_ConnectionString);
                    connection_oracle.Open();//连接到oracle的数据库上        
                    break;
                case ProviderType.SqlClient:
                    connection_sql = new SqlConnection(_ConnectionString);
                    connection_sql.Open();
                    break;
                // Only reached by a value cast outside the three named ones, which leaves all
                // three connection fields null.
                default:
                    break;
            }
        }

        /// <summary>
        /// 关闭数据连接
        /// </summary>
        public void CloseConn()
        {
            // Any exception from Close, including one from a null field, is caught and discarded,
            // so this method never throws and can be called more than once.
            try
            {
                switch (DBProviderType)
                {
                    case ProviderType.Access2007:
                        connection_oledb.Close();
                        break;
                    case ProviderType.OracleClient:
                        connection_oracle.Close();
                        break; 
                    case ProviderType.SqlClient:
                        connection_sql.Close();
                        break;
                    default:
                        break;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Access 2007 执行非查询命令
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public int ExecuteNoQuery_Access(string SQLString)//带连接参数的数据访问
        {
            // The command is disposed when the block ends, but the shared connection stays open
            // for later calls.
            using (OleDbCommand cmd = new OleDbCommand(SQLString, connection_oledb))//using 关键字释放内存
            {
                try
                {
                    return cmd.ExecuteNonQuery();

                }
                catch (OleDbException E)
                {
                    // Only the message is carried over, so callers receive System.Exception rather
                    // than OleDbException and lose its error collection.
                    throw new System.Exception(E.Message);
                }
            } 
        }
        /// <summary>
        /// 执行SQL语句，返回OleDataView对象
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataView ExecuteDataView_Access(string strSql)
        {
            DataSet ds = new DataSet(); 
            try
            { 
                if (ds != null)
                {
                    // Fill puts the rows into a table named "ds" inside the new set, and the first
                    // table's default view is returned.
                    OleDbDataAdapter objCommand = new OleDbDataAdapter(strSql, connection_oledb);
                    objCommand.Fill(ds, "ds");
                }
            }
            catch (OleDbException E)
            {
                throw new System.Exception( E.Message);
            }
            return ds.Tables[0].DefaultView;
        }
        /// <summary>
        /// 执行带参数的SQL语句，返回DataView对象：values 按顺序绑定到语句中的 ? 占位符
        /// </summary>
        public DataView ExecuteDataView_Access(string strSql, params object[] values)
        {
            // Errors here are not wrapped, so an OleDbException reaches the caller as is. Example:
            // ("select * from T where A=? and B=?", 5, "x") binds 5 to the first ? and "x" to the
            // second; with no values the SQL runs as written.
            OleDbDataAdapter objCommand = new OleDbDataAdapter(strSql, connection_oledb);
            foreach (object value in values)
                objCommand.SelectCommand.Parameters.Add(new OleDbParameter("?", value));
            DataSet ds = new DataSet();
            objCommand.Fill(ds, "ds");
            return ds.Tables[0].DefaultView;
        }
        /// <summary>
        /// Access 2007 执行带参数的非查询命令：values 按顺序绑定到语句中的 ? 占位符
        /// </summary>
        public int ExecuteNoQuery_Access(string SQLString, params object[] values)
        {
            // Binds values like the DataView overload and returns the affected-row count from
            // ExecuteNonQuery, with provider exceptions passed through unwrapped.
            using (OleDbCommand cmd = new OleDbCommand(SQLString, connection_oledb))
            {
                foreach (object value in values)
                    cmd.Parameters.AddWithValue("?", value);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// 执行查询语句，返回第一行第一列整数（Access）
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal int ExecuteToInt_Access(string strSql)
        {
            try
            {
                OleDbCommand myCommand = new OleDbCommand(strSql, connection_oledb);
                // ExecuteScalar yields null when the query returns no rows, and Convert.ToInt32
                // turns null into 0; a DBNull first column throws InvalidCastException instead,
                // which is not an OleDbException and so passes the catch.
                object result = myCommand.ExecuteScalar();
                return Convert.ToInt32(result);
            }
            catch (OleDbException E)
            { 
                throw new System.Exception(E.Message);
            }
        }
        /// <summary>
        /// 执行查询语句，返回第一行第一列字符串（Access）
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal string ExecuteToString_Access(string strSql)
        {
            try
            {
                OleDbCommand myCommand = new OleDbCommand(strSql, connection_oledb);
                // Convert.ToString gives an empty string both for null (no rows) and for DBNull.
                object result = myCommand.ExecuteScalar();
                return Convert.ToString(result);
            }
            catch (OleDbException E)
            { 
                throw new System.Exception(E.Message);
            }
        }
        /// <summary>
        /// 执行SQL语句，返回Oracle DataView对象
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal DataView ExecuteDataView_Oracle(string strSql)
        { 
            // The adapter runs on the connection opened by the constructor, and the result goes
            // into a fresh table named "ORA".
            OracleDataAdapter sqlAdapter = new OracleDataAdapter(strSql, connection_oracle);
            DataTable dt = new DataTable("ORA");
            sqlAdapter.Fill(dt);
            return dt.DefaultView;
        }

        /// <summary>
        /// 执行查询语句，返回第一行第一列整数（Oracle）
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal int ExecuteToInt_Oracle(string strSql)
        { 
            OracleCommand myCommand = new OracleCommand(strSql, connection_oracle);
            // No rows gives 0 through Convert.ToInt32(null), while a DBNull value throws
            // InvalidCastException.
            object result = myCommand.ExecuteScalar();
            return Convert.ToInt32(result);
        }

        /// <summary>
        /// 执行查询语句，返回第一行第一列字符串（Oracle）
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal string ExecuteToString_Oracle(string strSql)
        { 
            OracleCommand myCommand = new OracleCommand(strSql, connection_oracle);
            object result = myCommand.ExecuteScalar();
            return Convert.ToString(result);
        }

        /// <summary>
        /// 在事务中执行命令
        /// </summary>
        /// <param name="strSql">SQl语句</param>
        /// <param name="trans">oracle事务对象</param>
        internal void Execute_Trans_Oracle(string strSql, OracleTransaction trans)
        {
            // The command always runs on connection_oracle, so trans has to be a transaction begun
            // on that same connection; with trans null the statement runs outside any transaction.
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = connection_oracle;
            cmd.CommandText = strSql;

            if (trans != null)
                cmd.Transaction = trans;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 在事务中执行命令
        /// </summary>
        /// <param name="strSql">SQl语句</param>
        /// <param name="trans">sql server事务对象</param>
        internal void Execute_Trans_SQL(string strSql, SqlTransaction trans)
        {
            // Same rule as the Oracle version: trans must come from connection_sql, and null runs
            // the statement without a transaction.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = connection_sql;
            cmd.CommandText = strSql;

            if (trans != null)
                cmd.Transaction = trans;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 执行SQL语句，返回SQL DataView对象
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal DataView ExecuteDataView_SQL(string strSql)
        { 
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(strSql, connection_sql);
            // CommandTimeout is in seconds, so this query may run for up to ten minutes instead of
            // the default 30 seconds.
            sqlAdapter.SelectCommand.CommandTimeout = 600;

            DataTable dt = new DataTable();
            sqlAdapter.Fill(dt);
            return dt.DefaultView;
        }

        /// <summary>
        /// 执行SQL语句，返回第一行第一列整数(SQL)
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal int ExecuteToInt_SQL(string strSql)
        {

            SqlCommand myCommand = new SqlCommand(strSql, connection_sql);
            object result = myCommand.ExecuteScalar();
            return Convert.ToInt32(result);
        }

        /// <summary>
        /// 执行SQL语句，返回第一行第一列字符串(SQL)
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        internal string ExecuteToString_SQL(string strSql)
        { 
            SqlCommand myCommand = new SqlCommand(strSql, connection_sql);
            object result = myCommand.ExecuteScalar();
            return Convert.ToString(result);
        }

        /// <summary>
        /// 执行SQL语句，返回DataView对象
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        public DataView ExecuteDataView(string strSql)
        {
            // Returns null for a provider value outside the three named ones, so callers that can
            // see such a value must allow for null.
            switch (DBProviderType)
            {
                case ProviderType.Access2007:
                    return ExecuteDataView_Access(strSql);
                case ProviderType.OracleClient:
                    return ExecuteDataView_Oracle(strSql);
                case ProviderType.SqlClient:
                    return ExecuteDataView_SQL(strSql);
                default:
                    return null;
            }
        }
        /// <summary>
        /// 执行SQL语句，返回第一行第一列整数
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        public int ExecuteToInt(string strSql)
        {
            // The fallback 0 for an unknown provider cannot be told apart from a real zero result.
            switch (DBProviderType)
            {
                case ProviderType.Access2007:
                    return ExecuteToInt_Access(strSql);
                case ProviderType.OracleClient:
                    return ExecuteToInt_Oracle(strSql);
                case ProviderType.SqlClient:
                    return ExecuteToInt_SQL(strSql);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 执行SQL语句，返回第一行第一列字符型数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public string ExecuteToString(string strSql)
        {
            // Null here means an unknown provider; an empty result from a real provider comes back
            // as an empty string.
            switch (DBProviderType)
            {
                case ProviderType.Access2007:
                    return ExecuteToString_Access(strSql);
                case ProviderType.OracleClient:
                    return ExecuteToString_Oracle(strSql);
                case ProviderType.SqlClient:
                    return ExecuteToString_SQL(strSql);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 执行非查询SQL语句
        /// </summary>
        /// <param name="strSql"></param>
        public void ExecuteNonQuery(string strSql)
        {
            // No affected-row count is returned. The Access branch discards the count and rewraps
            // OleDbException, while the Oracle and SQL Server branches let provider exceptions
            // through unchanged.
            switch (DBProviderType)
            {
                case ProviderType.Access2007:
                    ExecuteNoQuery_Access(strSql);
                    break;
                case ProviderType.OracleClient://Oracle数据连接
                    //创建Command对象
                    OracleCommand cmd = new OracleCommand(strSql, connection_oracle);
                    //用OracleCommand对象的ExecuteNonQuery方法执行sql语句
                    cmd.ExecuteNonQuery();
                    break;
                case ProviderType.SqlClient:
                    //创建Command对象
                    SqlCommand cmdSql = new SqlCommand(strSql, connection_sql);
                    //用SqlCommand对象的ExecuteNonQuery方法执行sql语句
                    cmdSql.ExecuteNonQuery();
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// 获取SQLSERVER数据表结构信息
        /// </summary>
        /// <param name="strTableName">表名，如果不区分用户，只需要写表名</param>
        /// <returns></returns>
        public DataView GetTableSchema_SQL(string strTableName)
        {
            // The name goes to OBJECT_ID as @TableName, so an owner-qualified name such as
            // dbo.Orders also resolves. A null name is sent as DBNull, OBJECT_ID yields NULL and
            // no rows come back. Columns are ordered by colid, their definition order.
            string strSql = @"	SELECT syscolumns.name as ColumnName, systypes.name AS DataType, syscolumns.length as ColumnLength,syscolumns.isnullable as AllowNull,syscolumns.xprec,syscolumns.xscale " +
                               "FROM syscolumns INNER JOIN systypes ON syscolumns.xusertype = systypes.xusertype " +
                               "WHERE syscolumns.id = OBJECT_ID(@TableName) ORDER BY syscolumns.colid";
            
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(strSql, connection_sql);
            sqlAdapter.SelectCommand.CommandTimeout = 600;
            sqlAdapter.SelectCommand.Parameters.AddWithValue("@TableName", (object)strTableName ?? DBNull.Value);

            DataTable dt = new DataTable();
            sqlAdapter.Fill(dt);
            return dt.DefaultView;
        }
        /// <summary>
        /// 获取Sybase表结构
        /// </summary>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public DataView GetTableSchema_Sybase(string strTableName)
        {

            return null;
        }
        /// <summary>
        /// 获取access表结构
        /// </summary>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public DataView GetTableSchema_Access(string strTableName)
        { 
            // The restriction array is catalog, schema, table, column; only the table is fixed, so
            // a null name lists the columns of every table. It reads through connection_oledb, so
            // it needs the Access provider.
            DataTable dt = connection_oledb.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, strTableName, null });
            return dt.DefaultView;
        }

        /// <summary>
        /// 获取Oracle表结构
        /// </summary>
        /// <param name="strLoginID"></param>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public DataView GetTableSchema_Oracle(string strLoginID,string strTableName)
        {
           //取自表空间的字段的类型为： VARCHAR2、NUMBER、CHAR、LONG
            //取站内短信的字段的类型为：NVARCHAR2、NUMBER、NCHAR、LONG

            
            string strSql = "select TABLE_NAME,COLUMN_NAME as ColumnName,DATA_LENGTH as ColumnLength," +
                            "DATA_TYPE as DataType,DATA_SCALE as ColumnScale,DATA_PRECISION,NULLABLE,COLUMN_ID "+
                            "from ALL_TAB_COLUMNS where 1=1 ";
            // An empty string drops its filter, so an empty owner and an empty table list every
            // column in ALL_TAB_COLUMNS. A null argument is not equal to "", so its filter is
            // added and bound as DBNull, which matches no row.
            if (strLoginID != "")
            {
                strSql +=" and OWNER=:pOwner";
            }
            if (strTableName != "")
            {
                strSql += " and TABLE_NAME=:pTableName";    
            }
            // A separate connection is built from ConnectionString instead of reusing
            // connection_oracle; the adapter opens it for Fill and closes it again afterwards.
            OracleConnection con= new OracleConnection(this.ConnectionString);

            OracleDataAdapter sqlAdapter = new OracleDataAdapter(strSql,con);
            if (strLoginID != "")
            {
                sqlAdapter.SelectCommand.Parameters.AddWithValue("pOwner", (object)strLoginID ?? DBNull.Value);
            }
            if (strTableName != "")
            {
                sqlAdapter.SelectCommand.Parameters.AddWithValue("pTableName", (object)strTableName ?? DBNull.Value);
            }
            DataTable dt = new DataTable("ORA");
            sqlAdapter.Fill(dt);
            return dt.DefaultView;
        }
        /// <summary>
        /// 查询数据库中所有的数据表
        /// </summary>
        /// <param name="strConnctionString"></param>
        /// <returns></returns>
        public DataView ListAllTables_SQL(string strConnctionString)
        {
            return this.ExecuteDataView_SQL("select name,id from sysobjects where xtype='u' or xtype='V'  and status>=0 order by name");
        }
        /// <summary>
        /// 查询oracle数据库中所有的表和视图
        /// </summary>
        /// <param name="strConnectionString"></param>
        /// <param name="OWNER"></param>
        /// <returns></returns>
        public DataView ListAllTables_Oracle(string strConnectionString,string OWNER)
        { 
            // UNION merges tables and views into one name column and drops duplicate OWNER and
            // name pairs, and the outer select sorts the merged list by name. When OWNER is not
            // empty, both halves refer to :pOwner and one parameter of that name is added.
            string strSQL = "select * from (select OWNER,TABLE_NAME as name from ALL_TABLES where 1=1 ";
            if (OWNER != "")
            {
                strSQL += " and OWNER=:pOwner ";
            }
            strSQL += " union ";
            strSQL += "select OWNER,View_NAME as name from all_views where 1=1 ";
            if (OWNER != "")
            {
                strSQL += " and OWNER=:pOwner ";
            }
            strSQL += ") order by name";
            OracleDataAdapter sqlAdapter = new OracleDataAdapter(strSQL, connection_oracle);
            if (OWNER != "")
            {
                sqlAdapter.SelectCommand.Parameters.AddWithValue("pOwner", (object)OWNER ?? DBNull.Value);
            }
            DataTable dt = new DataTable("ORA");
            sqlAdapter.Fill(dt);
            return dt.DefaultView;
        }
        /// <summary>
        /// topRows 0 returns strSql unchanged; any other value wraps it, e.g. ("select * from T",
        /// 10) gives "select * from (select * from T) where RowNum&lt;=10".
        /// </summary>
        public string Generate_Top_Select_Oracle(string strSql,int topRows)
        {
            string sql;
            if (topRows == 0)
                sql = strSql;
            else
                sql= "select * from (" + strSql + ") where RowNum<=" + topRows.ToString();
            return sql;
        }
        /// <summary>
        /// SQL语句中的参数存放到数据库存在注入式攻击漏洞，需要将参数中的单引号进行转换
        /// </summary>
        /// <param name="strParam">传入的参数</param>
        /// <returns></returns>
        public string SQL_Encode(string strParam)
        {
            // Each single quote is doubled, so it's becomes it''s, which reads back as one quote
            // inside a '...' literal; a null argument throws.
            return strParam.Replace("'","''");
        }
    }
}
