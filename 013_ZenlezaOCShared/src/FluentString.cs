/*
 * String extension methods meant to be chained, for example "a".Tab(2).NewLine(), where each call
 * returns a new string and leaves its input unchanged. The appending methods use concatenation, so
 * a null receiver acts as an empty string: null.Tab() gives "\t". The Format overloads pass
 * straight to string.Format with the receiver as the format string, so a null receiver there
 * throws instead.
 */
using System.Text;

namespace Zenleza.OC.Shared {
    public static class FluentString {
        public static string NewLine(this string theString) {
            return theString + System.Environment.NewLine;
        }

        public static string Tab(this string theString) {
            return theString + "\t";
        }

        /// <summary>
        /// Appends number tabs, so "x".Tab(3) gives "x\t\t\t". A count of zero is allowed and
        /// returns the input unchanged; only a negative count throws.
        /// </summary>
        public static string Tab(this string theString, int number) {
            if (number < 0)
                throw new System.ArgumentException("Number must be greater than 0.", "number");
            // Building in a StringBuilder avoids making a new string for each appended tab.
            var tabsToEnd = new StringBuilder(theString);
            for (var i = 0; i < number; i++) {
                tabsToEnd.Append("\t");
            }
            return tabsToEnd.ToString();
        }

        public static string Append(this string theString, string theOtherString) {
            return theString + theOtherString;
        }

        public static string Prepend(this string theString, string theOtherString) {
            return theOtherString + theString;
        }

        public static string Surround(this string theString, string theOtherString) {
            return theOtherString + theString + theOtherString;
        }

        public static string Surround(this string theString, char theChar) {
            return theChar + theString + theChar;
        }

        /// Uses the overloading of the built in string.Format to allow us to do what we want here.
        public static string Format(this string theString, params object[] args) {
            return string.Format(theString, args);
        }

        /// <summary>
        /// For two or three arguments, overload resolution picks these fixed-arity versions over
        /// the params one, so no argument array is built for those calls.
        /// </summary>
        public static string Format(this string theString, object arg0, object arg1) {
            return string.Format(theString, arg0, arg1);
        }

        public static string Format(this string theString, object arg0, object arg1, object arg2) {
            return string.Format(theString, arg0, arg1, arg2);
        }
    }
}
