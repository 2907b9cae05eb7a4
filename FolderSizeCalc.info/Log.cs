/*
 * Sends log messages and exceptions either to a text file for each priority or to a database
 * record, chosen by the LogType the caller passes, and drops anything with priority NONE. The
 * folder path is read once from ProjectInfo into a static field. Each file write first makes sure
 * that folder exists, then opens the file, appends to it and closes it. ReportError copies a
 * string array into a web service request and returns the service's answer. Any exception from
 * that call is logged through WriteToLog, sent to the LogType that ProjectInfo.ProjectLog names.
 */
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
        /// This is read once from ProjectInfo.LogFolder when the class is first used, so later
        /// changes to ProjectInfo.LogFolder are not seen here.
        /// </summary>
        static string logFolder = ProjectInfo.LogFolder;
        public static string LogFolder
        {
            get { return logFolder; }
        }
        /// <summary>
        /// Both WriteLogToFile overloads call this before opening the file, so the StreamWriter
        /// does not fail because the folder is missing.
        /// </summary>
        private static void CheckLogDirectoryExists()
        {
            DirectoryInfo logDirectory = new DirectoryInfo(logFolder);
            if (!logDirectory.Exists)
            {
                logDirectory.Create();
            }

        }

        /// <summary>
        /// Entries with priority NONE are dropped before any output, and a LogType other than File
        /// or Database writes nothing. For example, WriteToLog(LogType.File, "Load", "ok",
        /// LogPriority.debug) appends one line to debug.txt in the log folder.
        /// </summary>
        public static void WriteToLog(LogType logType, String callingFunction, String message, LogPriority importance)
        {
            if (importance != LogPriority.NONE)
            {
                switch (logType)
                {
                    case LogType.File:
                        WriteLogToFile(callingFunction, message, importance);
                        break;
                    case LogType.Database:
                        WriteLogToDatabase(callingFunction, message, importance);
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
        /// <summary>
        /// This works the same way as the message overload, but it passes the exception itself so
        /// the file writer can add the stack trace.
        /// </summary>
        public static void WriteToLog(LogType logType, String callingFunction, Exception ex,  LogPriority importance)
        {
            if (importance != LogPriority.NONE)
            {

                switch (logType)
                {
                    case LogType.File:
                        WriteLogToFile(callingFunction, ex, importance);
                        break;

                    case LogType.Database:
                        WriteLogToDatabase(callingFunction, ex,  importance);
                        break;

                    default:
                        break;
                }
            }
            return;
        }
        private static  void WriteLogToFile(string callingFunction, string message, LogPriority importance)
        {
            CheckLogDirectoryExists();
            // The priority name serves as the file name and also as the second column of each
            // line.
            string log = importance.ToString();
            // The path is plain concatenation, so LogFolder must end with a path separator. For
            // example, "C:\Logs\" + "Warning" + ".txt" gives C:\Logs\Warning.txt. There is one
            // appended file per priority.
            using (StreamWriter sw = new StreamWriter(logFolder + log + ".txt", true))
            {
                // The columns are local time, priority, caller and message, separated by four
                // spaces. The timestamp format follows the current culture.
                sw.WriteLine(DateTime.Now + "    " + importance.ToString() + "    " + callingFunction + "    " + message);
                sw.Flush();
                sw.Close();
            }
            return;
        }
        private static void WriteLogToFile(string callingFunction, Exception x, LogPriority importance)
        {
            CheckLogDirectoryExists();
            string log = importance.ToString();
            using (StreamWriter sw = new StreamWriter(logFolder + log + ".txt", true))
            {
                sw.WriteLine(DateTime.Now + "    " + importance.ToString() + "    " + callingFunction + "    " + x.Message);
                // The stack trace is added only for debug entries while ProjectInfo.testing is set.
                // Otherwise just the exception message is kept.
                if ((ProjectInfo.testing) && (importance == LogPriority.debug))
                {
                    sw.WriteLine(DateTime.Now + "    " + importance.ToString() + "    " + callingFunction + "    " + x.StackTrace.ToString());
                }


                sw.Flush();
                sw.Close();
            }
            return;
        }
        /// <summary>
        /// This fills in a SiteLog record, and SiteLogInsert stores it. No timestamp is set here.
        /// </summary>
        private static void WriteLogToDatabase(string caller, string message, LogPriority importance)
        {
            SiteLog sl = new SiteLog();
            sl.Caller = caller;
            sl.Message = message;
            sl.Importance = importance;
            sl.SiteLogInsert();

        }
        /// <summary>
        /// Only x.Message is copied, so the database keeps no stack trace, even when testing is on.
        /// </summary>
        private static void WriteLogToDatabase(string caller, System.Exception x,  LogPriority importance)
        {
            SiteLog sl = new SiteLog();
            sl.Caller = caller;
            sl.Message = x.Message;
            sl.Importance = importance;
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
                // The failure is logged at debug to the destination that ProjectInfo.ProjectLog
                // names. With File, it goes to debug.txt.
                Log.WriteToLog(ProjectInfo.ProjectLog, "ReportError", ex, LogPriority.debug);
                success = false;
            }

            return success;
        }
        private static bool sendErrorWebCall(String[] errorInfo)
        {
            // Each string is copied in order into the service's ArrayOfString, so an empty array
            // sends an empty list.
            ArrayOfString errorQueries = new ArrayOfString();
            foreach (string s in errorInfo)
            {
                errorQueries.Add(s);
            }

            // The client is disposed when the using block ends, after SendErrorReport has returned
            // its result.
            using (FSCSupportServiceSoapClient client = new FSCSupportServiceSoapClient())
            {
                return client.SendErrorReport(errorQueries);
            }
        }
    }
}
