/*
 * Keeps the installation record in an encrypted file inside a folder whose path is read from the
 * registry. The record holds the trial start date, user, code, last run time and version. The
 * constructor loads the single InstallationData row from that file into a static dataset shared by
 * every instance, or fills in placeholder values when the file is absent. NewInstall,
 * UpgradeRegistrationFileToCurrentVersion and UpdateRunTime change the fields and then call the
 * instance WriteXML, which copies them into the dataset, serialises it as XML and replaces the
 * file. Every writing path does nothing unless it is given the CreateUserWithTrial hash string.
 */
using System;
using System.IO;
using FolderSizeCalc.info;
//data
using FolderSizeCalc.info.data;
using System.Windows.Forms;

namespace FolderSizeCalc
{
    /// <summary>
    /// Encrypted file holding the installation and registration data.
    /// </summary>
    public class RegistrationFile
    {

        /// <summary>
        /// Read once from the registry when the class is first used; the read, write, delete and
        /// Exists paths are all built from this value.
        /// </summary>
        private static string codeFolder = RegFunctions.ReadRegistryKey(RegKeyEnum.FilesFolders);

        public static string CodeFolder
        {
            get
            {
                return codeFolder;
            }
            set
            {
                // If the new path does not exist, the old folder is kept and the change is
                // silently dropped; an invalid path string throws inside DirectoryInfo, and that
                // error is logged as a warning rather than passed to the caller.
                try
                {
                    // check if valid path
                    DirectoryInfo test = new DirectoryInfo(value);
                    if (test.Exists)
                    {
                        codeFolder = value;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "CodeFolder Set", ex, LogPriority.Warning);
                }
            }
        }

        private static string codeFile = "fscusr.dll";
        private DateTime installRegDate;
        private string user;
        private string code;
        private DateTime runtime;
        private string version;
        private static Random random = new Random();
        /// <summary>
        /// Shared by all instances and by the static WriteXML. The constructor reloads it and the
        /// instance WriteXML edits its first row, so whichever object touched it last decides what
        /// gets saved.
        /// </summary>
        private static FSCData_Current FileData = new FSCData_Current();

        #region CodeFile
        public static string CodeFile
        {
            get
            {
                return codeFile;
            }
        }
        #endregion

        #region TrialStartDate
        public DateTime TrialStartDate
        {
            get
            {
                return installRegDate;
            }
        }
        #endregion

        #region User
        public string User
        {
            get
            {
                return user;
            }
        }
        #endregion

        #region NewInstall
        public void NewInstall(string inputData)
        {
            // The result is used only for the log line; the condition below computes the same
            // index again.
            int test = inputData.IndexOf(ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial));

            Log.WriteToLog(ProjectInfo.ProjectLog, "NewInstall", "Test Value : " + test.ToString());

