/*
 * Shows a fixed, always-on-top dialog after a caught exception, using the calling function name,
 * exception and log priority given to the constructor. On load it replaces the designer's message
 * and button captions and puts "caller : message" in the details box. Send to Web passes system
 * info, the project version and that text to Log.ReportError, then reports the outcome in a
 * message box. Send To File writes the exception to the project log instead. Either button closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FolderSizeCalc.info
{
	/// <summary>
	/// Form For Error Reporting
	/// </summary>
	public class frmErrorReport : System.Windows.Forms.Form
	{
		#region Class Variables
		string _callingFunction;
		string _errorMessage;
		LogPriority _importance;
		Exception _ex;
		#endregion


		#region WinForms Items
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button cmdDont;
		private System.Windows.Forms.Button cmdSend;
		private System.Windows.Forms.TextBox lblErrorDetails;
		
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <param name="CallingFunction">Calling Function as string, gets passed through to log</param>
		/// <param name="x">Exception x</param>
		/// <param name="importance">LogPriority</param>
		public frmErrorReport(string CallingFunction, Exception x, LogPriority importance)
		{
			InitializeComponent();

			_callingFunction = CallingFunction;

			// Combines the caller with the exception text, so a caller of "Scan" and a message of
			// "Access denied" give "Scan : Access denied"; x must not be null or this line throws.
			this._errorMessage = CallingFunction + " : " + x.Message;
			this._importance = importance;
			this._ex = x;


			
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region WinForm Generated Code

		/// <summary>
		/// Look.....its Microsoft generated.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmErrorReport));
			this.lblMessage = new System.Windows.Forms.Label();
			this.cmdDont = new System.Windows.Forms.Button();
			this.cmdSend = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblErrorDetails = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(48, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(416, 80);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "An Error has occured, please see the details in the following box, if you are con" +
				"nected to the internet, you may click \'Send Error Report\' to forward the error t" +
				"o the author.  If not, click \'Dont Send Error Report\' and continue to use the pr" +
				"ogram.";
			// 
			// cmdDont
			// 
			this.cmdDont.Location = new System.Drawing.Point(328, 224);
			this.cmdDont.Name = "cmdDont";
			this.cmdDont.Size = new System.Drawing.Size(136, 23);
			this.cmdDont.TabIndex = 2;
			this.cmdDont.Text = "Don\'t Send Error Report";
			this.cmdDont.Click += new System.EventHandler(this.cmdDont_Click);
			// 
			// cmdSend
			// 
			this.cmdSend.Location = new System.Drawing.Point(216, 224);
			this.cmdSend.Name = "cmdSend";
			this.cmdSend.Size = new System.Drawing.Size(104, 23);
			this.cmdSend.TabIndex = 3;
			this.cmdSend.Text = "Send Error Report";
			this.cmdSend.Click += new System.EventHandler(this.cmdSend_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 32);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 40);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// lblErrorDetails
			// 
			this.lblErrorDetails.BackColor = System.Drawing.SystemColors.Control;
			this.lblErrorDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblErrorDetails.Location = new System.Drawing.Point(8, 96);
			this.lblErrorDetails.Multiline = true;
			this.lblErrorDetails.Name = "lblErrorDetails";
			this.lblErrorDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.lblErrorDetails.Size = new System.Drawing.Size(456, 120);
			this.lblErrorDetails.TabIndex = 5;
			this.lblErrorDetails.Text = "";
			// 
			// frmErrorReport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 254);
			this.ControlBox = false;
			this.Controls.Add(this.lblErrorDetails);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cmdSend);
			this.Controls.Add(this.cmdDont);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmErrorReport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Error Report";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.frmErrorReport_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		
		/// <summary>
		/// Send the error report.
		/// </summary>
		private void cmdSend_Click (object sender, System.EventArgs e)
		{
			bool ReportSent = false;
			try
			{
				// Get some System Stuff.
				string oSystemInfo = SystemInfo.GetSystemInfo();
				// The report goes out in this order: system info, then program version, then the
				// caller-prefixed error text.
				string[] msg = new string[] {oSystemInfo, ProjectInfo.Version, this._errorMessage};
				lblErrorDetails.Text = "\n\n Sending Error Message.....\n\n Please Wait...";
				ReportSent = Log.ReportError(msg);
			}
			catch (System.Exception) 
			{
				// Logging happens only when a step in the try throws, and it logs the
				// caller-prefixed text without a stack trace; a false result from ReportError logs
				// nothing.
				Log.WriteToLog (ProjectInfo.ProjectLog, this._callingFunction, this._errorMessage, this._importance);
				ReportSent = false;
			}
			finally
			{
				// The finally block shows a thanks or failure box in every case, and only then
				// does the form close.
				if (ReportSent)
				{
					System.Windows.Forms.MessageBox.Show ("Thank you for taking the time to report the error.", "Error reported.");
				}
				else
				{
					System.Windows.Forms.MessageBox.Show (
							"An error occured when reporting your error, the error has been logged to file, please contact support via the Help > About... form to send report the error.  Thank you for trying.",
							"Error...");
				}
			}
			this.Close();
		}

		/// <summary>
		/// Dont report the error, just write to the log.
		/// </summary>
		private void cmdDont_Click (object sender, System.EventArgs e)
		{
			// Logs the bare exception message, since the caller is passed as its own argument.
			Log.WriteToLog (ProjectInfo.ProjectLog, this._callingFunction, this._ex.Message, this._importance);
			if (this._importance == LogPriority.Error)
			{
				// The stack trace is added only at Error priority.
				Log.WriteToLog (ProjectInfo.ProjectLog, this._callingFunction, this._ex.StackTrace, this._importance);
			}
			this.Close();
		}

		/// <summary>
		/// Handles the load event of this form.
		/// </summary>
		void frmErrorReport_Load (object sender, EventArgs e)
		{
			string msg = "An Error has occured, please see the details below.  Sending in this error report will help make Folder Size Calculator better, but you must be connected to the internet to send it. \n";
			this.lblMessage.Text = msg;
			// These captions replace the designer's button text before the form first appears.
			this.cmdDont.Text = "Send To File";
			this.cmdSend.Text = "Send to Web";
			this.lblErrorDetails.Text = _errorMessage;
			
		}

		#endregion
	}
}
