/*
 * Drives the main window and its dialogs through their private event handlers, which Click invokes
 * by reflection. Everything runs inside Gui.Run, so each modal message box is recorded by caption
 * and then closed. Tests that need options call CommandLineTests.SetOptions first, as Main would
 * after the licence check, and read results from BuildList's shared ResultTable. Dialogs that talk
 * to the web run while a StandIn for FSCPortal.exe is alive.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FolderSizeCalc.info;
using Xunit;

namespace FolderSizeCalc.Tests
{
    /// <summary>
    /// The window, from behind the licence check, driven through its own handlers.
    /// </summary>
    public class WindowTests
    {
        private static void Click(object form, string handler)
        {
            // The handler receives the form as sender and empty event arguments, matching the
            // usual (object, EventArgs) signature.
            Gui.Call(form, handler, form, EventArgs.Empty);
        }

        [Fact]
        public void WithoutRegistrationMainShowsTheMessageAndExits()
        {
            // With no registration, Main shows one message captioned "Exiting..." and returns.
            Assert.Equal(new[] { "Exiting..." }, Gui.Run(() => FolderSizeCalcMainProcess.Main(new string[0])));
        }

        [Fact]
        public void WindowOpensThroughTheSplashAndExitsOnConfirmation()
        {
            CommandLineTests.SetOptions();
            frmMain main = null;
            Assert.Equal(new[] { "Confirm..." }, Gui.Run(() =>
            {
                // This timer waits until frmMain has opened after the splash, then stops itself
                // before closing the window so it never closes it twice.
                Timer close = new Timer { Interval = 500 };
                close.Tick += (s, e) =>
                {
                    main = Application.OpenForms.OfType<frmMain>().FirstOrDefault();
                    if (main != null) { close.Stop(); main.Close(); }
                };
                close.Start();
                // Closing the main window raises a "Confirm..." dialog. answerYes clicks Yes on
                // it, which ends the message loop so Application.Run returns.
                Application.Run(new frmSplash());
            }, answerYes: true));
            Assert.NotNull(main);
        }

        [Fact]
        public void ShowResultsFillsTheGridInTheChosenUnit()
        {
            // A holds 2097152 bytes (2 MB) and B holds 1048576 bytes (1 MB), so the root totals 3
            // MB.
            string root = CommandLineTests.MakeTree("FSCWINDOW", @"A\a.bin", 2097152, @"B\b.bin", 1048576);
            CommandLineTests.SetOptions();
            int rows = 0;
            Assert.Equal(new[] { "Folder Sizes" }, Gui.Run(() =>
            {
                frmMain main = new frmMain();
                main.Show();
                Gui.Field<ComboBox>(main, "cbSize").SelectedItem = "Megabytes";
                Gui.Field<TextBox>(main, "txtLocation").Text = root;
                // Go scans the folder and shows a modal "Folder Sizes" dialog. The onDialog
                // callback counts its grid rows before Gui.Run closes it.
                Click(main, "cmdGo_Click");
                main.Dispose();
            }, dialog => rows = Gui.Field<DataGridView>(dialog, "dgResults").Rows.Count));

            // The three rows are A, B and the root.
            Assert.Equal(3, rows);
            // A's size is 2097152 / 1048576 = 2.
            Assert.Equal(2.0, CommandLineTests.Results()["A"]);
            Assert.Equal(3.0, CommandLineTests.Results()["FSCWINDOW"]);
        }

        [Fact]
        public void MissingOrEmptyFolderGivesInvalidInputAndNewClearsResults()
        {
            string empty = CommandLineTests.MakeTree("FSCEMPTY", "only.bin", 1);
            CommandLineTests.SetOptions();
            // A left-over row is added so the test can see that New removes it.
            BuildList.GlobalDataTables.ResultTable.Rows.Add("left over", 1.0, "/left/over");
            // The first Go has no location. The second uses a folder holding one 1-byte file and
            // no subfolders. Each run gives one "Invalid Input..." message.
            Assert.Equal(new[] { "Invalid Input...", "Invalid Input..." }, Gui.Run(() =>
            {
                frmMain main = new frmMain();
                main.Show();
                Click(main, "cmdGo_Click");
                Gui.Field<TextBox>(main, "txtLocation").Text = empty;
                Click(main, "cmdGo_Click");
                // New clears the results without opening any dialog.
                Click(main, "menuNew_Click");
                main.Dispose();
            }));
            Assert.Empty(BuildList.GlobalDataTables.ResultTable.Rows);
        }

        [Fact]
        public void HelpContentsSaysWhenTheHelpFileIsMissing()
        {
            // The check depends on no help file being present in the startup folder.
            Assert.False(File.Exists(Path.Combine(Application.StartupPath, "Help", "FolderSizeCalcHelp.chm")));
            Assert.Equal(new[] { "Missing help file..." }, Gui.Run(() =>
            {
                frmMain main = new frmMain();
                Click(main, "menuContents_Click");
                main.Dispose();
            }));
        }

        [Fact]
        public void AboutShowsWhereToGetSupportAndUpdatesAreCheckedWithTheSupportService()
        {
            string contact = null;
            using (new StandIn("FSCPortal.exe"))
            {
                // About opens first, then the update check answers "Not Available". The ?? skips
                // the field lookup once contact is set, so the second dialog, which may have no
                // lblContact, is never searched.
                Assert.Equal(new[] { "About...", "Not Available" }, Gui.Run(() =>
                {
                    frmMain main = new frmMain();
                    Click(main, "menuAbout_Click");
                    Click(main, "menuUpdates_Click");
                    main.Dispose();
                }, dialog => contact = contact ?? Gui.Field<Label>(dialog, "lblContact").Text));
            }
            Assert.Equal("Support: project@mail.example", contact);
        }

        [Fact]
        public void RegistrationIsRefusedByTheLicenceService()
        {
            string empty = null, refused = null;
            DialogResult result = DialogResult.None;
            using (new StandIn("FSCPortal.exe"))
            {
                Gui.Run(() =>
                {
                    frmLicence form = new frmLicence(true);
                    form.Show();
                    // The first click, made with the key box empty, only sets the message label.
                    Click(form, "cmdActivate_Click");
                    empty = Gui.Field<Label>(form, "lblMessage").Text;
                    Gui.Field<TextBox>(form, "txtKey").Text = "ABCDE-FGHIJ-KLMNO";
                    // The second click sends the key, which the licence service refuses.
                    Click(form, "cmdActivate_Click");
                    refused = Gui.Field<Label>(form, "lblMessage").Text;
                    result = form.DialogResult;
                    form.Dispose();
                });
            }
            Assert.Equal("Please enter your registration key.", empty);
            Assert.StartsWith("Activation failed.", refused);
            Assert.NotEqual(DialogResult.Yes, result);
            // The refused key is not stored in the registry.
            Assert.NotEqual("ABCDE-FGHIJ-KLMNO", RegFunctions.ReadRegistryKey(RegKeyEnum.RegistrationCode));
        }

        [Fact]
        public void ErrorReportGoesToTheWebOrToTheLogFile()
        {
            string marker = Guid.NewGuid().ToString();
            using (new StandIn("FSCPortal.exe"))
            {
                // Send, with the StandIn running, shows "Error reported." and stores the report in
                // FSC_ErrorReports.txt in StandIn.Folder as "source : message".
                Assert.Equal(new[] { "Error reported." }, Gui.Run(() =>
                {
                    frmErrorReport form = new frmErrorReport("WindowTests", new Exception(marker), LogPriority.Cautionary);
                    form.Show();
                    Click(form, "cmdSend_Click");
                }));
            }
            Assert.Contains("WindowTests : " + marker, File.ReadAllText(Path.Combine(StandIn.Folder, "FSC_ErrorReports.txt")));

            // Choosing not to send writes the exception to the Cautionary file log instead.
            Gui.Run(() =>
            {
                frmErrorReport form = new frmErrorReport("WindowTests", new Exception(marker + "file"), LogPriority.Cautionary);
                form.Show();
                Click(form, "cmdDont_Click");
            });
            Assert.Contains("    Cautionary    WindowTests    " + marker + "file", File.ReadAllText(Log.LogFolder + "Cautionary.txt"));
        }
    }
}
