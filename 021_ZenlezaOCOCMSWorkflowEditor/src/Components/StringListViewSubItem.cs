/*
 * List view cell that ComparableListViewSorter orders through IComparable, comparing its text
 * case-insensitively in the current culture unless it was built with caseSensitive set.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class StringListViewSubItem : ListViewItem.ListViewSubItem, IComparable
	{
		private CaseInsensitiveComparer _comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
		private bool _caseSensitive = false;

		public StringListViewSubItem() : this(string.Empty, false) {}
		public StringListViewSubItem(string text) : this(text, false) {}

		public StringListViewSubItem(string text, bool caseSensitive) : base()
		{
			this.Text = text;
			this._caseSensitive = caseSensitive;
		}

		#region IComparable Members

		/// <summary>
		/// The argument must be another StringListViewSubItem, since any other type makes the cast
		/// throw InvalidCastException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (this._caseSensitive)
				return this.Text.CompareTo(((StringListViewSubItem)obj).Text);
			else
				return this._comparer.Compare(this.Text, ((StringListViewSubItem)obj).Text);
		}

		#endregion

	}
}
