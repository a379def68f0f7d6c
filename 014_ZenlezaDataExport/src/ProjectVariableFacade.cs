/*
 * Looks up project variables whose names can embed other variables. A pattern like [{name}] is
 * first replaced by [value-of-name], and the rewritten name is then looked up in the same
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zenleza.DataExport {
    public class ProjectVariableFacade {
        private readonly IDictionary<string, string> _projectVariables;

        public ProjectVariableFacade(IDictionary<string, string> projectVariables) {
            if (projectVariables == null) {
                throw new ArgumentNullException("projectVariables");
            }
            _projectVariables = projectVariables;
        }

        /// <summary>
        /// Example: with ab = "X", "row[{ab}]" becomes "row[X]", and that key's value is returned.
        /// The result is null if the rewritten key is absent. An embedded name missing from the
        /// dictionary makes Replace throw KeyNotFoundException.
        /// </summary>
        public string Lookup(string variable) {
            var r = new Regex(@"\[{(?<MagicI>[a-zA-Z_]+)}\]", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
            var v = r.Replace(variable, Replace);
            string result;
            _projectVariables.TryGetValue(v, out result);
            return result;
        }

        string Replace(Match match) {
            // The inner name may contain only letters and underscores, matched case-insensitively.
            return "[" + _projectVariables[match.Groups["MagicI"].Value] + "]";
        }
    }
}
