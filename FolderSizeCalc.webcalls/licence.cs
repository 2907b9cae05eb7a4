using System;
using FolderSizeCalc.info;

namespace FolderSizeCalc.web.calls
{
    public class licence
    {
        public licence() { }

        /// <summary>
        /// Method to call web service to activate user and return 
        /// activation file.
        /// </summary>
        /// <param name="enteredKey"></param>
        /// <returns></returns>
        public static byte[] ActivateUser(string enteredKey)
        {
            try
            {
                //put all params together in string
                string[] info = new string[3];
                string sysinfo = SystemInfo.GetSystemInfo();
                string version = ProjectInfo.Version;
                // Slot order is sysinfo, version, key (0, 1, 2); activateUserWebCall copies the
                // array into the service's list in that order, so swapping these changes what the
                // server reads in each position.
                info.SetValue(sysinfo, 0);
                info.SetValue(version, 1);
                info.SetValue(enteredKey, 2);
                return activateUserWebCall(info);
            }
            catch (Exception ex)
            { Log.WriteToLog(ProjectInfo.ProjectLog, "Activate User", ex, LogPriority.High); }

            // Reached only when building the info or the web call threw; callers must treat null
            // as a failed activation, not as an empty file.
            return null;
        }

        /// <summary>
        /// call the Activate User webservice - the key must be sent AND must be valid.
        /// the return from the web call is the activation file - it is returned as 
        /// a BASE64 array and needs to be converted after the return
        /// </summary>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        private static byte[] activateUserWebCall(string[] userInfo)
        {
            //turn the incoming string array into the array used by the web service
            info.web.services.licence.ArrayOfString actUserInfo = new info.web.services.licence.ArrayOfString();
            // Items are added in array order, so the order set in ActivateUser is kept on the
            // wire.
            foreach (string item in userInfo) { actUserInfo.Add(item); }

            //create an instance of the web service
            //call activate web method - provide the data piped together
            //return is bytearray (64 encoded)
            info.web.services.licence.FSCLicenceServiceSoapClient client = new info.web.services.licence.FSCLicenceServiceSoapClient();
            // A new client is built per call and never closed here; the returned bytes are the
            // activation file as the service sends it.
            return client.ActivateUser(actUserInfo);
        }

        /// <summary>
        /// Method to call web service to return server's GMT Time
        /// </summary>
        public static DateTime ServerTime()
        {
            // 1/1/1900 stands for "no answer": it is returned when the web call fails, so callers
            // should compare against it rather than trust the value. Convert.ToDateTime parses
            // with the current culture; this string reads the same in month-first and day-first
            // cultures.
            DateTime serverTime = Convert.ToDateTime("1/1/1900");
            try { serverTime = serverTimeWebCall(); }
            catch (Exception ex)
            { Log.WriteToLog(ProjectInfo.ProjectLog, "ServerTime", ex, LogPriority.High); }

            // Logged on success and on failure alike, so the 1900 date in the log marks a failed
            // call.
            Log.WriteToLog(ProjectInfo.ProjectLog, "ServerTime", "DateTime Reported for server : " + serverTime.ToLongDateString(), LogPriority.Critical);

            return serverTime;
        }

        /// <summary>
        /// Executes the call to the ServerTime web method to return the server GMTTime
        /// </summary>
        /// <returns>serverTime</returns>
        private static DateTime serverTimeWebCall()
        {
            //create an instance of the web service
            //call server time web method
            info.web.services.licence.FSCLicenceServiceSoapClient client = new info.web.services.licence.FSCLicenceServiceSoapClient();
            return client.ServerTime();
        }

        /// <summary>
        /// Method to call web service to count installations for trial users
        /// </summary>
        public static void CountTrialUserInstalls()
        {
            // Failures are logged and swallowed, so a failed count never stops the caller.
            try
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "CountTrialUserInstalls", "Adding user install count for version  : " + ProjectInfo.Version, LogPriority.Critical);
                CountTrialUserInstallsWebCall(ProjectInfo.Version);
            }
            catch (Exception ex)
            { Log.WriteToLog(ProjectInfo.ProjectLog, "CountTrialUserInstalls", ex, LogPriority.High); }

        }

        /// <summary>
        /// Executes the call to the webmethod to increment the count of install for a particular 
        /// version by one.
        /// </summary>
        private static void CountTrialUserInstallsWebCall(string version)
        {
            //create an instance of the web service
            //call count installs web method
            info.web.services.licence.FSCLicenceServiceSoapClient client = new info.web.services.licence.FSCLicenceServiceSoapClient();
            // The second argument is a hash for this operation taken from ProjectInfo.Hash; the
            // version string is sent as-is.
            client.CountTrialUserInstalls(version, ProjectInfo.Hash(WebServiceHashEnum.CountTrialUserInstalls));
        }


    }
}
