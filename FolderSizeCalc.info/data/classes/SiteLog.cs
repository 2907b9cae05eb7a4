/*
 * Represents one log entry and writes it to the database through a stored procedure. Callers set
 * Caller, Message and Importance, either through the properties or the full constructor, and then
 * call SiteLogInsert. ID and Date are held on the object but not sent. A failed insert is written
 * to the file log instead of being thrown.
 */
using System;
using System.ServiceModel;

using System.Data;
using System.Data.SqlClient;


namespace FolderSizeCalc.info.data.classes
{
    public class SiteLog
    {

        #region Variable Declarations

        private int id;
        private DateTime date;
        private string caller;
        private string message;
        private LogPriority importance;
        private DateTime intake;
        private DateTime chgdate;

        #endregion Variable Declarations

        #region Public Properties

        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
        public string Caller
        {
            get { return caller; }
            set { caller = value; }
        }
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        public LogPriority Importance
        {
            get { return importance; }
            set { importance = value; }
        }

        #endregion Public Properties

        public SiteLog() { }

        public SiteLog(int ID, DateTime DATE, string CALLER, string MESSAGE, LogPriority IMPORTANCE,
            DateTime INTAKE, DateTime CHGDATE)
        {
            id = ID;
            date = DATE;
            caller = CALLER;
            message = MESSAGE;
            importance = IMPORTANCE;
            intake = INTAKE;
            chgdate = CHGDATE;
        }


        public void SiteLogInsert()
        {
            // The connection is built outside the try, so a bad or missing connection string
            // setting throws to the caller rather than reaching the catch.
            SqlConnection sqlConn = new SqlConnection(ConnectionInfo.FSCConnectionString);

            try
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "FSC_insertSiteLog";
                cmd.Parameters.AddWithValue("@caller", caller);
                cmd.Parameters.AddWithValue("@message", message);
                cmd.Parameters.AddWithValue("@import", importance);

                if (sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); }
                sqlConn.Open();
                cmd.ExecuteNonQuery();
                sqlConn.Close();
            }
            catch (Exception err)
            {
                // This logs to the file rather than the database, so a database failure is not
                // routed back through the store that just failed.
                Log.WriteToLog(LogType.File, "SiteLogInsert", err, LogPriority.High);
            }
            finally
            {
                // This runs after both success and failure; closing an already closed
                // SqlConnection does nothing, so the repeat close after ExecuteNonQuery is
                // harmless.
                sqlConn.Close();
            }
        }


    }
}
