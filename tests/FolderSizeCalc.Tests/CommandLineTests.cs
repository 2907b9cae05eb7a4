/*
 * Runs the program's command-line path in-process and checks what it produces. Each test builds a
 * folder tree under the current directory with MakeTree and resets the program's static options
 * through SetOptions. It then runs FolderSizeCalcMainProcess.RunOnCommandLine with the console
 * captured, and reads either BuildList's shared ResultTable through Results or the report and
 * printer files written to disk. Options and results live in static state, so every run must go
 * through SetOptions first, and the tests depend on running one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FolderSizeCalc.Tests
{
    /// <summary>
    /// The unattended run, from behind the licence check: what Main does once it lets a run go on.
    /// </summary>
    public class CommandLineTests
    {
        /// <summary>
        /// Makes a folder tree in the current folder (upper case, as the command line stores its
        /// values) with files of the given lengths; a name ending in '\' is an empty folder.
        /// </summary>
        internal static string MakeTree(string name, params object[] pathsAndLengths)
        {
            // The root is placed in the current directory, so a relative switch such as
            // /location:FSCEXPORT resolves to it.
            string root = Path.Combine(Environment.CurrentDirectory, name);
            // An earlier run may have left a folder with all permissions removed, as the
            // locked-folder test does. Permissions are restored recursively first so the recursive
            // delete can enter every folder.
            if (System.IO.Directory.Exists(root)) { Run("chmod", "-R 755 " + root); System.IO.Directory.Delete(root, true); }
            // The arguments come in pairs of path then length. For example, ("A\a.bin", 1048576)
            // makes A/a.bin holding 1048576 zero bytes.
            for (int i = 0; i < pathsAndLengths.Length; i += 2)
            {
                // Backslashes become '/', so a path ending in '\' ends in '/' here and is taken as
                // a folder.
                string path = Path.Combine(root, ((string)pathsAndLengths[i]).Replace('\\', '/'));
                // For a path ending in '/', GetDirectoryName gives that folder itself, so the
                // folder is created empty and the length paired with it is never read.
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (!path.EndsWith("/")) { File.WriteAllBytes(path, new byte[(int)pathsAndLengths[i + 1]]); }
            }
            return root;
        }

        /// <summary>
        /// Blocks until the program exits. The exit code is not checked.
        /// </summary>
        internal static void Run(string program, string arguments)
        {
            System.Diagnostics.Process.Start(program, arguments).WaitForExit();
        }

        /// <summary>
        /// What Main does once the licence check lets the run go on: its class's static options
        /// first, then the arguments.
        /// </summary>
        internal static void SetOptions(params string[] args)
        {
            // RunClassConstructor runs a static constructor at most once per process, so later
            // calls leave the static options as earlier runs set them. That is why the lines below
            // reset them explicitly.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(FolderSizeCalcMainProcess).TypeHandle);
            // The instance is discarded, so only what the constructor does to the static option
            // values matters.
            new OptionValues();
            OptionValues.error = "";
            OptionValues.SetValues(args);
            // Rows from an earlier run are removed, so Results reflects only the run that follows.
            BuildList.ClearResults();
        }

        internal static string RunOnCommandLine(params string[] args)
        {
            SetOptions(args);
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            // A single newline on standard input answers one pending key or line read, so a run
            // that waits for input cannot block.
            Console.SetIn(new StringReader("\n"));
            // The finally block restores the real console output even if the run throws. Standard
            // input stays redirected.
            try { FolderSizeCalcMainProcess.RunOnCommandLine(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        internal static Dictionary<string, double> Results()
        {
            // Column 0 is the folder name and column 1 the size in the run's unit. ToDictionary
            // throws on a repeated name, so every tree here uses distinct folder names.
            return BuildList.GlobalDataTables.ResultTable.Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => (double)r[1]);
        }

        [Fact]
        public void ExportsTheReportInEachFileType()
        {
            // A holds 1048576 bytes, which is 1 MB, and B holds 524288 bytes, which is 0.5 MB, so
            // the root totals 1.5 MB.
            string root = MakeTree("FSCEXPORT", @"A\a.bin", 1048576, @"B\b.bin", 524288);
            foreach (string type in new[] { "pdf", "xls", "doc", "rtf" })
            {
                string reports = Path.Combine(Application.StartupPath, "Reports");
                // The Reports folder is cleared for each type, so Single finds only the report
                // this run wrote.
                if (System.IO.Directory.Exists(reports)) { System.IO.Directory.Delete(reports, true); }

                RunOnCommandLine("/tofile", "/location:FSCEXPORT", "/filetype:" + type, "/size:M");

                string report = System.IO.Directory.GetFiles(reports).Single();
                // The file name must end in an 8-digit and a 4-digit stamp and the type
                // upper-cased as its extension.
                Assert.Matches(@"FolderSizeCalcReport_\d{8}_\d{4}\." + type.ToUpper() + "$", report);
                string[] lines = File.ReadAllLines(report);
                Assert.Equal("Report for : " + root, lines[0]);
                Assert.Equal("Folder size in MB", lines[1]);
                // Each row is name, size and full path, separated by tabs. A's size is 1048576 /
                // 1048576 = 1.
                Assert.Contains("A\t1\t" + Path.Combine(root, "A"), lines);
                Assert.Contains("B\t0.5\t" + Path.Combine(root, "B"), lines);
                Assert.Contains("FSCEXPORT\t1.5\t" + root, lines);
            }
        }

        [Fact]
        public void LevelsLimitListsEveryFolderUpToThatDepth()
        {
            // Each branch is three folders deep, for example A, then A1, then A1x.
            MakeTree("FSCLEVELS", @"A\A1\A1x\", 0, @"B\B1\B1x\", 0);

            RunOnCommandLine("/tofile", "/location:FSCLEVELS", "/levels:2");

            // With /levels:2 the root and the folders at depths 1 and 2 are listed, while A1x and
            // B1x at depth 3 are not.
            Assert.Equal(new[] { "A", "A1", "B", "B1", "FSCLEVELS" }, Results().Keys.OrderBy(k => k));
        }

        [Fact]
        public void UnreadableFolderAndItsSubtreeAreLeftOutOfListAndSizes()
        {
            // The byte counts are: top.bin 100, OPEN 2000, SUB 30, LOCKED 5000 plus INNER 7, and
            // LOCKEDNOT 400.
            string root = MakeTree("FSCLOCKED", "top.bin", 100, @"OPEN\o.bin", 2000, @"OPEN\SUB\s.bin", 30, @"LOCKED\l.bin", 5000, @"LOCKED\INNER\i.bin", 7, @"LOCKEDNOT\n.bin", 400);
            // Removing every permission makes LOCKED impossible to list, and the finally block
            // below gives them back so later tree rebuilds can delete it.
            Run("chmod", "000 " + Path.Combine(root, "LOCKED"));
            try
            {
                RunOnCommandLine("/tofile", "/location:FSCLOCKED", "/size:B", "/levels:0");
            }
            finally { Run("chmod", "755 " + Path.Combine(root, "LOCKED")); }

            Dictionary<string, double> results = Results();
            // LOCKED and INNER are missing, while LOCKEDNOT is kept even though its name starts
            // the same way.
            Assert.Equal(new[] { "FSCLOCKED", "LOCKEDNOT", "OPEN", "SUB" }, results.Keys.OrderBy(k => k));
            // /levels:0 lists every depth. The root counts 100 + 2000 + 30 + 400 = 2530, so the
            // 5007 bytes under LOCKED are not added.
            Assert.Equal(2530, results["FSCLOCKED"]);
            Assert.Equal(400, results["LOCKEDNOT"]);
            // OPEN counts its own 2000 bytes plus SUB's 30.
            Assert.Equal(2030, results["OPEN"]);
            Assert.Equal(30, results["SUB"]);
        }

        [Fact]
        public void MinAndMaxBoundsAreExclusiveInTheChosenUnit()
        {
            // The sizes are 1, 2 and 3 KB, so the root totals 6 KB.
            MakeTree("FSCBOUNDS", @"S1\f", 1024, @"S2\f", 2048, @"S3\f", 3072);

            RunOnCommandLine("/tofile", "/location:FSCBOUNDS", "/size:K", "/min:1", "/max:3");
            // Both bounds are exclusive: S1 at 1 and S3 at 3 fall out, and the root at 6 is above
            // the maximum.
            Assert.Equal(new[] { "S2" }, Results().Keys);

            RunOnCommandLine("/tofile", "/location:FSCBOUNDS", "/size:K", "/min:2");
            // Above 2 leaves S3 at 3 and the root at 6. S2, which equals 2, is dropped.
            Assert.Equal(new[] { "FSCBOUNDS", "S3" }, Results().Keys.OrderBy(k => k));

            RunOnCommandLine("/tofile", "/location:FSCBOUNDS", "/size:K", "/max:2");
            // Below 2 leaves only S1. The root at 6 is too large.
            Assert.Equal(new[] { "S1" }, Results().Keys);
        }

        [Fact]
        public void PrintsTheCopiesAskedToThePrinter()
        {
            MakeTree("FSCPRINT", @"P\p.bin", 10);
            // The printed job lands as a file in a Printer folder next to the test binaries. The
            // folder is cleared first so Single finds only this job.
            string printer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printer");
            if (System.IO.Directory.Exists(printer)) { System.IO.Directory.Delete(printer, true); }

            RunOnCommandLine("/tofile", "/location:FSCPRINT", "/toprinter", "/copies:2");

            string job = File.ReadAllText(System.IO.Directory.GetFiles(printer).Single());
            // Each copy carries its own "Page 1 of 1" line, so /copies:2 gives two of them.
            Assert.Equal(2, job.Split('\n').Count(l => l.StartsWith("Page 1 of 1")));
            Assert.Contains("Report for : " + Path.Combine(Environment.CurrentDirectory, "FSCPRINT"), job);
        }

        [Fact]
        public void HelpAndEveryErrorShowTheHelpText()
        {
            MakeTree("FSCSWITCHES", "f.bin", 1);
            // /togui given alongside /tofile produces no error text.
            Assert.DoesNotContain("Error", RunOnCommandLine("/tofile", "/location:FSCSWITCHES", "/togui"));

            string help = RunOnCommandLine("/?");
            Assert.Contains("Showing help...", help);
            Assert.Contains("/tofile\t\t\tREQUIRED: Output report to file", help);

            Assert.Contains("Error : Switch unrecognized, please use valid switches", RunOnCommandLine("/bogus"));
            Assert.Contains("Error : To export to file, a drive or folder must be selected.", RunOnCommandLine("/tofile"));
            Assert.Contains("Error : The folder to search must exist.", RunOnCommandLine("/tofile", "/location:NOSUCHFOLDER"));
            // The error message repeats the switch exactly as it was given.
            Assert.Contains("Error : /copies:many has some invalid arguments", RunOnCommandLine("/tofile", "/location:FSCSWITCHES", "/copies:many"));
            // This folder exists, yet a location starting with '*' is reported below as if no
            // location had been given.
            MakeTree("*FSCSWITCHES", "f.bin", 1);
            Assert.Contains("Error : To export to file, a drive or folder must be selected.", RunOnCommandLine("/tofile", "/location:*FSCSWITCHES"));
            // None of the failed runs added result rows.
            Assert.Empty(BuildList.GlobalDataTables.ResultTable.Rows);
        }
    }
}
