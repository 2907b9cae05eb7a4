#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FolderSizeCalc.info;

#endregion

namespace FolderSizeCalc
{
	/// <summary>
	///  Main Process to be used when determining whether to run with GUI
	///  or with straight console
	/// </summary>
	public class FolderSizeCalcMainProcess
	{
		#region Public Declarations

		public static CrystalReport1 sizerReport;
		/// <summary>
		/// Detaches the process from its console window.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern bool FreeConsole();

		private static OptionValues options = new OptionValues();
		public static string error = "";
		
		#endregion
		#region Private Fields

		private static string[] arguments;

		#endregion

		public FolderSizeCalcMainProcess()
		{
			//Constructor For FolderSizeCalc - DO NOTHING
		}

		#region Start Program Run Sequence

		/// <summary>
		/// Main Process, this is where it all begins.
		/// </summary>
		/// <param name="args">getopt style arguments</param>
		[STAThread]
		public static void Main(string[] args)
		{
			info.Log.WriteToLog(info.ProjectInfo.ProjectLog, "Main", "######################### Application Start", LogPriority.debug);
			info.Log.WriteToLog(info.ProjectInfo.ProjectLog, "Main", "# of Arguments : " + args.Length.ToString(), LogPriority.debug);
			arguments = args;
			// Options are parsed before the registration check, so both run modes see the same
			// parsed values.
			OptionValues.SetValues(arguments);

				// Unregistered installs only get a message box and then exit, whatever the
				// arguments were.
				if (RegistrationInfo.IsAllowed)
				{
					CheckRunType();
				}
				else
				{
					MessageBox.Show("Your registration information seems to be invalid, please re-install, and/or re-register.", "Exiting...", MessageBoxButtons.OK);
				}
			
			info.Log.WriteToLog(info.ProjectInfo.ProjectLog, "RunMain", "Exiting...", LogPriority.debug);

            // Runs after either mode finishes or after the registration refusal.
            System.Windows.Forms.Application.Exit();
        }

		#endregion

		#region Check - Where do we go?  Console/GUI, what to do?

		/// <summary>
		/// Checks the switch's passed to FSC.exe via the command line.  Determines what mode the program is supposed to be executed in.
		/// </summary>
		private static void CheckRunType()
		{
			// Only the unattended switch selects the console path. Every other case opens the
			// splash window.
			if (OptionValues.unattended)
			{	
				RunOnCommandLine();
			}			
			else
			
			//default is console with GUI if applicable
			{
				RunGUI();
			}
		}
		
		#endregion

		#region RUN - Choosen from the above determination.  GUI to start, Console otherwise

		/// <summary>
		/// Starts the WinForm UI instead of printing to the Console
		/// </summary>
		private static void RunGUI()
		{
			Application.Run(new frmSplash());
		}

		/// <summary>
		/// Performs the Command Line Progress on the console.  This allows multiple options
		/// to a user for customization of the report and determine the options for the report.
		/// </summary>
		public static void RunOnCommandLine()
		{
			//Call the Console's Instance - Used for BOTH Console and GUI for debugging purposes
			ConsoleHelper.CallConsole();

            try
            {
                // Check if there are any errors in the options given on the command line

                if (OptionValues.error.Length > 0)
                {
                    ShowHelpOnCommandLine();
                }
                else
                {

                    if (OptionValues.debugMode)
                    {
						info.Log.WriteToLog(ProjectInfo.ProjectLog, "RunOnCommandLine", "RunOnCommandLine Reached", LogPriority.debug);
                    }
					
					if (OptionValues.debugMode)
					{
						Console.WriteLine("RunOnCommandLine Reached, this may take awhile...");
					}
					
                    // Build the Folder List Initialization Screen		
					info.Log.WriteToLog(ProjectInfo.ProjectLog, "RunOnCommandLine", "Searching : " + OptionValues.searchLocation.FullName, LogPriority.debug);

                    Console.WriteLine("Building Folder List for " + OptionValues.searchLocation.FullName + "\n");
                    // The depth and the minimum and maximum size filters are applied while the
                    // list is built.
                    BuildList.ProcessFolder(OptionValues.searchLocation, OptionValues.levels, OptionValues.minimum, OptionValues.maximum);

                    if (OptionValues.debugMode)
                    {
                        //debugging code block to print folder list to log
						info.Log.WriteToLog(ProjectInfo.ProjectLog, "RunOnCommandLine", "List Built : " + BuildList.dirList.Count.ToString() + " Folders Added", LogPriority.debug);
                    }

                    //Output the report, or to printer or both
                    OutputReportContents();

                    Console.WriteLine("Complete.  Please press the 'Enter' key to continue...");
                }
            }
            catch (Exception e)
            {

				info.Log.WriteToLog(ProjectInfo.ProjectLog, "RunOnCommandLine", e, LogPriority.Error);
                Console.WriteLine(e.Message);
            }
		}

