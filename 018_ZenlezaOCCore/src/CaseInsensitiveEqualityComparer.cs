using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Zenleza.OC.Core {
    /// <summary>
    /// CaseInsensitiveEqualityComparer class
    /// </summary>
    public sealed class CaseInsensitiveEqualityComparer : IEqualityComparer<string> {
        /// <summary>
        /// Non-generic comparer that compares culture-aware and ignoring case, used for Equals.
        /// </summary>
        private readonly CaseInsensitiveComparer comparer;
        /// <summary>
        /// Culture used by the comparer, also used for hashing.
        /// </summary>
        private readonly CultureInfo culture;
        /// <summary>
        /// Create new comparer instance
        /// </summary>
        public CaseInsensitiveEqualityComparer() {
            this.culture = CultureInfo.CurrentCulture;
            comparer = new CaseInsensitiveComparer(this.culture);
        }
        /// <summary>
        /// Create new comparer with culture specified
        /// </summary>
        /// <param name="culture"></param>
        public CaseInsensitiveEqualityComparer(CultureInfo culture) {
            comparer = new CaseInsensitiveComparer(culture);
            this.culture = culture;
        }
        /// <summary>
        /// Default comparer singleton instance
        /// </summary>
        public static CaseInsensitiveEqualityComparer Default {
            get { return Nested.defaultEC; }
        }
        #region IEqualityComparer<string> Members
        /// <summary>
        /// Compare two strings
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>True if eqaul</returns>
        public bool Equals(string x, string y) {
            // Null inputs are handled by CaseInsensitiveComparer: two nulls are equal.
            return comparer.Compare(x, y) == 0;
        }
        /// <summary>
        /// Generate hash code
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Hash code</returns>
        public int GetHashCode(string obj) {
            // Hashes with the comparer's culture lower-casing, the same culture Equals uses.
            // The two must agree on which strings match for hashed lookups to work. A
            // null argument throws here.
            return obj.ToLower(culture).GetHashCode();
        }
        /// <summary>
        /// Singleton
        /// </summary>
        class Nested {
            /// <summary>
            /// singleton instance
            /// </summary>
            public static readonly CaseInsensitiveEqualityComparer defaultEC =
                new CaseInsensitiveEqualityComparer();
        }
        #endregion


    }
}
