using System.Drawing;
using System.Windows.Forms;

namespace FolderSizeCalc
{
	/// <summary>
	/// Progress dialog shown while the folder list is built and the sizes are calculated.
	/// </summary>
	public class frmDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stepped by frmMain and BuildList; 20 steps fill it.
		/// </summary>
		public System.Windows.Forms.ProgressBar pbBar;

		public frmDialog()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pbBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// pbBar
			// 
			this.pbBar.Location = new System.Drawing.Point(8, 8);
			this.pbBar.Name = "pbBar";
			this.pbBar.Size = new System.Drawing.Size(280, 23);
			this.pbBar.Step = 5;
			this.pbBar.TabIndex = 0;
			// 
			// frmDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 40);
			this.ControlBox = false;
			this.Controls.Add(this.pbBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Please wait...";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
