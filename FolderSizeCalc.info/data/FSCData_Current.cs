/*
 * Defines a typed DataSet holding one table, InstallationData, with install date, user, code, last
 * run and version columns. The table's two overrides make every row it creates an
 * InstallationDataRow, which is what lets NewInstallationDataRow cast the result of NewRow.
 */
using System;
using System.Data;

namespace FolderSizeCalc.info.data
{
    /// <summary>
    /// The content of the registration file: one row of installation data.
    /// </summary>
    public class FSCData_Current : DataSet
    {
        public InstallationDataDataTable InstallationData { get; private set; }

        public FSCData_Current()
        {
            DataSetName = "FSCData_Current";
            InstallationData = new InstallationDataDataTable();
            // Only tables in Tables are written and read along with the set, for example by
            // WriteXml and ReadXml.
            Tables.Add(InstallationData);
        }

        public class InstallationDataDataTable : DataTable
        {
            public InstallationDataDataTable() : base("InstallationData")
            {
                Columns.Add("InstallDate", typeof(DateTime));
                Columns.Add("User", typeof(string));
                Columns.Add("Code", typeof(string));
                Columns.Add("LastRun", typeof(DateTime));
                Columns.Add("Version", typeof(string));
            }

            /// <summary>
            /// The returned row stays detached until it is passed to Rows.Add, and its columns
            /// start as DBNull.
            /// </summary>
            public InstallationDataRow NewInstallationDataRow() { return (InstallationDataRow)NewRow(); }

            protected override Type GetRowType() { return typeof(InstallationDataRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new InstallationDataRow(builder); }
        }

        public class InstallationDataRow : DataRow
        {
            internal InstallationDataRow(DataRowBuilder builder) : base(builder) { }
        }
    }
}
