/*
 * Read-only grids bound at Load to the result and error tables in the shared
 * BuildList.GlobalDataTables, so they show what those tables hold.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FolderSizeCalc
{
	/// <summary>
	/// Shows the folder sizes of the last scan, and the errors met where there are any.
	/// </summary>
	public class frmResultsViewer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGridView dgResults;
		private System.Windows.Forms.DataGridView dgErrors;

		public frmResultsViewer()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dgResults = new System.Windows.Forms.DataGridView();
			this.dgErrors = new System.Windows.Forms.DataGridView();
			this.SuspendLayout();
			// 
			// dgResults
			// 
			this.dgResults.AllowUserToAddRows = false;
			this.dgResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgResults.Name = "dgResults";
			this.dgResults.ReadOnly = true;
			this.dgResults.TabIndex = 0;
			// 
			// dgErrors
			// 
			this.dgErrors.AllowUserToAddRows = false;
			this.dgErrors.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgErrors.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dgErrors.Name = "dgErrors";
			this.dgErrors.ReadOnly = true;
			this.dgErrors.Size = new System.Drawing.Size(592, 120);
			this.dgErrors.TabIndex = 1;
			// 
			// frmResultsViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 400);
			this.Controls.Add(this.dgResults);
			this.Controls.Add(this.dgErrors);
			this.Name = "frmResultsViewer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Folder Sizes";
			this.Load += new System.EventHandler(this.frmResultsViewer_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmResultsViewer_Load(object sender, EventArgs e)
		{
			this.dgResults.DataSource = BuildList.GlobalDataTables.ResultTable;
			this.dgErrors.DataSource = BuildList.GlobalDataTables.ErrorTable;
			// With no errors the bottom grid is hidden, and the results grid, docked to fill,
			// takes the whole form.
			this.dgErrors.Visible = BuildList.GlobalDataTables.ErrorTable.Rows.Count > 0;
		}
	}
}
