/*
 * An empty Windows Forms window set up with font scaling and a component container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZaldaLio.Common
{
	public class MessageForm : Form
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			// Components are released only on explicit disposal, not from a finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public MessageForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			AutoScaleMode = AutoScaleMode.Font;
			base.Text = "Form1";
		}
	}
}
