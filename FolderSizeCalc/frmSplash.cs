using System;
using System.Drawing;
using System.Windows.Forms;
using FolderSizeCalc.info;

namespace FolderSizeCalc
{
	/// <summary>
	/// Start window: shows the program's name and version, records this run in the
	/// registration file, then opens frmMain. The message loop ends when frmMain exits.
	/// </summary>
	public class frmSplash : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Timer tmrStart;
		private frmMain main;
		private System.ComponentModel.IContainer components;

		public frmSplash()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.tmrStart = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(16, 24);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(328, 32);
			this.lblName.TabIndex = 0;
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(16, 64);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(328, 23);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tmrStart
			// 
			this.tmrStart.Interval = 1500;
			this.tmrStart.Tick += new System.EventHandler(this.tmrStart_Tick);
			// 
			// frmSplash
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 112);
			this.ControlBox = false;
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmSplash";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Folder Size Calculator";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSplash_Closing);
			this.Load += new System.EventHandler(this.frmSplash_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmSplash_Load(object sender, EventArgs e)
		{
			this.lblName.Text = ProjectInfo.Name;
			this.lblVersion.Text = "Version " + ProjectInfo.Version;
			RegistrationFile regFile = new RegistrationFile();
			regFile.UpdateRunTime();
			this.tmrStart.Start();
		}

		private void tmrStart_Tick(object sender, EventArgs e)
		{
			this.tmrStart.Stop();
			this.Hide();
			this.main = new frmMain();
			this.main.Closed += new System.EventHandler(this.frmMain_Closed);
			this.main.Show();
		}

		/// <summary>
		/// While frmMain is open, its closing ends the program (frmMain_Closed). The application
		/// exit that frmMain's Closing handler asks for stops here, so that it does not close
		/// frmMain a second time (Mono raises frmMain's Closing again for it).
		/// </summary>
		private void frmSplash_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = this.main != null;
		}

		private void frmMain_Closed(object sender, EventArgs e)
		{
			this.main = null;
			this.Close();
		}
	}
}
