/*
 * Fills project-variable placeholders in header, footer and stylesheet text, and makes header
 * image sources absolute for PDF rendering. A placeholder has the form {ProjectVariables[...]}.
 * The name between the outermost brackets is looked up in the variables dictionary, and the value
 * is HTML-encoded before it is substituted. A placeholder whose name is not in the dictionary is
 * replaced with null, which string.Replace treats as removal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

using System.Xml.Linq;

namespace Zenleza.DataExport.HtmlMerge.Formdata
{
    class ProjectVariableTagReplacer
    {
        internal static string ReplaceProjectVariableTagsWithValues(IDictionary<string, string> projectVariables, string text)
        {
            // Allows word characters, dots, hyphens, colons and square brackets inside the braces,
            // so a nested index such as {ProjectVariables[Transactions[7].TransactionId]} matches
            // as a single tag.
            Regex projectVariableRegex = new Regex("{ProjectVariables[\\w.\\-:\\[\\]]*}");
            List<ProjectVariableTag> projectVariableTags = new List<ProjectVariableTag>();
            
            var matches = projectVariableRegex.Matches(text);
            foreach (Match match in matches)
            {
                if (match.Success)
                {
                    var tag = new ProjectVariableTag(match.Value);
                    if (projectVariables.ContainsKey(tag.Name))
                    {
                        tag.Value = WebUtility.HtmlEncode(projectVariables[tag.Name]);
                    }
                    projectVariableTags.Add(tag);
                }
            }
            
            // A repeated placeholder yields several tags. The first Replace removes every
            // occurrence, so the later ones find nothing to change.
            return projectVariableTags
                .Aggregate(text, (current , identifier)
                => current.Replace(identifier.IdentifierPlaceholder, identifier.Value));
        }
        /// <summary>
        /// The html must parse as a single-rooted XML document. Every img src, matched by local
        /// name so namespaced XHTML counts too, gets the host string prepended. The result is
        /// re-serialized by XDocument and may differ in formatting from the input.
        /// </summary>
        internal static string ReplaceImageSrc(string html)
        {
            XDocument doc = XDocument.Parse(html);

            doc.Descendants()
                .Where(d => d.Name.LocalName == "img" && d.Attribute("src") != null).ToList()
                .ForEach(i => i.Attribute("src").Value = "http://127.0.0.1"+i.Attribute("src").Value);
            
            return doc.ToString();
        }

        internal class ProjectVariableTag
        {
            private readonly string _name;

            public string Name { get { return _name; } }
            public string Value { get; set; }
            public string IdentifierPlaceholder { get; set; }

            internal ProjectVariableTag(string identifier)
            {
                IdentifierPlaceholder = identifier;
                // The greedy match runs from the first '[' to the last ']'. Example:
                // {ProjectVariables[Transactions[7].TransactionId]} gives the name
                // Transactions[7].TransactionId.
                var regex = new Regex("\\[(\\w.*)\\]");
                var match = regex.Match(identifier);
                _name = match.Groups[1].Value;
            }
        }
    }
}
