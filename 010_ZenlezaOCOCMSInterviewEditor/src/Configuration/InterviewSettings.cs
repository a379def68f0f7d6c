/*
 * Typed DataSet behind the editor settings. It has twelve tables, each created and added in the
 * constructor, exposed by a read-only property, and paired with a typed row class. Every table
 * follows one pattern: columns fixed in the constructor, an Add method that fills ItemArray in
 * column order, an indexer over Rows, and GetRowType and NewRowFromBuilder overrides that make
 * every row, new or loaded, the typed row class. Row properties read and write a column by name
 * and cast the stored value.
 */
using System;
using System.Collections;
using System.Data;

namespace Zenleza.OC.OCMS.InterviewEditor.Configuration
{
    /// <summary>
    /// The questionnaire editor's settings, kept as InterviewEditorConfig.xml in the settings folder.
    /// </summary>
    public class InterviewSettings : DataSet
    {
        /// <summary>
        /// Each field is set once in the constructor and never reassigned, so a property always
        /// returns the same table that sits in Tables.
        /// </summary>
        private readonly SettingsDataTable _tableSettings;
        private readonly ServersDataTable _tableServers;
        private readonly FilesDataTable _tableFiles;
        private readonly InterviewsDataTable _tableInterviews;
        private readonly TreeWindowDataTable _tableTreeWindow;
        private readonly PropertyWindowDataTable _tablePropertyWindow;
        private readonly ToolBoxDataTable _tableToolBox;
        private readonly LayoutWindowDataTable _tableLayoutWindow;
        private readonly ScriptWindowDataTable _tableScriptWindow;
        private readonly TaskListWindowDataTable _tableTaskListWindow;
        private readonly LayoutDataTable _tableLayout;
        private readonly StylesheetsDataTable _tableStylesheets;

        public InterviewSettings()
        {
            // DataSetName is the root element name when the set is written or read as XML, and
            // each table name below names that table's row elements.
            DataSetName = "InterviewSettings";
            // Tables are added in this order, which becomes their index order in Tables. Each name
            // is distinct, as Tables.Add requires.
            _tableSettings = new SettingsDataTable();
            Tables.Add(_tableSettings);
            _tableServers = new ServersDataTable();
            Tables.Add(_tableServers);
            _tableFiles = new FilesDataTable();
            Tables.Add(_tableFiles);
            _tableInterviews = new InterviewsDataTable();
            Tables.Add(_tableInterviews);
            _tableTreeWindow = new TreeWindowDataTable();
            Tables.Add(_tableTreeWindow);
            _tablePropertyWindow = new PropertyWindowDataTable();
            Tables.Add(_tablePropertyWindow);
            _tableToolBox = new ToolBoxDataTable();
            Tables.Add(_tableToolBox);
            _tableLayoutWindow = new LayoutWindowDataTable();
            Tables.Add(_tableLayoutWindow);
            _tableScriptWindow = new ScriptWindowDataTable();
            Tables.Add(_tableScriptWindow);
            _tableTaskListWindow = new TaskListWindowDataTable();
            Tables.Add(_tableTaskListWindow);
            _tableLayout = new LayoutDataTable();
            Tables.Add(_tableLayout);
            _tableStylesheets = new StylesheetsDataTable();
            Tables.Add(_tableStylesheets);
        }

        /// <summary>
        /// All twelve properties hand out the live table, so rows added through them belong to the
        /// set itself.
        /// </summary>
        public SettingsDataTable Settings
        {
            get { return _tableSettings; }
        }

        public ServersDataTable Servers
        {
            get { return _tableServers; }
        }

        public FilesDataTable Files
        {
            get { return _tableFiles; }
        }

        public InterviewsDataTable Interviews
        {
            get { return _tableInterviews; }
        }

        public TreeWindowDataTable TreeWindow
        {
            get { return _tableTreeWindow; }
        }

        public PropertyWindowDataTable PropertyWindow
        {
            get { return _tablePropertyWindow; }
        }

        public ToolBoxDataTable ToolBox
        {
            get { return _tableToolBox; }
        }

        public LayoutWindowDataTable LayoutWindow
        {
            get { return _tableLayoutWindow; }
        }

        public ScriptWindowDataTable ScriptWindow
        {
            get { return _tableScriptWindow; }
        }

        public TaskListWindowDataTable TaskListWindow
        {
            get { return _tableTaskListWindow; }
        }

        public LayoutDataTable Layout
        {
            get { return _tableLayout; }
        }

