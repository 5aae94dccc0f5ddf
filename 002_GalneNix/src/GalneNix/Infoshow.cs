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
            dataGridView1 = new DataGridView();
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.ReadOnly = true;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Controls.Add(dataGridView1);
        }

        public void LoadInfo()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("序号");
            dt.Columns.Add("错误信息");
            DataView dv = ConvertContext.Instance.EditBgcw("select BookMarkName from PingBiao_ZBInfoMx", DanWeiGCNo, "", "select");
            if (dv != null && dv.Count > 0)
            {
                foreach (string table in dv[0]["BookMarkName"].ToString().Split('\n'))
                {
                    if (table.Trim() != "")
                    {
                        dt.Rows.Add(dt.Rows.Count + 1, table.Trim() + "：未导入数据");
                    }
                }
            }
            dataGridView1.DataSource = dt;
        }
    }
}
