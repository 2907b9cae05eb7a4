/*
 * Registration dialog. Activate trims the key and asks the licence service for an activation file.
 * It splits that file into lines, writes them as the registration file and stores the key in the
 * registry, then closes with DialogResult.Yes.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FolderSizeCalc.info;
using FolderSizeCalc.web.calls;

namespace FolderSizeCalc
{
	/// <summary>
	/// Registration: sends the key entered to the licence service. The activation file it gives
	/// back (the five registration values, a line each) becomes the registration file, and the
	/// key goes into the registry.
	/// </summary>
	public class frmLicence : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button cmdActivate;
		private System.Windows.Forms.Button cmdCancel;

		/// <param name="canCancel">Whether the user may close the form without registering</param>
		public frmLicence(bool canCancel)
		{
			InitializeComponent();
			this.cmdCancel.Enabled = canCancel;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.cmdActivate = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblKey
			// 
			this.lblKey.Location = new System.Drawing.Point(8, 8);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size(344, 16);
			this.lblKey.TabIndex = 0;
			this.lblKey.Text = "Enter your registration key:";
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point(8, 32);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(344, 20);
			this.txtKey.TabIndex = 1;
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(8, 64);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(344, 40);
			this.lblMessage.TabIndex = 2;
			// 
			// cmdActivate
			// 
			this.cmdActivate.Location = new System.Drawing.Point(184, 112);
			this.cmdActivate.Name = "cmdActivate";
			this.cmdActivate.Size = new System.Drawing.Size(80, 23);
			this.cmdActivate.TabIndex = 3;
			this.cmdActivate.Text = "Activate";
			this.cmdActivate.Click += new System.EventHandler(this.cmdActivate_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(272, 112);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 23);
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmLicence
			// 
			this.AcceptButton = this.cmdActivate;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(360, 144);
			this.Controls.Add(this.lblKey);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.cmdActivate);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLicence";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Registration";
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdActivate_Click(object sender, EventArgs e)
		{
			string key = this.txtKey.Text.Trim();
			// A key of only spaces counts as empty once trimmed.
			if (key.Length == 0)
			{
				this.lblMessage.Text = "Please enter your registration key.";
				return;
			}
			this.lblMessage.Text = "Activating, please wait...";
			byte[] activationFile = licence.ActivateUser(key);
			// A null reply is the only failure checked here, and the form stays open for another
			// try.
			if (activationFile == null)
			{
				this.lblMessage.Text = "Activation failed. Please check your key and your internet connection, then try again.";
				return;
			}
			// Splits on CRLF or LF and keeps empty entries. So the text a, line break, b, line
			// break gives three values: a, b and an empty one, and a trailing line break always
			// adds an empty last value.
			string[] values = Encoding.UTF8.GetString(activationFile).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
			RegistrationFile.WriteXML(values, ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial));
			// Runs only after the registration file is written, so if that write throws, the
			// registry keeps its old key.
			RegFunctions.WriteRegistryKey(RegKeyEnum.RegistrationCode, key);
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}
	}
}