        public StylesheetsDataTable Stylesheets
        {
            get { return _tableStylesheets; }
        }

        /// <summary>
        /// Holds the editor's own settings; one row.
        /// </summary>
        public class SettingsDataTable : DataTable, IEnumerable
        {
            /// <summary>
            /// The base name Settings is both the table's name and its XML element name.
            /// </summary>
            public SettingsDataTable()
                : base("Settings")
            {
                // Column order is fixed here and must match the order of values in
                // AddSettingsRow's ItemArray.
                Columns.Add("UndoLevels", typeof(int));
                Columns.Add("RecentItemsCount", typeof(int));
                Columns.Add("Skin", typeof(string));
                // The Last and Default string columns carry no constraints, so any text, or no
                // value at all, is accepted.
                Columns.Add("LastLocationType", typeof(string));
                Columns.Add("LastServer", typeof(string));
                Columns.Add("LastUserName", typeof(string));
                Columns.Add("LastDomain", typeof(string));
                Columns.Add("LastFile", typeof(string));
                Columns.Add("LastInterview", typeof(string));
                Columns.Add("DefaultStyleSheet", typeof(string));
                Columns.Add("DefaultTemplate", typeof(string));
                // Like the other columns it allows nulls, so a settings row that never got this
                // value holds DBNull here.
                Columns.Add("ShowAllFilestoreProperties", typeof(bool));
            }

            /// <summary>
            /// Rows[index] throws IndexOutOfRangeException past the last row, so index 0 on an
            /// empty table fails. The cast holds because NewRowFromBuilder only makes SettingsRow.
            /// </summary>
            public SettingsRow this[int index]
            {
                get { return (SettingsRow)Rows[index]; }
            }

            /// <summary>
            /// The twelve values go in column order. Since several parameters share a type,
            /// swapping two of them still compiles but stores them under the wrong columns.
            /// </summary>
            public SettingsRow AddSettingsRow(int undoLevels, int recentItemsCount, string skin, string lastLocationType, string lastServer, string lastUserName, string lastDomain, string lastFile, string lastInterview, string defaultStyleSheet, string defaultTemplate, bool showAllFilestoreProperties)
            {
                SettingsRow row = (SettingsRow)NewRow();
                row.ItemArray = new object[] { undoLevels, recentItemsCount, skin, lastLocationType, lastServer, lastUserName, lastDomain, lastFile, lastInterview, defaultStyleSheet, defaultTemplate, showAllFilestoreProperties };
                // No key or unique constraint exists, so a second call adds a second row rather
                // than replacing the first.
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Enumerates the raw rows, which are SettingsRow instances, so foreach can name
            /// SettingsRow as its variable type.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            /// <summary>
            /// Reports the same row type that NewRowFromBuilder creates.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(SettingsRow);
            }

            /// <summary>
            /// NewRow and row loading both come through here; without it the casts to SettingsRow
            /// would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SettingsRow(builder);
            }
        }

        public class SettingsRow : DataRow
        {
            /// <summary>
            /// Internal, so code outside this assembly gets rows only from the table.
            /// </summary>
            internal SettingsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int UndoLevels
            {
                // A DBNull in the column makes the cast throw InvalidCastException. Only
                // ShowAllFilestoreProperties has an IsNull helper to check first.
                get { return (int)this["UndoLevels"]; }
                set { this["UndoLevels"] = value; }
            }

            public int RecentItemsCount
            {
                // No range check is made; zero or a negative count is stored as given.
                get { return (int)this["RecentItemsCount"]; }
                set { this["RecentItemsCount"] = value; }
            }

            public string Skin
            {
                get { return (string)this["Skin"]; }
                set { this["Skin"] = value; }
            }

            public string LastLocationType
            {
                get { return (string)this["LastLocationType"]; }
                set { this["LastLocationType"] = value; }
            }

            public string LastServer
            {
                get { return (string)this["LastServer"]; }
                set { this["LastServer"] = value; }
            }

            public string LastUserName
            {
                get { return (string)this["LastUserName"]; }
                set { this["LastUserName"] = value; }
            }

            public string LastDomain
            {
                get { return (string)this["LastDomain"]; }
                set { this["LastDomain"] = value; }
            }

            public string LastFile
            {
                get { return (string)this["LastFile"]; }
                set { this["LastFile"] = value; }
            }

            public string LastInterview
            {
                get { return (string)this["LastInterview"]; }
                set { this["LastInterview"] = value; }
            }

