using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using Zenleza.OC.OCMS.WorkflowEditor.Util;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// This class is an implementation of the 'IComparer' interface.
	/// </summary>
	public class ComparableListViewSorter : IComparer 
	{
		private SortOrder sortDirection = SortOrder.Ascending;
		private CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
		private int sortColumnIndex;
		private ListView listView;
		private Hashtable columnTypes = new Hashtable();

		/// <summary>
		/// Registering as the list's sorter and hooking ColumnClick means header clicks re-sort
		/// with no further wiring.
		/// </summary>
		public ComparableListViewSorter(ListView listView)
		{
			this.listView = listView;
			this.listView.ListViewItemSorter = this;
			this.listView.ColumnClick += new ColumnClickEventHandler(listView_ColumnClick);
		}

		/// <summary>
		/// Re-applies the current column and direction, for example after rows are added.
		/// </summary>
		public void Sort()
		{
			listView.Sort();
		}

		public SortOrder SortDirection
		{
			get
			{
				return sortDirection;
			}
			set
			{
				sortDirection = value;
			}
		}

		/// <summary>
		/// Gets or sets the column index.
		/// </summary>
		public int SortColumn
		{
			get
			{
				return sortColumnIndex;
			}
			set
			{
				sortColumnIndex = value;
			}
		}

		public int ColumnCount
		{
			get
			{
				return listView.Columns.Count;
			}
		}

		/// <summary>
		/// Both rows must have a sub-item at sortColumnIndex, or the indexer throws. Sub-items
		/// implementing IComparable, such as StringListViewSubItem, compare themselves; others fall
		/// back to case-insensitive text comparison in the current culture.
		/// </summary>
		public int Compare(object x, object y)
		{
			// get the subitem to do the comparison on
			ListViewItem.ListViewSubItem subXItem = ((ListViewItem)x).SubItems[sortColumnIndex]; 
			ListViewItem.ListViewSubItem subYItem = ((ListViewItem)y).SubItems[sortColumnIndex];

			int compareResult;

			if (subXItem is IComparable && subYItem is IComparable)  
			{
				compareResult = ((IComparable)subXItem).CompareTo(subYItem);
			}
			else                
			{
				compareResult = comparer.Compare(subXItem.Text, subYItem.Text);
			}

			// Compare and return the result based on its direction.
			if (sortDirection == SortOrder.Ascending)    
			{
				return compareResult;
			}
			else
			{
				// Any direction other than Ascending, including None, sorts descending.
				return -compareResult;
			}
		}

		/// <summary>
		/// Handles the user interface side of the listview column click.
		/// </summary>
		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// With fewer than two rows, a header click changes neither the column nor the
			// direction.
			if (listView.Items.Count < 2) //Sorting unnecessary
				return;

			// The finally block restores the default cursor even if a comparison throws.
			Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
			try
			{

				// Determine whether the sort direction for the selected column.
				if (e.Column == sortColumnIndex)
				{
					// Reverse the current sort direction for this column.
					if (sortDirection == SortOrder.Ascending)
					{
						sortDirection = SortOrder.Descending;
					}
					else
					{
						sortDirection = SortOrder.Ascending;
					}
				}
				else
				{
					// Set the column number that is to be sorted; default to ascending.
					sortColumnIndex = e.Column;
				}

				// Perform the sort
				listView.Sort();
			}
			finally
			{
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
			}
		}
	}
}
