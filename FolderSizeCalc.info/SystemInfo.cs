using System;

namespace FolderSizeCalc.info
{
    /// <summary>
    /// Describes the machine the program runs on, for error reports and activation.
    /// </summary>
    public class SystemInfo
    {
        public static string GetSystemInfo()
        {
            return "OS: " + Environment.OSVersion + "; Machine: " + Environment.MachineName +
                   "; User: " + Environment.UserName + "; Runtime: " + Environment.Version;
        }
    }
}