            public string DefaultStyleSheet
            {
                get { return (string)this["DefaultStyleSheet"]; }
                set { this["DefaultStyleSheet"] = value; }
            }

            public string DefaultTemplate
            {
                get { return (string)this["DefaultTemplate"]; }
                set { this["DefaultTemplate"] = value; }
            }

            public bool ShowAllFilestoreProperties
            {
                // Call IsShowAllFilestorePropertiesNull before reading, because a DBNull value
                // makes the bool cast throw InvalidCastException.
                get { return (bool)this["ShowAllFilestoreProperties"]; }
                set { this["ShowAllFilestoreProperties"] = value; }
            }

            public bool IsShowAllFilestorePropertiesNull()
            {
                // True when the column holds DBNull, which is the case for a row that never set
                // it.
                return IsNull("ShowAllFilestoreProperties");
            }
        }

        /// <summary>
        /// Holds the servers used before.
        /// </summary>
        public class ServersDataTable : DataTable, IEnumerable
        {
            /// <summary>
            /// One Name column and no key, so the same server can be listed twice; rows keep the
            /// order they were added in.
            /// </summary>
            public ServersDataTable()
                : base("Servers")
            {
                Columns.Add("Name", typeof(string));
            }

            public ServersRow this[int index]
            {
                get { return (ServersRow)Rows[index]; }
            }

            /// <summary>
            /// Adds at the end, after all existing rows, without looking for an equal name.
            /// </summary>
            public ServersRow AddServersRow(string name)
            {
                ServersRow row = (ServersRow)NewRow();
                row.ItemArray = new object[] { name };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(ServersRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ServersRow(builder);
            }
        }

        public class ServersRow : DataRow
        {
            internal ServersRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string Name
            {
                // A row whose Name is DBNull throws InvalidCastException here.
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }
        }

        /// <summary>
        /// Holds the files used before.
        /// </summary>
        public class FilesDataTable : DataTable, IEnumerable
        {
            /// <summary>
            /// Same one-column shape as the servers table, and likewise allows duplicate names.
            /// </summary>
            public FilesDataTable()
                : base("Files")
            {
                Columns.Add("Name", typeof(string));
            }

            public FilesRow this[int index]
            {
                get { return (FilesRow)Rows[index]; }
            }

            /// <summary>
            /// Adds at the end; an existing entry with the same name stays, so the list can repeat.
            /// </summary>
            public FilesRow AddFilesRow(string name)
            {
                FilesRow row = (FilesRow)NewRow();
                row.ItemArray = new object[] { name };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(FilesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new FilesRow(builder);
            }
        }

        public class FilesRow : DataRow
        {
            internal FilesRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string Name
            {
                // Throws InvalidCastException when the stored Name is DBNull.
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }
        }

        /// <summary>
        /// Holds the questionnaires used before.
        /// </summary>
        public class InterviewsDataTable : DataTable, IEnumerable
        {
            /// <summary>
            /// Same one-column shape as the servers and files tables; duplicates and empty names
            /// are not refused.
            /// </summary>
            public InterviewsDataTable()
                : base("Interviews")
            {
                Columns.Add("Name", typeof(string));
            }

            public InterviewsRow this[int index]
            {
                get { return (InterviewsRow)Rows[index]; }
            }

            /// <summary>
            /// Adds at the end; no check is made for a questionnaire already listed.
            /// </summary>
            public InterviewsRow AddInterviewsRow(string name)
            {
                InterviewsRow row = (InterviewsRow)NewRow();
                row.ItemArray = new object[] { name };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(InterviewsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new InterviewsRow(builder);
            }
        }

        public class InterviewsRow : DataRow
        {
            internal InterviewsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string Name
            {
                // Throws InvalidCastException when the stored Name is DBNull.
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }
        }

        /// <summary>
        /// Holds the questionnaire tree window's bounds; one row.
        /// </summary>
        public class TreeWindowDataTable : DataTable, IEnumerable
        {
            public TreeWindowDataTable()
                : base("TreeWindow")
            {
                // The bounds columns are ulong, so only values from zero upward fit. The order is
                // height, width, left, top, not left first.
                Columns.Add("Height", typeof(ulong));
                Columns.Add("Width", typeof(ulong));
                Columns.Add("Left", typeof(ulong));
                Columns.Add("Top", typeof(ulong));
            }

            public TreeWindowRow this[int index]
            {
                get { return (TreeWindowRow)Rows[index]; }
            }

