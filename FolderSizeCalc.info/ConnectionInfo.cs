/*
 * Exposes settings read from the application configuration file, decoded from Base64 into ASCII
 * text, plus the web server address from ProjectInfo and a check for an internet connection
 * through the Windows wininet library. Every property and method is static, and the public
 * constructor creates an instance with no state.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace FolderSizeCalc.info
{
    public class ConnectionInfo
    {
        #region Monitoring Connection Status

        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        #endregion Monitoring Connection Status

        public ConnectionInfo() { }
        #region Public Properties

        public static string WebServer { get { return ProjectInfo.WebServer; } }
        public static string FSCConnectionString
        {
            get
            {
                return DecodeAppSetting("FSCConnectionString_ThermalTake");
            }
            
        }
        public static string ContactInfo
        {
            get
            {
                return DecodeAppSetting("ContactInfo");
            }

        }

        #endregion Public Properties

        #region Private Functions

        /// <summary>
        /// The setting must exist and hold valid Base64, or Convert.FromBase64String throws; any
        /// decoded byte above 127 comes back as a question mark under ASCII.
        /// </summary>
        private static string DecodeAppSetting(string key)
        {
            byte[] bytes = Convert.FromBase64String(ConfigurationManager.AppSettings[key]);
            return Encoding.ASCII.GetString(bytes);
        }

        #endregion Private Functions

        #region Public Functions

        public static bool IsConnected()
        {
            int desc;
            return InternetGetConnectedState(out desc, 0);
        }
        #endregion Public Functions
    }
}
