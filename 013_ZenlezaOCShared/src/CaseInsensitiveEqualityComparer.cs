/*
 * String equality that ignores case. Equals delegates to a CaseInsensitiveComparer for the current
 * or a given culture, and GetHashCode hashes the lowercased string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Zenleza.OC.Shared
{
	public sealed class CaseInsensitiveEqualityComparer : IEqualityComparer<string>
	{
		private CaseInsensitiveComparer comparer;

		public CaseInsensitiveEqualityComparer()
		{
			comparer = CaseInsensitiveComparer.Default;
		}

		public CaseInsensitiveEqualityComparer(CultureInfo culture)
		{
			comparer = new CaseInsensitiveComparer(culture);
		}

		public static CaseInsensitiveEqualityComparer Default
		{
			get
			{
				return Nested.defaultEC;
			}
		}

		#region IEqualityComparer<string> Members

		public bool Equals(string x, string y)
		{
			return comparer.Compare(x, y) == 0;
		}

		public int GetHashCode(string obj)
		{
			return obj.ToLower().GetHashCode();
		}

		#endregion

		/// <summary>
		/// Holds the shared Default instance, which the nested class's static constructor creates
		/// the first time Default is read.
		/// </summary>
		private class Nested
		{
			internal static readonly CaseInsensitiveEqualityComparer defaultEC;

			static Nested()
			{
				defaultEC = new CaseInsensitiveEqualityComparer();
			}
		}
	}
}
