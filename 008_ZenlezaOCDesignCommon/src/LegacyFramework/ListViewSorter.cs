/*
 * Sorts a ListView by one column at a time. The constructor installs this object as the sorter and
 * listens for column clicks. Each click either picks a new column or flips the direction, then
 * resorts, and Compare orders two items by that column's subitems.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public class ListViewSorter : IComparer
	{
		private readonly CaseInsensitiveComparer _comparer;
		private readonly ListView _listView;
		/// <summary>
		/// Sorting starts on the first column, in ascending order.
		/// </summary>
		private int _sortColumnIndex = 0;
		private bool _sortDescending = false;


		public ListViewSorter(ListView listViewToSort)
			: this(listViewToSort, CultureInfo.InvariantCulture)
		{
		}

		public ListViewSorter(ListView listViewToSort, CultureInfo culture)
		{
			_comparer = new CaseInsensitiveComparer(culture);

			_listView = listViewToSort;
			_listView.ListViewItemSorter = this;
			_listView.ColumnClick += ListView_ColumnClick;
		}


		public int Compare(object x, object y)
		{
			ListViewItem.ListViewSubItem c1 = ((ListViewItem)x).SubItems[this._sortColumnIndex];
			ListViewItem.ListViewSubItem c2 = ((ListViewItem)y).SubItems[this._sortColumnIndex];
			int compareResult;

			// Subitems that implement IComparable compare themselves. Otherwise their text is
			// compared without regard to case, using the sorter's culture.
			if (c1 is IComparable && c2 is IComparable)
			{
				compareResult = ((IComparable)c1).CompareTo(c2);
			}
			else
			{
				compareResult = this._comparer.Compare(c1.Text, c2.Text);
			}

			if (this._sortDescending)
			{
				return -compareResult;
			}
			else
			{
				return compareResult;
			}
		}

		private void ListView_ColumnClick(Object sender, ColumnClickEventArgs e)
		{
			// With fewer than two items there is no sort, and neither the column nor the direction
			// changes.
			if (this._listView.Items.Count < 2)
			{
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				int column = e.Column;

				if (column == this._sortColumnIndex)
				{
					// invert the sort order
					this._sortDescending = !this._sortDescending;
				}
				else
				{
					// A new column keeps the current direction. For example, after sorting column
					// 0 descending, clicking column 2 sorts it descending too.
					this._sortColumnIndex = column;
				}

				this._listView.Sort();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