            /// <summary>
            /// The arguments follow the column order, so height comes before left; passing left and
            /// top first stores them as the size.
            /// </summary>
            public TreeWindowRow AddTreeWindowRow(ulong height, ulong width, ulong left, ulong top)
            {
                TreeWindowRow row = (TreeWindowRow)NewRow();
                row.ItemArray = new object[] { height, width, left, top };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(TreeWindowRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TreeWindowRow(builder);
            }
        }

        public class TreeWindowRow : DataRow
        {
            internal TreeWindowRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public ulong Height
            {
                // The cast needs the stored value to be a ulong, which the setters and
                // AddTreeWindowRow store; DBNull throws InvalidCastException.
                get { return (ulong)this["Height"]; }
                set { this["Height"] = value; }
            }

            public ulong Width
            {
                get { return (ulong)this["Width"]; }
                set { this["Width"] = value; }
            }

            public ulong Left
            {
                get { return (ulong)this["Left"]; }
                // Left and Top share the unsigned range of the size columns, so they hold no
                // negative positions.
                set { this["Left"] = value; }
            }

            public ulong Top
            {
                get { return (ulong)this["Top"]; }
                set { this["Top"] = value; }
            }
        }

        /// <summary>
        /// Holds the properties window; one row.
        /// </summary>
        public class PropertyWindowDataTable : DataTable, IEnumerable
        {
            public PropertyWindowDataTable()
                : base("PropertyWindow")
            {
                Columns.Add("Height", typeof(ulong));
                Columns.Add("Width", typeof(ulong));
                Columns.Add("Left", typeof(ulong));
                Columns.Add("Top", typeof(ulong));
                // OpenOnStart follows the same four ulong bounds columns used by the tree window
                // table.
                Columns.Add("OpenOnStart", typeof(bool));
            }

            public PropertyWindowRow this[int index]
            {
                get { return (PropertyWindowRow)Rows[index]; }
            }

            /// <summary>
            /// Five values in column order, the bool last; omitting none is possible, since
            /// ItemArray is always given five values.
            /// </summary>
            public PropertyWindowRow AddPropertyWindowRow(ulong height, ulong width, ulong left, ulong top, bool openOnStart)
            {
                PropertyWindowRow row = (PropertyWindowRow)NewRow();
                row.ItemArray = new object[] { height, width, left, top, openOnStart };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(PropertyWindowRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new PropertyWindowRow(builder);
            }
        }

        public class PropertyWindowRow : DataRow
        {
            internal PropertyWindowRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public ulong Height
            {
                // Throws InvalidCastException when the column holds DBNull, like every bounds
                // getter here.
                get { return (ulong)this["Height"]; }
                set { this["Height"] = value; }
            }

            public ulong Width
            {
                get { return (ulong)this["Width"]; }
                set { this["Width"] = value; }
            }

            public ulong Left
            {
                get { return (ulong)this["Left"]; }
                set { this["Left"] = value; }
            }

            public ulong Top
            {
                get { return (ulong)this["Top"]; }
                set { this["Top"] = value; }
            }

            public bool OpenOnStart
            {
                // There is no IsNull helper for this flag, so a row that never set it throws
                // InvalidCastException on read.
                get { return (bool)this["OpenOnStart"]; }
                set { this["OpenOnStart"] = value; }
            }
        }

        /// <summary>
        /// Holds the toolbox window; one row.
        /// </summary>
        public class ToolBoxDataTable : DataTable, IEnumerable
        {
            public ToolBoxDataTable()
                : base("ToolBox")
            {
                Columns.Add("Height", typeof(ulong));
                Columns.Add("Width", typeof(ulong));
                Columns.Add("Left", typeof(ulong));
                Columns.Add("Top", typeof(ulong));
                // Same five columns as the properties window table, in the same order.
                Columns.Add("OpenOnStart", typeof(bool));
            }

            public ToolBoxRow this[int index]
            {
                get { return (ToolBoxRow)Rows[index]; }
            }

            /// <summary>
            /// Argument order must match the columns: height, width, left, top, openOnStart.
            /// </summary>
            public ToolBoxRow AddToolBoxRow(ulong height, ulong width, ulong left, ulong top, bool openOnStart)
            {
                ToolBoxRow row = (ToolBoxRow)NewRow();
                row.ItemArray = new object[] { height, width, left, top, openOnStart };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(ToolBoxRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ToolBoxRow(builder);
            }
        }

