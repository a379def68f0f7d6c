/*
 * Converts numbers between an invariant-culture stored form and culture-specific display text. The
 * From methods parse invariant text, build a format pattern, mostly through
 * ConvertToNumericFormat, and format the value with the target culture. The To methods strip the
 * culture's symbols and separators, parse with the culture and write the value back in invariant
 * form. Percent and per mille values are stored as fractions: the display pattern scales them up,
 * and ConvertDecimalToRmFormat divides them back down.
 */
using System;
using System.Globalization;
using System.Text;

namespace Zenleza.OC.Shared
{
    public static class RmFormatConverter
    {
        /// <summary>
        /// Convert number from Invariant Culture to the given culture's currency format.
        /// </summary>
        public static string ConvertCurrencyFromRmFormat(string number, string digitformat, bool isThousandSeparator,
                                                         CultureInfo culture)
        {
            if (String.IsNullOrEmpty(number) || number.Trim().Length == 0)
            {
                return String.Empty;
            }

            NumberFormatInfo numberFormat = culture.NumberFormat;
            decimal d = Decimal.Parse(number, CultureInfo.InvariantCulture);

            if (!isThousandSeparator)
            {
                // The culture's NumberFormatInfo may be read-only, so a clone is changed and the
                // culture itself is left untouched.
                numberFormat = (NumberFormatInfo)numberFormat.Clone();
                numberFormat.CurrencyGroupSeparator = String.Empty;
            }
            String currencyFormat = "C";
            
            int digit;
            // A missing, non-numeric or negative digitformat leaves plain "C", which uses the
            // culture's own currency decimals. Example: "1234.5" with digits "2" in en-US gives
            // "C2" and "$1,234.50", or "$1234.50" without the separator.
            if (digitformat != null && int.TryParse(digitformat, out digit) && digit >= 0)
            {
                currencyFormat += digit.ToString();
            }

            return d.ToString(currencyFormat, numberFormat);
        }

        public static string ConvertCurrencyToRmFormat(string number, CultureInfo culture)
        {
            // Currency text goes through the general decimal parser, which strips the currency
            // symbol and the currency group separator.
            return ConvertDecimalToRmFormat(number, culture);
        }

        public static string ConvertDecimalFromRmFormat(string number, string digitformat, string symbol, bool isThousandSeparator, 
            string customFormat, CultureInfo culture)
        {
            if (number != null)
            {
                number = number.Trim();
            }
            if (String.IsNullOrEmpty(number) || number.Trim().Length == 0)
            {
                return String.Empty;
            }
            decimal d = Decimal.Parse(number, CultureInfo.InvariantCulture);
            // d < 1 is passed as isZeroOrLess, so any value below 1, such as 0.5, gets a 0 before
            // the decimal point.
            string formatPattern = ConvertToNumericFormat(digitformat, symbol, isThousandSeparator, customFormat, culture, d < 1);
            return d.ToString(formatPattern, culture);
        }

        public static string ConvertDecimalToRmFormat(string number, CultureInfo culture)
        {
            if (String.IsNullOrEmpty(number) || number.Trim().Length == 0)
            {
                return String.Empty;
            }

            // step holds the power of ten to divide by after parsing: 2 for percent and 3 for per
            // mille. Only the first symbol matched in this chain is stripped.
            int step = 0;
            if(number.Contains(culture.NumberFormat.PerMilleSymbol))
            {
                step = 3;
                number = number.Replace(culture.NumberFormat.PerMilleSymbol, String.Empty);
            }
            else if (number.Contains(culture.NumberFormat.PercentSymbol))
            {
                step = 2;
                number = number.Replace(culture.NumberFormat.PercentSymbol, String.Empty);
                number = number.Replace(culture.NumberFormat.PercentGroupSeparator, String.Empty);
            }
            else if (number.Contains(culture.NumberFormat.CurrencySymbol))
            {
                number = number.Replace(culture.NumberFormat.CurrencySymbol, String.Empty);
                number = number.Replace(culture.NumberFormat.CurrencyGroupSeparator, String.Empty);
            }

            number = number.Replace(culture.NumberFormat.NumberGroupSeparator, String.Empty);
            number = number.Replace(" ", String.Empty);
            
            
            // Text that held only symbols and separators is empty by now and returns String.Empty
            // instead of a parse error.
            if (String.IsNullOrEmpty(number))
            {
                return String.Empty;
            }

            decimal d;
            try
            {
                // Parsed with the culture, so the culture's decimal separator applies. In en-US
                // "45%" becomes "45", then 45 / 100 gives 0.45.
                d = Decimal.Parse(number, culture);
                if(step == 2)
                {
                    d = d / 100;
                }
                else if (step == 3)
                {
                    d = d / 1000;
                }
            }
            catch (FormatException e)
            {
                // Rethrown with the cleaned text and the culture, keeping the original exception
                // as the inner one. Other parse exceptions pass through unchanged.
                throw new FormatException(String.Format("Cannot parse \"{0}\" as a decimal using culture \"{1}\"", number,
                                                         culture), e);
            }
            return d.ToString(CultureInfo.InvariantCulture);
        }

        public static string ConvertIntegerFromRmFormat(string number, string digitformat, bool isThousandSeparator, string customFormat, 
            CultureInfo culture)
        {
            if (String.IsNullOrEmpty(number) || number.Trim().Length == 0)
            {
                return String.Empty;
            }
            // Int64.Parse rejects decimal text such as "1.5" with FormatException.
            long i = Int64.Parse(number, CultureInfo.InvariantCulture);
            // Digits "0" and symbol "0" give a pattern with no decimal placeholders and no symbol.
            string formatPattern = ConvertToNumericFormat("0", "0", isThousandSeparator, customFormat, culture, i < 1);
            return i.ToString(formatPattern, culture);
        }

