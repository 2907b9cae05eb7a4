/*
 * Calls the program's web wrappers licence, support and admin while a StandIn for FSCPortal.exe is
 * running. xUnit creates a new class instance, and so a new StandIn, for each test and disposes it
 * afterwards through Dispose. Replies carrying data arrive as DataTable XML bytes, which Table
 * loads. The last test disposes the StandIn first to see each wrapper's failure value: null, a
 * fixed date, false or an exception.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using FolderSizeCalc.info;
using FolderSizeCalc.web.calls;
using Xunit;

namespace FolderSizeCalc.Tests
{
    /// <summary>
    /// The program's web calls against the portal stand-in of stubs/Portal.
    /// </summary>
    public class WebCallTests : IDisposable
    {
        private readonly StandIn portal = new StandIn("FSCPortal.exe");

        public void Dispose() { portal.Dispose(); }

        /// <summary>
        /// ReadXml on a new, empty DataTable relies on the schema carried inside the bytes.
        /// </summary>
        private static DataTable Table(byte[] data)
        {
            DataTable table = new DataTable();
            table.ReadXml(new MemoryStream(data));
            return table;
        }

        [Fact]
        public void LicenceRefusesActivationGivesTheTimeAndCountsInstalls()
        {
            // An unknown key is not activated and gives null.
            Assert.Null(licence.ActivateUser("ABCDE-FGHIJ-KLMNO"));
            // The server time must fall within one minute of the current UTC time.
            Assert.InRange(licence.ServerTime(), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));

            licence.CountTrialUserInstalls();
            licence.CountTrialUserInstalls();

            // The reply has one row. Two calls against this test's fresh StandIn give a count of
            // "2".
            DataRow count = Table(admin.GetFSCLicences(ProjectInfo.Version)).Rows.Cast<DataRow>().Single();
            Assert.Equal("2", count["Count"].ToString());
        }

        [Fact]
        public void SupportFindsANewerInstallerAndReturnsIt()
        {
            string updates = Path.Combine(StandIn.Folder, "updates");
            // With the updates folder empty, CheckForUpdate gives "", while null is its failure
            // value (see the stopped-portal test).
            foreach (string old in System.IO.Directory.GetFiles(updates)) { File.Delete(old); }
            Assert.Equal("", support.CheckForUpdate());

            File.WriteAllText(Path.Combine(updates, "FSC_Setup_0.9.0.0.exe"), "older");
            File.WriteAllText(Path.Combine(updates, "FSC_Setup_99.0.0.0.exe"), "newer");
            try
            {
                string installer = support.CheckForUpdate();
                Assert.Equal("FSC_Setup_99.0.0.0.exe", installer);
                Assert.Equal("newer", Encoding.ASCII.GetString(support.ReturnFile(installer)));
            }
            finally { foreach (string file in System.IO.Directory.GetFiles(updates)) { File.Delete(file); } }
        }

        [Fact]
        public void AdminReturnsTheStoredErrorReportsAndRefusesSignIn()
        {
            string marker = Guid.NewGuid().ToString();
            // The report is system info, version and a message that carries the marker.
            Assert.True(support.ReportError(new[] { SystemInfo.GetSystemInfo(), ProjectInfo.Version, "Test : " + marker }));

            DataTable reports = Table(admin.GetErrorReports(marker));
            // Searching by the marker finds exactly one stored report.
            Assert.Contains(marker, reports.Rows.Cast<DataRow>().Single()["Report"].ToString());

            info.web.services.admin.NetworkCredential credential = new info.web.services.admin.NetworkCredential { UserName = "admin", Password = "secret" };
            // The answer is the string "false", not a bool.
            Assert.Equal("false", admin.CheckAdminLogin(credential));
        }

        [Fact]
        public void WithThePortalStoppedEachCallFailsAsItsCodeSays()
        {
            // Stopping the StandIn early makes every call below fail.
            portal.Dispose();

            Assert.Null(licence.ActivateUser("ABCDE"));
            // ServerTime returns a fixed fallback date instead of throwing.
            Assert.Equal(new DateTime(1900, 1, 1), licence.ServerTime());
            Assert.Null(support.CheckForUpdate());
            Assert.False(Log.ReportError(new[] { "sys", "1.0", "message" }));
            // ReturnFile reports failure by throwing, with a message meant for the user.
            Exception noFile = Assert.ThrowsAny<Exception>(() => support.ReturnFile("FSC_Setup_99.0.0.0.exe"));
            Assert.Equal("No file was found on server to return.  Please try again later.", noFile.Message);
            Assert.ThrowsAny<Exception>(() => admin.GetErrorReports(""));
        }
    }
}
