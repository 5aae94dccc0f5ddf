/*
 * Lists the error texts of one imported table in a dockable panel. Each LoadInfo overload picks
 * the table's configuration row by TableGuid or by TableName. The header view then gives the text
 * column and the row-type column, and the table's stored rows for DanWeiGCNo are read from the
 * project's Access file.
 */
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using GalneNix.Bizlogic;
using WeifenLuo.WinFormsUI.Docking;

namespace GalneNix
{
    /// <summary>
    /// 表格格式错误：当前表格导入时记下的格式错误
    /// </summary>
    public class Infoshow2 : DockContent
    {
        public DataGridView dataGridView1;

        public string DanWeiGCNo { get; set; }

        public string TableGuid { get; set; }

        public Infoshow2()
        {
            dataGridView1 = Infoshow.ErrorGrid(this);
        }

        public void LoadInfo()
        {
            LoadTable("TableGuid", TableGuid);
        }

        /// <summary>
        /// 按表格名称（没有 TableGuid 的选项卡）载入
        /// </summary>
        public void LoadInfo(string tableName)
        {
            LoadTable("TableName", tableName);
        }

        /// <summary>
        /// 导入时格式不对的行以行类型 A、B、C、D 存入表格本身（GetProjectData 不显示它们），错误说明在第一列
        /// </summary>
        private void LoadTable(string key, string value)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("序号");
            dt.Columns.Add("错误信息");
            DataView tables = ConvertContext.Instance.GetForTabInfo();
            // Quotes in the value are doubled so the filter stays a single string literal, and a
            // null value matches an empty key.
            tables.RowFilter = key + "='" + (value ?? "").Replace("'", "''") + "'";
            // Only the first matching configuration row is used. With no match, the grid is bound
            // to an empty table.
            DataView header = tables.Count == 0 ? null : ConvertContext.Instance.GetTableHeaderInfo(tables[0]["TableGuid"].ToString());
            if (header != null)
            {
                header.Sort = "CellOrderNum";
                header.RowFilter = "FieldName is not null and FieldName<>''";
                // After sorting by CellOrderNum and dropping headers without a field name, the
                // last header is the row-type column and the first is the error text column.
                string typeField = header[header.Count - 1]["FieldName"].ToString();
                string textField = header[0]["FieldName"].ToString();
                DB db = new DB(Common.GetConnStr(ConvertContext.Instance.CurrentProjectFilePath, ""), DB.ProviderType.Access2007);
                OleDbDataAdapter adapter = new OleDbDataAdapter("select " + textField + " from " + tables[0]["SaveDateTable"] +
                    " where DanWeiGCNo=? and " + typeField + " in ('A','B','C','D') order by Row_ID", db.connection_oledb);
                // The single ? is bound by position to this parameter.
                adapter.SelectCommand.Parameters.Add(new OleDbParameter("DanWeiGCNo", DanWeiGCNo ?? ""));
                DataTable errors = new DataTable();
                adapter.Fill(errors);
                db.CloseConn();
                foreach (DataRow row in errors.Rows)
                {
                    dt.Rows.Add(dt.Rows.Count + 1, row[0]);
                }
            }
            dataGridView1.DataSource = dt;
        }
    }
}
