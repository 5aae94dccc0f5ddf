/*
 * Edits three name/number pairs that are kept both in the shared ConvertContext.Instance and as
 * rows of PingBiao_PSCanS in the current project's Access database. The labels call the pairs
 * project, single item and unit, and each row is keyed by DanWeiName "1", "2" or "3". The
 * constructor fills the boxes from the context. It then either seeds the table from them when it
 * has no named rows, or loads the stored rows into both boxes and context. After the user
 * confirms, OK_Btn_Click writes only boxes whose text differs from the context and updates the
 * context to match, so the context holds the last loaded or saved value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalneNix.UI
{
    public class BuildProject : Alvorio.CtlSkin.PopupBaseForm
    {
        /// <summary>
        /// Boxes come in name/number pairs, one per DanWeiName key: xmmc and xmbh for "1", dxmc and
        /// dxbh for "2", dwmc and dwbh for "3"; the constructor and OK_Btn_Click both rely on this
        /// pairing.
        /// </summary>
        protected System.Windows.Forms.TextBox dxmc;
        protected System.Windows.Forms.TextBox xmmc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        protected Alvorio.CtlSkin.EpButton OK_Btn;
        /// <summary>
        /// Its Cancel DialogResult and the form's CancelButton let it or Esc close a modal dialog
        /// with no database write.
        /// </summary>
        protected Alvorio.CtlSkin.EpButton CancalBtn;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox dwmc;
        private System.Windows.Forms.Label label3;
        protected System.Windows.Forms.TextBox xmbh;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        protected System.Windows.Forms.TextBox dxbh;
        protected System.Windows.Forms.TextBox dwbh;
        public string FileQDName="";
        private System.ComponentModel.IContainer components = null;
        public BuildProject()
        {
            InitializeComponent();

            // The context values go in first so that the seeding branch below has values to
            // insert.
            xmmc.Text = GalneNix.Bizlogic.ConvertContext.Instance.BuildXmmc;
            xmbh.Text = GalneNix.Bizlogic.ConvertContext.Instance.BuildXmbh;
            dxmc.Text = GalneNix.Bizlogic.ConvertContext.Instance.BuildDxmc;
            dxbh.Text = GalneNix.Bizlogic.ConvertContext.Instance.BuildDxbh;
            dwmc.Text = GalneNix.Bizlogic.ConvertContext.Instance.BuildDwmc;
            dwbh.Text = GalneNix.Bizlogic.ConvertContext.Instance.BuildDwbh;

            // The connection string comes from the project path held by the context at this
            // moment, so the dialog reads whichever project is open when it is created.
            GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), GalneNix.Bizlogic.DB.ProviderType.Access2007);
            // Rows with a null DanWeiGCName are ignored; if only such rows exist, three more rows
            // are inserted.
            System.Data.DataView dv = db.ExecuteDataView("Select * from  PingBiao_PSCanS where DanWeiGCName is not Null");
            if (dv.Count == 0)
            {
                insertGcinfo(xmmc.Text, xmbh.Text, "1");
                insertGcinfo(dxmc.Text, dxbh.Text, "2");
                insertGcinfo( dwmc.Text, dwbh.Text, "3");
            }
            else 
            {
                // A DanWeiName outside "1" to "3" is skipped, a key with two rows ends with the
                // later one, and a key with no row keeps its context value.
                foreach (System.Data.DataRowView row in dv)
                {
                    if (row["DanWeiName"].ToString() == "1")
                    {
                        xmmc.Text = row["DanWeiGCName"].ToString();
                        // The context takes the loaded value so OK_Btn_Click sees no change until
                        // the box is edited.
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildXmmc = xmmc.Text;
                        xmbh.Text = row["DanWeiGCNO"].ToString();
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildXmbh = xmbh.Text;
                        
                    }
                    else if (row["DanWeiName"].ToString() == "2")
                    {
                        dxmc.Text = row["DanWeiGCName"].ToString();

                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDxmc = dxmc.Text;
                        dxbh.Text = row["DanWeiGCNO"].ToString();
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDxbh = dxbh.Text;
                        
                    }
                    else if (row["DanWeiName"].ToString() == "3")
                    {
                        dwmc.Text = row["DanWeiGCName"].ToString();
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDwmc = dwmc.Text;
                        dwbh.Text = row["DanWeiGCNO"].ToString();
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDwbh = dwbh.Text;
                    }
                   
                }
            }
         
        }

        /// <summary>
        /// 获取或设置文件路径
        /// </summary>
        public string ProjectFilePath { get; set; }
        public string Proxmmc { get; set;}
        public string Prodxmc { get; set; }
        public string Prodwmc { get; set; }

        /// <summary>
        /// 添加清单主页按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual  void button1_Click(object sender, EventArgs e)
        {
               
           

           
        }
        /// <summary>
        /// 编辑按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void button2_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 添加工程函数
        /// </summary>
        /// <param name="DanWeiGCName"></param>
        /// <param name="DanWeiGCNO"></param>
        /// <param name="Lb"></param>
        /// <returns></returns>
        public int insertGcinfo(string DanWeiGCName, string DanWeiGCNO, string Lb)
        {
            GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), GalneNix.Bizlogic.DB.ProviderType.Access2007);
            // Column and placeholder lists grow side by side, producing insert into
            // PingBiao_PSCanS(DanWeiGCNO,DanWeiGCName,DanWeiName)values(@DanWeiGCNO,@DanWeiGCName,@DanWeiName).
            string strSQl = "insert into PingBiao_PSCanS(";
            string strVal = "";

            strSQl += "DanWeiGCNO";
            strVal += "@DanWeiGCNO";

            strSQl += ",DanWeiGCName";
            strVal += ",@DanWeiGCName";

            strSQl += ",DanWeiName";
            strVal += ",@DanWeiName";
          

            strSQl += ")values(" + strVal + ")";
            System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand(strSQl, db.connection_oledb);

            // OleDb binds parameters by position rather than by name, so the Add order must match
            // the placeholders; swapping two would store each value in the other's column.
            command.Parameters.Add("@DanWeiGCNO", System.Data.OleDb.OleDbType.VarChar);
            command.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.VarChar);
            command.Parameters.Add("@DanWeiName", System.Data.OleDb.OleDbType.VarChar);
            

            command.Parameters["@DanWeiGCNO"].Value = DanWeiGCNO;
            command.Parameters["@DanWeiGCName"].Value = DanWeiGCName;
            command.Parameters["@DanWeiName"].Value = Lb;
        
            // The return value is the affected row count, 1 for a successful insert.
            int res = command.ExecuteNonQuery();
            command.Dispose();
            db.CloseConn();
            return res;
        }
        /// <summary>
        /// 更新单位编号
        /// </summary>
        /// <param name="DanWeiGCNO"></param>
        /// <param name="Lb"></param>
        public void UpdateDanWeiGCNO(  string DanWeiGCNO, string Lb)
        {
            GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), GalneNix.Bizlogic.DB.ProviderType.Access2007);
            // Every row whose DanWeiName equals Lb is updated; when none matches, nothing changes
            // and no error is raised.
            string strSQl = "update PingBiao_PSCanS set [DanWeiGCNO]=@DanWeiGCNO where DanWeiName=@DanWeiName";
            System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand(strSQl, db.connection_oledb);
            command.Parameters.Add("@DanWeiGCNO", System.Data.OleDb.OleDbType.VarChar);
            command.Parameters.Add("@DanWeiName", System.Data.OleDb.OleDbType.VarChar);
            // Null arguments are sent as empty strings; parameters are added in placeholder order
            // because OleDb binds by position.
            command.Parameters["@DanWeiGCNO"].Value = DanWeiGCNO ?? "";
            command.Parameters["@DanWeiName"].Value = Lb ?? "";
            command.ExecuteNonQuery();
            command.Dispose();
            db.CloseConn();
        }

        //更新单位名称
        public void UpdateDanWeiGCName(  string DanWeiGCName, string Lb)
        {
            GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), GalneNix.Bizlogic.DB.ProviderType.Access2007);
            // An empty name is not Null, so a row saved with a blank name is still found by the
            // constructor and OK_Btn_Click.
            string strSQl = "update PingBiao_PSCanS set [DanWeiGCName]=@DanWeiGCName where DanWeiName=@DanWeiName";
            System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand(strSQl, db.connection_oledb);
            command.Parameters.Add("@DanWeiGCName", System.Data.OleDb.OleDbType.VarChar);
            command.Parameters.Add("@DanWeiName", System.Data.OleDb.OleDbType.VarChar);
            command.Parameters["@DanWeiGCName"].Value = DanWeiGCName ?? "";
            command.Parameters["@DanWeiName"].Value = Lb ?? "";
            command.ExecuteNonQuery();
            command.Dispose();
            db.CloseConn();
        }
        public virtual void OK_Btn_Click(object sender, EventArgs e)
        {
            // Answering cancel ends the click with no write and the dialog still open.
            if (ZaldaLio.Common.MsgBox.ShowQuestionOKCancel("请确认是否要更改工程信息!"))
            {
                //以下代码判断输入的值是否有改变，如有改变则修改数据库中的值：

                GalneNix.Bizlogic.DB db = new GalneNix.Bizlogic.DB(GalneNix.Bizlogic.Common.GetConnStr(GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, ""), GalneNix.Bizlogic.DB.ProviderType.Access2007);
                System.Data.DataView dv = db.ExecuteDataView("Select * from  PingBiao_PSCanS where DanWeiGCName is not Null");
                // With no named rows the method returns without saving or closing; the updates
                // would match no row anyway.
                if (dv.Count != 0)
                {
                    // Each box is compared with its context value: changing the project number
                    // from A01 to A02 runs UpdateDanWeiGCNO("A02", "1") and sets BuildXmbh to A02,
                    // while untouched boxes cause no write.
                    if (xmmc.Text != GalneNix.Bizlogic.ConvertContext.Instance.BuildXmmc)
                    {
                        UpdateDanWeiGCName(xmmc.Text, "1");
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildXmmc = xmmc.Text;
                    }
                    if (xmbh.Text != GalneNix.Bizlogic.ConvertContext.Instance.BuildXmbh)
                    {
                        UpdateDanWeiGCNO(  xmbh.Text, "1");
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildXmbh = xmbh.Text;
                    }
                    if (dxmc.Text != GalneNix.Bizlogic.ConvertContext.Instance.BuildDxmc)
                    {
                        UpdateDanWeiGCName( dxmc.Text, "2");
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDxmc = dxmc.Text;
                    }
                    if (dxbh.Text != GalneNix.Bizlogic.ConvertContext.Instance.BuildDxbh)
                    {
                        UpdateDanWeiGCNO( dxbh.Text, "2");
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDxbh = dxbh.Text;
                    }
                    if (dwmc.Text != GalneNix.Bizlogic.ConvertContext.Instance.BuildDwmc)
                    {
                        UpdateDanWeiGCName(dwmc.Text, "3");
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDwmc = dwmc.Text;
                    }
                    if (dwbh.Text != GalneNix.Bizlogic.ConvertContext.Instance.BuildDwbh)
                    {
                        UpdateDanWeiGCNO( dwbh.Text, "3");
                        GalneNix.Bizlogic.ConvertContext.Instance.BuildDwbh = dwbh.Text;
                    }
                   

                }
                else
                    return;
                // Reached only after the save pass, whether or not any box had changed.
                this.Close();

            }
            else
            {
                return;
            }
            
   
        }
        /// <summary>
        /// Disposes the designer container built in InitializeComponent, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 窗体设计器生成的代码


        /// <summary>
        /// Rows at y 17, 67 and 117 put each pair's name box at left and number box at right;
        /// OK_Btn is the AcceptButton, so Enter starts the save.
        /// </summary>
        public void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuildProject));
            this.dxmc = new System.Windows.Forms.TextBox();
            this.xmmc = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.OK_Btn = new Alvorio.CtlSkin.EpButton(this.components);
            this.CancalBtn = new Alvorio.CtlSkin.EpButton(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.dwmc = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.xmbh = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.dxbh = new System.Windows.Forms.TextBox();
            this.dwbh = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // dxmc
            // 
            this.dxmc.Location = new System.Drawing.Point(100, 67);
            this.dxmc.Margin = new System.Windows.Forms.Padding(2);
            this.dxmc.Name = "dxmc";
            this.dxmc.Size = new System.Drawing.Size(212, 21);
            this.dxmc.TabIndex = 9;
            // 
            // xmmc
            // 
            this.xmmc.Location = new System.Drawing.Point(100, 17);
            this.xmmc.Margin = new System.Windows.Forms.Padding(2);
            this.xmmc.Name = "xmmc";
            this.xmmc.Size = new System.Drawing.Size(212, 21);
            this.xmmc.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 67);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 15);
            this.label4.TabIndex = 7;
            this.label4.Text = "单项名称：";

            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 17);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 15);
            this.label1.TabIndex = 6;
            this.label1.Text = "项目名称:";
            // 
            // OK_Btn
            // 
            this.OK_Btn.Location = new System.Drawing.Point(391, 177);
            this.OK_Btn.Margin = new System.Windows.Forms.Padding(2);
            this.OK_Btn.Name = "OK_Btn";
            this.OK_Btn.Size = new System.Drawing.Size(87, 28);
            this.OK_Btn.TabIndex = 13;
            this.OK_Btn.Text = "确定";
            this.OK_Btn.UseVisualStyleBackColor = true;
            this.OK_Btn.Click += new System.EventHandler(this.OK_Btn_Click);
            // 
            // CancalBtn
            // 
            this.CancalBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancalBtn.Location = new System.Drawing.Point(487, 177);
            this.CancalBtn.Margin = new System.Windows.Forms.Padding(2);
            this.CancalBtn.Name = "CancalBtn";
            this.CancalBtn.Size = new System.Drawing.Size(87, 28);
            this.CancalBtn.TabIndex = 12;
            this.CancalBtn.Text = "取消";
            this.CancalBtn.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 117);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 15);
            this.label2.TabIndex = 18;
            this.label2.Text = "单位名称：";
           
            // 
            // dwmc
            // 
            this.dwmc.Location = new System.Drawing.Point(100, 117);
            this.dwmc.Margin = new System.Windows.Forms.Padding(2);
            this.dwmc.Name = "dwmc";
            this.dwmc.Size = new System.Drawing.Size(212, 21);
            this.dwmc.TabIndex = 19;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(355, 17);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 15);
            this.label3.TabIndex = 20;
            this.label3.Text = "项目编号:";
            // 
            // xmbh
            // 
            this.xmbh.Location = new System.Drawing.Point(445, 17);
            this.xmbh.Margin = new System.Windows.Forms.Padding(2);
            this.xmbh.Name = "xmbh";
            this.xmbh.Size = new System.Drawing.Size(115, 21);
            this.xmbh.TabIndex = 21;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(355, 67);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 15);
            this.label5.TabIndex = 22;
            this.label5.Text = "单项编号:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(355, 117);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(58, 15);
            this.label6.TabIndex = 23;
            this.label6.Text = "单位编号:";
            // 
            // dxbh
            // 
            this.dxbh.Location = new System.Drawing.Point(445, 67);
            this.dxbh.Margin = new System.Windows.Forms.Padding(2);
            this.dxbh.Name = "dxbh";
            this.dxbh.Size = new System.Drawing.Size(115, 21);
            this.dxbh.TabIndex = 24;
            // 
            // dwbh
            // 
            this.dwbh.Location = new System.Drawing.Point(445, 117);
            this.dwbh.Margin = new System.Windows.Forms.Padding(2);
            this.dwbh.Name = "dwbh";
            this.dwbh.Size = new System.Drawing.Size(115, 21);
            this.dwbh.TabIndex = 25;
            // 
            // BuildProject
            // 
            this.AcceptButton = this.OK_Btn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancalBtn;
            this.ClientSize = new System.Drawing.Size(583, 233);
            this.Controls.Add(this.dwbh);
            this.Controls.Add(this.dxbh);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.xmbh);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dwmc);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.OK_Btn);
            this.Controls.Add(this.CancalBtn);
            this.Controls.Add(this.dxmc);
            this.Controls.Add(this.xmmc);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BuildProject";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "工程信息";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
