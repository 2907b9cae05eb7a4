namespace FolderSizeCalc
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Diagnostics;
    using System.Globalization;
    using FolderSizeCalc.info;

    /// <summary>
    /// Holds the list of options that can be passed
    /// from the commandline
    /// </summary>
    public class optionsPresent
    {
        /// <summary>
        /// Was /debug passed
        /// </summary>
        public bool debug;

        /// <summary>
        /// Was /drive passed, drive will be passed with it as well
        /// </summary>
        public bool drive;
        /// <summary>
        /// Was /size passed, size will be passed with it
        /// </summary>
        public bool size;

        /// <summary>
        /// Was /tofile passed
        /// </summary>
        public bool tofile;

        /// <summary>
        /// Was /filetype passed
        /// </summary>
        public bool fileType;

        /// <summary>
        /// Was /help passed
        /// </summary>
        public bool help;

        /// <summary>
        /// Was /? passed
        /// </summary>
        public bool question;

        /// <summary>
        /// Was /toprinter passed, printer will be passed with it as well
        /// </summary>
        public bool toprinter;

        /// <summary>
        /// Was /copies parameter passed
        /// </summary>
        public bool copies;
        /// <summary>
        /// Was /collate parameter passed
        /// </summary>
        public bool collate;
        /// <summary>
        /// Was /start parameter passed
        /// </summary>
        public bool startPage;
        /// <summary>
        /// Was /stop parameter passed
        /// </summary>
        public bool stopPage;
        /// <summary>
        /// Was /togui passed
        /// </summary>
        public bool togui;
        /// <summary>
        /// Was /location passed
        /// </summary>
        public bool location;
        /// <summary>
        /// Was /min passed
        /// </summary>
        public bool minimum;
        /// <summary>
        /// Was /max passed
        /// </summary>
        public bool maximum;
        /// <summary>
        /// Was /levels passed
        /// </summary>
        public bool levels;
        /// <summary>
        /// Was /Logging Passed
        /// </summary>
        public bool logging;

        /// <summary>
        /// Constructor
        /// </summary>        
        public optionsPresent()
        {
            //wire it up
            debug = false;
            drive = false;
            size = false;
            tofile = false;
            fileType = false;
            help = false;
            question = false;
            toprinter = false;
            copies = false;
            collate = false;
            startPage = false;
            stopPage = false;
            togui = false;
            location = false;
            minimum = false;
            maximum = false;
            levels = false;
            logging = false;
        }
    }

    /// <summary>
    /// Class to hold the initial settings passed from the command line
    /// eg:: fscpa.exe /toprinter /tofile
    /// </summary>
    public class OptionValues
    {

        #region DeclareConsoleStuff
        private const UInt32 ATTACH_PARENT_PROCESS = 0xFFFFFFFF;

        [DllImport("kernel32.dll")]
        private static extern Boolean AllocConsole();

        [DllImport("kernel32.dll")]
        private static extern Boolean FreeConsole();

        [DllImport("kernel32.dll")]
        private static extern Boolean AttachConsole();

        [DllImport("kernel32.dll")]
        private static extern Int32 GetLastError();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool AttachConsole(UInt32 pid);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool AttachConsole(Int32 pid);

        #endregion DeclareConsoleStuff



        #region VariableDeclarations
        //Declare all the variables
        /// <summary>
        ///  Flag to show the options that were present on the command line
        /// </summary>        
        public static optionsPresent present;
        private static bool attend;
        private static bool print;
        private static bool file;
        private static DirectoryInfo location;
        private static string printer;
        private static int copy;
        private static bool col;
        private static int start;
        private static int stop;
        private static string disp;
        private static string ext;
        private static bool window;
        private static Int64 min;
        private static Int64 max;
        private static Int32 levelNum;

        #endregion

        #region Properties

        /// <summary>
        /// Is the Program running in debug mode
        /// </summary>
        public static bool debugMode
        {
            get
            {
                // Debug mode comes from ProjectInfo.testing, not from a /debug switch;
                // present.debug is never set here.
                return FolderSizeCalc.info.ProjectInfo.testing;
            }
        }

        /// <summary>
        /// if the program is running unattended or not
        /// </summary>
        public static bool unattended
        {
            get
            {
                return attend;
            }
            set
            {
                attend = value;
            }
        }
        /// <summary>
        /// Is the option to print to printer enabled, by default it's false
        /// </summary>
        public static bool toprinter
        {
            get
            {
                return print;
            }
            set
            {
                print = value;
            }
        }
        /// <summary>
        /// Is the option to export to a file enabled, by default it's false
        /// </summary>
        public static bool tofile
        {
            get
            {
                return file;
            }
            set
            {
                file = value;
            }
        }
        /// <summary>
        /// The drive or folder that the program will scan for directories.
        /// </summary>
        public static DirectoryInfo searchLocation
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }
        /// <summary>
        /// The name of the digital printer to use.
        /// </summary>
        public static string printerName
        {
            get
            {
                return printer;
            }
            set
            {
                printer = value;
            }
        }
        /// <summary>
        /// The number of copies to print for a print run.
        /// </summary>
        public static int copies
        {
            get
            {
                return copy;
            }
            set
            {
                copy = value;
            }
        }
        /// <summary>
        /// Does the printing need to be  done collated 
        /// </summary>
        public static bool collate
        {
            get
            {
                return col;
            }
            set
            {
                col = value;
            }
        }
        /// <summary>
        /// Which page to start printing  from.  eg print a few pages of a preview.  
        /// </summary>
        public static int pageStart
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }
        /// <summary>
        /// Which page to stop printing at.  Used in association with pageStart target printing of the preview
        /// </summary>
        public static int pageStop
        {
            get
            {
                return stop;
            }
            set
            {
                stop = value;
            }
        }
        /// <summary>
        /// What unit to display sizes in.  Can be B,K,M or G
        /// </summary>
        public static string size
        {
            get
            {
                return disp;
            }
            set
            {
                disp = value;
            }
        }
        /// <summary>
        /// The filetype to export to, if export is done.
        /// </summary>
        public static string fileType
        {
            get
            {
                return ext;
            }
            set
            {
                ext = value;
            }
        }

        /// <summary>
        /// Show the gui or not
        /// </summary>
        public static bool togui
        {
            get
            {
                return window;
            }
            set
            {
                window = value;
            }
        }

        /// <summary>
        /// The min size to use in searching criteria
        /// </summary>
        public static Int64 minimum
        {
            get
            {
                return min;
            }
            set
            {
                min = value;
            }
        }
        /// <summary>
        /// The max size to use in searching criteria
        /// </summary>
        public static Int64 maximum
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }

        /// <summary>
        /// The number of folder levels to use in searching criteria
        /// </summary>
        public static Int32 levels
        {
            get
            {
                return levelNum;
            }
            set
            {
                levelNum = value;
            }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public OptionValues()
        {
            //wire up the default settings -- this could be tricksey
            //set the defaults data points
            collate = false;
            unattended = false;
            // The constructor writes static fields, so creating any instance resets the shared
            // options, including those already parsed by SetValues. Run it before SetValues, not
            // after.
            printerName = DefaultPrinterName();
            copies = 1;
            // Defaults: one copy, no page range (0 to 0), size in kilobytes, PDF export, no size
            // limits (0) and one folder level.
            location = null;
            pageStart = 0;
            pageStop = 0;
            size = "K";
            window = false;
            print = false;
            file = false;
            ext = "PDF";
            min = 0;
            max = 0;
            levels = 1;
        }//end Constructor

        /// <summary>
        /// Returns a string of the Default Printer Name
        /// </summary>
        /// <returns>returns a  string of the default printer name, an empty string on failure.</returns>
        public static string DefaultPrinterName()
        {

            // Returns the default printer's name, or an empty string if reading it throws; the
            // failure is logged.
            string strDefault = null;
            System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
            try
            {
                strDefault = printerSettings.PrinterName;
            }
            catch (Exception e_error)
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "DefaultPrinterName", e_error, LogPriority.Error);
                strDefault = "";
            }
            finally
            {
                printerSettings = null;
            }
            return strDefault;
        }//end DefaultPrinterName

        /// <summary>
        /// Sets the Output state of the program
        /// </summary>
        /// <param name="optionSelected">the end destination of the program run, gui,printer,file</param>
        public static void SetOutput(OutputEnum optionSelected)
        {
            // All three destinations are cleared first so exactly one is true afterwards; an
            // unlisted value leaves all three false.
            tofile = false;
            toprinter = false;
            togui = false;
            switch (optionSelected)
            {
                case OutputEnum.File:
                    tofile = true;
                    break;
                case OutputEnum.Print:
                    toprinter = true;
                    break;
                case OutputEnum.Grid:
                    togui = true;
                    break;
                default:
                    break;
            }
        }//end SetOutput


        /// <summary>
        /// Set the values from the args array to their respective global
        /// properties
        /// </summary>
        /// <param name="args">The array of command-line arguments</param>
        public static void SetValues(string[] args)
        {
            //diagnostic dump
            if (debugMode)
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "SetValues", "Options Selected:", LogPriority.Info);
                foreach (string param in args)
                {
                    // Arguments are written one per log line so that the exact text of each switch
                    // can be seen.
                    Log.WriteToLog(ProjectInfo.ProjectLog, "SetValues", param, LogPriority.Info);
                }

            }//end if Debug mode

            // Any argument at all, even /togui, marks the run as unattended.
            if (args.Length > 0)
            {
                unattended = true;
            }


            //Default to the gui if nothing is passed by the commandline
            CheckSwitches(args);

        }//end SetValues


        /// <summary>
        /// Parses each argument into the static options and records problems in error. Processing
        /// continues after most bad values, so error shows only the last problem found.
        /// </summary>
        private static void CheckSwitches(string[] args)
        {

            if (args.Length > 0)
            {

                // present is created only when arguments exist; with no arguments it stays null,
                // so callers must check the argument count before reading it.
                present = new optionsPresent();
                string switchToCheck = "";
                //Check all the switches

                if (debugMode)
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "SetValues", "Checking Switches", LogPriority.Info);
                }

                try
                {
                    foreach (string arg in args)
                    {

                        switchToCheck = arg;

                        // For "/?" this sets a message, but the "/?" branch further down marks
                        // help as present and replaces the message with "Showing help...".
                        if (arg == "/?")
                        {
                            error = "No valid arguments.";

                        }//end if - command line arguments check for /?
                        else
                        {
                            // Only the first four characters, uppercased, decide whether the
                            // switch belongs to a known family; the full spelling and any value
                            // after the colon are checked further down, so a prefix match here
                            // sets no option.
                            string switcharg = arg.Length < 4 ? arg : arg.Substring(0, 4);

                            switcharg = switcharg.ToUpper();

                            switch (switcharg)
                            {

                                case "/TOF":
                                case "/HEL":
                                case "/FIL":
                                case "/SIZ":
                                case "/DRI":
                                case "/LOC":
                                case "/MIN":
                                case "/MAX":
                                case "/LEV":
                                case "/TOP":
                                case "/TOG":
                                case "/COP":
                                case "/COL":
                                case "/STA":
                                case "/STO":

                                    if (debugMode)
                                    {
                                        Log.WriteToLog(ProjectInfo.ProjectLog, "CheckSwitches", "Possible Valid Option:" + switcharg, LogPriority.Info);
                                        Console.WriteLine("Possible Valid Option:" + switcharg);
                                    }
                                    break;

                                default:
                                    error = "Switch unrecognized, please use valid switches";
                                    break;

                            }//end switch

                        }

                        // Every value parsed below is cut from this uppercased copy, so printer
                        // names, folder paths and file types are stored in upper case, e.g.
                        // "/toprinter:Laser1" stores "LASER1".
                        string checkCaseArg = arg.ToUpper();

                        if (checkCaseArg == "/COLLATE")
                        {
                            OptionValues.collate = true;
                        }
                        else if (checkCaseArg == "/TOGUI")
                        {
                            OptionValues.togui = true;
                        }
                        else if (checkCaseArg == "/TOPRINTER")
                        {
                            OptionValues.unattended = true;
                            OptionValues.toprinter = true;
                            // A bare /toprinter clears the printer name rather than keeping the
                            // default printer; a name comes only from the /toprinter:name form.
                            OptionValues.printerName = "";
                        }
                        else if (checkCaseArg == "/DRIVE")
                        {
                            error = "/drive requires a disk letter.  eg /drive:C";
                        }
                        else if (checkCaseArg == "/FILETYPE")
                        {
                            error = "/filetype requires an extension. Valid values are xls,pdf,rtf or doc.  Default is pdf.  eg /filetype:xls";
                        }
                        else if (checkCaseArg == "/TOFILE")
                        {
                            OptionValues.unattended = true;
                            OptionValues.tofile = true;
                            // Only /tofile records present.tofile; /togui and /collate set their
                            // option but leave their present flags false.
                            OptionValues.present.tofile = true;
                        }
                        else if (checkCaseArg == "/COPIES")
                        {
                            error = "/copies requires a number.  eg /copies:3";
                        }
                        else if (checkCaseArg == "/START")
                        {
                            error = "/start requires a number.  eg /start:4";
                        }
                        else if (checkCaseArg == "/STOP")
                        {
                            error = "/stop requires a number.  eg /stop:10";
                        }
                        else if (checkCaseArg == "/SIZE")
                        {
                            error = "/size requires a letter B,K,M, or G.  eg /size:K";
                        }
                        else if (checkCaseArg == "/LOCATION")
                        {
                            error = "/location requires a valid folder eg /location:\"C:\\Documents and Settings\"";
                        }
                        else if (checkCaseArg == "/MIN")
                        {
                            error = "/min requires a value  eg /min:1024";
                        }
                        else if (checkCaseArg == "/MAX")
                        {
                            error = "/max requires a value  eg /max:1024";
                        }
                        else if (checkCaseArg == "/LEVELS")
                        {
                            error = "/levels requires a value eg /levels:4";
                        }
                        //Always show help if it is on the command line
                        else if (checkCaseArg == "/?")
                        {
                            present.help = true;
                            error = "Showing help...";
                        }
                        else if (checkCaseArg == "/HELP")
                        {
                            present.help = true;
                            error = "Showing help...";
                        }

                        // The value form of /toprinter is tested before the other value switches;
                        // when it matches, the else block is skipped for this argument.
                        if (checkCaseArg.IndexOf("/TOPRINTER:") == 0)
                        {
                            OptionValues.unattended = true;
                            OptionValues.toprinter = true;
                            // 11 is the length of "/TOPRINTER:", so "/TOPRINTER:LASER1" yields
                            // "LASER1".
                            string printerToCheck = checkCaseArg.Substring(11, checkCaseArg.Length - 11);
                            OptionValues.printerName = printerToCheck;
                            OptionValues.present.toprinter = true;
                        }
                        else
                        {
                            //Perform extended syntax checking

                            //Check types
                            if (checkCaseArg.IndexOf("/FILETYPE:") == 0)
                            {

                                // 10 is the length of "/FILETYPE:"; exactly three characters
                                // follow, so "/FILETYPE:PDFX" still yields "PDF".
                                string fileTypeArg = checkCaseArg.Substring(10, 3);

                                switch (fileTypeArg)
                                {
                                    case "PDF":
                                    case "XLS":
                                    case "RTF":
                                    case "DOC":
                                        OptionValues.fileType = fileTypeArg;
                                        OptionValues.present.fileType = true;
                                        break;
                                    default:
                                        error = "/filetype has four valid values. pdf,xls,rtf or doc";
                                        break;
                                }//end switch

                            }
                            if (checkCaseArg.IndexOf("/COPIES:") == 0)
                            {

                                // 8 is the length of "/COPIES:", so "/COPIES:3" yields "3".
                                string copystring = checkCaseArg.Substring(8, checkCaseArg.Length - 8);

                                // This parse has no local catch, so a non-numeric count falls
                                // through to the outer catch, which reports it and ends the loop.
                                OptionValues.copies = Convert.ToInt32(copystring, CultureInfo.CurrentCulture);

                                OptionValues.present.copies = true;

                            }

                            if (checkCaseArg.IndexOf("/DRIVE:") == 0)
                            {
                                // 7 is the length of "/DRIVE:", and only one character is kept, so
                                // "/DRIVE:CD" gives "C" and a search root of "C:\".
                                string drivetext = checkCaseArg.Substring(7, 1);
                                bool validString = CheckForInvalidChars(drivetext);

                                if (validString == true)
                                {
                                    DirectoryInfo searchLocationString = new DirectoryInfo(drivetext + ":\\");
                                    OptionValues.searchLocation = searchLocationString;
                                    OptionValues.present.drive = true;
                                    // Skips the remaining checks for this argument, since it has
                                    // been fully handled.
                                    continue;
                                }
                                else
                                {
                                    error = "/drive has some invalid characters";
                                }
                            }

                            // /START and /STOP are mutually exclusive per argument; each argument
                            // holds only one of them.
                            if (checkCaseArg.IndexOf("/START:") == 0)
                            {

                                // 7 is the length of "/START:", so "/START:4" yields "4".
                                string startpagestring = checkCaseArg.Substring(7, checkCaseArg.Length - 7);

                                OptionValues.pageStart = Convert.ToInt32(startpagestring, CultureInfo.CurrentCulture);
                                OptionValues.present.startPage = true;

                            }
                            else if (checkCaseArg.IndexOf("/STOP:") == 0)
                            {

                                // 6 is the length of "/STOP:", so "/STOP:10" yields "10".
                                string stoppagestring = checkCaseArg.Substring(6, checkCaseArg.Length - 6);

                                OptionValues.pageStop = Convert.ToInt32(stoppagestring, CultureInfo.CurrentCulture);
                                OptionValues.present.stopPage = true;

                            }

                            if (checkCaseArg.IndexOf("/SIZE:") == 0)
                            {

                                // Only the first character after "/SIZE:" is read, so "/SIZE:KB"
                                // is accepted as "K".
                                string sizechecktype = checkCaseArg.Substring(6, 1);



                                if (sizechecktype == "B" || sizechecktype == "K" || sizechecktype == "M" || sizechecktype == "G")
                                {
                                    OptionValues.size = sizechecktype;
                                    OptionValues.present.size = true;
                                }
                                else
                                {
                                    error = "/size has four valid values B,K,M or G";
                                }

                            }


                            if (checkCaseArg.IndexOf("/LOCATION:") == 0)
                            {
                                // 10 is the length of "/LOCATION:"; the rest of the argument is
                                // taken as the path, e.g. "/LOCATION:D:\DATA" gives "D:\DATA".
                                int pathLength = checkCaseArg.Length - 10;
                                string searchLocationString = checkCaseArg.Substring(10, pathLength);

                                // Colons and backslashes are not among the checked characters, so
                                // ordinary drive paths pass this test.
                                bool validString = CheckForInvalidChars(searchLocationString);

                                if (validString == true)
                                {
                                    DirectoryInfo searchLocationStore = new DirectoryInfo(searchLocationString);
                                    OptionValues.searchLocation = searchLocationStore;
                                    OptionValues.present.location = true;
                                    // /location and /drive both write searchLocation, so whichever
                                    // comes later on the command line wins.
                                    continue;
                                }
                                else //if invalid chars present say so
                                {
                                    error = "/location has some invalid characters";
                                }
                            }
                            if (checkCaseArg.IndexOf("/MIN:") == 0)
                            {
                                int minlength = checkCaseArg.Length - 5;
                                string minnum = checkCaseArg.Substring(5, minlength);
                                // If parsing fails, the minimum stays 0, and it is still recorded
                                // as present; the message in error is the only sign of the
                                // failure.
                                Int64 minimumArg = 0;
                                //try to convert the value if it's bad inform us
                                try
                                {
                                    minimumArg = Convert.ToInt64(minnum, CultureInfo.CurrentCulture);
                                }
                                catch (FormatException)
                                {
                                    error = "/min has some invalid arguments";
                                }
                                OptionValues.minimum = minimumArg;
                                OptionValues.present.minimum = true;
                            }
                            else if (checkCaseArg.IndexOf("/MAX:") == 0)
                            {
                                int maxlength = checkCaseArg.Length - 5;
                                string maxnum = checkCaseArg.Substring(5, maxlength);
                                // Same rule as /min: a bad value leaves 0 in place but still marks
                                // the switch present.
                                Int64 maximumArg = 0;
                                try
                                {
                                    maximumArg = Convert.ToInt64(maxnum, CultureInfo.CurrentCulture); //catch exception
                                }
                                catch (FormatException)
                                {
                                    error = "/max has some invalid arguments";
                                }
                                OptionValues.maximum = maximumArg;

                                OptionValues.present.maximum = true;
                            }
                            else if (checkCaseArg.IndexOf("/LEVELS:") == 0)
                            {
                                int levelLength = checkCaseArg.Length - 8;
                                string levelString = checkCaseArg.Substring(8, levelLength);
                                // A bad value leaves 0 levels in place and still marks /levels
                                // present.
                                Int32 levelArg = 0;
                                try
                                {
                                    levelArg = Convert.ToInt32(levelString, CultureInfo.CurrentCulture); //catch exception
                                }
                                catch (FormatException)
                                {
                                    error = "/levels has some invalid arguments - use only integers";
                                }
                                OptionValues.levels = levelArg;

                                OptionValues.present.levels = true;
                            }

                        }//end else - check if the string contains toprinter:

                    }//end foreach - command line arguments

                    // These cross checks run after the loop because the switches may come in any
                    // order. error holds one message, so each later assignment replaces an earlier
                    // one, and only the last problem found is kept.
                    if (present.tofile == true && present.drive == false && present.location == false)
                    {
                        error = "To export to file, a drive or folder must be selected.";

                        if (debugMode)
                        {
                            Log.WriteToLog(ProjectInfo.ProjectLog, "CheckSwitches", "Cancel the run, /tofile with no /drive", LogPriority.Info);
                        }
                    }

                    // A drive or folder is accepted only together with /tofile; the two checks
                    // enforce this rule in both directions.
                    if (present.drive == true || present.location == true)
                    {
                        //How the heck can a drive letter, or folder be selected without an export?
                        if (present.tofile == false)
                        {
                            error = "To scan a folder or drive from commandline, the export to file option must also be present.";

                            if (debugMode)
                            {
                                Log.WriteToLog(ProjectInfo.ProjectLog, "CheckSwitches", "Cancel the run, /drive with no /tofile", LogPriority.Info);
                            }
                        }
                    }

                    // Exists queries the file system, so the answer reflects the disk at parse
                    // time; with no /drive or /location, searchLocation is null and this check is
                    // skipped.
                    if (searchLocation != null && !searchLocation.Exists)
                    {
                        error = "The folder to search must exist.";
                        if (debugMode)
                        {
                            Log.WriteToLog(ProjectInfo.ProjectLog, "CheckSwitches", "Cancel the run, /location does not exist", LogPriority.Info);
                        }
                    }

                }
                catch (Exception e_error)
                {
                    // Any exception thrown during parsing stops the remaining arguments and the
                    // cross checks, and the argument is reported in error. It is logged only in
                    // debug mode, and the options set so far are kept.
                    error = switchToCheck + " has some invalid arguments";
                    if (debugMode)
                    {
                        Log.WriteToLog(ProjectInfo.ProjectLog, switchToCheck, e_error, LogPriority.Info);
                    }
                }

                if (debugMode)
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "SetValues", "All Switches Checked", LogPriority.Info);
                }

            }
            else
            {

                Log.WriteToLog(ProjectInfo.ProjectLog, "CheckSwitches", " No Switches found, loading default options ", LogPriority.Info);
                // With no arguments the run defaults to the GUI, and present is not created.
                OptionValues.togui = true;

            }


        }//end CheckSwitches

        /// <summary>
        /// Returns true unless one of the listed characters appears in the text; it does not check
        /// length or whether the path exists.
        /// </summary>
        private static bool CheckForInvalidChars(string filename)
        {
            //if true than it seems valid
            bool validPath = true;
            int charcheck = 0;

            //Checking for Invalid Characters Begin
            //  The 'Regular Expressions' method of validating characters and length limits is not reliable
            //    It can produce false positives and false negatives

            //if this character is found, flag it as invalid.
            charcheck = filename.IndexOf("\"");

            if (charcheck >= 0)
            {
                validPath = false;
            }

            charcheck = filename.IndexOf("?");

            if (charcheck >= 0)
            {
                validPath = false;
            }

            charcheck = filename.IndexOf("|");

            if (charcheck >= 0)
            {
                validPath = false;
            }

            charcheck = filename.IndexOf("/");

            if (charcheck >= 0)
            {
                validPath = false;
            }

            charcheck = filename.IndexOf("<");
            if (charcheck >= 0)
            {
                validPath = false;
            }

            charcheck = filename.IndexOf(">");
            if (charcheck >= 0)
            {
                validPath = false;
            }

            charcheck = filename.IndexOf("*");
            if (charcheck >= 0)
            {
                validPath = false;
            }

            //Checking for Invalid Characters End

            return validPath;

        }//end CheckForInvalidChars

        /// <summary>
        /// Holds an occurring error if present
        /// </summary>
        public static string error = "";
    }//end OptionValues
}//end FolderSizeCalc