        public class ToolBoxRow : DataRow
        {
            internal ToolBoxRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public ulong Height
            {
                get { return (ulong)this["Height"]; }
                set { this["Height"] = value; }
            }

            public ulong Width
            {
                get { return (ulong)this["Width"]; }
                set { this["Width"] = value; }
            }

            public ulong Left
            {
                get { return (ulong)this["Left"]; }
                set { this["Left"] = value; }
            }

            public ulong Top
            {
                get { return (ulong)this["Top"]; }
                set { this["Top"] = value; }
            }

            public bool OpenOnStart
            {
                // Throws InvalidCastException when the flag was never set and holds DBNull.
                get { return (bool)this["OpenOnStart"]; }
                set { this["OpenOnStart"] = value; }
            }
        }

        /// <summary>
        /// Holds the layout window; one row.
        /// </summary>
        public class LayoutWindowDataTable : DataTable, IEnumerable
        {
            public LayoutWindowDataTable()
                : base("LayoutWindow")
            {
                Columns.Add("Height", typeof(ulong));
                Columns.Add("Width", typeof(ulong));
                Columns.Add("Left", typeof(ulong));
                Columns.Add("Top", typeof(ulong));
                // Same five columns, in the same order, as the other window tables.
                Columns.Add("OpenOnStart", typeof(bool));
            }

            public LayoutWindowRow this[int index]
            {
                get { return (LayoutWindowRow)Rows[index]; }
            }

            /// <summary>
            /// Each call adds another row, so calling it twice leaves two rows for this window.
            /// </summary>
            public LayoutWindowRow AddLayoutWindowRow(ulong height, ulong width, ulong left, ulong top, bool openOnStart)
            {
                LayoutWindowRow row = (LayoutWindowRow)NewRow();
                row.ItemArray = new object[] { height, width, left, top, openOnStart };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(LayoutWindowRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LayoutWindowRow(builder);
            }
        }

        public class LayoutWindowRow : DataRow
        {
            internal LayoutWindowRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public ulong Height
            {
                get { return (ulong)this["Height"]; }
                set { this["Height"] = value; }
            }

            public ulong Width
            {
                get { return (ulong)this["Width"]; }
                set { this["Width"] = value; }
            }

            public ulong Left
            {
                get { return (ulong)this["Left"]; }
                set { this["Left"] = value; }
            }

            public ulong Top
            {
                get { return (ulong)this["Top"]; }
                set { this["Top"] = value; }
            }

            public bool OpenOnStart
            {
                // Throws InvalidCastException when the flag holds DBNull.
                get { return (bool)this["OpenOnStart"]; }
                set { this["OpenOnStart"] = value; }
            }
        }

        /// <summary>
        /// Holds the script window; one row.
        /// </summary>
        public class ScriptWindowDataTable : DataTable, IEnumerable
        {
            public ScriptWindowDataTable()
                : base("ScriptWindow")
            {
                // Same five columns as the other window tables; the table name ScriptWindow is its
                // XML element name.
                Columns.Add("Height", typeof(ulong));
                Columns.Add("Width", typeof(ulong));
                Columns.Add("Left", typeof(ulong));
                Columns.Add("Top", typeof(ulong));
                Columns.Add("OpenOnStart", typeof(bool));
            }

            public ScriptWindowRow this[int index]
            {
                get { return (ScriptWindowRow)Rows[index]; }
            }

            /// <summary>
            /// Values are stored in column order; the row is added at the end.
            /// </summary>
            public ScriptWindowRow AddScriptWindowRow(ulong height, ulong width, ulong left, ulong top, bool openOnStart)
            {
                ScriptWindowRow row = (ScriptWindowRow)NewRow();
                row.ItemArray = new object[] { height, width, left, top, openOnStart };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(ScriptWindowRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ScriptWindowRow(builder);
            }
        }

        public class ScriptWindowRow : DataRow
        {
            internal ScriptWindowRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public ulong Height
            {
                get { return (ulong)this["Height"]; }
                set { this["Height"] = value; }
            }

            public ulong Width
            {
                get { return (ulong)this["Width"]; }
                set { this["Width"] = value; }
            }

            public ulong Left
            {
                get { return (ulong)this["Left"]; }
                set { this["Left"] = value; }
            }

            public ulong Top
            {
                get { return (ulong)this["Top"]; }
                set { this["Top"] = value; }
            }

