/*
 * List view subitem that holds an int and passes it, with an optional display member and a
 * comparer, to the base class. The comparer defaults to a culture-invariant
 * System.Collections.Comparer.
 */
using System.Collections;
using System.Globalization;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public sealed class Int32ListViewSubItem : AbstractObjectListViewSubItem
	{
		public Int32ListViewSubItem(int value)
			: this(value, null)
		{

		}

		public Int32ListViewSubItem(int value, string displayMember)
			: this(value, displayMember, new Comparer(CultureInfo.InvariantCulture))
		{

		}

		public Int32ListViewSubItem(int value, string displayMember, IComparer comparer)
			: base(value, displayMember, comparer)
		{

		}

		public int Value
		{
			get { return ((int)_value); }
			set
			{
				base.Value = value;
			}
		}
	}
}
