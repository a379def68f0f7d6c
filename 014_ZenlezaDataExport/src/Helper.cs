/*
 * Fills in form data by writing a computed value into each Field's EPValue attribute, using a
 * project-variable dictionary. Each Field under every FieldList may first translate its variable
 * through child Translation nodes. The value then comes from a ParseExpression if one is given,
 * otherwise from a ProjectVariableFacade lookup. Translations are written back into the shared
 * dictionary, so later fields and expressions see the translated value.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Zenleza.DataExport.ExpressionParser;

namespace Zenleza.DataExport {
    public class Helper {
        private Helper() {
        }

        /// <summary>
        /// Missing ProjectVariable or EPValue attributes throw XmlException. Because fields are
        /// processed in document order, earlier fields are already updated and some translations
        /// may already be applied when that happens.
        /// </summary>
        public static void TransformStandardFormData(XmlDocument doc, IDictionary<string, string> projectVariables) {
            // The facade wraps the same dictionary, so its lookups also see translations made
            // below.
            var lookup = new ProjectVariableFacade(projectVariables);
            if (doc == null || doc.DocumentElement == null) {
                throw new Exception("The required doc or doc.DocumentElement was null");
            }
            var nl = doc.DocumentElement.SelectNodes("FieldList");
            if (nl == null) {
                throw new Exception("The required docDocumentElementNodes node is missing from formdata");
            }
            foreach (XmlElement fieldList in nl) {
                if (fieldList == null) {
                    throw new Exception("The required FieldList node is missing from formdata");
                }
                var fieldNodes = fieldList.SelectNodes("Field");
                if (fieldNodes == null) {
                    throw new Exception("The required FieldListNodes node is missing from formdata");
                }
                foreach (XmlElement field in fieldNodes) {
                    // The fallback name is used only in error messages.
                    var fieldName = field.HasAttribute("Name") ? field.GetAttribute("Name") : "Unknown (missing Name attribtute)";
                    if (!field.HasAttribute("ProjectVariable")) {
                        throw new XmlException(String.Format("The Field '{0}' did not not the required attribute ProjectVariable", fieldName));
                    }
                    var projectVariable = field.GetAttribute("ProjectVariable");
                    String parseExpression = null;
                    // Without WinnerVariable the column type defaults to "ProjectVariable". Any
                    // other value yields an empty EPValue unless a ParseExpression is present.
                    var columnType = field.HasAttribute("WinnerVariable") ? field.GetAttribute("WinnerVariable") : "ProjectVariable";
                    String value;
                    if (field.HasChildNodes) {
                        // The current variable value is the translation key; a missing or null
                        // entry means no translation.
                        var translationKey = projectVariables.ContainsKey(projectVariable) && projectVariables[projectVariable] != null ? projectVariables[projectVariable] : string.Empty;
                        if (translationKey != string.Empty) {
                            // The key is quoted with ToXPathLiteral so quotes inside it cannot
                            // break the XPath.
                            string translationXPath = "./Translations/Translation[@Name=" + ToXPathLiteral(translationKey) + "]";
                            if (field.SelectSingleNode(translationXPath) != null) {
                                // Overwrites the caller's dictionary entry in place with the
                                // matching translation text.
                                projectVariables[projectVariable] = field.SelectSingleNode(translationXPath).InnerText;
                            }
                        }
                    }
                    // An empty ParseExpression is treated the same as an absent one.
                    if (field.HasAttribute("ParseExpression") && field.GetAttribute("ParseExpression") != "") {
                        parseExpression = field.GetAttribute("ParseExpression");
                    }
                    if (parseExpression != null) {
                        // The parser gets the same, possibly translated, dictionary and uses curly
                        // braces as delimiters. A null result becomes an empty string.
                        var epx = new ExpressionParser.ExpressionParser() { Variables = projectVariables };
                        var tmp = epx.EvaluateExpression(parseExpression, '{', '}');
                        value = tmp == null ? "" : tmp.ToString();
                    } else {
                        if (columnType == "ProjectVariable") {
                            var l = lookup.Lookup(projectVariable);
                            value = l == null ? "" : l;
                        } else {
                            value = "";
                        }
                    }
                    if (field.HasAttribute("EPValue")) {
                        field.SetAttribute("EPValue", value);
                    } else {
                        throw new XmlException(String.Format("The Field '{0}' did not not the required attribute EPValue", fieldName));
                    }
                }
            }
        }

        /// <summary>
        /// Chooses an XPath string literal that can hold the value. Values without a single quote
        /// use single quotes, and values without a double quote use double quotes. A value with
        /// both is split into concat parts, so a'b"c becomes concat('a', "'", 'b"c').
        /// </summary>
        private static string ToXPathLiteral(string value) {
            if (value.IndexOf("'") == -1) {
                return "'" + value + "'";
            }
            if (value.IndexOf("\"") == -1) {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }
    }
}
