/*
 * Prefixes every step of dotted project variable names with the schema's default prefix so that
 * they match prefixed element paths. Steps that already have a prefix, and attribute steps
 * starting with @, are kept as they are. Values are copied unchanged, and two keys that map to the
 * same name stop the export.
 */
using System;
using System.Collections.Generic;

namespace Zenleza.DataExport.XmlSchema
{
    public static class VariablesRefiner
    {
        public static IDictionary<string, string> RefineProjectVariables(IDictionary<string, string> variables, string defaultPrefix)
        {
            if (String.IsNullOrEmpty(defaultPrefix))
            {
                // With no prefix the names are copied as they are, keeping the default
                // case-sensitive key comparison.
                return new Dictionary<string, string>(variables);    
            }

            // Keys compare without case here, so Order and order also count as a conflict below.
            var refinedDictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (KeyValuePair<string, string> pair in variables)
            {
                string sb = String.Empty;
                // Each dotted step is handled on its own; Order.Line.@id with prefix tns becomes
                // tns:Order.tns:Line.@id.
                string[] parts = pair.Key.Split(new[] { "." }, StringSplitOptions.None);
                foreach (string part in parts)
                {
                    var prefixedPart = part.Split(new[] { ":" }, StringSplitOptions.None);
                    var prefix = prefixedPart.Length > 1 
                                     ? prefixedPart[0] 
                                     : String.Empty;
                    string localName = prefixedPart.Length > 1
                                           ? prefixedPart[1]
                                           : prefixedPart[0];

                    string needsPrefix;
                    // Attribute steps are never prefixed, since the check looks only at the text
                    // after any colon.
                    if (localName.StartsWith("@"))
                    {
                        needsPrefix = localName;
                    }
                    else
                    {
                        // A step with its own prefix is kept whole, so x:Order stays x:Order and
                        // only bare names get the default prefix.
                        needsPrefix = String.IsNullOrEmpty(prefix) 
                                          ? String.Join(":", new[] {defaultPrefix, localName})
                                          : part;
                    }

                    sb = String.IsNullOrEmpty(sb) ? needsPrefix : String.Join(".", new[] {sb, needsPrefix});
                }

                // Order and tns:Order both become tns:Order, so the second one triggers the
                // exception below.
                if (!refinedDictionary.ContainsKey(sb))
                {
                    refinedDictionary.Add(sb, pair.Value);
                }
                else
                {
                    var message = string.Format("Transforming un-prefixed project variables to prefixed variables results in name conflicts! The original variable {0} transforms to variable {1} which already exists in project variable collection!", pair.Key, sb);
                    throw new ApplicationException(message);
                }
            }

            return refinedDictionary;
        }
    }
}
