using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Checks of the values that users type into node properties.
    /// </summary>
    public static class Validation
    {
        private static readonly Regex ElementIdExpression = new Regex(@"^[\p{L}_][\p{L}\p{Nd}_\-]*$");
        private static readonly Regex OptionIdExpression = new Regex(@"^[\p{L}\p{Nd}_\-\.]+$");
        private static readonly Regex VariableNameExpression = new Regex(@"^[\p{L}_][\p{L}\p{Nd}_]*$");
        private static readonly Regex TagExpression = new Regex(@"<\s*(?<close>/)?\s*(?<name>[A-Za-z][A-Za-z0-9]*)(?<attributes>[^<>]*?)(?<self>/)?\s*>");

        private static readonly HashSet<string> EmptyHtmlElements = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr"
            };

        private static readonly string[] DateFormats = {"yyyy-MM-dd", "dd-MM-yyyy", "dd.MM.yyyy", "dd/MM/yyyy", "d-M-yyyy", "d.M.yyyy", "d/M/yyyy"};

        /// <summary>
        /// An element id starts with a letter or '_' and holds only letters, digits, '_' and '-',
        /// so it can serve as a name in scripts and in the formdata schema.
        /// </summary>
        public static bool ValidateElementID(string id)
        {
            return id != null && ElementIdExpression.IsMatch(id);
        }

        /// <summary>
        /// An option id is the answer value: letters, digits, '_', '-' and '.', at least one.
        /// </summary>
        public static bool ValidateOptionID(string id)
        {
            return id != null && OptionIdExpression.IsMatch(id);
        }

        /// <summary>
        /// A variable name starts with a letter or '_' and holds only letters, digits and '_'.
        /// No name at all is allowed.
        /// </summary>
        public static bool ValidateVariableName(string name)
        {
            return string.IsNullOrEmpty(name) || VariableNameExpression.IsMatch(name);
        }

        /// <summary>
        /// No address is allowed; otherwise it must be a well-formed absolute or relative URI.
        /// </summary>
        public static bool ValidateUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return true;
            }
            return Uri.IsWellFormedUriString(url.Trim(), UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Checks that the value is well-formed XML: a document, or a fragment of several
        /// top-level elements as a page's layout text holds. On failure message holds the
        /// parser's message; on success it holds the value.
        /// </summary>
        public static bool ValidateXML(string value, bool allowEmpty, out string message)
        {
            message = value;
            if (string.IsNullOrEmpty(value))
            {
                if (!allowEmpty)
                {
                    message = "The XML is empty.";
                }
                return allowEmpty;
            }
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(value), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Auto }))
                {
                    while (reader.Read())
                    {
                    }
                }
                return true;
            }
            catch (XmlException e)
            {
                message = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Text may hold HTML. A new value is refused when its tags do not nest: every tag other
        /// than an empty element must be closed, in order. A value equal to the old one is always
        /// accepted, so text stored before is never refused.
        /// </summary>
        public static bool ValidateText(string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(newValue) || newValue == oldValue || newValue.IndexOf('<') < 0)
            {
                return true;
            }
            var open = new Stack<string>();
            foreach (Match tag in TagExpression.Matches(newValue))
            {
                var name = tag.Groups["name"].Value.ToLowerInvariant();
                if (tag.Groups["close"].Success)
                {
                    if (EmptyHtmlElements.Contains(name))
                    {
                        continue;
                    }
                    if (open.Count == 0 || open.Pop() != name)
                    {
                        return false;
                    }
                }
                else if (!tag.Groups["self"].Success && !EmptyHtmlElements.Contains(name))
                {
                    open.Push(name);
                }
            }
            return open.Count == 0;
        }

        /// <summary>
        /// A date default value. It is given back as yyyy-MM-dd, the form the interview stores
        /// dates in; a value that is no date is given back unchanged.
        /// </summary>
        public static bool ValidateDate(string value, out string result)
        {
            result = value;
            if (value == null)
            {
                return false;
            }
            DateTime date;
            if (DateTime.TryParseExact(value.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                result = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A number as the backend stores it: optional sign, digits and at most one '.'.
        /// </summary>
        public static bool ValidateDecimalBackendNumber(string value)
        {
            decimal number;
            return value != null &&
                   decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>
        /// A custom number format such as "#,##0.00". No format is allowed; otherwise a number must
        /// format with it.
        /// </summary>
        public static bool ValidateAdvanceCustomFormat(string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                return true;
            }
            try
            {
                1234.5m.ToString(format, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// A page condition is a purpose rule: purpose names joined by "and" and "or", each
        /// optionally preceded by "not", with brackets. No condition is allowed. On failure
        /// itemNumber is the 1-based position of the offending token, or -1 when the error is at
        /// the end.
        /// </summary>
        public static bool ValidateCondition(string condition, out ErrorCode errorCode, out int itemNumber)
        {
            errorCode = ErrorCode.InvalidConditionSyntax;
            itemNumber = -1;
            if (condition == null || condition.Trim().Length == 0)
            {
                return true;
            }

            var tokens = new List<string>();
            var word = new StringBuilder();
            foreach (var c in condition)
            {
                if (c == '(' || c == ')' || char.IsWhiteSpace(c))
                {
                    if (word.Length > 0)
                    {
                        tokens.Add(word.ToString());
                        word.Length = 0;
                    }
                    if (!char.IsWhiteSpace(c))
                    {
                        tokens.Add(c.ToString());
                    }
                }
                else
                {
                    word.Append(c);
                }
            }
            if (word.Length > 0)
            {
                tokens.Add(word.ToString());
            }

            // An operand is expected at the start, after "(" and after an operator.
            var expectOperand = true;
            var depth = 0;
            for (var i = 0; i < tokens.Count; i++)
            {
                var token = tokens[i];
                var isBinary = IsKeyword(token, "and") || IsKeyword(token, "or");
                if (token == "(")
                {
                    if (!expectOperand)
                    {
                        errorCode = ErrorCode.OperatorExpectedInCondition;
                        itemNumber = i + 1;
                        return false;
                    }
                    depth++;
                }
                else if (token == ")")
                {
                    if (depth == 0)
                    {
                        errorCode = ErrorCode.MissingLeftBracketInCondition;
                        itemNumber = i + 1;
                        return false;
                    }
                    if (expectOperand)
                    {
                        errorCode = ErrorCode.InvalidConditionSyntax;
                        itemNumber = i + 1;
                        return false;
                    }
                    depth--;
                }
                else if (isBinary)
                {
                    if (expectOperand)
                    {
                        errorCode = ErrorCode.InvalidConditionSyntax;
                        itemNumber = i + 1;
                        return false;
                    }
                    expectOperand = true;
                }
                else if (IsKeyword(token, "not"))
                {
                    if (!expectOperand)
                    {
                        errorCode = ErrorCode.OperatorExpectedInCondition;
                        itemNumber = i + 1;
                        return false;
                    }
                }
                else
                {
                    if (!expectOperand)
                    {
                        errorCode = ErrorCode.OperatorExpectedInCondition;
                        itemNumber = i + 1;
                        return false;
                    }
                    expectOperand = false;
                }
            }
            if (expectOperand)
            {
                errorCode = ErrorCode.InvalidConditionSyntax;
                return false;
            }
            if (depth > 0)
            {
                errorCode = ErrorCode.ExpectedRightBracketInCondition;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns a name into a valid element id: every character an id may not hold becomes the
        /// replacement, and the replacement is put in front when the name does not start with a
        /// letter or '_'. For example "1 Step" with '_' gives "_1_Step".
        /// </summary>
        public static string CreateValidId(string name, char replacement)
        {
            var id = new StringBuilder();
            foreach (var c in name ?? string.Empty)
            {
                id.Append(char.IsLetterOrDigit(c) || c == '_' || c == '-' ? c : replacement);
            }
            if (id.Length == 0 || !(char.IsLetter(id[0]) || id[0] == '_'))
            {
                id.Insert(0, replacement);
            }
            return id.ToString();
        }

        private static bool IsKeyword(string token, string keyword)
        {
            return string.Compare(token, keyword, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
