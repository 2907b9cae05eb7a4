/*
 * Decides whether the program may run. It is allowed while the 30-day trial recorded in the
 * registration file is running, and after that only if the licence check passes. Static
 * initialisation creates a single RegistrationFile when the class is first used, and every check
 * reads that object. Its Exists property looks at the disk each time, but its dates, user and code
 * stay as they were loaded.
 */
using System;
using System.IO;
using FolderSizeCalc.info;
using FolderSizeCalc.info.data;
using System.Web.Security;


namespace FolderSizeCalc
{
    /// <summary>
    /// Licence and trial state of the program.
    /// </summary>
    public class RegistrationInfo
    {
        private static string key = "";
        private static string HASHVALUE = "";
        private static string MachineInfo = SystemInfo.GetSystemInfo();
        private static RegistrationFile regFile = new RegistrationFile();


        #region OPTIONS
        /// <summary>
        /// Check if options are enabled
        /// </summary>
        public static bool options = false;
        #endregion

        #region PRINT
        /// <summary>
        /// Check if print is enabled
        /// </summary>
        public static bool print = false;
        #endregion

        #region SAVE
        /// <summary>
        /// Check if save is enabled
        /// </summary>
        public static bool save = false;
        #endregion

        #region UPDATES
        /// <summary>
        /// Check if updates are enabled
        /// </summary>
        public static bool updates = false;
        #endregion

        #region COMMANDLINE
        /// <summary>
        /// Check if commandline is enabled
        /// </summary>
        public static bool commandline = false;
        #endregion

        #region Check if registered
        /// <summary>
        /// Builds key from the registry code in upper case, a dash and the decrypted code from the
        /// file. It then hashes the stored user name with SHA1, dashes the result with Regenerate,
        /// and counts the licence as valid only if that string begins with key. For example,
        /// registry "abcde" and file code "X" give the key "ABCDE-X". Any exception is logged and
        /// the result is false.
        /// </summary>
        private static bool CheckLicence()
        {
            bool returnValue = false;
            try
            {
                string code = "";

                string registrationKey = RegFunctions.ReadRegistryKey(RegKeyEnum.RegistrationCode);

                // A missing registry value ends the check with false before the file is looked at.
                if (registrationKey == null)
                {
                    Log.WriteToLog(ProjectInfo.ProjectLog, "CheckLicence", "No value in registry");
                    returnValue = false;
                }
                else
                {
                    if (regFile.Exists == true)
                    {
                        Log.WriteToLog(ProjectInfo.ProjectLog, "CheckLicence", "Code Key read from registration file");
                        code = regFile.Code;
                    }
                    else
                    {
                        // The check continues with an empty code, so key ends in a bare dash.
                        Log.WriteToLog(ProjectInfo.ProjectLog, "CheckLicence", "No User File Found. Please Reinstall & Reregister", LogPriority.Error);
                    }

                    // First Key
                    key = registrationKey.ToUpper() + "-" + code;
                    // Generate Value from 'this' PC
                    HASHVALUE = RegistrationData.Regenerate(FormsAuthentication.HashPasswordForStoringInConfigFile(UserName, "SHA1"));

                    if (key != null & HASHVALUE != null)
                    {
                        // Test HASH
                        if (HASHVALUE.IndexOf(key) == 0)
                        {
                            // Registered 
                            returnValue = true;
                        }
                        else
                        {
                            // if not good , not registered
                            returnValue = false;
                        }
                    }
                    else
                    {
                        returnValue = false;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "CheckLicence", ex, LogPriority.Error);
            }
            Log.WriteToLog(ProjectInfo.ProjectLog, "CheckLicence", "Return Value : " + returnValue.ToString());
            return returnValue;
        }

        #endregion

        public static string RegistrationDate
        {
            get
            {
                // Formatted with the current culture's short date pattern; without a file this is
                // the placeholder date set in the constructor.
                return regFile.TrialStartDate.ToShortDateString();
            }
        }

        public static string UserName
        {
            get
            {
                return regFile.User;
            }
        }

        /// <summary>
        /// Reports expired when there is no file, when the end date (start plus 30 days) is on or
        /// before today, or when the stored last run date is later than today. A trial started on
        /// day 0 ends on day 30, so it continues on day 29 and reports expired from day 30 onward.
        /// </summary>
        private static bool IsTrialExpired
        {
            get
            {
                if (regFile.Exists == true)
                {
                    DateTime LastRunDate = regFile.LASTRUNTIME;
                    Log.WriteToLog(ProjectInfo.ProjectLog, "IsTrialExpired", "Last Run Date : " + LastRunDate.ToLongDateString());

                    DateTime endTrialDate = regFile.TrialStartDate.AddDays(30);
                    Log.WriteToLog(ProjectInfo.ProjectLog, "IsTrialExpired", "Trial End Date : " + endTrialDate.ToLongDateString());

                    DateTime TodayDate = DateTime.Today;
                    Log.WriteToLog(ProjectInfo.ProjectLog, "IsTrialExpired", "Test Date : " + TodayDate.ToLongDateString());

                    // A last run date after today means the clock now reads earlier than a
                    // previous run, and that is treated as expired.
                    if (LastRunDate <= TodayDate)
                    {
                        //not cheated yet, check if trial is over
                        if (endTrialDate <= TodayDate)
                        {
                            // trial is over
                            return true;
                        }
                        // Continue Trial
                        return false;
                    }
                    else
                    {
                        // Last date > today, reached a trial that should be expired
                        return true;
                    }
                }
                else
                {
                    // no registration file
                    return true;
                }
            }
        }

        #region IsRegistered
        public static bool IsRegistered
        {
            get
            {
                // Reads the registry and recomputes the hash on every access; nothing is cached.
                return CheckLicence();
            }
        }
        #endregion

        #region IsAllowed
        /// <summary>
        /// Check if the trial is running or the program is registered
        /// </summary>
        public static bool IsAllowed
        {
            get
            {
                // Registration is checked only after the trial has expired; while the trial runs,
                // the result is true without reading the registry.
                bool returnValue = false;
                // if trial is expired
                if (IsTrialExpired == true)
                {
                    // if trial is expired & licence is there
                    if (IsRegistered == true)
                    {
                        // continue
                        returnValue = true;
                    }
                    else
                    {
                        //no reg info, no trial
                        returnValue = false;
                    }
                }
                else
                {
                    returnValue = true;
                }

                return returnValue;
            }
        }
        #endregion
    }
}
