/*
 * Collects a code and a name for one new unit. OK_Btn_Click runs IsEmpty, IsCheck and IsRepeat in
 * that order, and any of them can stop the save. It then hands the trimmed code and name, the
 * current project path and ProjectParent_No to ConvertContext.AddDw and sets DialogResult.OK. The
 * Load handler builds an in-memory table behind dwgctbl. NewDX_Click appends numbered rows to that
 * table, and WriteToDB sends each row to ConvertContext.AddGCToDB with a parent number worked out
 * from its ordXH, so both need Load to have run first.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GalneNix.UI
{
    public class FormNewDw : Alvorio.CtlSkin.PopupBaseForm
    {
        private System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.TextBox ItemNameTX;
        protected System.Windows.Forms.TextBox ItemCodesTX;
        /// <summary>
        /// The captions of label4 and label1 form IsEmpty's messages, so changing them changes
        /// those messages.
        /// </summary>
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.Label label1;
        protected Alvorio.CtlSkin.EpButton CancalBtn;
        protected Alvorio.CtlSkin.EpButton OK_Btn;

        /// <summary>
        /// Red asterisks beside the code and name boxes mark them as required.
        /// </summary>
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.Label label2;
        /// <summary>
        /// Null until FormNewDw_Load runs; unfiltered otherwise, except briefly inside WriteToDB.
        /// </summary>
        protected System.Data.DataView dwgctbl = null;

      
        private System.ComponentModel.IContainer components = null;

         
        public FormNewDw()
        {
            InitializeComponent();
         
         
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before ProjectType is set.
        /// </summary>
        public FormNewDw(string ProjectType) : this()
        {
            this.ProjectType = ProjectType;
         
        }

        public string ProjectType { get; set; }
        /// <summary>
        /// 添加单位窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual  void FormNewDw_Load(object sender, EventArgs e)
        {
          
            // ordXH is a double so RowFilter can match it as a number; columns added without a
            // type hold strings.
            System.Data.DataTable dt1 = new System.Data.DataTable();
            dt1.Columns.Add("ordXH", typeof(double));
            dt1.Columns.Add("xh");
            dt1.Columns.Add("bh");
            dt1.Columns.Add("mc");
            dt1.Columns.Add("zy");

            dwgctbl = dt1.DefaultView;
           
        }
       


        /// <summary>
        ///确认按钮的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OK_Btn_Click(object sender, EventArgs e)
        {
            // Each check shows its own message; the first failure ends the click with the dialog
            // open and nothing saved.
            if (!IsEmpty()) return;

            if (!IsCheck()) return;

            if (!IsRepeat()) return;

            // Spaces at either end are trimmed before saving; text of only spaces was refused by
            // the empty check.
            string DsItemCodes = ItemCodesTX.Text.Trim().ToString();
            string DsItemName = ItemNameTX.Text.Trim().ToString();
            GalneNix.Bizlogic.ConvertContext.Instance.AddDw(DsItemCodes, DsItemName, GalneNix.Bizlogic.ConvertContext.Instance.CurrentProjectFilePath, GalneNix.Bizlogic.ConvertContext.Instance.ProjectParent_No);

            // Closes a dialog shown with ShowDialog and tells the caller that a unit was added.
            this.DialogResult = DialogResult.OK;
       
        }

        /// <summary>
        /// 添加单位按钮的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void NewDX_Click(object sender, EventArgs e)
        {
         
            // The new row gets only xh; its bh, mc and zy stay DBNull.
            System.Data.DataRow dr = dwgctbl.Table.NewRow();

            // The new number is one more than the largest whole part of any xh: rows 1, 2 and 2.1
            // give 2, so the new row is 3, and an empty table gives 1; an empty or non-numeric xh
            // makes int.Parse throw.
            int maxDxXh = 0;
            foreach (System.Data.DataRow crDr in dwgctbl.Table.Rows)
            {
                string strXh = crDr["xh"].ToString();
                maxDxXh = Math.Max(maxDxXh, int.Parse(strXh.Split('.')[0]));
            }
            maxDxXh++;

            dr["xh"] = maxDxXh;


            dwgctbl.Table.Rows.Add(dr);
            dwgctbl.Table.AcceptChanges();

            // Every row's ordXH is recomputed: "XH" finds the xh column because column names match
            // case-insensitively, RemovePoint turns 2.1.3 into 2.13, and text that still fails to
            // parse gets double.MaxValue.
            foreach (System.Data.DataRowView drv in dwgctbl)
            {
                double ordXh = 0;
                if (!double.TryParse(RemovePoint(drv["XH"].ToString()), out ordXh))
                    ordXh = double.MaxValue;

                drv["ordXH"] = ordXh;
            }

            double ordRowXh =Convert.ToDouble(dr["xh"]);
           
        }
        
      
        /// <summary>
        /// 清除指定字符串中的所有".",只保留第一个。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string RemovePoint(string str)
        {
            // Keeps the first dot and drops the rest: in "2.1.3" the dots sit at 1 and 3, giving
            // "2" + "." + "13" = "2.13"; a string with no dot or one dot is returned as is.
            int firstPoint = str.IndexOf(".");
            if (firstPoint < 0)
                return str;

            int secondPoint = str.IndexOf(".", firstPoint + 1);
            if (secondPoint < 0)
                return str;

            return str.Substring(0, firstPoint) + "." + str.Substring(firstPoint).Replace(".", "");
        }
      
        /// <summary>
        /// 添加数据到数据库
        /// </summary>
        public void WriteToDB()
        {
            // Cleared for every row, so no row inherits the previous row's parent.
            string pno = "";
            foreach (System.Data.DataRow dr in dwgctbl.Table.Rows)
            {
                string ordXH = dr["ordXH"].ToString();

                string bh = dr["bh"].ToString();
                string mc = dr["mc"].ToString();
                string zy = dr["zy"].ToString();

                // A row whose ordXH has a fraction takes, as its parent number, the bh of the row
                // whose ordXH equals its integer part. For example, 2.1 takes the parent of 2.
                // Whole-number rows, and dotted rows with no such row, get no parent.
                if (ordXH.Contains("."))
                {
                    int dxXH = int.Parse(ordXH.Split('.')[0]);
                    // The loop walks Table.Rows, not the view, so narrowing the view for this
                    // lookup does not change which rows are written; the filter is cleared right
                    // after.
                    dwgctbl.RowFilter = "ordXH =" + dxXH.ToString();
                    pno = "";
                    if (dwgctbl.Count > 0)
                        pno = dwgctbl[0]["bh"].ToString();
                    dwgctbl.RowFilter = "";
                }
                else
                {
                    pno = "";
                }

                // bh and mc are trimmed and zy is passed as stored, with one AddGCToDB call per
                // row in table order.
                GalneNix.Bizlogic.ConvertContext.Instance.AddGCToDB(bh.Trim() , mc.Trim() , zy, pno);
            }
        }

        /// <summary>
        /// DBNull.Value is not null and goes to ToString, which also gives an empty string.
        /// </summary>
        private string TryToString(object v)
        {
            if (v == null)
                return "";

            return v.ToString();
        }

        /// <summary>
        /// 是否存在分部工程
        /// </summary>
        /// <param name="dv"></param>
        /// <returns></returns>
        public bool CheckIsHave(System.Data.DataView dv)
        {
            // True when every whole-number xh is directly followed by a dotted one, in view order:
            // 1, 1.1, 2, 2.1 passes; 1, 2, 2.1 fails at 1, and a whole number in last place fails;
            // an empty view passes.
            for (int i = 0; i < dv.Count; i++)
            {
                
                if (!dv[i]["xh"].ToString().Contains("."))
                {
                    if (i + 1 == dv.Count)
                        return false;
                    if (!dv[i + 1]["xh"].ToString().Contains("."))
                        return false;

                }


            }
           return true;
        }
     
      
        /// <summary>
        /// 编码编辑框是否为空
        /// </summary>
        /// <returns></returns>
        public virtual  bool IsEmpty()
        {
            // Text of only spaces counts as empty, as it is trimmed before saving.
            if (string.IsNullOrWhiteSpace(ItemCodesTX.Text))
            {
            
                // Only the first empty box is reported, the code before the name.
                MessageBox.Show(label1.Text + "不能为空");
                return false;
            }
            else if(string.IsNullOrWhiteSpace (ItemNameTX.Text ))
            {
            
                MessageBox.Show(label4.Text + "不能为空");
                return false;
            }

            return true;
        }
        /// <summary>
        /// 检查单位信息
        /// </summary>
        /// <returns></returns>
        protected bool IsCheck()
        {
            return true;
        }
        /// <summary>
        /// 检查是否重复
        /// </summary>
        /// <returns></returns>
        protected bool  IsRepeat()
        {
            // Looks for codes that repeat among the code typed in the dialog and the stored rows
            // with a parent, then the same for names.
            System.Data.DataView dv = GalneNix.Bizlogic.ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGc where Parent_No is not null");
            

            // With no stored row that has a Parent_No, neither pass runs and the check succeeds.
            if (dv.Count > 0)
            {
                string code = "";
                // Seeding with the typed code flags a stored code equal to it, and a code shared
                // by two stored rows is flagged even when the typed one is new; keys compare
                // case-sensitively after trimming, so "A1 " matches "A1" but "a1" does not.
                Hashtable ha = new Hashtable();
                ha.Add(ItemCodesTX.Text.Trim(), ItemCodesTX.Text.Trim());
                foreach (System.Data.DataRowView row in dv)
                {
                    string strCode = row["DanWeiGCNO"].ToString().Trim();

                    if (ha.ContainsKey(strCode))
                    {
                        code += strCode ;
                    }
                    else
                    {
                        ha.Add(row["DanWeiGCNO"].ToString().Trim(), strCode);
                    }
                }

                if (code != "")
                {

                    ZaldaLio.Common.MsgBox.ShowWarning("单位编码有重复！");
                    return false;
                }
            }

            System.Data.DataView dv1 = GalneNix.Bizlogic.ConvertContext.Instance.GetData("select * from PingBiao_ZB_DanWeiGc where Parent_No is not null");
            

            if (dv1.Count > 0)
            {
                string name = "";
                 Hashtable ha = new Hashtable();
                // Same scheme for names, seeded with the typed name.
                ha.Add(ItemNameTX.Text.Trim(), ItemNameTX.Text.Trim());
                foreach (System.Data.DataRowView row in dv)
                {
                    string strName = row["DanWeiGCName"].ToString().Trim();

                    if (ha.ContainsKey(strName))
                    {
                        name += strName;
                    }
                    else
                    {
                        ha.Add(row["DanWeiGCName"].ToString().Trim(), strName);
                    }

                }

                if (name != "")
                {
                    ZaldaLio.Common.MsgBox.ShowWarning("单位名称有重复！");
                    return false;
                }
            }


            return true;
        }
        #region 窗体设计器生成的代码

        private void label1_Click(object sender, EventArgs e)
        {

        }
      

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks FormNewDw_Load to Load, which creates dwgctbl; OK_Btn is wired to OK_Btn_Click,
        /// while CancalBtn, the CancelButton, closes the form through its Cancel DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNewDw));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
          
          
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ItemNameTX = new System.Windows.Forms.TextBox();
            this.ItemCodesTX = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.CancalBtn = new Alvorio.CtlSkin.EpButton(this.components);
            this.OK_Btn = new Alvorio.CtlSkin.EpButton(this.components);
          
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ItemNameTX);
            this.groupBox1.Controls.Add(this.ItemCodesTX);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label1);
           
           
            this.groupBox1.Location = new System.Drawing.Point(10, 6);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(690, 135);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "单位信息";
           
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(664, 87);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 18);
            this.label7.TabIndex = 8;
            this.label7.Text = "*";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(664, 34);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 18);
            this.label2.TabIndex = 7;
            this.label2.Text = "*";
            // 
            // ItemNameTX
            // 
            this.ItemNameTX.Location = new System.Drawing.Point(126, 81);
            this.ItemNameTX.Margin = new System.Windows.Forms.Padding(4);
            this.ItemNameTX.Name = "ItemNameTX";
            this.ItemNameTX.Size = new System.Drawing.Size(530, 28);
            this.ItemNameTX.TabIndex = 5;
            // 
            // ItemCodesTX
            // 
            this.ItemCodesTX.Location = new System.Drawing.Point(126, 28);
            this.ItemCodesTX.Margin = new System.Windows.Forms.Padding(4);
            this.ItemCodesTX.Name = "ItemCodesTX";
            this.ItemCodesTX.Size = new System.Drawing.Size(530, 28);
            this.ItemCodesTX.TabIndex = 4;
          
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 87);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 18);
            this.label4.TabIndex = 3;
            this.label4.Text = "单位名称：";
          
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 34);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "单位编码：";
          
          
          
            // 
            // CancalBtn
            // 
            this.CancalBtn.BackColor = System.Drawing.Color.Transparent;
            this.CancalBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancalBtn.Location = new System.Drawing.Point(546, 150);
            this.CancalBtn.Margin = new System.Windows.Forms.Padding(4);
            this.CancalBtn.Name = "CancalBtn";
            this.CancalBtn.Size = new System.Drawing.Size(112, 34);
            this.CancalBtn.TabIndex = 2;
            this.CancalBtn.Text = "取消";
            this.CancalBtn.UseVisualStyleBackColor = true;

         
            // 
            // OK_Btn
            // 
            this.OK_Btn.BackColor = System.Drawing.Color.Transparent;
            this.OK_Btn.Location = new System.Drawing.Point(412, 150);
            this.OK_Btn.Margin = new System.Windows.Forms.Padding(4);
            this.OK_Btn.Name = "OK_Btn";
            this.OK_Btn.Size = new System.Drawing.Size(112, 34);
            this.OK_Btn.TabIndex = 3;
            this.OK_Btn.Text = "确定";
            this.OK_Btn.UseVisualStyleBackColor = true;
            this.OK_Btn.Click += new System.EventHandler(this.OK_Btn_Click);
           
            // 
            // FormNewDw
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancalBtn;
            this.ClientSize = new System.Drawing.Size(714, 200);
            this.Controls.Add(this.OK_Btn);
            this.Controls.Add(this.CancalBtn);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNewDw";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加单位";
         
            this.Load += FormNewDw_Load;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
         


        }

        #endregion
      

    }
}
