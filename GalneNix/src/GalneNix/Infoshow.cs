/*
 * Shows, in a dockable panel, the table names read from PingBiao_ZBInfoMx for the current unit
 * number, each as a numbered "未导入数据" row. The constructor builds the grid with ErrorGrid, which
 * Infoshow2 also uses, and DanWeiGCNo must be set before LoadInfo is called.
 */
using System.Data;
using System.Windows.Forms;
using GalneNix.Bizlogic;
using WeifenLuo.WinFormsUI.Docking;

namespace GalneNix
{
    /// <summary>
    /// 表格错误：当前单位工程中没有导入数据的表格（PingBiao_ZBInfoMx 的 BookMarkName，每行一个表名）
    /// </summary>
    public class Infoshow : DockContent
    {
        public DataGridView dataGridView1;

        public string DanWeiGCNo { get; set; }

        public Infoshow()
        {
            dataGridView1 = ErrorGrid(this);
        }

        /// <summary>
        /// 错误面板的只读表格，填满面板
        /// </summary>
        internal static DataGridView ErrorGrid(Control panel)
        {
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            panel.Controls.Add(grid);
            return grid;
        }

        public void LoadInfo()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("序号");
            dt.Columns.Add("错误信息");
            DataView dv = ConvertContext.Instance.EditBgcw("select BookMarkName from PingBiao_ZBInfoMx", DanWeiGCNo, "", "select");
            if (dv != null && dv.Count > 0)
            {
                // Only the first returned row is read. Its BookMarkName holds one table name per
                // line, and blank or whitespace-only lines are skipped.
                foreach (string table in dv[0]["BookMarkName"].ToString().Split('\n'))
                {
                    if (table.Trim() != "")
                    {
                        // The number is taken before the add, so rows count 1, 2, 3 with no gaps
                        // even when blank lines are skipped.
                        dt.Rows.Add(dt.Rows.Count + 1, table.Trim() + "：未导入数据");
                    }
                }
            }
            dataGridView1.DataSource = dt;
        }
    }
}