            // The hash must sit at index 0 of inputData. The whole of inputData is then passed to
            // WriteXML, which requires an exact match, so any extra text after the hash makes that
            // write log "The hash is wrong" and save nothing.
            if (inputData.IndexOf(ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial)) == 0)
            {
                user = "TrialUser";
                code = "TrialUser";
                installRegDate = DateTime.Now;
                runtime = DateTime.Now;
                version = ProjectInfo.Version;

                WriteXML(inputData);
            }
            else
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "NewInstall", "The hash is wrong.", LogPriority.Error);
            }
        }
        #endregion

        #region Code
        public string Code
        {
            get
            {
                return code;
            }
        }
        #endregion

        #region LASTRUNTIME
        public DateTime LASTRUNTIME
        {
            get
            {
                return runtime;
            }
        }
        #endregion

        #region Version
        public string Version
        {
            get
            {
                return version;
            }
        }
        #endregion

        #region Exists
        public bool Exists
        {
            get
            {
                // The path is built again on every call, so a change to CodeFolder takes effect at
                // once.
                FileInfo fi = new FileInfo(CodeFolder + "\\" + CodeFile);
                if (fi.Exists == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region Constructor
        public RegistrationFile()
        {
            if (Exists == true)
            {
                try
                {
                    // Read Xml in a DataSet
                    string xmlString = "";

                    try
                    {
                        xmlString = ReadCodeFile();
                        // If reading or parsing fails, the error is only logged and execution
                        // continues. With no row loaded, Rows[0] below then throws, and the outer
                        // handler takes over.
                        FileData.Clear();

                        StringReader tr = new StringReader(xmlString);
                        Log.WriteToLog(ProjectInfo.ProjectLog, "Registration File content", xmlString);
                        FileData.ReadXml(tr);
                    }
                    catch (FormatException formatEx)
                    {
                        Log.WriteToLog(ProjectInfo.ProjectLog, "RegistrationFile", formatEx, LogPriority.Error);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteToLog(ProjectInfo.ProjectLog, "RegistrationFile", ex, LogPriority.Error);

                    }

                    // Access Table named "InstallationData"
                    FSCData_Current.InstallationDataRow drFSC = (FSCData_Current.InstallationDataRow)FileData.InstallationData.Rows[0];
                    // Read All Values

                    installRegDate = Convert.ToDateTime(drFSC[0]);
                    // Columns are read by position: 0 is the install date, 1 the user, 2 the
                    // encrypted code, 3 the last run time (which may be null) and 4 the version.
                    // Both WriteXML methods write them in this same order.
                    user = drFSC[1].ToString();
                    code = DecryptXMLStringValue(drFSC[2].ToString());

                    // The instance WriteXML stores dates as long date strings, so a value read
                    // back here has no time of day; only a missing value gets the current time.
                    if (drFSC[3] == DBNull.Value)
                    {
                        runtime = DateTime.Now;
                    }
                    else
                    {
                        runtime = Convert.ToDateTime(drFSC[3]);
                    }

                    version = drFSC[4].ToString();

                    //if old version # on reg file, update to new one
                    if (version == "" || version == null || version != ProjectInfo.Version)
                    {
                        // Any difference from the running version, including an empty one,
                        // rewrites the file with the current version and a fresh run time, keeping
                        // the other fields as loaded.
                        UpgradeRegistrationFileToCurrentVersion();
                    }

                }
                catch (Exception ex)
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "Registration File Constructor", ex, LogPriority.Error);
                    // Any failure in loading, including a missing row or a date that will not
                    // parse, ends here with a reinstall message and a call to Application.Exit.
                    MessageBox.Show(
                    "An important part of your installation is missing, please re-run your installer to continue.",
                        "Installer error"
                    );
                    Application.Exit();
                }
            }
            else
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "RegistrationFile Constructor", "No file found in : " + codeFolder);
                // These placeholders are held only in memory; nothing is written, so Exists stays
                // false until one of the writing methods runs.
                code = "";
                installRegDate = Convert.ToDateTime("1/1/1900");
                runtime = DateTime.Now;
                user = "TrialUser";
                version = ProjectInfo.Version;
            }
        }
        #endregion

        #region UpgradeRegistrationFileToCurrentVersion
        public void UpgradeRegistrationFileToCurrentVersion()
        {
            Log.WriteToLog(ProjectInfo.ProjectLog, "UpgradeRegistrationFileToCurrentVersion", "upgrading registration file to current version");

            runtime = DateTime.Now;
            version = ProjectInfo.Version;
            // The hash argument only passes WriteXML's gate; the values written come from this
            // object's fields.
            WriteXML(ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial));
        }
        #endregion

        #region UpdateRunTime
        public void UpdateRunTime()
        {
            Log.WriteToLog(ProjectInfo.ProjectLog, "UpdateRunTime", "updating registration file for run time");

            runtime = DateTime.Now;
            // Only the run time changes; the whole file is still rewritten from the shared
            // dataset.
            WriteXML(ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial));
        }
        #endregion

        #region DeleteRegistrationFileAndFolder
        public static void DeleteRegistrationFileAndFolder()
        {
            try
            {
                // Deletes the whole folder recursively, not just the code file. Any failure, such
                // as a folder that is already gone, is swallowed.
                DirectoryInfo di = new DirectoryInfo(codeFolder);
                di.Delete(true);
            }
            catch
            {
            }
        }
        #endregion

        #region WriteXML
        /// <summary>
        /// Builds a new dataset with one row from values: [0] is date text, [1] the user, [2] the
        /// plain code (encrypted here), [3] the run time and [4] the version. It writes nothing
        /// unless there are exactly five values and the hash matches exactly. FileData is replaced,
        /// so existing instances keep their own fields, but their later writes start from this new
        /// row.
        /// </summary>
        public static void WriteXML(string[] values, string hash)
        {
            string content = "";
            try
            {
                // The & operator evaluates both sides, so a null values array throws here and the
                // error is logged by the catch below.
                if (values.Length == 5 & hash == ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial))
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXML", "Starting with correct values...");
                    FileData = new FSCData_Current();
                    FileData.InstallationData.Clear();
                    // Save Table
                    FileData.AcceptChanges();

                    // Access Table named "InstallationData"
                    FSCData_Current.InstallationDataRow drFSC = (FSCData_Current.InstallationDataRow)FileData.InstallationData.NewRow();
                    // Now set all the columns

                    drFSC[0] = Convert.ToDateTime(values[0]);
                    drFSC[1] = values[1];
                    drFSC[2] = EncryptXMLStringValue(values[2].ToString());
                    // Run time and version are stored exactly as given, with no date conversion,
                    // unlike column 0.
                    drFSC[3] = values[3];
                    drFSC[4] = values[4];

                    FileData.InstallationData.Rows.Add(drFSC);
                    // Save the Table
                    FileData.AcceptChanges();
                    Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXML", "Values declared!");
                    // Save File
                    StringWriter tw = new StringWriter();

                    FileData.WriteXml(tw);

                    content = tw.ToString();

                    Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXML", "FileData : " + content);

                    WriteCodeFile(content);
                    Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXML", "WriteCodeFile Executed!");
                }
                else
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXML", "Wrong number of values, or the hash is wrong", LogPriority.Error);
                }
            }
            catch (Exception ex)
            {

                Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXML", ex, LogPriority.Error);
            }
        }
        #endregion

        #region WriteXML
        /// <summary>
        /// Copies this object's fields into the shared dataset and saves it. Row 0 is reused when
        /// exactly one row exists; otherwise a new row is built and added.
        /// </summary>
        public void WriteXML(string hash)
        {
            string content = "";

            try
            {
                if (hash == ProjectInfo.Hash(WebServiceHashEnum.CreateUserWithTrial))
                {

                    FSCData_Current.InstallationDataRow drFSC;

                    if (FileData.InstallationData.Rows.Count == 1)
                    {
                        drFSC = (FSCData_Current.InstallationDataRow)FileData.InstallationData.Rows[0];
                    }
                    else
                    {
                        // An empty table gets its first row here. With two or more rows, another
                        // row is added, but the constructor reads only row 0.
                        drFSC = FileData.InstallationData.NewInstallationDataRow();
                    }

                    // Now set all the columns

                    drFSC[0] = installRegDate.ToLongDateString();
                    drFSC[1] = user;
                    drFSC[2] = EncryptXMLStringValue(code);
                    // The time of day is dropped here; the constructor parses the text back with
                    // Convert.ToDateTime.
                    drFSC[3] = runtime.ToLongDateString();
                    drFSC[4] = version;

                    if (FileData.InstallationData.Rows.Count == 1)
                    {

                        // Row 0 was edited in place, so committing is all that is needed; adding
                        // it again would fail because it already belongs to the table.
                        FileData.AcceptChanges();

                    }
                    else
                    {
                        FileData.InstallationData.Rows.Add(drFSC);
                        // Save the Table
                        FileData.AcceptChanges();
                    }

                    // Save File
                    StringWriter tw = new StringWriter();

                    // The XML is built in memory and then handed to WriteCodeFile, which encrypts
                    // it when writing it to disk.
                    FileData.WriteXml(tw);

                    content = tw.ToString();

                    WriteCodeFile(content);
                }
                else
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXMLToRegFile", "The hash is wrong.", LogPriority.Error);
                }
            }
            catch (Exception ex)
            {

                Log.WriteToLog(ProjectInfo.ProjectLog, "WriteXMLToRegFile", ex, LogPriority.Error);
            }
        }
        #endregion

        #region ReadCodeFile

        private static string ReadCodeFile()
        {
            string fileFolder = codeFolder + "\\" + codeFile;

            Log.WriteToLog(ProjectInfo.ProjectLog, "ReadCodeFile", "Reading File : " + fileFolder);

            // Returns the decrypted text that the constructor parses as dataset XML; exceptions
            // pass up to the constructor's handlers.
            return Encryption.ReadFile(fileFolder);

        }

        #endregion

        #region WriteCodeFile

        private static void WriteCodeFile(string Data)
        {
            string fileFolder = codeFolder + "\\" + codeFile;
            try
            {
                //create directory if it does not exist
                DirectoryInfo di = new DirectoryInfo(codeFolder);
                // Creating the folder first lets the first write on a fresh install succeed.
                if (!di.Exists)
                {
                    di.Create();
                }

                Log.WriteToLog(ProjectInfo.ProjectLog, "WriteCodeFile", "Writing to File : " + fileFolder);
                Log.WriteToLog(ProjectInfo.ProjectLog, "WriteCodeFile", "Writing Data : " + Data);
                //remove file if alredy exists
                FileInfo fi = new FileInfo(fileFolder);
                // The old file is deleted before the new one is written. If Encryption.WriteFile
                // then fails, the error is only logged and no file remains, so Exists becomes
                // false.
                if (fi.Exists)
                {
                    fi.Delete();
                }

                // write encrypted file
                Encryption.WriteFile(fileFolder, Data);
            }
            catch (Exception ex)
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "WriteCodeFile", ex, LogPriority.Error);
            }
        }

        #endregion

        #region EncryptXMLStringValue
        private static string EncryptXMLStringValue(string valueToEncrypt)
        {
            // Only the code column goes through this string encryption; WriteCodeFile then
            // encrypts the whole XML once more.
            return StringEncryption.Encrypt(valueToEncrypt);
        }
        #endregion

        #region DecryptXMLStringValue
        private static string DecryptXMLStringValue(string valueFromFile)
        {

            // Reverses EncryptXMLStringValue for the code column only; a value that will not
            // decrypt throws into the constructor's outer handler.
            return StringEncryption.Decrypt(valueFromFile);
        }
        #endregion

        #region Writedebug
        private static void WriteDebug(string caller, string message)
        {
            Log.WriteToLog(ProjectInfo.ProjectLog, caller, message);
        }
        #endregion
    }
}
