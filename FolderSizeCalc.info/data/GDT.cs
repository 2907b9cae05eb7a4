/*
 * Defines the DataSet behind one scan. ResultTable (folder name, size as a double, full path) and
 * ErrorTable (name, error type, message) are plain tables built in the constructor. ExcludeList is
 * a typed table of paths whose rows come out as ExcludeListRow through its two overrides.
 */
using System;
using System.Data;

namespace FolderSizeCalc.info.data
{
    /// <summary>
    /// The tables of one folder scan: the results, the errors met and the folders left out.
    /// </summary>
    public class GDT : DataSet
    {
        public DataTable ResultTable { get; private set; }
        public DataTable ErrorTable { get; private set; }
        public ExcludeListDataTable ExcludeList { get; private set; }

        public GDT()
        {
            DataSetName = "GDT";
            // Tables.Add(name) creates the table, adds it to the set and returns it, so the
            // property and Tables hold the same object.
            ResultTable = Tables.Add("ResultTable");
            ResultTable.Columns.Add("FolderName", typeof(string));
            ResultTable.Columns.Add("Size", typeof(double));
            ResultTable.Columns.Add("FullPath", typeof(string));
            ErrorTable = Tables.Add("ErrorTable");
            ErrorTable.Columns.Add("Name", typeof(string));
            ErrorTable.Columns.Add("ErrorType", typeof(string));
            ErrorTable.Columns.Add("Message", typeof(string));
            ExcludeList = new ExcludeListDataTable();
            Tables.Add(ExcludeList);
        }

        public class ExcludeListDataTable : DataTable
        {
            public ExcludeListDataTable() : base("ExcludeList")
            {
                Columns.Add("Path", typeof(string));
            }

            /// <summary>
            /// The cast holds only because NewRowFromBuilder below returns an ExcludeListRow. The
            /// new row is detached until it is added with Rows.Add.
            /// </summary>
            public ExcludeListRow NewExcludeListRow() { return (ExcludeListRow)NewRow(); }

            protected override Type GetRowType() { return typeof(ExcludeListRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ExcludeListRow(builder); }
        }

        public class ExcludeListRow : DataRow
        {
            internal ExcludeListRow(DataRowBuilder builder) : base(builder) { }
        }
    }
}
