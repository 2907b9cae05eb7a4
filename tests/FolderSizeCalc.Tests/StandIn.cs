using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FolderSizeCalc.Tests
{
    /// <summary>
    /// Starts one of the stand-in servers of stubs/ (built beside the tests) and stops it again.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        private Process process;

        public StandIn(string exe)
        {
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("mono", exe) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Folder };
            process = Process.Start(start);
            Assert.Contains("listening", process.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            if (process == null) { return; }
            process.Kill();
            process.WaitForExit();
            process = null;
        }
    }
}
