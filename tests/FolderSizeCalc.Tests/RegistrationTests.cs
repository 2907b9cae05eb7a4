/*
 * Covers the places the program keeps registration data. RegFunctions reads and writes named
 * registry values, RegistrationFile writes its values encrypted to CodeFile inside CodeFolder and
 * reads them back, and RegistrationInfo decides from that file whether a run is allowed. The
 * installer class's after-install and after-uninstall steps are also run. The tests change static
 * locations and shared registry values, so they rely on running one at a time.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using FolderSizeCalc.info;
using Xunit;

namespace FolderSizeCalc.Tests
{
    public class RegistrationTests
    {
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fsc-" + Guid.NewGuid());
            System.IO.Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void RegistryKeepsEachValueUnderItsJoinedNames()
        {
            RegFunctions.WriteRegistryKey(RegKeyEnum.InstallLocation, "/opt/fsc");
            RegFunctions.WriteRegistryKey(RegKeyEnum.RegistrationCode, "KEY-1");
            // A value written under InstallLocation reads back under FilesFolders, and one written
            // under RegistrationCode reads back under licence, so each pair resolves to the same
            // stored value.
            Assert.Equal("/opt/fsc", RegFunctions.ReadRegistryKey(RegKeyEnum.FilesFolders));
            Assert.Equal("KEY-1", RegFunctions.ReadRegistryKey(RegKeyEnum.licence));
            // A value never written reads as null.
            Assert.Null(RegFunctions.ReadRegistryKey(RegKeyEnum.machine));

            RegFunctions.UninstallAllKeys();
            // After UninstallAllKeys a read returns an empty string, not null.
            Assert.Equal("", RegFunctions.ReadRegistryKey(RegKeyEnum.folder));
        }

        [Fact]
        public void RegistrationFileIsEncryptedReadBackAndAnExpiredTrialIsNotAllowed()
        {
            string folder = NewFolder();
            RegistrationFile.CodeFolder = folder;
            // The values are given in order: trial start, user, code, last run time and version,
            // together with the hash that ProjectInfo.Hash gives for CreateUserWithTrial.
            RegistrationFile.WriteXML(new[] { new DateTime(2020, 1, 1).ToString(), "TrialUser", "TRIAL-CODE", new DateTime(2020, 1, 2).ToString(), ProjectInfo.Version },
                ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial));
            // The user name does not appear as plain text in the written file.
            Assert.DoesNotContain("TrialUser", File.ReadAllText(Path.Combine(folder, RegistrationFile.CodeFile)));

            RegistrationFile file = new RegistrationFile();
            Assert.Equal(new DateTime(2020, 1, 1), file.TrialStartDate);
            Assert.Equal(new DateTime(2020, 1, 2), file.LASTRUNTIME);
            Assert.Equal("TrialUser", file.User);
            Assert.Equal("TRIAL-CODE", file.Code);

            // The file is put into RegistrationInfo's private static regFile, so its checks use
            // this trial instead of one found on the machine.
            typeof(RegistrationInfo).GetField("regFile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, file);
            // A trial whose stored start and last run lie far in the past is not allowed.
            Assert.False(RegistrationInfo.IsAllowed);
            Assert.Equal("TrialUser", RegistrationInfo.UserName);
        }

        [Fact]
        public void InstallWritesTheFolderAndUninstallRemovesFolderAndKey()
        {
            string folder = NewFolder();
            Installer.Installer1 installer = new Installer.Installer1();
            installer.Context = new InstallContext();
            // The install folder is passed through the targetdir context parameter.
            installer.Context.Parameters["targetdir"] = folder;

            // The protected OnAfterInstall is called by reflection on the dialog thread. It shows
            // exactly one dialog, captioned "Error Report", which Gui.Run closes.
            Assert.Equal(new[] { "Error Report" }, Gui.Run(() => Gui.Call(installer, "OnAfterInstall", new Hashtable())));
            Assert.Equal(folder, RegFunctions.ReadRegistryKey(RegKeyEnum.InstallLocation));

            // CodeFolder points at the temporary folder so the uninstall removes that folder.
            RegistrationFile.CodeFolder = folder;
            // The uninstall asks one question, which is closed without answering Yes.
            Assert.Equal(new[] { "Uninstall Crystal Reports?" }, Gui.Run(() => Gui.Call(installer, "OnAfterUninstall", new Hashtable())));
            Assert.False(System.IO.Directory.Exists(folder));
            Assert.Equal("", RegFunctions.ReadRegistryKey(RegKeyEnum.InstallLocation));
        }
    }
}
