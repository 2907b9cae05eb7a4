/*
 * Checks Log.WriteToLog. File logging adds one line to a text file per priority under
 * Log.LogFolder and writes nothing for NONE. Database logging goes through while a StandIn for
 * FSCSqlServer.exe is alive; otherwise the failed insert is logged to the High file under the
 * source SiteLogInsert.
 */
using System;
using System.IO;
using System.Linq;
using FolderSizeCalc.info;
using Xunit;

namespace FolderSizeCalc.Tests
{
    public class LogTests
    {
        [Fact]
        public void WritesEachPriorityToItsOwnFileAndDropsNone()
        {
            // A fresh marker tells this run's lines apart from whatever the log files already
            // hold.
            string marker = Guid.NewGuid().ToString();
            Assert.Equal(LogType.File, ProjectInfo.ProjectLog);

            Log.WriteToLog(ProjectInfo.ProjectLog, "LogTests", marker, LogPriority.Warning);
            Log.WriteToLog(ProjectInfo.ProjectLog, "LogTests", new Exception(marker + "x"), LogPriority.Critical);
            Log.WriteToLog(ProjectInfo.ProjectLog, "LogTests", marker + "none", LogPriority.NONE);

            Assert.Contains("    Warning    LogTests    " + marker, File.ReadAllText(Log.LogFolder + "Warning.txt"));
            Assert.Contains("    Critical    LogTests    " + marker + "x", File.ReadAllText(Log.LogFolder + "Critical.txt"));
            // The NONE entry appears in no log file at all.
            Assert.DoesNotContain(System.IO.Directory.GetFiles(Log.LogFolder), f => File.ReadAllText(f).Contains(marker + "none"));
        }

        [Fact]
        public void DatabaseLogArrivesInTheDatabaseOrFallsBackToTheFileLog()
        {
            string marker = Guid.NewGuid().ToString();
            using (new StandIn("FSCSqlServer.exe"))
            {
                Log.WriteToLog(LogType.Database, "LogTests", marker, LogPriority.High);
            }
            // The stored row is read from FSC_SiteLog.txt in StandIn.Folder as source, message and
            // the numeric priority, separated by tabs.
            Assert.Contains("LogTests\t" + marker + "\t" + (int)LogPriority.High, File.ReadAllLines(Path.Combine(StandIn.Folder, "FSC_SiteLog.txt")));

            // With the StandIn disposed, the insert fails, and the file log records that failure
            // under SiteLogInsert rather than this message.
            Log.WriteToLog(LogType.Database, "LogTests", marker + "lost", LogPriority.High);
            Assert.Contains(File.ReadAllLines(Log.LogFolder + "High.txt"), l => l.Contains("    High    SiteLogInsert    "));
        }
    }
}
