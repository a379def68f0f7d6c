/*
 * Parses a validation string into a function name and a list of trimmed arguments, and writes it
 * back in the same form through ToString and Save.
 */
using System;
using Zenleza.OC.Design.Common.CustomProperties;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// The validation of a text box, kept as "function" or "function(argument,...)" in the
    /// "validation" custom property.
    /// </summary>
    [Serializable]
    public class ValidationDescriptor : IValidationDescriptor
    {
        private string _functionName;
        private string[] _arguments;

        public ValidationDescriptor(string validation)
        {
            if (validation == null)
            {
                throw new ArgumentNullException("validation");
            }
            var text = validation.Trim();
            var open = text.IndexOf('(');
            // Only text that has a '(' and also ends in ')' is split. Otherwise, as with
            // "required" or "max(5", the whole trimmed text becomes the function name and there
            // are no arguments.
            if (open >= 0 && text.EndsWith(")", StringComparison.Ordinal))
            {
                _functionName = text.Substring(0, open).Trim();
                // Takes the characters between the first '(' and the final ')'. For "range( 1, 10
                // )", length 14 and open 5 give Substring(6, 7), which splits and trims to "1" and
                // "10".
                var arguments = text.Substring(open + 1, text.Length - open - 2);
                _arguments = arguments.Trim().Length == 0 ? new string[0] : arguments.Split(',');
                for (var i = 0; i < _arguments.Length; i++)
                {
                    _arguments[i] = _arguments[i].Trim();
                }
            }
            else
            {
                _functionName = text;
                _arguments = new string[0];
            }
        }

        public string FunctionName
        {
            get { return _functionName; }
            set { _functionName = value; }
        }

        public string[] Arguments
        {
            get { return _arguments; }
        }

        /// <summary>
        /// Writes the validation into the store, which must be the question's custom properties.
        /// </summary>
        public void Save(object store)
        {
            var properties = store as QuestionCustomProperties;
            if (properties == null)
            {
                throw new ArgumentException("The store must be QuestionCustomProperties.", "store");
            }
            properties.Validation = ToString();
        }

        public override string ToString()
        {
            // Empty parentheses are not kept, so "f()" is saved back as "f".
            return _arguments.Length == 0 ? _functionName : _functionName + "(" + string.Join(",", _arguments) + ")";
        }
    }
}
