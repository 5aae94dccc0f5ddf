/*
 * Builds a bid project from a chosen compressed tender bill. After both fields are filled and
 * IsRight passes, it creates the project file, decompresses FileQDName to a fixed file under the
 * startup folder, and stores the compressed bytes as an attachment row in the project database.
 * The decompressed file then sets the project type and is imported through an ACE OLE DB
 * connection, and the path, domain and bill type are written to ConvertContext.
 */
using DelSole.DotZLibCompressor;
using GalneNix.Bizlogic;
using ZaldaLio.Common;
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
namespace ObraVan
{
    public class Form_ChooseFileTB : GalneNix.UI.Form_ChooseFileTB
    {


        public Form_ChooseFileTB() : base()
        {
        }

        /// <summary>
        /// 生成关联文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OK_Btn_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(ItemCodesTX.Text.ToString()) || String.IsNullOrEmpty(ItemNameTX.Text.ToString()))
            {
                MsgBox.ShowInformation("请选择招标清单和存放路径！");
                return;
            }

            if (!IsRight()) return;



            Common.GenProjectFile(ProjectFilePath);

            byte[] b;
            try
            {
                DotZLib.Decompress(FileQDName, Application.StartupPath + @"\清单");
                DB db = new DB(Common.GetConnStr(ProjectFilePath), DB.ProviderType.Access2007);

                string NewSql = "insert into Frame_AttachStorage(AttachGuid,AttachFileName,Content,CliengTag)values(@AttachGuid,@AttachFileName,@Content,@CliengTag)";

                System.Data.OleDb.OleDbCommand cmd1 = new System.Data.OleDb.OleDbCommand(NewSql, db.connection_oledb);
                // OLE DB binds these parameters by position, so the Add order must match the
                // placeholder order in NewSql.
                cmd1.Parameters.Add(new System.Data.OleDb.OleDbParameter("AttachGuid", "招标清单"));
                cmd1.Parameters.Add(new System.Data.OleDb.OleDbParameter("AttachFileName", "招标清单"));
                // Content holds the compressed file as chosen, and CliengTag holds the path of its
                // decompressed copy.
                cmd1.Parameters.Add(new System.Data.OleDb.OleDbParameter("Content", File.ReadAllBytes(FileQDName)));
                cmd1.Parameters.Add(new System.Data.OleDb.OleDbParameter("CliengTag", Application.StartupPath + @"\清单"));
                cmd1.ExecuteNonQuery();
                db.CloseConn();
            }
            catch (Exception ex)
            {
                // Any failure in decompression or in the insert shows the exception text and
                // returns without setting DialogResult.
                MsgBox.ShowWarning(ex.ToString()); return;
            }

            b = File.ReadAllBytes(Application.StartupPath + @"\清单");

            // Types "9" and "5" are kept; any other type is read from the decompressed bytes.
            if (ConvertContext.Instance.ProjectType != "9" && ConvertContext.Instance.ProjectType != "5")
                ConvertContext.Instance.ProjectType = ConvertContext.Instance.GetQDProjectType(b);

            string msMdb = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + ProjectFilePath + @";Persist Security Info=True";

            ConvertContext.Instance.importEco(Application.StartupPath + @"\清单", msMdb);

            ConvertContext.Instance.CurrentProjectFilePath = ProjectFilePath;

            ConvertContext.Instance.UpdateDomain(ConvertContext.Instance.ProjectType);

            // Any other combo text leaves the previous QDType, which UpdateQDType then writes.
            if (comboBox1.Text == "投标") ConvertContext.Instance.QDType = 1;
            else if (comboBox1.Text == "招标控制价") ConvertContext.Instance.QDType = 2;
            ConvertContext.Instance.UpdateQDType(ConvertContext.Instance.QDType);

            this.DialogResult = DialogResult.OK;

            Application.DoEvents();//仅用于解决委托、事件、单线程之间的同步问题
            Thread.Sleep(1000);//暂停1秒，解决招标工具打开网刷文件问题
        }

    }
}
