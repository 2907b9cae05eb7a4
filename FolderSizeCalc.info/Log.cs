using System;
using System.Diagnostics;
using System.IO;

using FolderSizeCalc.info.data.classes;

using FolderSizeCalc.info.web.services.support;

namespace FolderSizeCalc.info
{
    public class Log
    {
        public Log()
        {

        }

        /// <summary>
        /// This is read once, when the type is first used. Later changes to ProjectInfo.LogFolder
        /// are not seen here.
        /// </summary>
        static string logFolder = ProjectInfo.LogFolder;
        public static string LogFolder
        {
            get { return logFolder; }
        }
        private static void CheckLogDriectoryExists()
        {
            DirectoryInfo logDirectory = new DirectoryInfo(logFolder);
            if (!logDirectory.Exists)
            {
                logDirectory.Create();
            }

        }

        public static void WriteToLog(LogType logType, String callingFunction, String message, LogPriority import)
        {
            // Messages at priority NONE are dropped, and a LogType outside the two cases is
            // silently ignored.
            if (import != LogPriority.NONE)
            {
                switch (logType)
                {
                    case LogType.File:
                        WriteLogToFile(callingFunction, message, import);
                        break;
                    case LogType.Database:
                        WriteLogToDatabase(callingFunction, message, import);
                        break;
                    default:
                        break;
                }
            }
            return;
        }
        /// <summary>
        /// Writes the message at debug priority.
        /// </summary>
        public static void WriteToLog(LogType logType, String callingFunction, String message)
        {
            WriteToLog(logType, callingFunction, message, LogPriority.debug);
        }
        public static void WriteToLog(LogType logType, String callingFunction, Exception ex,  LogPriority import)
        {
            if (import != LogPriority.NONE)
            {

                switch (logType)
                {
                    case LogType.File:
                        WriteLogToFile(callingFunction, ex, import);
                        break;

                    case LogType.Database:
                        WriteLogToDatabase(callingFunction, ex,  import);
                        break;

                    default:
                        break;
                }
            }
            return;
        }
        private static  void WriteLogToFile(string message1, string message2, LogPriority import)
        {
            // This runs before every write, so the folder is recreated if it is removed while the
            // program runs.
            CheckLogDriectoryExists();
            string log = import.ToString();
            // The path is plain concatenation, so LogFolder must end with a path separator. For
            // example, "C:\Logs\" + "Warning" + ".txt" gives C:\Logs\Warning.txt. There is one
            // appended file per priority.
            using (StreamWriter sw = new StreamWriter(logFolder + log + ".txt", true))
            {
                sw.WriteLine(DateTime.Now + "    " + import.ToString() + "    " + message1 + "    " + message2);
                sw.Flush();
                sw.Close();
            }
            return;
        }
        private static void WriteLogToFile(string message1, Exception x, LogPriority import)
        {
            CheckLogDriectoryExists();
            string log = import.ToString();
            using (StreamWriter sw = new StreamWriter(logFolder + log + ".txt", true))
            {
                sw.WriteLine(DateTime.Now + "    " + import.ToString() + "    " + message1 + "    " + x.Message.ToString());
                // The stack trace is added only for debug entries while ProjectInfo.testing is set.
                // Otherwise just the exception message is kept.
                if ((ProjectInfo.testing) && (import == LogPriority.debug))
                {
                    sw.WriteLine(DateTime.Now + "    " + import.ToString() + "    " + message1 + "    " + x.StackTrace.ToString());
                }


                sw.Flush();
                sw.Close();
            }
            return;
        }
        private static void WriteLogToDatabase(string caller, string message, LogPriority import)
        {
            SiteLog sl = new SiteLog();
            sl.Caller = caller;
            sl.Message = message;
            sl.Importance = import;
            sl.SiteLogInsert();

        }
        /// <summary>
        /// Only the exception message is stored, never the stack trace.
        /// </summary>
        private static void WriteLogToDatabase(string caller, System.Exception x,  LogPriority import)
        {
            SiteLog sl = new SiteLog();
            sl.Caller = caller;
            string message = x.Message.ToString();

            sl.Message = message;
            sl.Importance = import;
            sl.SiteLogInsert();

        }
        /// <summary>
        /// Any exception from the web call, including a null errorInfo in the loop below, is logged
        /// at debug and turned into a false result.
        /// </summary>
        public static bool ReportError(String[] errorInfo)
        {
            bool success = false;
            try
            {
                success = sendErrorWebCall(errorInfo);
            }

            catch (System.Exception ex)
            {
                Log.WriteToLog(ProjectInfo.ProjectLog, "ReportError", ex, LogPriority.debug);
                success = false;
            }

            return success;
        }
        private static bool sendErrorWebCall(String[] errorInfo)
        {
            ArrayOfString errorQueries = new ArrayOfString();
            foreach (string s in errorInfo)
            {
                errorQueries.Add(s);
            }

            using (FSCSupportServiceSoapClient callingSupports = new FSCSupportServiceSoapClient())
            {
                return callingSupports.SendErrorReport(errorQueries);
            }
        }
    }
}
