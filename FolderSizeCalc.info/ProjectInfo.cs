/*
 * Holds fixed project metadata and resolves runtime settings that the rest of the program reads
 * through static members. Some values are computed once, when the type is first used, such as the
 * machine name and the reports folder under the parent of the current directory. Others, such as
 * the log target and the log folder, are read from the configuration file on every access. It also
 * supplies pieces of the donation page address, a button ID chosen by the current date, and a
 * string for each web service operation, returning null for any operation it does not list.
 */
using System;
using System.Reflection;
using System.IO;

using System.Configuration;

namespace FolderSizeCalc.info
{
    public class ProjectInfo
    {
        #region Test Environment

        public static bool testing
        {
            get { return false; }
        }

        #endregion Test Environment

        public static string Version
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                AssemblyName assemblyName = assembly.GetName();
                return Convert.ToString(assemblyName.Version);
            }
        }

        public static string Language = "C#";
        public static string Author = "lorrizo";
        public static string ProjectEmail = "project@mail.example";
        public static string author_email = "author@mail.example";

        public static string Name = "Folder Size Calculator";
        public static string Manufacturer = "lorrizo";
        public static string Description = "DESCRIPTION: This program builds a list of folders on a target drive, alongside the size in bytes, kilobytes or megabytes." +
                                            "\n\nCredits to: John Sample, Code Project for String Encryption Functions";

        public static string CurrentComputer = Environment.MachineName;


        // Project Files & Folders
        public static string ReportsFolder = Path.GetDirectoryName(Environment.CurrentDirectory).ToString() + "\\Reports\\";
        
        // Decode constants
        public static string HashCode { get { return hashCode; } }
        private static string hashCode = "HASH_CODE_PLACEHOLDER";

        #region Web Server Constant(s)

        public static LogType ProjectLog
        {
            get
            {
                LogType lt = LogType.File;
                // Matching is case-sensitive, so a missing key or any other value, such as "File",
                // leaves the default LogType.File.
                switch (ConfigurationManager.AppSettings["logLocation"])
                {
                    case "file": lt = LogType.File;
                        break;
                    case "database": lt = LogType.Database;
                        break;
                    default: break;
                }

                return lt;
            }
        }
        public static string LogFolder
        {
            get
            {
                // When the logFolder key is missing, AppSettings returns null and ToString throws,
                // so the catch falls back to a FolderSizeCalcLog folder under the base directory.
                try
                {
                string logFolder = AppDomain.CurrentDomain.BaseDirectory + "\\" + 
                    ConfigurationManager.AppSettings["logFolder"].ToString() + "\\";
                return logFolder;
                }
                catch 
                {
                    string logFolder = AppDomain.CurrentDomain.BaseDirectory + "\\FolderSizeCalcLog\\";
                    return logFolder;
                }
            }
        }

        /// <summary>
        /// Main data webserver address
        /// </summary>
        public static string WebServer { get { return "server.example/FSC"; } }
        /// <summary>
        /// Donate Link
        /// </summary>
        public static string DonateLink
        {
            get
            {
                return "https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=DONATE_BUTTON_ID";
            }
        }

        /// <summary>
        /// With true, the result ends with the hosted button parameter name, so a button ID such as
        /// PayPalButtonID can be appended to it; with false, it is the bare page address.
        /// </summary>
        public static string PP_URL(bool withButtonText)
        {
            string str = "";
            string buttontxt = "?cmd=_s-xclick&hosted_button_id=";
            string main = "https://www.paypal.com/cgi-bin/webscr";

            if (withButtonText)
            {
                str = main + buttontxt;
            }
            else
            {
                str = main;
            }

            return str;
        }

        /// <summary>
        /// Default Button ID
        /// </summary>
        public static string PayPalButtonID
        {
            get
            {
                string PP_ButtonID = "";
                DateTime cutoff = new DateTime(2015, 1, 1);
                // Local time is compared against a fixed cutoff on each read, so the returned ID
                // changes without a restart once the cutoff passes.
                if (DateTime.Now > cutoff)
                {
                    PP_ButtonID = "PAYPAL_BUTTON_ID_CURRENT";
                }
                else { PP_ButtonID = "PAYPAL_BUTTON_ID_PREVIOUS"; }
                
                return PP_ButtonID;
            }
        }

        public static string dataServer
        {
            get
            {
                // In this class, testing always returns false, so this yields "prod".
                if (testing) { return "test"; }
                return "prod";
            }
        }

        #endregion Web Server Constant(s)

        #region Web Server & Client Hashes

        /// <summary>
        /// Encryption between Web Server & Client
        /// </summary>
        public static string Hash(WebServiceHashEnum type)
        {

            // Each listed operation maps to its own fixed string; any other enum value breaks out
            // of the switch and reaches the null return.
            switch (type)
            {
                case WebServiceHashEnum.getKey:
                    return "GET_KEY_HASH_PLACEHOLDER";

                case WebServiceHashEnum.getSymbol:
                    return "GET_SYMBOL_HASH_PLACEHOLDER";

                case WebServiceHashEnum.submitUser:
                    return "SUBMIT_USER_HASH_PLACEHOLDER";

                default:
                    break;
            }
            return null;
        }

        #endregion Web Server & Client Hashes
        public ProjectInfo() { }
    }
}
