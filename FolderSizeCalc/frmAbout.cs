/*
 * Modal About dialog whose three labels are filled at Load from ProjectInfo and ConnectionInfo
 * rather than in the designer. The OK button's DialogResult closes the dialog on a click or on
 * Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FolderSizeCalc.info;

namespace FolderSizeCalc
{
	/// <summary>
	/// Help > About: the program's name, version, author and description, and where to get
	/// support.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblContact;
		private System.Windows.Forms.Button cmdOK;

		public frmAbout()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblContact = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 8);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(376, 40);
			this.lblName.TabIndex = 0;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(8, 56);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(376, 80);
			this.lblDescription.TabIndex = 1;
			// 
			// lblContact
			// 
			this.lblContact.Location = new System.Drawing.Point(8, 144);
			this.lblContact.Name = "lblContact";
			this.lblContact.Size = new System.Drawing.Size(376, 40);
			this.lblContact.TabIndex = 2;
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(304, 192);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 23);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 224);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblContact);
			this.Controls.Add(this.cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About...";
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmAbout_Load(object sender, EventArgs e)
		{
			// Each \n starts a new line in the label, giving separate name, version and author
			// lines.
			this.lblName.Text = ProjectInfo.Name + "\nVersion " + ProjectInfo.Version + "\nWritten by " + ProjectInfo.Author;
			this.lblDescription.Text = ProjectInfo.Description;
			this.lblContact.Text = "Support: " + ConnectionInfo.ContactInfo;
		}
	}
}