		#endregion
		#region Report Creation from ... FolderList

		public static void OutputReportContents()
		{
			Console.WriteLine("\nCreating Report Output...");
			info.Log.WriteToLog(ProjectInfo.ProjectLog, "OutputReportContents", "Outputting to file type : " + OptionValues.fileType, LogPriority.debug);
			//all outputs except to printer
			string currentPath = "";
			string currentFile = "";
			char currentPad = '0';
			try
			{
				// File output and printing are independent. One run can do both, with the file
				// written first.
				if (OptionValues.tofile == true)
				{
					// Reports go to a Reports folder beside the executable, which is created on
					// first use.
					currentPath = Application.StartupPath + "\\Reports\\";
					DirectoryInfo path = new DirectoryInfo(currentPath);
					if (!path.Exists)
					{
						path.Create();
					}
					//Get To parts of date and pad with zeros if required
					string dtTemp = "";

					currentFile = currentPath +  "FolderSizeCalcReport_";
				
					// File name is FolderSizeCalcReport_ followed by day, month and year, then an
					// underscore, hour, minute and the file type. Day 5, month 3, hour 9 and
					// minute 7 give FolderSizeCalcReport_0503YYYY_0907.pdf. Two runs in the same
					// minute produce the same name.
					dtTemp = DateTime.Now.Day.ToString();
					if (dtTemp.Length == 1)
					{
						dtTemp = dtTemp.PadLeft(2, currentPad);
					}
					currentFile = currentFile + dtTemp;

					dtTemp = DateTime.Now.Month.ToString();
					if (dtTemp.Length == 1)
					{
						dtTemp = dtTemp.PadLeft(2, currentPad);
					}
					currentFile = currentFile + dtTemp;

					currentFile += DateTime.Now.Year.ToString();
                    
					currentFile += "_";

					dtTemp = DateTime.Now.Hour.ToString();
					if (dtTemp.Length == 1)
					{
						dtTemp = dtTemp.PadLeft(2, currentPad);
					}
					currentFile += dtTemp;

					dtTemp = DateTime.Now.Minute.ToString();
					if (dtTemp.Length == 1)
					{
						dtTemp = dtTemp.PadLeft(2, currentPad);

					}
					currentFile += dtTemp;

					// The extension keeps the case of fileType as given. OutputDatasetToFile
					// upper-cases it only to choose the export format.
					currentFile = currentFile + "." + OptionValues.fileType;

                    info.Log.WriteToLog(ProjectInfo.ProjectLog, "OutputReportContents", "Outputting to File Name : " + currentFile, LogPriority.debug);
                    OutputDatasetToFile(currentFile, OptionValues.fileType);
				}
				
				//If sent via the command line -P, then send directly to the device
				if (OptionValues.toprinter == true)
				{		
                    
					OutputDatasetToPrinter();

				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

        private static void PrepareReportContent()
        {
            try
            {
                sizerReport = new CrystalReport1();
				info.Log.WriteToLog(ProjectInfo.ProjectLog, "OutputDatasetToFile", "Report Declared", LogPriority.debug);

				// The section and object names must match those in the report design. A missing
				// name, or an object that is not a TextObject, throws here.
				TextObject titleText = (TextObject)sizerReport.ReportDefinition.Sections["Section2"].ReportObjects["txtReportTitle"];
                titleText.Text = "Report for : " + OptionValues.searchLocation.FullName;

				TextObject folderText = (TextObject)sizerReport.ReportDefinition.Sections["Section2"].ReportObjects["txtSizeColLabel"];
				folderText.Text = "Folder size in ";

				switch (OptionValues.size)
				{
					// Only the upper-case codes B, K, M and G add a unit. Any other value leaves
					// the label as "Folder size in ".
					case "B":
						folderText.Text += "Bytes";
						break;
					case "K":
						folderText.Text += "KB";
						break;
					case "M":
						folderText.Text += "MB";
						break;
					case "G":
						folderText.Text += "GB";
						break;
				}
                
                // Binds the table BuildList holds at this moment, so the folder scan has to run
                // before any export or print.
                sizerReport.Database.Tables["Table1"].SetDataSource(BuildList.GlobalDataTables.ResultTable); 
				info.Log.WriteToLog(ProjectInfo.ProjectLog, "OutputDatasetToFile", "DataSource Set", LogPriority.debug);

            }
            catch (Exception e)
            {
				// Failures are logged here and passed on, so the caller neither exports nor prints.
				info.Log.WriteToLog(ProjectInfo.ProjectLog, "PrepareReportContent", e, LogPriority.Error);
				throw;
            }
        }

        public static void OutputDatasetToPrinter()
        {
            // Each print or export builds a fresh report object with the current options and data.
            PrepareReportContent();
            // Copies, collation and the page range all come from the parsed command line.
            sizerReport.PrintToPrinter(OptionValues.copies, OptionValues.collate, OptionValues.pageStart, OptionValues.pageStop);
        }

        public static void OutputDatasetToFile(string filename, string fileType)
        {
			info.Log.WriteToLog(ProjectInfo.ProjectLog, "OutputDatasetToFile", "Outputting to file type : " + fileType, LogPriority.debug);
					
			try
			{
				PrepareReportContent();

				// Matching is case-insensitive. A type other than XLS, PDF, RTF or DOC exports
				// nothing, so no file is written.
				switch (fileType.ToUpper())
				{
					case "XLS":
						sizerReport.ExportToDisk(ExportFormatType.Excel, filename);
						break;
					case "PDF":
						sizerReport.ExportToDisk(ExportFormatType.PortableDocFormat, filename);
						break;
					case "RTF":
						sizerReport.ExportToDisk(ExportFormatType.RichText, filename);
						break;
					case "DOC":
						sizerReport.ExportToDisk(ExportFormatType.WordForWindows, filename);
						break;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
        }

        #endregion
		#region Command Line Help

		/// <summary>
		/// Show the command line help if an error has occured while processing an argument
		/// </summary>
		private static void ShowHelpOnCommandLine()
		{
			Console.WriteLine();
			Console.WriteLine();
			if (OptionValues.error.Length > 0)
			{
				// Only this exact text is printed as is. Any other error is prefixed with "Error :
				// ".
				if (OptionValues.error == "Showing help...")
				{
					Console.WriteLine(OptionValues.error);
				}
				else
				{
					Console.WriteLine("Error : " + OptionValues.error);
				}
				// Cleared so the same message is not shown again on a later call.
				OptionValues.error = "";
			}
			Console.WriteLine();
			Console.WriteLine("Folder Size Calculator");
			Console.WriteLine("Written by: Jordan Ellery");
			Console.WriteLine();
			Console.WriteLine("FolderSizeCalc compiles and prints a list of folders and their sizes");
			Console.WriteLine();
            Console.WriteLine("/tofile [/drive:[disk]] [/location:[\"C:\\folder\"]]");
			Console.WriteLine("  [/filetype:[pdf/xls/rtf/doc]] [/levels:[number]]");
			Console.WriteLine("  [/size:[B/K/M/G]] [/min:[number]] [/max:[number]]");
			Console.WriteLine("  [/?][/help]");
			Console.WriteLine();
			Console.WriteLine("/tofile\t\t\tREQUIRED: Output report to file");
            Console.WriteLine("/drive\t\t\tThe drive letter to enumerate");
			Console.WriteLine("/location\t\tThe folder to enumerate, enclosed in quotes");
			Console.WriteLine("/size:[B/K/M/G]\t\tDisplay folder size in [bytes/kilo/mega/giga]");
			Console.WriteLine("/min\t\t\tFilter output by sizes larger than given value");
			Console.WriteLine("/max\t\t\tFilter output by sizes smaller than given value");
            Console.WriteLine("/levels\t\t\tFilter output by number of folders deep");
			Console.WriteLine("/filetype\t\tFile extension of export, default:PDF");
			Console.WriteLine();
			Console.WriteLine("[/?][/help]\t\tShows this message");
			Console.WriteLine();
			Console.WriteLine("Please press the 'Enter' key to continue...");
			// Blocks until a key is entered, so the help stays readable before the console closes.
			Console.Read();
		}

		#endregion
    }
}
