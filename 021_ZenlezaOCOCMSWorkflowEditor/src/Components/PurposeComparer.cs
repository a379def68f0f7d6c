/*
 * Orders purposes by their names, ignoring case under the given culture, or the current culture by
 * default.
 */
using System.Collections;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Util;
using System.Globalization;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class PurposeComparer : IComparer
	{
		IComparer _comparer;

		public PurposeComparer() : this(CultureInfo.CurrentCulture)
		{
		}

		public PurposeComparer(CultureInfo culture)
		{
			_comparer = new CaseInsensitiveComparer(culture);
		}

		#region IComparer Members

		public int Compare(object x, object y)
		{
			if ((x is Purpose) && (y is Purpose))
			{
				Purpose p1 = (Purpose)x;
				Purpose p2 = (Purpose)y;

				return _comparer.Compare(p1.Name, p2.Name);
			}
			else
			{
				// Any other pair, including one purpose with a non-purpose, goes unchanged to the
				// case-insensitive comparer.
				return _comparer.Compare(x, y);
			}
		}

		#endregion
	}
}
