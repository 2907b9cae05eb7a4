/*
 * Keeps three per-user settings (licence, machine name, install folder) as named values under one
 * subkey of the current user's registry hive, with RegKeyEnum choosing which value each call reads
 * or writes. Writing creates the subkey when needed, reading opens it read-only, and both log the
 * key name and catch errors into the project log instead of throwing.
 */
using System;
using Microsoft.Win32;
using FolderSizeCalc.info;

namespace FolderSizeCalc
{
    public class RegFunctions
    {
        private static RegistryKey storageLocation = Registry.CurrentUser;
        private static string location = @"SOFTWARE\lorrizo\Folder Size Calculator";
        private static string licKey = "Licence";
        private static string machineKey = "MachineName";
        private static string folderKey = "InstallFolder";
 

        /// <summary>
        /// An enum value outside the three cases still creates the subkey and logs it, but stores
        /// nothing.
        /// </summary>
        public static void WriteRegistryKey(RegKeyEnum type, object inputValue) {
            try {
    	        RegistryKey wrt = storageLocation.CreateSubKey(location.ToString());
                Log.WriteToLog(ProjectInfo.ProjectLog, "WriteRegistryKey", wrt.Name.ToString(), LogPriority.Info);
	            switch (type) {
			        case RegKeyEnum.licence:
				        wrt.SetValue(licKey, inputValue);
			            break;
                    case RegKeyEnum.machine:
                        wrt.SetValue(machineKey, inputValue);
                        break;
                    case RegKeyEnum.folder:
                        wrt.SetValue(folderKey, inputValue);
                        break;
                }
            } catch (Exception ex) {
                Log.WriteToLog(ProjectInfo.ProjectLog, "WriteRegistryKey", ex, LogPriority.Error);
            }
        }
     
        public static string ReadRegistryKey(RegKeyEnum type) {
            // A plain object serves as the GetValue default, so a missing value can be told apart
            // by its ToString text.
            Object txt = new Object();
            string result = "";
            try {
    	        RegistryKey rd = storageLocation.OpenSubKey(location.ToString());
                // If the subkey is absent, rd is null and this line throws, so the outer catch
                // logs it and the method returns an empty string rather than null.
                Log.WriteToLog(ProjectInfo.ProjectLog, "ReadRegistryKey", rd.Name.ToString(), LogPriority.Info);
                try {
	                switch (type) {
	    		        case RegKeyEnum.licence:
	    			        txt = rd.GetValue(licKey,new object());
                            break;
                        case RegKeyEnum.machine:
                            txt = rd.GetValue(machineKey, new object());
                            break;
                        case RegKeyEnum.folder:
                            txt = rd.GetValue(folderKey, new object());
                            break;
                    }
                } catch (NullReferenceException) {
                    txt = new object();
                }
	            // A missing value yields the sentinel, which prints "System.Object", so the result
	            // is null.
	            if (txt.ToString() == "System.Object") {
		            return null;
	            }
	            result = txt.ToString();
            } catch (Exception ex) {
                Log.WriteToLog(ProjectInfo.ProjectLog, "ReadRegistryKey", ex, LogPriority.Error);
            }
            return result;
        }
     
        public static void UninstallAllKeys() {
            // Passing false makes deletion quietly do nothing when the subkey does not exist.
            storageLocation.DeleteSubKey(location, false);
        }
    }
}
