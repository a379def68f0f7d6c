/*
 * List view subitem that holds a double and passes it, with an optional display member and a
 * comparer, to the base class. The comparer defaults to a culture-invariant
 * System.Collections.Comparer.
 */
using System.Collections;
using System.Globalization;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public sealed class DoubleListViewSubItem : AbstractObjectListViewSubItem
	{
		public DoubleListViewSubItem(double value)
			: this(value, null)
		{

		}

		public DoubleListViewSubItem(double value, string displayMember)
			: this(value, displayMember, new Comparer(CultureInfo.InvariantCulture))
		{

		}

		public DoubleListViewSubItem(double value, string displayMember, IComparer comparer)
			: base(value, displayMember, comparer)
		{

		}

		public double Value
		{
			get { return ((double)_value); }
			set
			{
				base.Value = value;
			}
		}
	}
}
