/*
 * Builds a data set with two fixed tables, ProjectItem and Header, in its constructor and exposes
 * each through a typed property as well as through Tables. Rows are made by the typed tables'
 * NewProjectItemRow and NewHeaderRow methods, which rely on NewRowFromBuilder to create the typed
 * row class. A row joins a table only when it is passed to the matching Add method. Typed row
 * properties read and write their columns by name. String columns turn null into DBNull and back,
 * while the DateTime, bool, long and int ones throw when the column still holds DBNull.
 */
using System;
using System.Data;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// Typed data set of one page of a user's project list: the table ProjectItem holds a row per
    /// project and authority, the table Header holds the paging figures.
    /// </summary>
    [Serializable]
    public class ProjectItemLightWeightData : DataSet
    {
        /// <summary>
        /// Assigned once in the constructor, these are the same objects held in Tables, so a change
        /// made through ProjectItem or Header shows up in Tables and the reverse.
        /// </summary>
        private readonly ProjectItemDataTable _projectItem;
        private readonly HeaderDataTable _header;

        public ProjectItemLightWeightData()
        {
            // DataSetName becomes the root element name when the set is written as XML.
            DataSetName = "ProjectItemLightWeightData";
            _projectItem = new ProjectItemDataTable();
            _header = new HeaderDataTable();
            // Added in this order, so Tables[0] is ProjectItem and Tables[1] is Header.
            Tables.Add(_projectItem);
            Tables.Add(_header);
        }

        public ProjectItemDataTable ProjectItem
        {
            get { return _projectItem; }
        }

        public HeaderDataTable Header
        {
            get { return _header; }
        }

        public class ProjectItemDataTable : DataTable
        {
            public ProjectItemDataTable()
                : base("ProjectItem")
            {
                // No column sets AllowDBNull to false or a default value, so every column of a new
                // row starts as DBNull until it is assigned.
                Columns.Add("Authority", typeof(string));
                Columns.Add("CreatedDate", typeof(DateTime));
                Columns.Add("Done", typeof(bool));
                Columns.Add("ProjectDescription", typeof(string));
                Columns.Add("ProjectID", typeof(long));
                Columns.Add("ProjectName", typeof(string));
                Columns.Add("ProjectText", typeof(string));
            }

            public ProjectItemRow NewProjectItemRow()
            {
                // NewRow goes through NewRowFromBuilder below, so the cast always succeeds. The
                // row stays detached until AddProjectItemRow is called.
                return (ProjectItemRow)NewRow();
            }

            public void AddProjectItemRow(ProjectItemRow row)
            {
                // Rows.Add throws if the row already belongs to a table, so each row can be added
                // only once.
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(ProjectItemRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ProjectItemRow(builder);
            }
        }

        public class ProjectItemRow : DataRow
        {
            internal ProjectItemRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string Authority
            {
                // The as cast turns DBNull into null, which matches the setter storing DBNull for
                // null.
                get { return this["Authority"] as string; }
                set { this["Authority"] = (object)value ?? DBNull.Value; }
            }

            public DateTime CreatedDate
            {
                // Casting DBNull throws InvalidCastException, so reading CreatedDate before it is
                // set fails. Done and ProjectID behave the same way.
                get { return (DateTime)this["CreatedDate"]; }
                set { this["CreatedDate"] = value; }
            }

            public bool Done
            {
                get { return (bool)this["Done"]; }
                set { this["Done"] = value; }
            }

            public string ProjectDescription
            {
                get { return this["ProjectDescription"] as string; }
                set { this["ProjectDescription"] = (object)value ?? DBNull.Value; }
            }

            public long ProjectID
            {
                get { return (long)this["ProjectID"]; }
                set { this["ProjectID"] = value; }
            }

            public string ProjectName
            {
                get { return this["ProjectName"] as string; }
                set { this["ProjectName"] = (object)value ?? DBNull.Value; }
            }

            public string ProjectText
            {
                get { return this["ProjectText"] as string; }
                set { this["ProjectText"] = (object)value ?? DBNull.Value; }
            }
        }

        public class HeaderDataTable : DataTable
        {
            public HeaderDataTable()
                : base("Header")
            {
                Columns.Add("CurrentPage", typeof(int));
                Columns.Add("PageSize", typeof(int));
                Columns.Add("TotalPages", typeof(int));
            }

            public HeaderRow NewHeaderRow()
            {
                return (HeaderRow)NewRow();
            }

            public void AddHeaderRow(HeaderRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(HeaderRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new HeaderRow(builder);
            }
        }

        public class HeaderRow : DataRow
        {
            internal HeaderRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int CurrentPage
            {
                // As with the ProjectItem value columns, reading this before it is assigned throws
                // because the column still holds DBNull.
                get { return (int)this["CurrentPage"]; }
                set { this["CurrentPage"] = value; }
            }

            public int PageSize
            {
                get { return (int)this["PageSize"]; }
                set { this["PageSize"] = value; }
            }

            public int TotalPages
            {
                get { return (int)this["TotalPages"]; }
                set { this["TotalPages"] = value; }
            }
        }
    }
}
