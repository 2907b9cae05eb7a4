using System;

using FolderSizeCalc.info;
using FolderSizeCalc.info.web.services;

namespace FolderSizeCalc.web.calls
{
    public class admin
    {
        public admin() { }

        /// <summary>
        /// Call WebMethod To Check Credentials on Admin Login
        /// </summary>
        /// <param name="cred">
        /// credentials of the admin user
        /// </param>
        /// <returns>String (true/false indicating login acceptability
        /// </returns>
        public static string CheckAdminLogin(FolderSizeCalc.info.web.services.admin.NetworkCredential cred)
        {
            // No try/catch here, unlike the licence calls: a failed admin login call throws to the
            // caller instead of returning an empty status.
            return checkAdminLoginWebCall(cred);
        }

        /// <summary>
        /// perform the webmethod call to check adminlogin - return the results of the call
        /// </summary>
        /// <param name="cred"></param>
        /// <returns></returns>
        private static string checkAdminLoginWebCall(FolderSizeCalc.info.web.services.admin.NetworkCredential cred)
        {
            //setup service and call method
            // Every admin call sends the same AdminLogin hash, encrypted with StringEncryption, as
            // its last argument, so changing that hash or its encryption affects login and all the
            // GetData fetches together.
            using (FolderSizeCalc.info.web.services.admin.FSCAdminServiceSoapClient client = new info.web.services.admin.FSCAdminServiceSoapClient())
            {
                return client.CheckAdminLogin(cred, StringEncryption.Encrypt(ProjectInfo.Hash(WebServiceHashEnum.AdminLogin)));
            }
        }


        /// <summary>
        /// Call the WebService to Get The Logs returned as Base64EncodedArray 
        /// which needs to be transformed into a datatable.
        /// </summary>
        public static byte[] GetLogs(string filter)
        {
            //do that web thing
            // Exceptions from the web call are not caught here, so a failed fetch throws rather
            // than returning null.
            return getLogsWebCall(filter);
        }




        /// <summary>
        /// call the web service to return the error logs.  This service is an all
        /// purpose fetching method which is directed to bring back logs via the "3" flag
        /// passed into it as the first param.Note: all data is returned from the server as base64 string
        /// structure.
        /// </summary>
        /// <returns></returns>
        private static byte[] getLogsWebCall(string filter)
        {
            //setup webservice and call method
            // GetData's first argument picks what comes back: 0 reports, 1 users, 2 licences, 3
            // logs, 4 settings. These numbers must match the server; the third and fourth
            // arguments are always "" and false in this class.
            using (FolderSizeCalc.info.web.services.admin.FSCAdminServiceSoapClient client = new info.web.services.admin.FSCAdminServiceSoapClient())
            {
                return client.GetData(3, filter, "", false, StringEncryption.Encrypt(ProjectInfo.Hash(WebServiceHashEnum.AdminLogin)));
            }
        }


        /// <summary>
        /// Call the WebService to Get The Error Reports as Base64EncodedArray 
        /// which needs to be transformed into a datatable.
        /// </summary>
        public static byte[] GetErrorReports(string filter)
        {
            //do that web thing
            return getReportsWebCall(filter);
        }

        /// <summary>
        /// call the web service to return the error reports.  This service is an all
        /// purpose fetching method which is directed to bring back reports via the "0" flag
        /// passed into it as the first param.Note: all data is returned from the server as base64 string
        /// structure.
        /// </summary>
        /// <returns></returns>
        private static byte[] getReportsWebCall(string filter)
        {
            //setup webservice and call method Note GetData is the flag for weather returning reports, users, or licences
            // Flag 0 selects error reports; the filter is passed through unchanged.
            using (FolderSizeCalc.info.web.services.admin.FSCAdminServiceSoapClient client = new info.web.services.admin.FSCAdminServiceSoapClient())
            {
                return client.GetData(0, filter, "", false, StringEncryption.Encrypt(ProjectInfo.Hash(WebServiceHashEnum.AdminLogin)));
            }
        }








        /// <summary>
        /// Call the WebService to Get The Licences as Base64EncodedArray 
        /// which needs to be transformed into a datatable.
        /// </summary>
        public static byte[] GetFSCLicences(string filter)
        {
            //do that web thing
            return getLicencesWebCall(filter);
        }

        /// <summary>
        /// call the web service to return the licences.  This service is an all
        /// purpose fetching method which is directed to bring back licences via the "2" flag
        /// passed into it as the first param.Note: all data is returned from the server as base64 string
        /// structure.
        /// </summary>
        /// <returns></returns>
        private static byte[] getLicencesWebCall(string filter)
        {
            //setup webservice and call method
            // Flag 2 selects licences.
            using (FolderSizeCalc.info.web.services.admin.FSCAdminServiceSoapClient client = new info.web.services.admin.FSCAdminServiceSoapClient())
            {
                return client.GetData(2, filter, "", false, StringEncryption.Encrypt(ProjectInfo.Hash(WebServiceHashEnum.AdminLogin)));
            }
        }








        /// <summary>
        /// Call the WebService to Get Users as Base64EncodedArray 
        /// which needs to be transformed into a datatable.
        /// </summary>
        public static byte[] GetFSCUsers()
        {
            // Not caught here either; a failed call throws.
            //do that web thing
            return getUsersWebCall();
        }

        /// <summary>
        /// call the web service to return the fsc·users.  This service is an all
        /// purpose fetching method which is directed to bring back users via the "1" flag
        /// passed into it as the first param.Note: all data is returned from the server as base64 string
        /// structure.
        /// </summary>
        /// <returns></returns>
        private static byte[] getUsersWebCall()
        {
            //setup webservice and call method
            // Flag 1 selects users; no filter is offered, so an empty string is sent and all users
            // are requested.
            using (FolderSizeCalc.info.web.services.admin.FSCAdminServiceSoapClient client = new info.web.services.admin.FSCAdminServiceSoapClient())
            {
                return client.GetData(1, "", "", false, StringEncryption.Encrypt(ProjectInfo.Hash(WebServiceHashEnum.AdminLogin)));
            }
        }






        /// <summary>
        /// Call the WebService to Get Settings as Base64EncodedArray 
        /// which needs to be transformed into a datatable.
        /// </summary>
        public static byte[] GetFSCSettings()
        {
            // Not caught here; a failed call throws.
            //do that web thing
            return getSettingsWebCall();
        }

        /// <summary>
        /// call the web service to return the fsc settings.  This service is an all
        /// purpose fetching method which is directed to bring back settings via the "4" flag
        /// passed into it as the first param.Note: all data is returned from the server as base64 string
        /// structure.
        /// </summary>
        /// <returns></returns>
        private static byte[] getSettingsWebCall()
        {

            //setup webservice and call method
            // Flag 4 selects settings, again with an empty filter.
            using (FolderSizeCalc.info.web.services.admin.FSCAdminServiceSoapClient client = new info.web.services.admin.FSCAdminServiceSoapClient())
            {
                return client.GetData(4, "", "", false, StringEncryption.Encrypt(ProjectInfo.Hash(WebServiceHashEnum.AdminLogin)));
            }
        }


    }
}
