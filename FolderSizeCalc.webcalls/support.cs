using System;

using FolderSizeCalc.info;
using FolderSizeCalc.info.web;
using FolderSizeCalc.info.web.services;





namespace FolderSizeCalc.web.calls
{
    public class support
    {
        public support() { }

        /// <summary>
        /// Calls the server method to check if updates are available
        /// </summary>
        /// <returns>updateInfo</returns>

        public static string CheckForUpdate()
        {
            try
            {
                // Null is returned both when the call fails and when the server itself returns
                // null, so callers cannot tell the two apart.
                Log.WriteToLog(ProjectInfo.ProjectLog, "web.support.CheckForUpdate", "checking for update for version : " + ProjectInfo.Version, LogPriority.Critical);
                return checkUpdateWebCall(ProjectInfo.Version);
            }
            catch (Exception ex)
            { Log.WriteToLog(ProjectInfo.ProjectLog, "web.support.CheckForUpdate", ex, LogPriority.High); }

            return null;
        }


        /// <summary>
        /// actually place the web service call to the server for checking new updates
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private static string checkUpdateWebCall(string version)
        {
            //create an instance of the web service
            //call check for updates web method
            // Only the version is sent; this call carries no hash argument, unlike the licence and
            // admin calls.
            using (info.web.services.support.FSCSupportServiceSoapClient client = new info.web.services.support.FSCSupportServiceSoapClient())
            {
                return client.CheckForUpdates(version);
            }
        }

        /// <summary>
        /// returns the latest installer (if exists)
        /// </summary>
        /// <param name="sessionKey"></param>
        /// <returns></returns>
        public static byte[] ReturnFile(string sessionKey)
        {
            try
            {
                return GetInstallerWebCall(sessionKey);
            }
            catch (Exception ex)
            { Log.WriteToLog(ProjectInfo.ProjectLog, "Return Install File", ex, LogPriority.High); }

            // Reached only after the web call threw. The original exception is logged and replaced
            // with this message, so callers see the same text whatever the real cause was.
            throw new Exception("No file was found on server to return.  Please try again later.");
        }

        /// <summary>
        /// perform the web call to get the latest installer
        /// </summary>
        /// <param name="sessionKey"></param>
        /// <returns></returns>
        private static byte[] GetInstallerWebCall(string sessionKey)
        {
            //create an instance of the web service
            //call return file web method
            // The session key is passed through unchanged. A null result from the server is
            // returned as null, not turned into the exception above.
            using (info.web.services.support.FSCSupportServiceSoapClient client = new info.web.services.support.FSCSupportServiceSoapClient())
            {
                return client.ReturnFile(sessionKey);
            }
        }

        /// <summary>
        /// send error to the server
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        public static bool ReportError(string[] errorInfo)
        {
            // Stays false if the call throws, so false means either the send failed or the server
            // rejected the report.
            bool good = false;

            try
            {
                //prepare and send the error info
                good = sendErrorWebCall(errorInfo);
            }
            catch (Exception ex)
            {
                //log it
                Log.WriteToLog(ProjectInfo.ProjectLog, "ReportError", ex, LogPriority.High);
            }

            return good;
        }


        /// <summary>
        /// call the web service to send the error info to the server
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        private static bool sendErrorWebCall(string[] errorInfo)
        {

            // Entries are copied in array order. A null errorInfo throws in the foreach, and that
            // is caught and logged by ReportError.
            info.web.services.support.ArrayOfString errorReportInfo = new info.web.services.support.ArrayOfString();
            using (info.web.services.support.FSCSupportServiceSoapClient client = new info.web.services.support.FSCSupportServiceSoapClient())
            {
                //put info into sendable format
                foreach (string line in errorInfo) { errorReportInfo.Add(line); }
                //send it
                return client.SendErrorReport(errorReportInfo);
            }

        }
    }
}