            public bool OpenOnStart
            {
                // Throws InvalidCastException when the flag holds DBNull.
                get { return (bool)this["OpenOnStart"]; }
                set { this["OpenOnStart"] = value; }
            }
        }

        /// <summary>
        /// Holds the task list window; one row.
        /// </summary>
        public class TaskListWindowDataTable : DataTable, IEnumerable
        {
            public TaskListWindowDataTable()
                : base("TaskListWindow")
            {
                // Same five columns as the other window tables, in the same order.
                Columns.Add("Height", typeof(ulong));
                Columns.Add("Width", typeof(ulong));
                Columns.Add("Left", typeof(ulong));
                Columns.Add("Top", typeof(ulong));
                Columns.Add("OpenOnStart", typeof(bool));
            }

            public TaskListWindowRow this[int index]
            {
                get { return (TaskListWindowRow)Rows[index]; }
            }

            /// <summary>
            /// Values are stored in column order; no existing row is replaced.
            /// </summary>
            public TaskListWindowRow AddTaskListWindowRow(ulong height, ulong width, ulong left, ulong top, bool openOnStart)
            {
                TaskListWindowRow row = (TaskListWindowRow)NewRow();
                row.ItemArray = new object[] { height, width, left, top, openOnStart };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(TaskListWindowRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TaskListWindowRow(builder);
            }
        }

        public class TaskListWindowRow : DataRow
        {
            internal TaskListWindowRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public ulong Height
            {
                get { return (ulong)this["Height"]; }
                set { this["Height"] = value; }
            }

            public ulong Width
            {
                get { return (ulong)this["Width"]; }
                set { this["Width"] = value; }
            }

            public ulong Left
            {
                get { return (ulong)this["Left"]; }
                set { this["Left"] = value; }
            }

            public ulong Top
            {
                get { return (ulong)this["Top"]; }
                set { this["Top"] = value; }
            }

            public bool OpenOnStart
            {
                // Throws InvalidCastException when the flag holds DBNull.
                get { return (bool)this["OpenOnStart"]; }
                set { this["OpenOnStart"] = value; }
            }
        }

        /// <summary>
        /// Holds the layout grid; one row.
        /// </summary>
        public class LayoutDataTable : DataTable, IEnumerable
        {
            public LayoutDataTable()
                : base("Layout")
            {
                // Both grid sizes are int with no lower bound here; zero or a negative size is
                // stored unchanged.
                Columns.Add("GridSizeX", typeof(int));
                Columns.Add("GridSizeY", typeof(int));
            }

            public LayoutRow this[int index]
            {
                get { return (LayoutRow)Rows[index]; }
            }

            /// <summary>
            /// X comes before Y, matching the column order.
            /// </summary>
            public LayoutRow AddLayoutRow(int gridSizeX, int gridSizeY)
            {
                LayoutRow row = (LayoutRow)NewRow();
                row.ItemArray = new object[] { gridSizeX, gridSizeY };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(LayoutRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LayoutRow(builder);
            }
        }

        public class LayoutRow : DataRow
        {
            internal LayoutRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int GridSizeX
            {
                // Throws InvalidCastException when the column holds DBNull.
                get { return (int)this["GridSizeX"]; }
                set { this["GridSizeX"] = value; }
            }

            public int GridSizeY
            {
                // Read and written independently of GridSizeX, so the grid need not be square.
                get { return (int)this["GridSizeY"]; }
                set { this["GridSizeY"] = value; }
            }
        }

        /// <summary>
        /// Holds the style sheets offered by the styles toolbar.
        /// </summary>
        public class StylesheetsDataTable : DataTable, IEnumerable
        {
            public StylesheetsDataTable()
                : base("Stylesheets")
            {
                // Only names are held, one per row, kept in the order added and free to repeat.
                Columns.Add("Name", typeof(string));
            }

            public StylesheetsRow this[int index]
            {
                get { return (StylesheetsRow)Rows[index]; }
            }

            /// <summary>
            /// Adds the name at the end of the list, even if it is already there.
            /// </summary>
            public StylesheetsRow AddStylesheetsRow(string name)
            {
                StylesheetsRow row = (StylesheetsRow)NewRow();
                row.ItemArray = new object[] { name };
                Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                // Yields StylesheetsRow instances in row order, the order the names were added.
                return Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(StylesheetsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new StylesheetsRow(builder);
            }
        }

        public class StylesheetsRow : DataRow
        {
            internal StylesheetsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string Name
            {
                // Throws InvalidCastException when the stored Name is DBNull.
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }
        }
    }
}
