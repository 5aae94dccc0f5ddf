/*
 * Handles the OK action of the new tender project dialog. After the base-class empty and duplicate
 * checks and a local special-character check, it picks or reuses a project file path, recreates
 * the file, and records the code, name and unit through the shared ConvertContext singleton. For
 * project types "3" and "5", one fixed top node is appended to dwgctbl before WriteToDB persists
 * the grid. InitCombobox fills the specialty combo column of dataGridView1 from a comma-separated
 * list.
 */
using System;
using System.Data;

using Alvorio.WPF.ZaoJia.Common.Extensions;
using GalneNix.Bizlogic;
using ZaldaLio.Common;

using System.IO;
using GalneNix.UI;
using System.Windows.Forms;
using System.Threading;

namespace ObraVan
{
    public class FormNewZB : GalneNix.UI.FormNewZB
    {
        public FormNewZB() : base()
        { 
            
        }

        public FormNewZB(string ProjectType) : base(ProjectType)
        {
           
            this.ProjectType = ProjectType;
        }
     

        public override void OK_Btn_Click(object sender, EventArgs e)
        {
           
            // Any check that returns false ends the click before a file is chosen or touched, and
            // the dialog stays open.
            if (!IsEmpty()) return;
            if (!IsSpecialcharacters()) return;
            if (!IsRepeat()) return;

          
           string proFilePath="";
            // With no current project, a save dialog asks for a path and SysType chooses its
            // extension; cancelling returns without changes, and otherwise the current project
            // path is reused.
            if (String.IsNullOrEmpty(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = (ConvertContext.Instance.SysType == "1" ? "工程文件(*.ezcp)|*.ezcp" : "工程文件(*.etcp)|*.etcp");

                sfd.FileName = ItemNameTX.Text;
                if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                proFilePath = sfd.FileName;
            }
            else
            {
                proFilePath = GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath;
            }
            // Any existing file at the path, including the current project itself, is deleted, so
            // GenProjectFile always starts from a new file.
            if (File.Exists(proFilePath)) File.Delete(proFilePath);
            Common.GenProjectFile(proFilePath);

            // The context gets the new path before any record is added, so the later context calls
            // run with it already set.
            GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath = proFilePath;

            string XMBM = ItemCodesTX.Text.Trim().ToString();;
            string XMMC = ItemNameTX.Text.Trim().ToString();;
            string ZBDW = JSDanWei.Text.Trim().ToString();
            // This call uses the context's ProjectType, while the node branches below test this
            // dialog's own ProjectType set by the constructor.
            GalneNix.Bizlogic.ConvertContext.Instance.addDataToDB(XMBM, XMMC, ZBDW, GalneNix.Bizlogic.ConvertContext.Instance.ProjectType);

          
            if (!GalneNix.Bizlogic.ConvertContext.Instance.IsFromZTBTool)
            {
                GalneNix.Bizlogic.ConvertContext.Instance.AddDataToHSDB(XMBM,
                    XMMC, proFilePath, GalneNix.Bizlogic.ConvertContext.Instance.ProjectType);
            }
            // These rows are added after IsSpecialcharacters has run, so they are not validated,
            // and each gets xh "1".
            if (ProjectType == "3")
            {
                DataRow dr = dwgctbl.Table.NewRow();
                dr["xh"] = "1";
                dr["bh"] = "水利项目";
                dr["mc"] = "水利项目";

                dwgctbl.Table.Rows.Add(dr);
            }
            if (ProjectType == "5")
            {
                DataRow dr = dwgctbl.Table.NewRow();
                dr["xh"] = "1";
                dr["bh"] = "土整项目";
                dr["mc"] = "土整项目";

                dwgctbl.Table.Rows.Add(dr);
            }
            WriteToDB();

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Application.DoEvents();//仅用于解决委托、事件、单线程之间的同步问题
            Thread.Sleep(1000);//暂停1秒，解决招标工具打开网刷文件问题
        }



        /// <summary>
        /// Checks the code, name and unit fields, then the bh and mc of every row in dwgctbl, and
        /// stops at the first value HasUnusualChar flags; the message names that field's label or
        /// the row's xh, and the method returns false.
        /// </summary>
        protected bool IsSpecialcharacters()
        {
            if (ItemCodesTX.Text.HasUnusualChar())
            {
                MsgBox.ShowError($"{label1.Text}不能输入特殊字符,请重新输入！");
                return false;
            }

            if (ItemNameTX.Text.HasUnusualChar())
            {
                MsgBox.ShowError($"{label4.Text}不能输入特殊字符,请重新输入！");
                return false;
            }

            if (JSDanWei.Text.HasUnusualChar())
            {
                MsgBox.ShowError($"{label3.Text}不能输入特殊字符,请重新输入！");
                return false;
            }

            foreach (DataRowView item in dwgctbl)
            {
                if (item["bh"].ToString().HasUnusualChar())
                {
                    string strErr = $"节点{item["xh"].ToString()}处，编码不能输入特殊字符,请重新输入！";
                    MsgBox.ShowError(strErr);
                    return false;
                }

                if (item["mc"].ToString().HasUnusualChar())
                {
                    string strErr = $"节点{item["xh"].ToString()}处，名称不能输入特殊字符,请重新输入！";
                    MsgBox.ShowError(strErr);
                    return false;
                }
            }
            return true;
        }
        public override void InitCombobox()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("name"); dt.Columns.Add("value");
            string strZy = "";
            if (ConvertContext.Instance.ProjectType == "2")
                strZy = "【18清单】2018部颁清单计价依据";
            else
                strZy = "建筑工程,装饰工程,安装工程,市政工程,园林绿化工程";
            // Each entry gets its 1-based position as value: with the five-entry list, i runs from
            // 1 to 5, so the first name maps to "1" and the last to "5"; for type "2" the single
            // entry gets "1".
            for (int i = 1; i < strZy.Split(',').Length + 1; i++)
            {
                DataRow dr = dt.NewRow(); dr["name"] = strZy.Split(',')[i - 1]; dr["value"] = i.ToString();
                dt.Rows.Add(dr);
            }
            (dataGridView1.Columns["专业"] as DataGridViewComboBoxColumn).DataSource = dt.DefaultView;
            (dataGridView1.Columns["专业"] as DataGridViewComboBoxColumn).DisplayMember = "name";
            (dataGridView1.Columns["专业"] as DataGridViewComboBoxColumn).ValueMember = "value";
        }
    }
}
