/*
 * Keeps the editor's settings as a typed DataSet of four tables: a Settings table of three values,
 * and three lists of names with dates for recent files, recent projects and servers. Each table
 * declares its columns in its constructor and overrides GetRowType and NewRowFromBuilder so that
 * NewRow yields its own row class, whose properties cast column values to their types. The set
 * owns its tables from construction on, and the properties hand out those same instances.
 */
namespace Zenleza.OC.OCMS.WorkflowEditor
{
	using System;
	using System.Data;

	/// <summary>
	/// Typed DataSet of the workflow editor's settings file (WorkflowEditorSettings.xml): one
	/// Settings row and the recent file, recent project and server lists.
	/// </summary>
	[Serializable]
	public class WorkflowEditorSettings : DataSet
	{
		private readonly SettingsDataTable _settingsTable;
		private readonly RecentFileListDataTable _recentFileListTable;
		private readonly RecentProjectListDataTable _recentProjectListTable;
		private readonly ServerListDataTable _serverListTable;

		public WorkflowEditorSettings()
		{
			// DataSetName is the root element name when the set is written as XML.
			DataSetName = "WorkflowEditorSettings";
			_settingsTable = new SettingsDataTable();
			_recentFileListTable = new RecentFileListDataTable();
			_recentProjectListTable = new RecentProjectListDataTable();
			_serverListTable = new ServerListDataTable();
			// ReadXml matches elements to these table names, so renaming a table in its
			// constructor changes which stored rows it picks up.
			Tables.Add(_settingsTable);
			Tables.Add(_recentFileListTable);
			Tables.Add(_recentProjectListTable);
			Tables.Add(_serverListTable);
		}

		public SettingsDataTable Settings
		{
			get { return _settingsTable; }
		}

		public RecentFileListDataTable RecentFileList
		{
			get { return _recentFileListTable; }
		}

		public RecentProjectListDataTable RecentProjectList
		{
			get { return _recentProjectListTable; }
		}

		public ServerListDataTable ServerList
		{
			get { return _serverListTable; }
		}

		public class SettingsDataTable : DataTable
		{
			public SettingsDataTable() : base("Settings")
			{
				Columns.Add("UndoLevels", typeof(int));
				Columns.Add("ShowPreviewWarning", typeof(bool));
				Columns.Add("EnableAdvancedWorkflow", typeof(bool));
			}

			/// <summary>
			/// The cast holds because the overrides below make every row of this table a
			/// SettingsRow; an index past the last row throws.
			/// </summary>
			public SettingsRow this[int index]
			{
				get { return (SettingsRow)Rows[index]; }
			}

			public DataColumn EnableAdvancedWorkflowColumn
			{
				get { return Columns["EnableAdvancedWorkflow"]; }
			}

			/// <summary>
			/// The new row is detached until AddSettingsRow puts it in the table.
			/// </summary>
			public SettingsRow NewSettingsRow()
			{
				return (SettingsRow)NewRow();
			}

			public void AddSettingsRow(SettingsRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(SettingsRow);
			}

			/// <summary>
			/// NewRow and row loading such as ReadXml both come through here, which is what makes
			/// every row a SettingsRow.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SettingsRow(builder);
			}
		}

		public class SettingsRow : DataRow
		{
			protected internal SettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int UndoLevels
			{
				// The cast throws InvalidCastException when the column holds DBNull; of the three
				// settings only ShowPreviewWarning has a null test.
				get { return (int)this["UndoLevels"]; }
				set { this["UndoLevels"] = value; }
			}

			public bool ShowPreviewWarning
			{
				get { return (bool)this["ShowPreviewWarning"]; }
				set { this["ShowPreviewWarning"] = value; }
			}

			public bool IsShowPreviewWarningNull()
			{
				return IsNull("ShowPreviewWarning");
			}

			public bool EnableAdvancedWorkflow
			{
				get { return (bool)this["EnableAdvancedWorkflow"]; }
				set { this["EnableAdvancedWorkflow"] = value; }
			}
		}

		public class RecentFileListDataTable : DataTable
		{
			public RecentFileListDataTable() : base("RecentFileList")
			{
				Columns.Add("FileName", typeof(string));
				// No key or constraint is set, so the table keeps entries in insertion order, with
				// no limit and with repeated file names allowed.
				Columns.Add("Date", typeof(DateTime));
			}

			public RecentFileListRow NewRecentFileListRow()
			{
				return (RecentFileListRow)NewRow();
			}

			public void AddRecentFileListRow(RecentFileListRow row)
			{
				Rows.Add(row);
			}

			public void RemoveRecentFileListRow(RecentFileListRow row)
			{
				// Rows.Remove drops the row from the collection at once instead of marking it
				// deleted, so it is also gone from XML written later.
				Rows.Remove(row);
			}

			protected override Type GetRowType()
			{
				return typeof(RecentFileListRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new RecentFileListRow(builder);
			}
		}

		public class RecentFileListRow : DataRow
		{
			protected internal RecentFileListRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string FileName
			{
				get { return (string)this["FileName"]; }
				set { this["FileName"] = value; }
			}

			public DateTime Date
			{
				get { return (DateTime)this["Date"]; }
				set { this["Date"] = value; }
			}
		}

		/// <summary>
		/// Same shape as RecentFileList, keyed by project name; this table and ServerList have no
		/// remove method.
		/// </summary>
		public class RecentProjectListDataTable : DataTable
		{
			public RecentProjectListDataTable() : base("RecentProjectList")
			{
				Columns.Add("ProjectName", typeof(string));
				Columns.Add("Date", typeof(DateTime));
			}

			public RecentProjectListRow NewRecentProjectListRow()
			{
				return (RecentProjectListRow)NewRow();
			}

			public void AddRecentProjectListRow(RecentProjectListRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(RecentProjectListRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new RecentProjectListRow(builder);
			}
		}

		public class RecentProjectListRow : DataRow
		{
			protected internal RecentProjectListRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string ProjectName
			{
				get { return (string)this["ProjectName"]; }
				set { this["ProjectName"] = value; }
			}

			public DateTime Date
			{
				get { return (DateTime)this["Date"]; }
				set { this["Date"] = value; }
			}
		}

		public class ServerListDataTable : DataTable
		{
			public ServerListDataTable() : base("ServerList")
			{
				Columns.Add("ServerName", typeof(string));
				Columns.Add("Date", typeof(DateTime));
			}

			public ServerListRow NewServerListRow()
			{
				return (ServerListRow)NewRow();
			}

			public void AddServerListRow(ServerListRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(ServerListRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ServerListRow(builder);
			}
		}

		public class ServerListRow : DataRow
		{
			protected internal ServerListRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string ServerName
			{
				get { return (string)this["ServerName"]; }
				set { this["ServerName"] = value; }
			}

			public DateTime Date
			{
				get { return (DateTime)this["Date"]; }
				set { this["Date"] = value; }
			}
		}
	}
}
