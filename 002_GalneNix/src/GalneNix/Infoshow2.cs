using System.Data;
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
            LoadInfo(TableGuid);
        }

        public void LoadInfo(string table)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("序号");
            dt.Columns.Add("错误信息");
            dataGridView1.DataSource = dt;
        }
    }
}
