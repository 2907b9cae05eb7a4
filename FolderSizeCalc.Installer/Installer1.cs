/*
 * Registers post-install and post-uninstall steps for the setup runtime. After install, it stores
 * the chosen target folder in the registry, creates a trial registration file and, if online,
 * counts the trial install. After uninstall, it deletes that file and the registry keys, then
 * offers to launch msiexec for a separate runtime package. Both handlers catch every exception and
 * show an error-report dialog, so a failure here never fails the setup itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using FolderSizeCalc.info;

namespace FolderSizeCalc.Installer
{
    /// <summary>
    /// RunInstaller(true) lets the setup's custom actions find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Empty until OnAfterInstall fills it from the "targetdir" setup parameter.
        /// </summary>
        private string installFolder = "";

        public Installer1()
        {
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
        }
        #endregion

        private void InstallRegistrationFile()
        {
            RegistrationFile regFile = new RegistrationFile();
            // The registration file is written before the connection check, so it exists even when
            // the machine is offline.
            regFile.NewInstall(FolderSizeCalc.info.ProjectInfo.Hash(WebServiceHashEnum.Trial));

            // When connected, the install is counted and the offline warning is skipped by
            // returning early.
            if (FolderSizeCalc.info.ConnectionInfo.IsConnected())
            {
                FolderSizeCalc.web.calls.licence.CountTrialUserInstalls();
                return;
            }

            System.Windows.Forms.MessageBox.Show(
                "You must be connected to the internet to activate.  Please be sure to " +
                "connect before attempting to register this product.",
                "Not Connected");
        }

        protected override void OnAfterInstall(IDictionary savedState) 
        {
            base.OnAfterInstall(savedState);

            try 
            {
                // Context.Parameters returns null if the setup did not pass "targetdir", and that
                // null is then logged and written to the registry.
                installFolder = Context.Parameters["targetdir"];
                FolderSizeCalc.info.Log.WriteToLog(FolderSizeCalc.info.ProjectInfo.ProjectLog,
                    "OnAfterInstall", installFolder, LogPriority.Normal);
                // The registry location is stored before the registration file is created, so a
                // failure in the file step still leaves the key in place.
                RegFunctions.WriteRegistryKey(RegKeyEnum.InstallLocation, installFolder);
                InstallRegistrationFile();
                
            }
            catch (Exception ex) 
            {
                // The exception is shown rather than rethrown, so the install is not rolled back.
                frmErrorReport _ErrorReport = new frmErrorReport("OnAfterInstall",
                     ex, LogPriority.Critical);
                _ErrorReport.ShowDialog();
            }

        }
        protected override void OnAfterUninstall(IDictionary savedState) 
        {
            base.OnAfterUninstall(savedState);

            try
            {

                //uninstall *.reg file and folder...
                RegistrationFile.DeleteRegistrationFileAndFolder();

                //Uninstall registry keys placed during installation...
                RegFunctions.UninstallAllKeys();


                //Display option to uninstall Crystal Runtime files...
                System.Windows.Forms.DialogResult dChoice = System.Windows.Forms.MessageBox.Show(
                    "Click 'Yes' to uninstall SAP Crystal Reports, which may have been " +
                    "installed with Folder Size Calculator. It is possible that you may require " +
                    "these files for another program.  Remove at your discretion.",
                    "Uninstall Crystal Reports?",
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);

                // Only an explicit Yes launches msiexec; No or closing the box skips it.
                if (dChoice == System.Windows.Forms.DialogResult.Yes)
                {
                    //uninstall Runtime programs...
                    Process p = new Process();
                    // Passes a fixed product code to msiexec with the /I switch.
                    p.StartInfo.Arguments = "/I {A5C0BFEA-E59D-4245-A970-81BC16232221}";
                    p.StartInfo.FileName = "MsiExec.exe";
                    // Start does not wait for msiexec to exit, so the uninstall continues at once.
                    p.Start();
                }

            }
            catch (Exception ex) 
            {
                // As in OnAfterInstall, errors are reported but never stop the uninstall.
                frmErrorReport _ErrorReport = new frmErrorReport("OnAfterUninstall",
                     ex, LogPriority.Critical);
                _ErrorReport.ShowDialog();
            }

        }
    }
}
