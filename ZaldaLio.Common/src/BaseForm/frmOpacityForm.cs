/*
 * Gives a form a fade-in when it loads and a fade-out when the user closes it, by moving Opacity
 * 0.2 per timer tick. Load sets fadeType to 0 and Opacity to 0, and each tick passes fadeType to
 * AlphaControl. A user close is cancelled, its DialogResult saved, fadeType set to 1 and the timer
 * restarted. When Opacity reaches 0, AlphaControl restores the saved result and calls Close again,
 * and FormClosing lets that close through.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ZaldaLio.Common.BaseForm
{
	/// <summary>
	/// 带淡入淡出效果的基础窗体。
	/// </summary>
	public class frmOpacityForm : System.Windows.Forms.Form
	{
		// 淡入淡出效果参数
		public const int AW_ACTIVATE  = 0x00020000;
		public const int AW_BLEND   = 0x00080000;
		public const int AW_CENTER  = 0x00000010;
		public const int AW_HIDE   = 0x00010000;
		public const int AW_HOR_NEGATIVE = 0x00000002;
		public const int AW_HOR_POSITIVE = 0x00000001;
		public const int AW_SLIDE   = 0x00040000;
		public const int AW_VER_NEGATIVE = 0x00000008;
		public const int AW_VER_POSITIVE = 0x00000004;

		//渐变类型:0为淡入,1为淡出
		private int fadeType;
		//淡出前关闭时的对话框结果
		private DialogResult closeResult;

		//声明淡入淡出效果函数
		[return: MarshalAsAttribute(UnmanagedType.Bool)]
		[DllImport("user32", EntryPoint="AnimateWindow", CharSet=CharSet.Auto, ExactSpelling=false, CallingConvention=CallingConvention.Winapi)]
		private static extern bool AnimateWindow([In] IntPtr hWnd, int dwTime, int dwFlags);

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public frmOpacityForm()
		{
			this.components = null;
			this.InitializeComponent();
			// Replaces the icon InitializeComponent set from the form's own resources.
			this.Icon=(Icon)ZaldaLio.Common.Properties.Resources.ResourceManager.GetObject("feishu");
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 销毁使用的任何资源。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOpacityForm));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// frmOpacityForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(332, 216);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmOpacityForm";
			this.ShowInTaskbar = false;
			this.Text = "frmOpacityForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOpacityForm_FormClosing);
			this.Load += new System.EventHandler(this.frmOpacityForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Fade-in goes 0, 0.2, 0.4 and so on, and stops on the first tick that finds Opacity at 1
		/// or more; fade-out steps down from 1 the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AlphaControl(int nType)
		{
			if (0==nType)
			{
				if (this.Opacity < 1.0)
					this.Opacity += 0.2;
				else
				{
					this.timer1.Enabled = false;
					this.timer1.Stop();
				}
			}
			if (1==nType)
			{
				if (this.Opacity > 0.0)
					this.Opacity -= 0.2;
				else
				{
					// Closing waits until Opacity reads exactly 0, the state FormClosing checks
					// before it lets the close through.
					if (0.0 == this.Opacity)
					{
						this.timer1.Enabled = false;
						this.timer1.Stop();
						// The close held back by FormClosing now goes through, with its dialog result.
						this.DialogResult = closeResult;
						this.Close();
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			this.AlphaControl(fadeType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void frmOpacityForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// A user's close waits for the fade-out, which closes the form again once it is clear.
			if (e.CloseReason != CloseReason.UserClosing || (1 == this.fadeType && 0.0 == this.Opacity))
				return;
			e.Cancel = true;
			// Kept so the Close at the end of the fade-out can hand back the caller's result.
			closeResult = this.DialogResult;
			//nType=1,变得越来越透明,进行淡出效果
			this.fadeType = 1;
			// A fade-out always starts from full opacity, even if a fade-in was still running.
			this.Opacity = 1.0;
			this.timer1.Enabled = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void frmOpacityForm_Load(object sender, System.EventArgs e)
		{
			//nType=0,变得越来越不透明,进行淡入效果
			this.fadeType = 0;
			this.timer1.Enabled = true;
			// The first tick runs only after Load returns, so it already sees Opacity at 0.
			this.Opacity = 0.0;
		}
	}
}
