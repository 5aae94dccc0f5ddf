/*
 * Static wrappers around MessageBox.Show that give each kind of message a fixed caption and icon;
 * the question variants turn the clicked button into a bool.
 */
using System.Windows.Forms;
namespace ZaldaLio.Common
{
	public class MsgBox
	{
		// Methods
		public static void ShowError(string inStr)
		{
			MessageBox.Show(inStr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		public static void ShowError(string inStr, System.Exception ex)
		{
			// The exception message goes to Error.ErrorMsg before the box shows inStr, so a null
			// ex throws before any box appears.
			Error.ErrorMsg(ex.Message);
			MessageBox.Show(inStr, "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		public static void ShowInformation(string inStr)
		{
			MessageBox.Show(inStr, "系统通知", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		public static bool ShowQuestion(string inStr)
		{
			// Of the three buttons, only Yes returns true. No and Cancel both return false, so
			// callers cannot tell them apart.
			return DialogResult.Yes == MessageBox.Show(inStr, "询问", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}

		public static bool ShowQuestionOKCancel(string inStr)
		{
			return DialogResult.OK == MessageBox.Show(inStr, "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
		}

		public static bool ShowQuestionOK(string inStr)
		{
			return DialogResult.OK == MessageBox.Show(inStr, "询问", MessageBoxButtons.OK, MessageBoxIcon.Question);
		}

		public static bool ShowQuestionYesNo(string inStr)
		{
			return DialogResult.OK == MessageBox.Show(inStr, "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
		}

		public static void ShowWarning(string inStr)
		{
			MessageBox.Show(inStr, "警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		public static void ShowInformationCanNotNotice(string inStr)
		{
			MessageBox.Show(inStr, "给力报表", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	}
}
