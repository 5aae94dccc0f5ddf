/*
 * Shows a borderless dialog that gathers contact details and sends an error report to a web
 * service. Loading fills the contact boxes from a file in the startup folder and shows the error
 * text and environment string that the caller has set in the properties. Sending requires a name
 * and a phone number and saves them back to that file. It then starts a worker thread that creates
 * a report record and uses the returned guid to upload the project file in chunks and the log. Any
 * error on that thread is swallowed, and the dialog closes as soon as the thread starts.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Alvorio.CtlSkin;

namespace ZaldaLio.Common
{
	/// <summary>
	/// Dialog that collects contact details and sends the error report, project file and log to the
	/// service on a worker thread.
	/// </summary>
	public class ErrorSender : EpBaseFrom
	{
		/// <summary>
		/// Read once from the app config, on first use of the class, and shared by every instance.
		/// </summary>
		private static string Url = AppSetting.ConfigGetValue("ErrorReportUrl");

		private IContainer components = null;

		private CheckBox rbtnBug;

		private Button btnOK;

		private Label lblName;

		private TextBox txtName;

		private TextBox txtPhone;

		private Label lblPhone;

		private TextBox txtEmail;

		private Label lblEmail;

		private Label lblBody;

		private TextBox txtBody;

		private TextBox txtEnv;

		private Label lblEnv;

		private TextBox txtOther;

		private Label lblOther;

		private Button btnCancel;

		private Label lblNameRequired;

		private Label lblPhoneRequired;

		private Label lblTip;

		public string ErrorInfo { get; set; }

		public string ProjectFilePath { get; set; }

		public string SysNameAndVersion { get; set; }

		public string LogFile { get; set; }

		public ErrorSender()
        {
			InitializeComponent();
        }

        private void ErrorSender_Load(object sender, EventArgs e)
        {
			// The worker thread reads rbtnBug and the text boxes directly, which relies on
			// cross-thread checks being off.
			Control.CheckForIllegalCrossThreadCalls = false;
			string contacts = "";
			string contactsFile = Application.StartupPath + "\\LnTGIjL5ci6TEhDwn3.Pb8Wn";
			string[] contactParts;
			if (File.Exists(contactsFile))
			{
				contacts = File.ReadAllText(contactsFile);
			}
			// Saved contacts are "name★phone★email". An empty or missing file still gives one
			// element, so contactParts[0] is always there.
			contactParts = contacts.Split('★');
			txtName.Text = contactParts[0];
			if (contactParts.Length > 1)
			{
				txtPhone.Text = contactParts[1];
			}
			if (contactParts.Length > 2)
			{
				txtEmail.Text = contactParts[2];
			}
			txtBody.Text = ErrorInfo;
			txtEnv.Text = SysNameAndVersion;
		}

		/// <summary>
		/// IsNullOrEmpty lets a name or phone made only of spaces pass.
		/// </summary>
		private void BtnOK_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(txtName.Text))
			{
				MessageBox.Show("请您填写昵称！");
				return;
			}
			if (string.IsNullOrEmpty(txtPhone.Text))
			{
				MessageBox.Show("请您填写联系电话！");
				return;
			}
			// A '★' typed into a field would shift the saved parts on the next load.
			string contacts = txtName.Text + "★" + txtPhone.Text + "★" + txtEmail.Text;
			string contactsFile = Application.StartupPath + "\\LnTGIjL5ci6TEhDwn3.Pb8Wn";
			if (File.Exists(contactsFile))
			{
				File.Delete(contactsFile);
			}
			File.WriteAllText(contactsFile, contacts);
			Thread thread = new Thread((ThreadStart)delegate
			{
				try
				{
					ZTBTools_ErrorInfo service = new ZTBTools_ErrorInfo();
					service.Url = ErrorSender.Url;
					// The checkbox starts unchecked, so a report counts as an optimisation unless
					// the user ticks it.
					string kind = ((!rbtnBug.Checked) ? "系统优化" : "系统BUG");
					// The returned guid keys every later upload for this report.
					string guid = service.InsertErrorBasicInfo(txtName.Text, txtEmail.Text, txtPhone.Text, ErrorInfo, txtOther.Text, kind, DateTime.Now, SysNameAndVersion);
					// The project file is sent only for bugs, after the basic record exists, since
					// its guid ties the chunks to it.
					if (kind == "系统BUG" && File.Exists(ProjectFilePath))
					{
						// The stream is closed inside UploadStepPrjFile, not here.
						FileStream fileStream = new FileStream(ProjectFilePath, FileMode.Open, FileAccess.Read);
						UploadStepPrjFile(guid, Path.GetFileName(ProjectFilePath), fileStream, service);
						// This is reached only when every chunk has been uploaded, because a
						// failed chunk is rethrown past this call.
						service.InsertPrjFile2Storage(guid, Path.GetFileName(ProjectFilePath));
					}
					if (File.Exists(LogFile))
					{
						// The log is read through a copy, so a log still held open by the writer
						// can be read.
						string logCopy = Path.Combine(Path.GetDirectoryName(LogFile), "pretemp");
						// The overwrite flag stops a leftover copy from an earlier run from
						// blocking the copy.
						File.Copy(LogFile, logCopy, overwrite: true);
						byte[] bytes = File.ReadAllBytes(logCopy);
						File.Delete(logCopy);
						// The log is converted from the system ANSI code page to UTF-8 before
						// upload.
						string log = Encoding.Default.GetString(bytes);
						bytes = Encoding.UTF8.GetBytes(log);
						service.SaveLogFile(guid, bytes);
					}
				}
				catch (Exception)
				{
				}
			});
			thread.Name = "SendToServer";
			// A foreground thread keeps the process alive until the upload finishes, even after
			// the dialog closes.
			thread.IsBackground = false;
			thread.Start();
			// Pending window messages are pumped before the dialog closes, while the worker is
			// already running.
			Application.DoEvents();
			Close();
		}

		/// <summary>
		/// Sends the stream in 128 KB chunks, each tagged with its byte offset. Example: 300000
		/// bytes go as 131072@0, 131072@131072, 37856@262144. Always closes fs; a failed chunk is
		/// thrown on, so the caller does not register the file.
		/// </summary>
		private void UploadStepPrjFile(string guId, string fileName, Stream fs, ZTBTools_ErrorInfo childSrv)
		{
			try
			{
				byte[] lastChunk = null;
				// A file smaller than 128 KB gets a buffer of its own size and is read whole. For
				// example, a 5000-byte file is read as 5000 bytes, copied to lastChunk, sent at
				// offset 0, and the loop breaks.
				byte[] chunk = new byte[131072];
				int offset = 0;
				// This is also the count asked of each Read. After the first pass it stays 131072,
				// since the loop only continues on full chunks.
				int read = 131072;
				if (fs.Length < 131072)
				{
					read = (int)fs.Length;
					chunk = new byte[fs.Length];
				}
				// An empty file asks Read for 0 bytes and gets 0, so no chunk is sent.
				while ((read = fs.Read(chunk, 0, read)) != 0)
				{
					if (read != 131072)
					{
						lastChunk = new byte[read];
						Array.Copy(chunk, 0, lastChunk, 0, read);
						childSrv.UploadStepPrjFileBytes(guId, fileName, lastChunk, offset);
						Application.DoEvents();
					}
					else
					{
						childSrv.UploadStepPrjFileBytes(guId, fileName, chunk, offset);
					}
					// The offset becomes the server position of the next chunk.
					offset += read;
					// A short read is taken as end of file. A file of exact multiples of 128 KB
					// ends on the zero-byte read instead.
					if (read != 131072)
					{
						break;
					}
				}
			}
			catch (Exception)
			{
				// The rethrow reaches the worker's catch, which skips InsertPrjFile2Storage and
				// the log upload.
				throw;
			}
			finally
			{
				fs?.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and places the controls and wires the Click and Load handlers. The cancel button
		/// closes the dialog through CancelButton, with no handler.
		/// </summary>
		private void InitializeComponent()
		{
			rbtnBug = new CheckBox();
			btnOK = new Button();
			lblName = new Label();
			txtName = new TextBox();
			txtPhone = new TextBox();
			lblPhone = new Label();
			txtEmail = new TextBox();
			lblEmail = new Label();
			lblBody = new Label();
			txtBody = new TextBox();
			txtEnv = new TextBox();
			lblEnv = new Label();
			txtOther = new TextBox();
			lblOther = new Label();
			btnCancel = new Button();
			lblNameRequired = new Label();
			lblPhoneRequired = new Label();
			lblTip = new Label();
			SuspendLayout();
			// rbtnBug
			rbtnBug.AutoSize = true;
			rbtnBug.ForeColor = Color.Black;
			rbtnBug.Location = new Point(54, 362);
			rbtnBug.Name = "rbtnBug";
			rbtnBug.Size = new Size(120, 16);
			rbtnBug.TabIndex = 0;
			rbtnBug.Text = "该问题属于系统BUG";
			rbtnBug.UseVisualStyleBackColor = true;
			// btnOK
			btnOK.BackColor = Color.RoyalBlue;
			btnOK.FlatAppearance.BorderColor = Color.White;
			btnOK.FlatStyle = FlatStyle.Flat;
			btnOK.ForeColor = Color.White;
			btnOK.Location = new Point(262, 358);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 1;
			btnOK.Text = "发送";
			btnOK.UseVisualStyleBackColor = false;
			btnOK.Click += new EventHandler(BtnOK_Click);
			// lblName
			lblName.AutoSize = true;
			lblName.ForeColor = Color.Black;
			lblName.Location = new Point(23, 92);
			lblName.Name = "lblName";
			lblName.Size = new Size(53, 12);
			lblName.TabIndex = 2;
			lblName.Text = "昵称：";
			// txtName
			txtName.Location = new Point(80, 88);
			txtName.Name = "txtName";
			txtName.Size = new Size(367, 21);
			txtName.TabIndex = 3;
			// txtPhone
			txtPhone.Location = new Point(80, 115);
			txtPhone.Name = "txtPhone";
			txtPhone.Size = new Size(367, 21);
			txtPhone.TabIndex = 5;
			// lblPhone
			lblPhone.AutoSize = true;
			lblPhone.ForeColor = Color.Black;
			lblPhone.Location = new Point(11, 121);
			lblPhone.Name = "lblPhone";
			lblPhone.Size = new Size(65, 12);
			lblPhone.TabIndex = 4;
			lblPhone.Text = "联系电话：";
			// txtEmail
			txtEmail.Location = new Point(80, 147);
			txtEmail.Name = "txtEmail";
			txtEmail.Size = new Size(367, 21);
			txtEmail.TabIndex = 7;
			// lblEmail
			lblEmail.AutoSize = true;
			lblEmail.ForeColor = Color.Black;
			lblEmail.Location = new Point(11, 150);
			lblEmail.Name = "lblEmail";
			lblEmail.Size = new Size(65, 12);
			lblEmail.TabIndex = 6;
			lblEmail.Text = "电子邮件：";
			// lblBody
			lblBody.AutoSize = true;
			lblBody.ForeColor = Color.Black;
			lblBody.Location = new Point(11, 189);
			lblBody.Name = "lblBody";
			lblBody.Size = new Size(65, 12);
			lblBody.TabIndex = 8;
			lblBody.Text = "错误信息：";
			// txtBody
			txtBody.BackColor = Color.White;
			txtBody.Location = new Point(80, 178);
			txtBody.Multiline = true;
			txtBody.Name = "txtBody";
			txtBody.ReadOnly = true;
			txtBody.ScrollBars = ScrollBars.Both;
			txtBody.Size = new Size(367, 32);
			txtBody.TabIndex = 9;
			// txtEnv
			txtEnv.BackColor = Color.White;
			txtEnv.Location = new Point(80, 58);
			txtEnv.Name = "txtEnv";
			txtEnv.ReadOnly = true;
			txtEnv.Size = new Size(367, 21);
			txtEnv.TabIndex = 12;
			// lblEnv
			lblEnv.AutoSize = true;
			lblEnv.ForeColor = Color.Black;
			lblEnv.Location = new Point(23, 61);
			lblEnv.Name = "lblEnv";
			lblEnv.Size = new Size(53, 12);
			lblEnv.TabIndex = 11;
			lblEnv.Text = "环境：";
			// txtOther
			txtOther.AcceptsReturn = true;
			txtOther.AcceptsTab = true;
			txtOther.Location = new Point(80, 219);
			txtOther.Multiline = true;
			txtOther.Name = "txtOther";
			txtOther.ScrollBars = ScrollBars.Both;
			txtOther.Size = new Size(367, 98);
			txtOther.TabIndex = 14;
			// lblOther
			lblOther.AutoSize = true;
			lblOther.ForeColor = Color.Black;
			lblOther.Location = new Point(11, 221);
			lblOther.Name = "lblOther";
			lblOther.Size = new Size(65, 12);
			lblOther.TabIndex = 13;
			lblOther.Text = "问题描述：";
			// btnCancel
			btnCancel.BackColor = Color.LightSteelBlue;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.FlatAppearance.BorderColor = Color.White;
			btnCancel.FlatStyle = FlatStyle.Flat;
			btnCancel.ForeColor = Color.White;
			btnCancel.Location = new Point(362, 358);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 15;
			btnCancel.Text = "取消";
			btnCancel.UseVisualStyleBackColor = false;
			// lblNameRequired
			lblNameRequired.AutoSize = true;
			lblNameRequired.ForeColor = Color.Red;
			lblNameRequired.Location = new Point(447, 92);
			lblNameRequired.Name = "lblNameRequired";
			lblNameRequired.Size = new Size(11, 12);
			lblNameRequired.TabIndex = 16;
			lblNameRequired.Text = "*";
			// lblPhoneRequired
			lblPhoneRequired.AutoSize = true;
			lblPhoneRequired.ForeColor = Color.Red;
			lblPhoneRequired.Location = new Point(447, 119);
			lblPhoneRequired.Name = "lblPhoneRequired";
			lblPhoneRequired.Size = new Size(11, 12);
			lblPhoneRequired.TabIndex = 17;
			lblPhoneRequired.Text = "*";
			// lblTip
			lblTip.AutoSize = true;
			lblTip.ForeColor = SystemColors.ControlLight;
			lblTip.Location = new Point(13, 36);
			lblTip.Name = "lblTip";
			lblTip.Size = new Size(461, 12);
			lblTip.TabIndex = 20;
			lblTip.Text = "请填写您的联系方式，以便我们及时与您联系并解决问题。";
			// ErrorSender
			AutoScaleDimensions = new SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			CancelButton = btnCancel;
			ClientSize = new Size(478, 401);
			Controls.Add(lblTip);
			Controls.Add(txtPhone);
			Controls.Add(txtName);
			Controls.Add(lblPhoneRequired);
			Controls.Add(lblNameRequired);
			Controls.Add(btnCancel);
			Controls.Add(txtOther);
			Controls.Add(lblOther);
			Controls.Add(txtEnv);
			Controls.Add(lblEnv);
			Controls.Add(txtBody);
			Controls.Add(lblBody);
			Controls.Add(txtEmail);
			Controls.Add(lblEmail);
			Controls.Add(lblPhone);
			Controls.Add(lblName);
			Controls.Add(btnOK);
			Controls.Add(rbtnBug);
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ErrorSender";
			ShowInTaskbar = false;
			Text = "错误报告";
			Load += new EventHandler(ErrorSender_Load);
			Controls.SetChildIndex(rbtnBug, 0);
			Controls.SetChildIndex(btnOK, 0);
			Controls.SetChildIndex(lblName, 0);
			Controls.SetChildIndex(lblPhone, 0);
			Controls.SetChildIndex(lblEmail, 0);
			Controls.SetChildIndex(txtEmail, 0);
			Controls.SetChildIndex(lblBody, 0);
			Controls.SetChildIndex(txtBody, 0);
			Controls.SetChildIndex(lblEnv, 0);
			Controls.SetChildIndex(txtEnv, 0);
			Controls.SetChildIndex(lblOther, 0);
			Controls.SetChildIndex(txtOther, 0);
			Controls.SetChildIndex(btnCancel, 0);
			Controls.SetChildIndex(lblNameRequired, 0);
			Controls.SetChildIndex(lblPhoneRequired, 0);
			Controls.SetChildIndex(txtName, 0);
			Controls.SetChildIndex(txtPhone, 0);
			Controls.SetChildIndex(lblTip, 0);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
