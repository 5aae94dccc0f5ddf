/*
 * Reads Excel workbooks through the ACE OLE DB provider: one method loads the whole of a named
 * worksheet into a DataTable, the other lists the workbook's tables from the provider's schema.
 * Both open their own connection with the same connection string, so neither depends on the other
 * being called first.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace GalneNix.Bizlogic
{
    /// <summary>
    /// 读取excel的内容
    /// </summary>
    public class ReadExcel
    {
        /// <summary>
        /// 从Excel中获取静态数据，缺点：效率不高
        /// </summary>
        /// <returns>数据</returns>
        public DataTable ReadExcelFromFile(string FilePath, string tableName)
        {
            // HDR=NO makes the first row ordinary data rather than column headers, and IMEX=1 asks
            // the provider to read mixed-type columns as text.
            string strCon = "Provider=Microsoft.ACE.OLEDB.12.0;" +
                     "Data Source = " + FilePath + ";" +
                     "Extended Properties = 'Excel 12.0;HDR=NO;IMEX=1'";


            OleDbConnection myConn = new OleDbConnection(strCon);
            myConn.Open();

            // Removing every ']' keeps the name from closing the bracketed identifier early; a
            // null name yields the query on "[$]".
            string sheetName = tableName == null ? null : tableName.Replace("]", "");
            // The '$' suffix addresses a worksheet by name, so "Sheet1" becomes "SELECT * FROM
            // [Sheet1$]".
            string strCom = "SELECT * FROM [" + sheetName + "$]";
            OleDbDataAdapter myCommand = new OleDbDataAdapter(strCom, myConn);
            // The table takes the caller's unaltered name, brackets included.
            DataTable ds = new DataTable(tableName);
            try
            {
                myCommand.Fill(ds);
            }
            finally
            {
                // The finally block closes the connection whether Fill succeeds or throws.
                myConn.Close();
            }
            return ds;

        }

        /// <summary>
        /// 获取全部sheet
        /// </summary>
        /// <returns>数据</returns>
        public DataTable GetAllSheets(string FilePath)
        {
            string strCon = "Provider=Microsoft.ACE.OLEDB.12.0;" +
                     "Data Source = " + FilePath + ";" +
                     "Extended Properties = 'Excel 12.0;HDR=NO;IMEX=1'";


            OleDbConnection myConn = new OleDbConnection(strCon);
            myConn.Open();

            // The restriction array filters only the fourth column, TABLE_TYPE, to "TABLE";
            // catalog, schema and name are left unrestricted.
            DataTable dt = myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            myConn.Close();
            return dt;
        }
    }
}
