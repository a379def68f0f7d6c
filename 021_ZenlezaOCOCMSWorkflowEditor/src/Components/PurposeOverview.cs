using System.Data;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Util;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using System.Text;
using System.Collections;
using Zenleza.OC.Design.Common.LegacyFramework;
using System.Windows.Forms;
using System;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class PurposeOverview : UserControl
	{
		#region Constants

		private const string TABLE_NAME = "OverviewTable";
		private const string ICON_COL_NAME = "Icon";
		private const string ITEM_COL_NAME = "Item";
		private const string ITEM_PURPOSE_RULE_COL_NAME = "Purpose rule";

		// The first purpose column among the columns from the dataset
		private const int FIRST_PURPOSE_COLUMN = 3;

		// The offset between the filters list and the column name list.
		// The data table filter list does not contain the "All" filter item.
		private const int FILTER_TO_COLUMN_OFFSET = 1;

		#endregion

		#region Fields

		#region Form fields

		private System.Windows.Forms.Panel _topPanel;
		private System.Windows.Forms.GroupBox _filtersGroup;
		private System.Windows.Forms.CheckedListBox _filterList;
		private System.Windows.Forms.Splitter _horizontalSplitter;
		private System.Windows.Forms.DataGrid _purposesOverviewGrid;

		private System.Windows.Forms.Button _refreshByFilterButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Events

		public event EventHandler ProjectChanged;

		#endregion

		// The project that the overview display data for.
		private Project _prj;
		// Command stack to give to the data grid table styles to be used by
		// the editor dialogues.
		private Zenleza.OC.Design.Common.LegacyFramework.CommandStack _cmdStack;
		// Icon cache
		private Hashtable _icons;
		// Flag to control events is set when the check-states are set by the overview.
		private bool _disableEvents = false;
		// Dataset to bind with
		private DataSet _data;
		// Entirely for the filter box
		private IEnumerable _purposes;
		#endregion

		#region Constructor, Destructor and Initialization

		public PurposeOverview()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._topPanel = new System.Windows.Forms.Panel();
			this._filtersGroup = new System.Windows.Forms.GroupBox();
			this._refreshByFilterButton = new System.Windows.Forms.Button();
			this._filterList = new System.Windows.Forms.CheckedListBox();
			this._horizontalSplitter = new System.Windows.Forms.Splitter();
			this._purposesOverviewGrid = new System.Windows.Forms.DataGrid();
			this._topPanel.SuspendLayout();
			this._filtersGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._purposesOverviewGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// _topPanel
			// 
			this._topPanel.Controls.Add(this._filtersGroup);
			this._topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topPanel.Location = new System.Drawing.Point(6, 6);
			this._topPanel.Name = "_topPanel";
			this._topPanel.Size = new System.Drawing.Size(460, 168);
			this._topPanel.TabIndex = 0;
			// 
			// _filtersGroup
			// 
			this._filtersGroup.Controls.Add(this._refreshByFilterButton);
			this._filtersGroup.Controls.Add(this._filterList);
			this._filtersGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this._filtersGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._filtersGroup.Location = new System.Drawing.Point(0, 0);
			this._filtersGroup.Name = "_filtersGroup";
			this._filtersGroup.Size = new System.Drawing.Size(460, 168);
			this._filtersGroup.TabIndex = 0;
			this._filtersGroup.TabStop = false;
			this._filtersGroup.Text = "Filters";
			// 
			// _refreshByFilterButton
			// 
			this._refreshByFilterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._refreshByFilterButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._refreshByFilterButton.Location = new System.Drawing.Point(376, 138);
			this._refreshByFilterButton.Name = "_refreshByFilterButton";
			this._refreshByFilterButton.TabIndex = 1;
			this._refreshByFilterButton.Text = "Apply";
			this._refreshByFilterButton.Click += new System.EventHandler(this._refreshByFilterButton_Click);
			// 
			// _filterList
			// 
			this._filterList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._filterList.Location = new System.Drawing.Point(12, 24);
			this._filterList.MultiColumn = true;
			this._filterList.Name = "_filterList";
			this._filterList.Size = new System.Drawing.Size(436, 109);
			this._filterList.TabIndex = 0;
			this._filterList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this._filterList_ItemCheck);
			// 
			// _horizontalSplitter
			// 
			this._horizontalSplitter.Dock = System.Windows.Forms.DockStyle.Top;
			this._horizontalSplitter.Location = new System.Drawing.Point(6, 174);
			this._horizontalSplitter.Name = "_horizontalSplitter";
			this._horizontalSplitter.Size = new System.Drawing.Size(460, 5);
			this._horizontalSplitter.TabIndex = 0;
			this._horizontalSplitter.TabStop = false;
			// 
			// _purposesOverviewGrid
			// 
			this._purposesOverviewGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this._purposesOverviewGrid.CaptionVisible = false;
			this._purposesOverviewGrid.DataMember = "";
			this._purposesOverviewGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._purposesOverviewGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this._purposesOverviewGrid.Location = new System.Drawing.Point(6, 179);
			this._purposesOverviewGrid.Name = "_purposesOverviewGrid";
			this._purposesOverviewGrid.Size = new System.Drawing.Size(460, 239);
			this._purposesOverviewGrid.TabIndex = 1;
			// 
			// PurposeOverview
			// 
			this.Controls.Add(this._purposesOverviewGrid);
			this.Controls.Add(this._horizontalSplitter);
			this.Controls.Add(this._topPanel);
			this.DockPadding.All = 6;
			this.Name = "PurposeOverview";
			this.Size = new System.Drawing.Size(472, 424);
			this.Load += new System.EventHandler(this.PurposeOverview_Load);
			this._topPanel.ResumeLayout(false);
			this._filtersGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._purposesOverviewGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Properties and change event routines

		protected virtual void OnProjectChanged()
		{
			displayData();

			if( ProjectChanged != null )
				ProjectChanged(this, EventArgs.Empty);
		}

		[System.ComponentModel.Browsable(false)]
		public Project Project
		{
			get { return _prj; }

			set 
			{
				if( value == _prj )
					return;

				_prj = value;

				if( _prj != null )
				{
					// Purposes are sorted here so the filter list, the table columns and the grid
					// column styles all share one order, which the index offsets depend on.
					_purposes = GetSortedPurposes(_prj.ProjectPurposes); 
				}
				else
				{
					 _purposes = null;
				}
				OnProjectChanged();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public CommandStack CommandStack
		{
			get { return _cmdStack; }
			set
			{
				if (value == _cmdStack)
					return;

				_cmdStack = value;
			}
		}

		public System.Collections.IEnumerable Purposes
		{
			set { _purposes = value; }
		}

		public void UpdateProject()
		{
			if( _prj == null || _data == null )
				return;

			// Update the project from the dataset.			
			ArrayList commands = new ArrayList();

			Hashtable inProject = new Hashtable();
			foreach (Purpose p in _prj.ProjectPurposes)
			{
				// Hashtable.Add throws if two project purposes share a name.
				inProject.Add(p.Name, p);
			}

			// For all rows in the data, check for changes. 
			foreach (DataRow row in _data.Tables[0].Rows)
			{
				PurposeOverview.ItemBaseHolder ibh = (PurposeOverview.ItemBaseHolder)row[ITEM_COL_NAME];
				ItemBase item = ibh.Item;

				Hashtable existing = new Hashtable();
				foreach (PurposeRef pr in item.Purposes)
				{
					// Only the first reference per purpose name is kept, so a duplicate reference
					// on an item is never removed here.
					if (!existing.ContainsKey(pr.Purpose.Name))
						existing.Add(pr.Purpose.Name, pr);
				}

				for (int i = FIRST_PURPOSE_COLUMN; i < _data.Tables[0].Columns.Count; i++)
				{
					// The grid header holds the purpose name with spaces, unlike the column name,
					// so it can be looked up in the name tables; this assumes table style 0
					// matches the table column order.
					string purposeName = _purposesOverviewGrid.TableStyles[0].GridColumnStyles[i].HeaderText;
					if ((bool)row[i] == false)
					{
						if (existing.ContainsKey(purposeName))
						{
							RemoveItemBasePurposeCommand cmd = new RemoveItemBasePurposeCommand(item, (PurposeRef)existing[purposeName]);
							commands.Add(cmd);
						}
					}
					else
					{
						if (!existing.ContainsKey(purposeName))
						{
							AddItemBasePurposeCommand cmd = new AddItemBasePurposeCommand(item, (Purpose)inProject[purposeName]);
							commands.Add(cmd);
						}
					}
				}

				// A rule column value of DBNull is converted to a string first, so that a cell
				// that was never filled can be compared with the item's rule.
				string rulestring = DbValueConverter.GetString(row[ITEM_PURPOSE_RULE_COL_NAME]);
				if (rulestring != item.PurposeRule)
				{
					SetItemBasePurposeRuleCommand cmd = new SetItemBasePurposeRuleCommand(item, rulestring);
					commands.Add(cmd);
				}
			}

			if (commands.Count > 0)
			{
				// All edits go into one aggregate command, so a single undo reverts the whole
				// overview update.
				AggregateCommand cmd = new AggregateCommand((IUndoableCommand[])commands.ToArray(typeof(IUndoableCommand)), true);

				if (_cmdStack != null)
					_cmdStack.Execute(cmd);
				else
					cmd.Execute();
			}
		}
		#endregion

		#region Private helper methods & event handling methods

		private void displayData()
		{
			// Filters are rebuilt each time for the current project.
			displayFilters();

			if (_prj == null)
			{
				_data = null;
				_purposesOverviewGrid.SetDataBinding(null, "");
				return;
			}

			// The dataset is rebuilt for the current project on each call.
			_data = getPurposesOverviewDataSet();

			configureDataGrid(_data);

			DataView dv = new DataView(_data.Tables[TABLE_NAME], "",
				"", DataViewRowState.CurrentRows);
			dv.AllowDelete = false;
			dv.AllowNew = false;

			_purposesOverviewGrid.SetDataBinding(dv, "");
		}

		private void displayFilters()
		{
			// Add filters for "All" (required) and "No purpose" (semi-required?).
			this._filterList.Items.Clear();
			this._filterList.Items.Add(new PurposeFilter("All"), true);
			this._filterList.Items.Add(new PurposeFilter("No purpose"));

			// Add filters for the purposes of the project
			if (_purposes != null)
				foreach (Purpose p in _purposes)
					this._filterList.Items.Add(new PurposeFilter(p));
		}

		private DataSet getPurposesOverviewDataSet()
		{
			DataSet ds = new DataSet();

			if (_prj == null)
				return ds;

			// Create and add data table "OverviewTable".
			DataTable table = ds.Tables.Add(TABLE_NAME);
			
			// Add a column "Icon" to it of type System.Drawing.Icon
			// This is the icon of the item
			table.Columns.Add(ICON_COL_NAME, typeof(System.Drawing.Icon));
			
			// Add a column "Item" to it of type ItemBaseHolder
			// this column is readonly and contains
			// the name of the item to display.
			table.Columns.Add(ITEM_COL_NAME, typeof(ItemBaseHolder));
			
			// Add a column "PurposeRule" of type string
			table.Columns.Add(ITEM_PURPOSE_RULE_COL_NAME, typeof(string));
			
			// For all purposes in the project
			// add a column with the name of the purpose and
			// of type bool.
			// (column names cannot contain spaces...)
			foreach (Purpose p in _purposes)
				table.Columns.Add(getColumnName(p.Name), typeof(bool));

			// For all phases in the project, recursively add
			// rows to the dataset.
			foreach (Phase p in _prj.Children)
				addItem(ds, p);
			
			return ds;
		}

		private void addItem(DataSet data, ItemBase item)
		{
			// Create array of items which will
			// constitute a row in the dataset.
			ArrayList row = new ArrayList();
			row.Add(getIcon(item));
			row.Add(new ItemBaseHolder(item));
			row.Add(item.PurposeRule);

			// Create a hashtable of all the purposes
			// in this item
			Hashtable purposes = new Hashtable();
			foreach (PurposeRef itemPurpose in item.Purposes)
				if (!purposes.ContainsKey(itemPurpose.Purpose))
					purposes.Add(itemPurpose.Purpose, null);

			// For each of the purposes of the project,
			// check whether it is associated with the item,
			// and add a value to the row accordingly.
			foreach (Purpose p in _purposes)
				if (purposes.ContainsKey(p))
					row.Add(true);
				else
					row.Add(false);

			// Add the row
			data.Tables[0].Rows.Add((object[])row.ToArray(typeof(object)));

			// Recursive call to child items.
			foreach (ItemBase subItem in item.Children)
				addItem(data, subItem);
		}

		/// <summary>
		/// Gets the icon that should be displayed corresponding to the object type.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>The icon.</returns>
		private System.Drawing.Icon getIcon(ItemBase item)
		{
			if (_icons == null)
			{
				_icons = new Hashtable();
				System.Drawing.Icon icon = IconFactory.Instance.GetIcon("Phase.ico");
				_icons.Add(typeof(Phase), icon);
				icon = IconFactory.Instance.GetIcon("ActivitySet.ico");
				_icons.Add(typeof(ActivitySet), icon);
				icon = IconFactory.Instance.GetIcon("Activity.ico");
				_icons.Add(typeof(Activity), icon);
				icon = IconFactory.Instance.GetIcon("Action_16.ico");
				_icons.Add(typeof(Zenleza.OC.Core.Action), icon);
			}

			return (System.Drawing.Icon)_icons[item.GetType()];
		}

		private static string getColumnName(string name)
		{
			// Spaces are removed because the filter expressions and mapping names use these column
			// names. Two purposes that differ only by spaces would collide.
			return name.Replace(" ", "");
		}

		private static string quoteColumnName(string name)
		{
			// Wraps a name for a DataView filter expression, escaping backslash and closing
			// bracket; for example a]b becomes [a\]b].
			return "[" + name.Replace(@"\", @"\\").Replace("]", @"\]") + "]";
		}

		/// <summary>
		/// Sets up the data grid according to the part of the dataset schema this
		/// control uses.
		/// </summary>
		/// <param name="data">The data set that will be set as datasource to this grid.</param>
		private void configureDataGrid(DataSet data)
		{
			// Each call replaces the grid's table style, and the update code reads style 0.
			DataGridTableStyle tableStyle = ControlDefaults.GetDefaultDataGridTableStyle();

			tableStyle.MappingName = TABLE_NAME;
			tableStyle.AllowSorting = false;

			// Create the column for the item icons
			DataGridIconColumn iconColumnStyle = new DataGridIconColumn(16);
			iconColumnStyle.MappingName = ICON_COL_NAME;
			iconColumnStyle.Width = 24;

			tableStyle.GridColumnStyles.Add(iconColumnStyle);

			// Column style for the item name
			DataGridTextBoxColumn itemNameColumnStyle = new DataGridTextBoxColumn();
			itemNameColumnStyle.MappingName = ITEM_COL_NAME;
			itemNameColumnStyle.HeaderText = ResourceFacade.GetString(GetType(), "Item_Column_Header"); 
				
			itemNameColumnStyle.ReadOnly = true;
			tableStyle.GridColumnStyles.Add(itemNameColumnStyle);

			// Column for the purpose rule of the item
			DataGridPurposeRuleColumn itemPurposeRuleColumnStyle = new DataGridPurposeRuleColumn(_purposes);
			itemPurposeRuleColumnStyle.MappingName = ITEM_PURPOSE_RULE_COL_NAME;
			itemPurposeRuleColumnStyle.HeaderText = ResourceFacade.GetString(GetType(), "Item_Purpose_Rule_Header");

			tableStyle.GridColumnStyles.Add(itemPurposeRuleColumnStyle);

			// For each of the purposes in the project
			// add a column displaying boolean values
			foreach (Purpose p in _purposes)
			{
				DataGridBoolColumn c = new DataGridBoolColumn();
				c.MappingName = PurposeOverview.getColumnName(p.Name);
				c.HeaderText = p.Name;
				c.Width = getColumnWidth(p.Name);
				c.AllowNull = false; // Could be nicer to support this.

				tableStyle.GridColumnStyles.Add(c);
			}

			_purposesOverviewGrid.TableStyles.Clear();
			_purposesOverviewGrid.TableStyles.Add(tableStyle);
		}

		private void applyFilter()
		{
			try
			{
				string filter = string.Empty;
				DataView dv = null;

				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);

				// Special case: "All" was checked.
				if (_filterList.CheckedIndices.Count == 1 && 
					_filterList.CheckedIndices[0] == 0)
				{
					dv = new DataView(this._data.Tables[TABLE_NAME],
						string.Empty,
						string.Empty, DataViewRowState.CurrentRows);

					dv.AllowDelete = false;
					dv.AllowNew = false;

					_purposesOverviewGrid.SetDataBinding(dv, "");
					return;
				}

				filter = getAllWithNoPurposesFilter();
				string purposeFilter = getPurposesFilter();

				// Both parts are joined with OR; when only one of them is present the
				// concatenation yields that part unchanged.
				if (filter.Length > 0 && purposeFilter.Length > 0)
					filter = filter + " OR " + purposeFilter;
				else if (filter.Length > 0 || purposeFilter.Length > 0)
					filter += purposeFilter;
			
				dv = new DataView(this._data.Tables[TABLE_NAME],
					filter,
					string.Empty, DataViewRowState.CurrentRows);

				dv.AllowDelete = false;
				dv.AllowNew = false;

				_purposesOverviewGrid.SetDataBinding(dv, "");
			}
			finally
			{
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
			}
		}

		/// <summary>
		/// Builds a string to use as filter for data views on the overview data table.
		/// </summary>
		private string getAllWithNoPurposesFilter()
		{
			if (_filterList.CheckedIndices.Contains(1))
			{
				StringBuilder filter = new StringBuilder();
				filter.Append("(");// "No purpose" => (purp1 = 0 AND purp2 = 0 ... AND purpN = 0)
				// The loop stops one column early so the last column can close the expression
				// without a trailing AND. With purposes A and B this gives ([A] = 0 AND [B] = 0).
				for (int i = FIRST_PURPOSE_COLUMN; i < _data.Tables[TABLE_NAME].Columns.Count - 1; i++)
				{
					filter.Append(quoteColumnName(_data.Tables[TABLE_NAME].Columns[i].ColumnName) + " = 0 AND ");
				}
				filter.Append(quoteColumnName(_data.Tables[TABLE_NAME].Columns[_data.Tables[TABLE_NAME].Columns.Count - 1].ColumnName) +
					" = 0)");
				return filter.ToString();
			}

			return string.Empty;
		}

		private string getPurposesFilter()
		{
			// No purpose filters are checked apart from "No purpose", so the purpose part is left
			// empty.
			if (_filterList.CheckedIndices.Count < 1 || 
				(_filterList.CheckedIndices.Count == 1 && _filterList.CheckedIndices.Contains(1)))
				return string.Empty;
			else
			{
				StringBuilder filter = new StringBuilder();
				DataColumn c = null;

				filter.Append("(");
				foreach (int i in _filterList.CheckedIndices)
				{
					// Index 1 is "No purpose", which getAllWithNoPurposesFilter handles.
					if (i == 1)
						continue;

					c = _data.Tables[TABLE_NAME].Columns[i + FILTER_TO_COLUMN_OFFSET];
					filter.Append(quoteColumnName(c.ColumnName) + " = 1 OR ");
				}
				
				// Removes the trailing "OR " after the last term; the space left before it is
				// harmless inside the parentheses.
				filter.Remove(filter.Length - 3, 3);
				filter.Append(")");
				return filter.ToString();
			}
		}

		private IEnumerable GetSortedPurposes(IEnumerable purposes)
		{
			PurposeComparer comparer = new PurposeComparer();

			ArrayList list = new ArrayList();
			foreach (Purpose p in purposes)
				list.Add(p);

			list.Sort(comparer);
			return list;			
		}

		private int getColumnWidth(string columnText)
		{
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(this.Handle))
			{
				// The width is the header text's measured width rounded up, plus 10 pixels of
				// padding; 41.2 becomes 52.
				return Convert.ToInt32(Math.Ceiling(g.MeasureString(columnText, this._purposesOverviewGrid.Font).Width) + 10d);
			}
		}
		#endregion 

		#region Private event handling methods

		private void PurposeOverview_Load(object sender, System.EventArgs e)
		{
			try
			{
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
				// Data is shown here only if a project was set before the control loaded; setting
				// Project later displays it through OnProjectChanged.
				if (_prj != null)
				{
					// Do the manual display.
					displayData();
				}
			}
			finally
			{
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
			}
		}

		private void _filterList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// The flag stops the SetItemChecked calls below from running this handler again.
			if (_disableEvents)
				return;

			/* Ensures that "All" and any other filter are never checked at the 
			* same time.
				*/
			if (e.Index == 0 && e.NewValue == CheckState.Checked)
			{
				// Disable batches of events, using the _disableEvents flag.
				_disableEvents = true;
				for(int i = 1; i < this._filterList.Items.Count; i++)
				{
					this._filterList.SetItemChecked(i, false);
				}
				_disableEvents = false;
			}
			else if (e.Index != 0 && e.NewValue == CheckState.Checked && 
				_filterList.GetItemCheckState(0) == CheckState.Checked)
			{
				_disableEvents = true;
				_filterList.SetItemChecked(0, false);
				_disableEvents = false;
			}				

			// Avoid leaving the list with no items checked
			if (_filterList.CheckedItems.Count == 1 && e.NewValue == CheckState.Unchecked)
			{
				_disableEvents = true;
				if (e.Index == 0)
					e.NewValue = CheckState.Checked;
				else
					_filterList.SetItemChecked(0, true);
				_disableEvents = false;
			}
		}
		
		private void _refreshByFilterButton_Click(object sender, System.EventArgs e)
		{
			applyFilter();
		}

		/// <summary>
		/// Delete with rows selected is taken before the grid sees it and does nothing: Mono's
		/// DataGrid otherwise removes the selected rows from the view, which allows no delete and
		/// throws, so the dialog closed and left the main window disabled. Mono's grid keeps
		/// CurrentRowIndex 0 when the view is empty.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Delete && _purposesOverviewGrid.ContainsFocus && _purposesOverviewGrid.CurrentRowIndex < ((DataView)_purposesOverviewGrid.DataSource).Count
				&& _purposesOverviewGrid.IsSelected(_purposesOverviewGrid.CurrentRowIndex))
			{
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		/// <summary>
		/// A filter list entry holds either a purpose or a fixed name such as "All"; its display
		/// text is that purpose's name or the fixed name.
		/// </summary>
		private class PurposeFilter
		{
			Purpose _purpose;
			string _name;

			/// <summary>
			/// PurposeFilter constructor: Uses a specific purpose.
			/// </summary>
			public PurposeFilter(Purpose purpose)
			{
				_purpose = purpose;
			}

			/// <summary>
			/// PurposeFilter constructor: Uses a specific name.
			/// </summary>
			public PurposeFilter(string name)
			{
				_name = name;
			}

			/// <summary>
			/// The purpose of the filter, if any.
			/// </summary>
			public Purpose Purpose { get { return _purpose; } }

			/// <summary>
			/// The name of the filter.
			/// The name of the filter is either the name of the purpose or the name specified
			/// to the constructor.
			/// </summary>
			public string Name
			{
				get
				{
					if (_purpose != null)
						return _purpose.Name;
					else
						return _name;
				}
			}

			/// <summary>
			/// Returns the display name of the filter.
			/// </summary>
			public override string ToString()
			{
				return this.Name;
			}
		}

		/// <summary>
		/// Wraps an item so the grid shows its name while UpdateProject can still get the item back
		/// from the row.
		/// </summary>
		private class ItemBaseHolder
		{
			private ItemBase _item;

			public ItemBaseHolder(ItemBase item)
			{
				_item = item;
			}

			public ItemBase Item { get { return _item; } }

			public override string ToString()
			{
				return _item.Name;
			}
		}
	}
}
