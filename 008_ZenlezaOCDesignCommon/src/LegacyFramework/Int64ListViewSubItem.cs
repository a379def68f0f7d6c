/*
 * List view subitem that holds a long and passes it, with an optional display member and a
 * comparer, to the base class. The comparer defaults to a culture-invariant
 * System.Collections.Comparer.
 */
using System.Collections;
using System.Globalization;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public sealed class Int64ListViewSubItem : AbstractObjectListViewSubItem
	{
		public Int64ListViewSubItem(long value)
			: this(value, null)
		{

		}

		public Int64ListViewSubItem(long value, string displayMember)
			: this(value, displayMember, new Comparer(CultureInfo.InvariantCulture))
		{

		}

		public Int64ListViewSubItem(long value, string displayMember, IComparer comparer)
			: base(value, displayMember, comparer)
		{

		}

		public long Value
		{
			get { return ((long)_value); }
			set
			{
				base.Value = value;
			}
		}
	}
}