        public static string ConvertIntegerToRmFormat(string number, CultureInfo culture)
        {
            if (String.IsNullOrEmpty(number) || number.Trim().Length == 0)
            {
                return String.Empty;
            }

            // Currency symbol, group separator, percent symbol and spaces are removed whatever the
            // input, so "$1,200" in en-US parses as 1200.
            number = number.Replace(culture.NumberFormat.CurrencySymbol, String.Empty);
            number = number.Replace(culture.NumberFormat.NumberGroupSeparator, String.Empty);
            number = number.Replace(culture.NumberFormat.PercentSymbol, String.Empty);
            number = number.Replace(" ", String.Empty);

            long i;
            try
            {
                i = Int64.Parse(number, culture);
            }
            catch (FormatException e)
            {
                // The FormatException is wrapped in a plain Exception, so callers that catch only
                // FormatException will not catch it.
                throw new Exception(
                    String.Format("Cannot parse \"{0}\" as an integer using culture \"{1}\"", number, culture), e);
            }
            return i.ToString(CultureInfo.InvariantCulture);
        }

        public static string ConvertPercentageFromRmFormat(string number, string digitformat, bool isThousandSeparator, 
            CultureInfo culture)
        {
            if (String.IsNullOrEmpty(number) || number.Trim().Length == 0)
            {
                return String.Empty;
            }
            decimal d = Decimal.Parse(number, CultureInfo.InvariantCulture);
            // Symbol "2" appends the culture's percent symbol, which a .NET custom format treats
            // as multiply by 100. For example, 0.25 with digits "2" gives "#0.00%" and displays as
            // "25.00%".
            string formatPattern = ConvertToNumericFormat(digitformat, "2", isThousandSeparator, String.Empty, culture, d < 1);
            return d.ToString(formatPattern, culture);
        }

        public static string ConvertPercentageToRmFormat(string number, CultureInfo culture)
        {
            // The percent symbol is appended so that ConvertDecimalToRmFormat takes its percent
            // branch and divides by 100; "25" becomes 0.25.
            return ConvertDecimalToRmFormat(number + culture.NumberFormat.PercentSymbol, culture);
        }

        public static string ConvertPerMilleFromRmFormat(string number, string digitformat, bool isThousandSeparator, 
            CultureInfo culture)
        {
            if (String.IsNullOrEmpty(number) || number.Trim().Length == 0)
            {
                return String.Empty;
            }
            decimal d = Decimal.Parse(number, CultureInfo.InvariantCulture);
            // Symbol "3" appends the per mille symbol, which a custom format treats as multiply by
            // 1000. For example, 0.005 with digits "2" displays as "5.00‰" in en-US.
            string formatPattern = ConvertToNumericFormat(digitformat, "3", isThousandSeparator, String.Empty, culture, d < 1);
            return d.ToString(formatPattern, culture);
        }

        public static string ConvertPerMilleToRmFormat(string number, CultureInfo culture)
        {
            // The text is passed on unchanged, so the division by 1000 only happens when it still
            // carries the culture's per mille symbol.
            return ConvertDecimalToRmFormat(number, culture);
        }

        /// <summary>
        /// Builds a .NET custom numeric format. symbol is converted before customFormat is checked,
        /// so non-numeric symbol text throws FormatException even when customFormat is set.
        /// Example: digits "2", symbol "1" and separators on give "\$ #,##.00" in en-US, so 1234.5
        /// shows as "$ 1,234.50".
        /// </summary>
        public static string ConvertToNumericFormat(string digitformat, string symbol, bool isThousandSeparator, 
            string customFormat, CultureInfo culture, bool isZeroOrLess)
        {
            int style;

            if (!String.IsNullOrEmpty(symbol))
            {
                style = Convert.ToInt32(symbol);
            }
            else
            {
                style = 0;
            }

            // A custom format is returned as it is, ignoring every other argument.
            if (!string.IsNullOrEmpty(customFormat))
            {
                return customFormat;
            }

            StringBuilder sb = new StringBuilder();
            if (style == 1)
            {
                // Each currency character is escaped so it is copied literally rather than read as
                // a format character.
                foreach (char c in culture.NumberFormat.CurrencySymbol)
                {
                    sb.Append('\\').Append(c);
                }
                sb.Append(" ");
            }

            sb.Append("#");
            if (isThousandSeparator)
            {
                sb.Append(",");
            }

            // The last integer placeholder is "0" for values below 1, so 0.5 shows as "0.5" rather
            // than ".5".
            if (isZeroOrLess)
            {
                sb.Append("0");
            }
            else
            {
                sb.Append('#');
            }
            sb.Append(".");

            if (String.IsNullOrEmpty(digitformat))
            {
                // With no digitformat, up to 29 optional decimals are allowed, so trailing zeros
                // are dropped.
                sb.Append(new string('#', 29));
            }
            else
            {
                int digit = Convert.ToInt32(digitformat);
                // A value of -1 means no fixed count: the currency style still gets two fixed
                // decimals, while other styles get 29 optional ones.
                if (digit == -1 && style == 1)
                {
                    sb.Append("00");
                }
                else
                {
                    sb.Append(digit == -1 ? new string('#', 29) : new string('0', digit));
                }
            }

            if (style == 2)
            {
                sb.Append(culture.NumberFormat.PercentSymbol);
            }
            else if (style == 3)
            {
                sb.Append(culture.NumberFormat.PerMilleSymbol);
            }
            return sb.ToString();
        }
    }
}
