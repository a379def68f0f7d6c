using System;
using System.Text.RegularExpressions;

namespace Zenleza.OC.Shared.Util {

    /// <summary>
    /// A setup of helper methods for parsing strings
    /// </summary>
    public class StringUtils {

        /// <summary>
        /// Private constructor; the class only holds static helpers.
        /// </summary>
        private StringUtils() {
        }

        /// <summary>
        /// Specifies whether a string is an Int32 or not
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool IsInteger(string expression) {
            if (expression == null) {
                return false;
            }

            // Allows leading whitespace only; trailing whitespace, "+" and leading zeros fail.
            // Range is not checked, so values beyond Int32 still match.
            return new Regex("^\\s*(0|(-?[1-9][0-9]*))$").IsMatch(expression);
        }

        /// <summary>
        /// Specifies whether a string is a postivite int32 or not
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool IsPositiveInteger(string expression) {
            if (expression == null) {
                return false;
            }

            // Despite the name, "0" matches, and "-0" is rejected.
            return new Regex("^\\s*(0|([1-9][0-9]*))$").IsMatch(expression);
        }
    }
}
