/*
 * Main window of a folder size calculator. It gathers a start folder, optional over/under size
 * limits, a depth limit and a display unit, and stores them in the shared static OptionValues. It
 * then runs BuildList.ProcessFolder with a progress dialog and hands the results to a file report,
 * the printer and/or the results grid. SetupMainFormControls re-applies the registration limits
 * after load, after each run, after New and after registration. Minimizing hides the window into
 * the tray icon, and every close goes through one Yes/No confirmation in frmMain_Closing.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FolderSizeCalc.info;
using FolderSizeCalc.web.calls;

#endregion

namespace FolderSizeCalc
{
    public class frmMain : Form
    {
        /// <summary>
        /// Header text for folder-listing errors; SetupMainFormControls resets it on every call. It
        /// is static, so all frmMain instances share it.
        /// </summary>
        private static string folderErrors = "";
        /// <summary>
        /// Header text for size-calculation errors, reset alongside folderErrors.
        /// </summary>
        private static string fileErrors = "";
        /// <summary>
        /// Set only by the tray Exit item, so that a cancelled close can bring the hidden window
        /// back from the tray.
        /// </summary>
        private bool CloseFromTray;
        /// <summary>
        /// Number of immediate subfolders of the start folder, counted in cmdGo_Click to size the
        /// progress bar.
        /// </summary>
        private int folderCount;
        /// <summary>
        /// Subfolders per progress step: 1 below 20 subfolders, otherwise folderCount/20 using
        /// integer division.
        /// </summary>
        private double foldersPerStep;
        /// <summary>
        /// Progress dialog for the current run; null when no run is open, and closed by
        /// SetupMainFormControls if it is still set.
        /// </summary>
        private frmDialog dialog;

        #region InitialiseVariables

        private MainMenu mnuMenu;
        private MenuItem menuFile;
        private MenuItem menuNew;
        private MenuItem menuView;
        private MenuItem menuExit;
        private MenuItem menuPrint;
        private GroupBox gbGrid;
        private Label lblDesc;
        private Button cmdGo;
        private MenuItem menuB;
        private MenuItem menuKB;
        private MenuItem menuMB;
        private MenuItem menuHelp;
        private MenuItem menuContents;
        private MenuItem menuAbout;
        private FolderBrowserDialog fbdStart;
        private Button btnChoose;
        private TextBox txtLocation;
        private Label label1;
        private TextBox txtByteFrom;
        private TextBox txtByteTo;
        private CheckBox chkFilterMin;
        private CheckBox chkFilterMax;
        private NotifyIcon trayIcon;
        private ContextMenu conTrayMenu;
        private MenuItem conItemOpenForm;
        private MenuItem conItemExit;
        private IContainer components;
        private CheckBox chkLevels;
        private MenuItem menuSendToFile;
        private GroupBox gbOptions;
        private Label label3;
        private TextBox txtLevels;
        private MenuItem menuGrid;
        private ComboBox cbSize;
        private MenuItem menuUpdates;
        private SaveFileDialog sfDialog;
        private MenuItem menuHelpSep;
        private Label label2;
        private StatusBar sbFSC;
        private StatusBarPanel pnlUser;
        private StatusBarPanel pnlDate;
        private MenuItem menuOutput;
        private MenuItem menuReports;
        private MenuItem menuGB;
        private MenuItem menuRegister;
        private MenuItem menuError;
        /// <summary>
        /// Set by textBox_KeyDown and read by the KeyPress that follows, so the two handlers must
        /// fire in that order for each key.
        /// </summary>
        private bool nonNumberEntered;

        #endregion

        #region Init & Load

        public frmMain()
        {
            InitializeComponent();

            if (OptionValues.debugMode)
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "frmMain Constructor", OptionValues.printerName,
                               LogPriority.Normal);
            }
        }

        /// <summary>
        /// Disposes the components container, which owns the main menu and the tray icon because
        /// both were created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, the options group and the tray menu, and wires every handler. The
        /// menuKB check and the cbSize "Kilobytes" text start in agreement. Equal minimum and
        /// maximum sizes fix the window at 410x320.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources =
                new System.ComponentModel.ComponentResourceManager(typeof (frmMain));
            mnuMenu = new MainMenu(components);
            menuFile = new MenuItem();
            menuNew = new MenuItem();
            menuExit = new MenuItem();
            menuView = new MenuItem();
            menuB = new MenuItem();
            menuKB = new MenuItem();
            menuMB = new MenuItem();
            menuGB = new MenuItem();
            menuOutput = new MenuItem();
            menuGrid = new MenuItem();
            menuSendToFile = new MenuItem();
            menuPrint = new MenuItem();
            menuReports = new MenuItem();
            menuRegister = new MenuItem();
            menuHelp = new MenuItem();
            menuContents = new MenuItem();
            menuAbout = new MenuItem();
            menuHelpSep = new MenuItem();
            menuUpdates = new MenuItem();
            gbGrid = new GroupBox();
            txtLocation = new TextBox();
            btnChoose = new Button();
            lblDesc = new Label();
            gbOptions = new GroupBox();
            cbSize = new ComboBox();
            txtLevels = new TextBox();
            label3 = new Label();
            chkLevels = new CheckBox();
            txtByteFrom = new TextBox();
            chkFilterMax = new CheckBox();
            label1 = new Label();
            chkFilterMin = new CheckBox();
            label2 = new Label();
            txtByteTo = new TextBox();
            cmdGo = new Button();
            fbdStart = new FolderBrowserDialog();
            trayIcon = new NotifyIcon(components);
            conTrayMenu = new ContextMenu();
            conItemOpenForm = new MenuItem();
            conItemExit = new MenuItem();
            sfDialog = new SaveFileDialog();
            sbFSC = new StatusBar();
            pnlUser = new StatusBarPanel();
            pnlDate = new StatusBarPanel();
            menuError = new MenuItem();
            gbGrid.SuspendLayout();
            gbOptions.SuspendLayout();
            ((ISupportInitialize) (pnlUser)).BeginInit();
            ((ISupportInitialize) (pnlDate)).BeginInit();
            SuspendLayout();
            // 
            // mnuMenu
            // 
            mnuMenu.MenuItems.AddRange(new[]
                                           {
                                               menuFile,
                                               menuView,
                                               menuOutput,
                                               menuReports,
                                               menuRegister,
                                               menuHelp
                                           });
            // 
            // menuFile
            // 
            menuFile.Index = 0;
            menuFile.MenuItems.AddRange(new[]
                                            {
                                                menuNew,
                                                menuExit,
                                            menuError
                                            });
            menuFile.Text = "&File";
            // 
            // menuNew
            // 
            menuNew.Index = 0;
            menuNew.Shortcut = Shortcut.CtrlN;
            menuNew.Text = "&New";
            menuNew.Click += menuNew_Click;
            // 
            // menuExit
            // 
            menuExit.Index = 1;
            menuExit.Text = "E&xit";
            menuExit.Click += menuExit_Click;
            // 
            // menuView
            // 
            menuView.Index = 1;
            menuView.MenuItems.AddRange(new[]
                                            {
                                                menuB,
                                                menuKB,
                                                menuMB,
                                                menuGB
                                            });
            menuView.Text = "&View";
            // 
            // menuB
            // 
            menuB.Index = 0;
            menuB.RadioCheck = true;
            menuB.Text = "&Bytes";
            menuB.Click += menuB_Click;
            // 
            // menuKB
            // 
            menuKB.Checked = true;
            menuKB.Index = 1;
            menuKB.RadioCheck = true;
            menuKB.Text = "&Kilobytes";
            menuKB.Click += menuKB_Click;
            // 
            // menuMB
            // 
            menuMB.Index = 2;
            menuMB.RadioCheck = true;
            menuMB.Text = "&Megabytes";
            menuMB.Click += menuMB_Click;
            // 
            // menuGB
            // 
            menuGB.Index = 3;
            menuGB.RadioCheck = true;
            menuGB.Text = "&Gigabytes";
            menuGB.Click += menuGB_Click;
            // 
            // menuOutput
            // 
            menuOutput.Index = 2;
            menuOutput.MenuItems.AddRange(new[]
                                              {
                                                  menuGrid,
                                                  menuSendToFile,
                                                  menuPrint
                                              });
            menuOutput.RadioCheck = true;
            menuOutput.Text = "&Output";
            // 
            // menuGrid
            // 
            menuGrid.Checked = true;
            menuGrid.Index = 0;
            menuGrid.RadioCheck = true;
            menuGrid.Text = "&Grid...";
            menuGrid.Click += menuGrid_Click;
            // 
            // menuSendToFile
            // 
            menuSendToFile.Index = 1;
            menuSendToFile.RadioCheck = true;
            menuSendToFile.Text = "&File...";
            menuSendToFile.Visible = false;
            menuSendToFile.Click += menuSendToFile_Click;
            // 
            // menuPrint
            // 
            menuPrint.Index = 2;
            menuPrint.RadioCheck = true;
            menuPrint.Text = "&Print...";
            menuPrint.Visible = false;
            menuPrint.Click += menuPrint_Click;
            // 
            // menuReports
            // 
            menuReports.Index = 3;
            menuReports.Text = "&Reports";
            menuReports.Click += menuReports_Click;
            // 
            // menuRegister
            // 
            menuRegister.Index = 4;
            menuRegister.Text = "&Registration";
            menuRegister.Click += menuRegister_Click;
            // 
            // menuHelp
            // 
            menuHelp.Index = 5;
            menuHelp.MenuItems.AddRange(new[]
                                            {
                                                menuContents,
                                                menuAbout,
                                                menuHelpSep,
                                                menuUpdates
                                            });
            menuHelp.Text = "&Help";
            // 
            // menuContents
            // 
            menuContents.Index = 0;
            menuContents.Shortcut = Shortcut.F1;
            menuContents.Text = "&Contents...";
            menuContents.Click += menuContents_Click;
            // 
            // menuAbout
            // 
            menuAbout.Index = 1;
            menuAbout.Text = "&About...";
            menuAbout.Click += menuAbout_Click;
            // 
            // menuHelpSep
            // 
            menuHelpSep.Index = 2;
            menuHelpSep.Text = "-";
            // 
            // menuUpdates
            // 
            menuUpdates.Index = 3;
            menuUpdates.Text = "Check for &Updates...";
            menuUpdates.Visible = false;
            menuUpdates.Click += menuUpdates_Click;
            // 
            // gbGrid
            // 
            gbGrid.Controls.Add(txtLocation);
            gbGrid.Controls.Add(btnChoose);
            gbGrid.Controls.Add(lblDesc);
            gbGrid.Controls.Add(gbOptions);
            gbGrid.Location = new Point(6, -3);
            gbGrid.Name = "gbGrid";
            gbGrid.Size = new Size(392, 216);
            gbGrid.TabIndex = 8;
            gbGrid.TabStop = false;
            // 
            // txtLocation
            // 
            txtLocation.Location = new Point(16, 32);
            txtLocation.Name = "txtLocation";
            txtLocation.ReadOnly = true;
            txtLocation.Size = new Size(272, 20);
            txtLocation.TabIndex = 0;
            // 
            // btnChoose
            // 
            btnChoose.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular,
                                     GraphicsUnit.Point, 0);
            btnChoose.Location = new Point(288, 32);
            btnChoose.Name = "btnChoose";
            btnChoose.Size = new Size(24, 20);
            btnChoose.TabIndex = 0;
            btnChoose.Text = "...";
            btnChoose.Click += btnChoose_Click;
            // 
            // lblDesc
            // 
            lblDesc.Location = new Point(8, 15);
            lblDesc.Name = "lblDesc";
            lblDesc.Size = new Size(360, 23);
            lblDesc.TabIndex = 4;
            lblDesc.Text = "Select the folder to start the calculation from :";
            // 
            // gbOptions
            // 
            gbOptions.Controls.Add(cbSize);
            gbOptions.Controls.Add(txtLevels);
            gbOptions.Controls.Add(label3);
            gbOptions.Controls.Add(chkLevels);
            gbOptions.Controls.Add(txtByteFrom);
            gbOptions.Controls.Add(chkFilterMax);
            gbOptions.Controls.Add(label1);
            gbOptions.Controls.Add(chkFilterMin);
            gbOptions.Controls.Add(label2);
            gbOptions.Controls.Add(txtByteTo);
            gbOptions.Location = new Point(0, 64);
            gbOptions.Name = "gbOptions";
            gbOptions.Size = new Size(392, 152);
            gbOptions.TabIndex = 9;
            gbOptions.TabStop = false;
            gbOptions.Text = "Options";
            // 
            // cbSize
            // 
            cbSize.Items.AddRange(new object[]
                                      {
                                          "Bytes",
                                          "Kilobytes",
                                          "Megabytes",
                                          "Gigabytes"
                                      });
            cbSize.Location = new Point(283, 64);
            cbSize.Name = "cbSize";
            cbSize.Size = new Size(85, 21);
            cbSize.TabIndex = 14;
            cbSize.Text = "Kilobytes";
            cbSize.SelectedIndexChanged += cbSize_SelectedIndexChanged;
            // 
            // txtLevels
            // 
            txtLevels.Enabled = false;
            txtLevels.Location = new Point(80, 120);
            txtLevels.Name = "txtLevels";
            txtLevels.Size = new Size(64, 20);
            txtLevels.TabIndex = 13;
            txtLevels.KeyDown += textBox_KeyDown;
            txtLevels.KeyPress += textBox_KeyPress;
            // 
            // label3
            // 
            label3.Location = new Point(16, 96);
            label3.Name = "label3";
            label3.Size = new Size(352, 16);
            label3.TabIndex = 12;
            label3.Text = "Number of levels below starting folder to calculate for:";
            // 
            // chkLevels
            // 
            chkLevels.Location = new Point(48, 112);
            chkLevels.Name = "chkLevels";
            chkLevels.Size = new Size(16, 24);
            chkLevels.TabIndex = 11;
            chkLevels.CheckedChanged += chkLevels_CheckedChanged;
            // 
            // txtByteFrom
            // 
            txtByteFrom.Enabled = false;
            txtByteFrom.Location = new Point(56, 64);
            txtByteFrom.MaxLength = 18;
            txtByteFrom.Name = "txtByteFrom";
            txtByteFrom.Size = new Size(64, 20);
            txtByteFrom.TabIndex = 2;
            txtByteFrom.Text = "0";
            txtByteFrom.TextAlign = HorizontalAlignment.Right;
            txtByteFrom.KeyDown += textBox_KeyDown;
            txtByteFrom.KeyPress += textBox_KeyPress;
            // 
            // chkFilterMax
            // 
            chkFilterMax.Location = new Point(195, 40);
            chkFilterMax.Name = "chkFilterMax";
            chkFilterMax.Size = new Size(80, 16);
            chkFilterMax.TabIndex = 3;
            chkFilterMax.Text = "Under";
            chkFilterMax.CheckedChanged += chkFilterMax_CheckedChanged;
            // 
            // label1
            // 
            label1.Location = new Point(16, 24);
            label1.Name = "label1";
            label1.Size = new Size(256, 16);
            label1.TabIndex = 6;
            label1.Text = "Display only those folders within the size range:";
            // 
            // chkFilterMin
            // 
            chkFilterMin.Location = new Point(48, 40);
            chkFilterMin.Name = "chkFilterMin";
            chkFilterMin.Size = new Size(93, 16);
            chkFilterMin.TabIndex = 1;
            chkFilterMin.Text = "Over";
            chkFilterMin.CheckedChanged += chkFilterMin_CheckedChanged;
            // 
            // label2
            // 
            label2.Location = new Point(147, 40);
            label2.Name = "label2";
            label2.Size = new Size(24, 23);
            label2.TabIndex = 9;
            label2.Text = "to";
            // 
            // txtByteTo
            // 
            txtByteTo.Enabled = false;
            txtByteTo.Location = new Point(203, 64);
            txtByteTo.MaxLength = 18;
            txtByteTo.Name = "txtByteTo";
            txtByteTo.Size = new Size(64, 20);
            txtByteTo.TabIndex = 4;
            txtByteTo.Text = "0";
            txtByteTo.TextAlign = HorizontalAlignment.Right;
            txtByteTo.KeyDown += textBox_KeyDown;
            txtByteTo.KeyPress += textBox_KeyPress;
            // 
            // cmdGo
            // 
            cmdGo.Location = new Point(6, 216);
            cmdGo.Name = "cmdGo";
            cmdGo.Size = new Size(392, 23);
            cmdGo.TabIndex = 5;
            cmdGo.Text = "Show Results...";
            cmdGo.Click += cmdGo_Click;
            // 
            // fbdStart
            // 
            fbdStart.ShowNewFolderButton = false;
            // 
            // trayIcon
            // 
            trayIcon.ContextMenu = conTrayMenu;
            trayIcon.Icon = ((Icon) (resources.GetObject("trayIcon.Icon")));
            trayIcon.Text = "Folder Size Calculator";
            trayIcon.DoubleClick += trayIcon_DoubleClick;
            // 
            // conTrayMenu
            // 
            conTrayMenu.MenuItems.AddRange(new[]
                                               {
                                                   conItemOpenForm,
                                                   conItemExit
                                               });
            // 
            // conItemOpenForm
            // 
            conItemOpenForm.DefaultItem = true;
            conItemOpenForm.Index = 0;
            conItemOpenForm.Text = "&Open";
            conItemOpenForm.Click += conItemOpenForm_Click;
            // 
            // conItemExit
            // 
            conItemExit.Index = 1;
            conItemExit.Text = "E&xit";
            conItemExit.Click += conItemExit_Click;
            // 
            // sbFSC
            // 
            sbFSC.Location = new Point(0, 227);
            sbFSC.Name = "sbFSC";
            sbFSC.Panels.AddRange(new[]
                                      {
                                          pnlUser,
                                          pnlDate
                                      });
            sbFSC.ShowPanels = true;
            sbFSC.Size = new Size(404, 24);
            sbFSC.SizingGrip = false;
            sbFSC.TabIndex = 9;
            // 
            // pnlUser
            // 
            pnlUser.Name = "pnlUser";
            // 
            // pnlDate
            // 
            pnlDate.Name = "pnlDate";
            // 
            // menuError
            // 
            menuError.Index = 2;
            menuError.Shortcut = Shortcut.CtrlShiftE;
            menuError.Text = "&Error";
            menuError.Click += menuError_Click;
            // 
            // frmMain
            // 
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(404, 251);
            Controls.Add(sbFSC);
            Controls.Add(gbGrid);
            Controls.Add(cmdGo);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MaximumSize = new Size(410, 320);
            Menu = mnuMenu;
            MinimumSize = new Size(410, 320);
            Name = "frmMain";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Folder Size Calculator";
            Closing += frmMain_Closing;
            Load += frmMain_Load;
            Resize += frmMain_Resize;
            gbGrid.ResumeLayout(false);
            gbGrid.PerformLayout();
            gbOptions.ResumeLayout(false);
            gbOptions.PerformLayout();
            ((ISupportInitialize) (pnlUser)).EndInit();
            ((ISupportInitialize) (pnlDate)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Clears any leftover dialog and applies the registration limits. Any failure is shown in
        /// an error report instead of stopping the form from loading.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                dialog = null;
                if (OptionValues.debugMode)
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "frmMain_Load",
                                   "Form Loaded", LogPriority.Normal);
                }
                SetupMainFormControls();
            }
            catch (Exception ex)
            {
                var frmError = new frmErrorReport("frmMain_Load", ex, LogPriority.High);
                frmError.ShowDialog();
            }
        }

        #endregion

        #region CheckWhetherFolderEmpty

        /// <summary>
        /// CheckIfEmpty
        /// </summary>
        private bool CheckIfEmpty(DirectoryInfo location)
        {
            // Only subfolders are counted, so a folder that holds files but no subfolders is
            // reported as empty.
            DirectoryInfo[] dirs = location.GetDirectories();

            if(dirs.Length > 0)
            {
                return false;
            } 
            return true;      
        }

        #endregion

        #region Generate Results

        /// <summary>
        /// Validates the inputs, copies them into OptionValues, builds the folder list with a
        /// progress dialog and sends the results to each enabled output. Invalid entries are
        /// collected into one message instead of stopping at the first. Any exception, including
        /// one from BuildList, ends in an error report.
        /// </summary>
        private void cmdGo_Click(object sender, EventArgs e)
        {
            try
            {
                dialog = null;
                bool ErrCheck = true;
                string ErrString = "Please validate the following entries:\n";
                // This check runs before the empty-location check so that DirectoryInfo never gets
                // an empty path. When it passes, the folder has at least one subfolder.
                if(txtLocation.Text.Length> 0)
                {
                    if(CheckIfEmpty(new DirectoryInfo(txtLocation.Text)))
                    {
                        ErrString += "Empty Folder for initial search location\n";
                        ErrCheck = false;                        
                    }                    
                }

                
                if (txtLocation.Text.Length <= 0)
                {
                    ErrString += "Search Location\n";
                    ErrCheck = false;
                }
                if (chkFilterMin.Checked && txtByteFrom.Text.Length == 0)
                {
                    ErrString += "Minimum folder size for inclusion\n";
                    ErrCheck = false;
                }
                if (chkFilterMax.Checked && txtByteTo.Text.Length == 0)
                {
                    ErrString += "Maximum folder size for inclusion\n";
                    ErrCheck = false;
                }
                if (chkLevels.Checked && txtLevels.Text.Length == 0)
                {
                    ErrString += "Number of folder levels to calculate\n";
                    ErrCheck = false;
                }
                if (ErrCheck)
                {

                    // Results from the previous run are discarded before the new options are
                    // written.
                    BuildList.ClearResults();

                    if (chkFilterMin.Checked)
                    {
                        // The box keeps only digit and Backspace keystrokes and allows at most 18
                        // characters. 999,999,999,999,999,999 still fits in a long. Non-digit
                        // text, for example pasted text, throws here and is handled by the outer
                        // catch.
                        OptionValues.minimum = Convert.ToInt64(txtByteFrom.Text);
                    }

                    if (chkFilterMax.Checked)
                    {
                        OptionValues.maximum = Convert.ToInt64(txtByteTo.Text);
                    }

                    if (chkLevels.Checked)
                    {
                        // Levels stays 0 when the box is unchecked. chkLevels_CheckedChanged also
                        // clears the text in that case.
                        OptionValues.levels = Convert.ToInt32(txtLevels.Text);
                    } else
                    {
                        OptionValues.levels = 0;
                    }

                    // Owning the dialog keeps it above this form. It is shown without blocking, so
                    // ProcessFolder runs while the dialog stays visible.
                    dialog = new frmDialog();
                   
                    dialog.Owner = this;
                    dialog.pbBar.SendToBack();
                    dialog.Show();      
                
                    OptionValues.searchLocation = new DirectoryInfo(txtLocation.Text);
                    var searchLocation = OptionValues.searchLocation;

                    dialog.Text = "Building Folder List...";
                    // The empty-folder check earlier guarantees folderCount is at least 1, so
                    // 100/folderCount never divides by zero. For example, 4 subfolders give a bar
                    // step of 25 with one folder per step, while 50 subfolders give foldersPerStep
                    // = 50/20 = 2.
                    folderCount = searchLocation.GetDirectories().Length;
                    if(folderCount<20)
                    {
                        dialog.pbBar.Step = 100/folderCount;
                        foldersPerStep = 1;
                    } else
                    {
                        foldersPerStep = folderCount/20;
                    }
                    BuildList.ProcessFolder(searchLocation, dialog);

                    // File and printer outputs are tried on their own, so a failure in one is
                    // reported without stopping the other outputs or the grid.
                    if (OptionValues.tofile)
                    {
                        try
                        {
                            FolderSizeCalcMainProcess.OutputReportContents();
                        }
                        catch (Exception ex)
                        {
                            var frmErrorReport = new frmErrorReport("Go.ToFile", ex, LogPriority.High);
                            frmErrorReport.ShowDialog(this);
                        }
                    }
                    if (OptionValues.toprinter)
                    {
                        try
                        {
                            FolderSizeCalcMainProcess.OutputReportContents();
                        }
                        catch (Exception ex)
                        {
                            var frmErrorReport = new frmErrorReport("Go.ToPrinter", ex, LogPriority.High);
                            frmErrorReport.ShowDialog(this);
                        }
                    }

                    if (OptionValues.togui)
                    {
                        // The progress dialog is closed before the modal results viewer opens. If
                        // there is no grid output, SetupMainFormControls closes it below.
                        dialog.Close();
                        
                        var frmResultsViewer = new frmResultsViewer();
                        frmResultsViewer.ShowDialog(this);
                    }                 
                    SetupMainFormControls();
                }
                else
                {
                    // dialog was set to null at the start of this handler, so nothing is closed
                    // here unless it was assigned during this click.
                    if(dialog!=null)
                    {
                      dialog.Close();  
                    }                          
                    MessageBox.Show(ErrString, "Invalid Input...", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            catch (Exception ex)
            {
                var frmErrorReport = new frmErrorReport("cmdGo_Click", ex, LogPriority.High);
                frmErrorReport.ShowDialog(this);
            }
        }

        #endregion

        #region Menu Controls

        /// <summary>
        /// Goes through Close, so the exit confirmation in frmMain_Closing always applies.
        /// </summary>
        private void menuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Drops the result rows, error rows and folder list from the previous run. The controls
        /// are then re-enabled, but SetupMainFormControls has the last word on gbOptions.
        /// </summary>
        private void menuNew_Click(object sender, EventArgs e)
        {
            cmdGo.Enabled = true;
            menuPrint.Enabled = false;
            menuView.Enabled = true;
            btnChoose.Enabled = true;
            BuildList.GlobalDataTables.ResultTable.Rows.Clear();
            BuildList.GlobalDataTables.ErrorTable.Rows.Clear();
            BuildList.dirList.Clear();
            gbGrid.Show();
            gbOptions.Enabled = true;
            SetupMainFormControls();
        }

        #endregion

        #region Licensing

        /// <summary>
        /// Shows or hides the file, print, update and options features according to
        /// RegistrationInfo.IsAllowed, and hides Registration once registered. It also fills the
        /// status bar, closes any open progress dialog, resets the error headers and re-enables Go.
        /// </summary>
        private void SetupMainFormControls()
        {
            menuSendToFile.Enabled = RegistrationInfo.IsAllowed;
            menuSendToFile.Visible = RegistrationInfo.IsAllowed;
            menuPrint.Enabled = RegistrationInfo.IsAllowed;
            menuPrint.Visible = RegistrationInfo.IsAllowed;
            gbOptions.Enabled = RegistrationInfo.IsAllowed;
            menuUpdates.Visible = RegistrationInfo.IsAllowed;
            menuUpdates.Enabled = RegistrationInfo.IsAllowed;
            menuRegister.Visible = !RegistrationInfo.IsRegistered;
            menuRegister.Enabled = !RegistrationInfo.IsRegistered;
            // The trial account shows its installation date; a registered user shows the
            // registration date.
            if (RegistrationInfo.UserName == "TrialUser")
            {
                sbFSC.Panels[0].Text = "User: TRIAL";
                sbFSC.Panels[1].Text = "Installation Date: " + RegistrationInfo.RegistrationDate;
            }
            else
            {
                sbFSC.Panels[0].Text = "User: " + RegistrationInfo.UserName;
                sbFSC.Panels[1].Text = "Registration Date: " + RegistrationInfo.RegistrationDate;
            }
            if(dialog!=null)
            {
                dialog.Close();
            }
            // Each panel takes half the form width; with the fixed 410-pixel width, that is 205
            // each.
            sbFSC.Panels[0].Width = Width / 2;
            sbFSC.Panels[1].Width = Width / 2;
          
            gbGrid.Show();

            folderErrors = "The following errors were encountered while building the folder list:\n\n";
            fileErrors = "The following errors were encountered while calculating folder sizes:\n\n";

                    

            cmdGo.Enabled = true;
        }

        #endregion

        #region Menu Click Events

        /// <summary>
        /// The menu item and cbSize are kept in step. Setting SelectedItem raises
        /// cbSize_SelectedIndexChanged only when the index actually changes, so the round trip ends
        /// after one pass.
        /// </summary>
        private void menuB_Click(object sender, EventArgs e)
        {
            menuB.Checked = true;
            menuKB.Checked = false;
            menuMB.Checked = false;
            menuGB.Checked = false;
            OptionValues.size = "B";
            cbSize.SelectedItem = "Bytes";
        }

        private void menuKB_Click(object sender, EventArgs e)
        {
            menuB.Checked = false;
            menuKB.Checked = true;
            menuMB.Checked = false;
            menuGB.Checked = false;
            // The one-letter unit code is what OptionValues.size holds: B, K, M or G, matching the
            // four menu handlers.
            OptionValues.size = "K";
            cbSize.SelectedItem = "Kilobytes";
        }

        private void menuMB_Click(object sender, EventArgs e)
        {
            menuB.Checked = false;
            menuKB.Checked = false;
            menuMB.Checked = true;
            menuGB.Checked = false;
            OptionValues.size = "M";
            cbSize.SelectedItem = "Megabytes";
        }

        /// <summary>
        /// Every way of closing arrives here, including the tray Exit item. On Yes the whole
        /// application quits; on No the close is cancelled.
        /// </summary>
        private void frmMain_Closing(object sender, CancelEventArgs e)
        {
            DialogResult DR =
                MessageBox.Show("Are you sure you wish to exit?", "Confirm...", MessageBoxButtons.YesNo);
            if (DR == DialogResult.Yes)
            {
                if (OptionValues.debugMode)
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "frmMain_Closing",
                                   DateTime.Now + " : Application Exit ***###############", LogPriority.Normal);
                }
                // Exit raises Closing again; the exit is confirmed, so it is not asked twice.
                Closing -= frmMain_Closing;
                Application.Exit();
            }
            else
            {
                e.Cancel = true;
                // A tray-initiated close happened while the window was hidden. Cancelling it
                // brings the window back so the user sees the result, and the flag is cleared for
                // the next time.
                if (CloseFromTray)
                {
                    Display();
                    CloseFromTray = false;
                }
            }
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            var frmCredits = new frmAbout();
            frmCredits.ShowDialog(this);
        }

        /// <summary>
        /// A cancelled dialog leaves SelectedPath as it was, so the location box keeps its previous
        /// value.
        /// </summary>
        private void btnChoose_Click(object sender, EventArgs e)
        {
            fbdStart.ShowNewFolderButton = false;
            fbdStart.ShowDialog(this);
            txtLocation.Text = fbdStart.SelectedPath;
        }

        #endregion

        #region CheckBox Events

        /// <summary>
        /// Accepts the top-row digits, the keypad digits and Backspace; any other key marks the
        /// next KeyPress for rejection. The handler is shared by the From, To and Levels boxes.
        /// </summary>
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            nonNumberEntered = false;
            if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                && e.KeyCode != Keys.Back)
            {
                nonNumberEntered = true;
            }
        }

        /// <summary>
        /// Marking the character as handled stops it from entering the box.
        /// </summary>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (nonNumberEntered)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Unchecking resets the stored minimum to 0, so a stale limit is not carried into the next
        /// run.
        /// </summary>
        private void chkFilterMin_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFilterMin.Checked)
            {
                txtByteFrom.Enabled = true;
            }
            else
            {
                txtByteFrom.Enabled = false;
                OptionValues.minimum = 0;
            }
        }

        /// <summary>
        /// Same pattern as the minimum filter, resetting the stored maximum to 0.
        /// </summary>
        private void chkFilterMax_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFilterMax.Checked)
            {
                txtByteTo.Enabled = true;
            }
            else
            {
                txtByteTo.Enabled = false;
                OptionValues.maximum = 0;
            }
        }

        #endregion

        #region Menu Contents Click

        /// <summary>
        /// The help file is looked up next to the executable under Help. This lookup is logged even
        /// outside debug mode.
        /// </summary>
        private void menuContents_Click(object sender, EventArgs e)
        {
            var strHelpFile = Application.StartupPath + @"\Help\FolderSizeCalcHelp.chm";
            var helpFile = new FileInfo(strHelpFile);
            if (helpFile.Exists)
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "menuContents_Click",
                               @"Attempting to load helpfile: " + strHelpFile, LogPriority.Normal);
                Help.ShowHelp(this, strHelpFile);
            }
            else
            {
                MessageBox.Show("Your help file is missing, please re-run the installer.", "Missing help file...",
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        #endregion

        #region TrayApplication

        /// <summary>
        /// Minimizing hides the window completely and shows the tray icon in its place.
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                Visible = false;
                trayIcon.Visible = true;
            }
        }

        private void trayIcon_DoubleClick(object sender, EventArgs e)
        {
            Display();
        }

        /// <summary>
        /// Undoes the tray hide: shows the window, removes the icon, restores the normal size and
        /// brings the window to the front.
        /// </summary>
        private void Display()
        {
            Visible = true;
            trayIcon.Visible = false;
            WindowState = FormWindowState.Normal;
            Activate();
        }

        private void conItemOpenForm_Click(object sender, EventArgs e)
        {
            Display();
        }

        /// <summary>
        /// Marks the close as tray-initiated before taking the normal Exit path.
        /// </summary>
        private void conItemExit_Click(object sender, EventArgs e)
        {
            CloseFromTray = true;
            menuExit_Click(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Enabling fills in a default depth of 1, so an empty depth is not flagged as soon as the
        /// box is switched on.
        /// </summary>
        private void chkLevels_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLevels.Checked)
            {
                txtLevels.Enabled = true;
                txtLevels.Text = "1";
            }
            else
            {
                txtLevels.Enabled = false;
                txtLevels.Text = "";
            }
        }

        /// <summary>
        /// The three output items behave as a radio group; OptionValues.SetOutput records the
        /// choice.
        /// </summary>
        private void menuGrid_Click(object sender, EventArgs e)
        {
            menuGrid.Checked = true;
            menuSendToFile.Checked = false;
            menuPrint.Checked = false;
            OptionValues.SetOutput(OutputEnum.Grid);
        }

        private void menuSendToFile_Click(object sender, EventArgs e)
        {
            menuGrid.Checked = false;
            menuSendToFile.Checked = true;
            menuPrint.Checked = false;
            OptionValues.SetOutput(OutputEnum.File);
        }

        private void menuPrint_Click(object sender, EventArgs e)

        {
            menuGrid.Checked = false;
            menuSendToFile.Checked = false;
            menuPrint.Checked = true;
            OptionValues.SetOutput(OutputEnum.Print);
        }

        /// <summary>
        /// Forwards the combo choice to the matching View menu handler, so both controls and
        /// OptionValues.size stay in agreement.
        /// </summary>
        private void cbSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cbSize.SelectedItem.ToString())
            {
                case "Bytes":
                    menuB_Click(this, EventArgs.Empty);
                    break;
                case "Kilobytes":
                    menuKB_Click(this, EventArgs.Empty);
                    break;
                case "Megabytes":
                    menuMB_Click(this, EventArgs.Empty);
                    break;
                case "Gigabytes":
                    menuGB_Click(this, EventArgs.Empty);
                    break;
            }
        }

        private void menuRegister_Click(object sender, EventArgs e)
        {
            try
            {
                // A Yes result means registration changed, so the feature limits are re-applied.
                var UnReg = new frmLicence(true);
                DialogResult DR = UnReg.ShowDialog(this);
                if (DR == DialogResult.Yes)
                {
                    SetupMainFormControls();
                }
            }
            catch (Exception ex)
            {
                var frm = new frmErrorReport("Click Menu for Register", ex, LogPriority.High);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Shows a wait form during the update check and the download. An empty URI from
        /// CheckForUpdate means there is no update. The downloaded bytes go to a file chosen
        /// through sfDialog, which suggests the desktop. The wait form is closed in finally on
        /// every path.
        /// </summary>
        private void menuUpdates_Click(object sender, EventArgs e)
        {
            var frmWaitforDownload = new frmWait();
            string tmpURI = null;
            try
            {
                frmWaitforDownload.Show();
                tmpURI = support.CheckForUpdate();
                frmWaitforDownload.Hide();
                if (tmpURI != "")
                {
                    DialogResult DR = MessageBox.Show("An update was found, would you like to download it now?",
                                                      "Update found", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (DR == DialogResult.Yes)
                    {
                        string tmpFileName = "FSC_Setup.exe";
                        sfDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        sfDialog.Title = "Download Location...";
                        sfDialog.FileName = tmpFileName;
                        DR = sfDialog.ShowDialog(this);
                        if (DR == DialogResult.OK)
                        {
                            tmpFileName = sfDialog.FileName;
                            frmWaitforDownload.Show();
                            byte[] bFile = support.ReturnFile(tmpURI);
                            frmWaitforDownload.Hide();
                            // A null result from ReturnFile is reported as a failed download
                            // instead of writing an empty file.
                            if (bFile != null)
                            {
                                using (FileStream writeStream = File.Create(tmpFileName))
                                {
                                    writeStream.Write(bFile, 0, bFile.Length);
                                    writeStream.Flush();
                                    writeStream.Close();
                                }
                                MessageBox.Show("Your update has completed downloading.", "Download Complete");
                            }
                            else
                            {
                                var frm = new frmErrorReport("Click Menu for Update",
                                                             new Exception(
                                                                 "An error occured during the download, please contact your system administrator, or an official of Folder Size Calculator"),
                                                             LogPriority.High);
                                frm.ShowDialog();
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("No update found..", "Not Available");
                }
            }
            catch (Exception ex)
            {
                var frm = new frmErrorReport("Click Menu for Update", ex, LogPriority.High);
                frm.ShowDialog();
            }
            finally
            {
                frmWaitforDownload.Close();
            }
        }

        private void menuReports_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens Explorer on the Reports folder under the application base directory.
                // Disposing the Process object only releases its handle; Explorer stays open.
                var explorer = new Process();
                var startInfo = new ProcessStartInfo("explorer.exe",
                                                     AppDomain.CurrentDomain.BaseDirectory + @"Reports\");
                explorer.StartInfo = startInfo;
                explorer.Start();
                explorer.Dispose();
               
            }
            catch (Exception ex)
            {
                var frmError = new frmErrorReport("menuReports_Click", ex, LogPriority.High);
                frmError.ShowDialog(this);
            }
        }

        /// <summary>
        /// Completes the set of unit handlers with code G and the Gigabytes combo entry.
        /// </summary>
        private void menuGB_Click(object sender, EventArgs e)
        {
            menuB.Checked = false;
            menuKB.Checked = false;
            menuMB.Checked = false;
            menuGB.Checked = true;
            OptionValues.size = "G";
            cbSize.SelectedItem = "Gigabytes";
        }

        /// <summary>
        /// Bound to Ctrl+Shift+E. It builds an exception and opens the error report at Cautionary
        /// priority without any real failure.
        /// </summary>
        private void menuError_Click(object sender, EventArgs e)
        {
            var ex = new Exception("Manual error sequence successful.");
            var frmErrorReport = new frmErrorReport("Manual Key Stroke Sequence", ex, LogPriority.Cautionary);
            frmErrorReport.ShowDialog(this);
        }
    }
}
