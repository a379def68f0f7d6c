/*
 * Parses one dot-separated segment of a project variable, such as "@ns:Name[3]", into an attribute
 * flag, an optional namespace prefix, a name and an instance index that defaults to 1. All parsing
 * happens in the constructor, which throws InvalidProjectVariableException when the segment
 * contains only one of "[" and "]"; the properties cannot be changed afterwards.
 */
using System;
using System.Linq;
using Zenleza.OC.Design.Common.Exceptions;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    public class ProjectVariablePartData
    {
        public ProjectVariablePartData(string variablePart)
        {
            // Stores the raw segment, still including any leading @, prefix and index;
            // SchemaGeneration.IsThisAnElement compares this raw text against other variables.
            VariablePart = variablePart;
            InstanceIndex = 1;
            if (variablePart.StartsWith("@"))
            {
                IsAttribute = true;
                // Replace removes every @ in the segment, not only the leading one.
                variablePart = variablePart.Replace("@", "");
            }
            if ((variablePart.Contains("[") && !variablePart.Contains("]")) ||
                ((!variablePart.Contains("[")) && variablePart.Contains("]")))
            {
                throw new InvalidProjectVariableException(variablePart, "the variable does not contain both [ and ] characters (it only contains one of them)");
            }
            string nameWithPrefix;
            if (variablePart.Contains("["))
            {
                // Example: for "ns:Item[2]", prefixLength is 4 and nameWithPrefix is "ns:Item".
                // The tail "[2]" loses its brackets and becomes "2", so InstanceIndex is 2.
                int prefixLength = variablePart.IndexOf("[");
                nameWithPrefix = variablePart.Substring(0, prefixLength);
                string instanceIndex = variablePart.Substring(prefixLength, (variablePart.Length - prefixLength));
                instanceIndex = instanceIndex.Replace("[", string.Empty);
                instanceIndex = instanceIndex.Replace("]", string.Empty);
                // Any text that is not an integer after the brackets are removed, such as "" from
                // "[]" or "1x" from "[1]x", makes int.Parse throw.
                InstanceIndex = int.Parse(instanceIndex);
            }
            else
            {
                nameWithPrefix = variablePart;
            }
            // Split keeps empty pieces. With no colon, the whole text is the Name and the prefix
            // is empty. With "a:b:c", the prefix is "a", the Name is "b" and "c" is dropped.
            string[] variableWithNS = nameWithPrefix.Split(new string[] { ":" }, StringSplitOptions.None);
            NamePrefix = variableWithNS.Length > 1 ? variableWithNS[0] : string.Empty;
            Name = variableWithNS.Length > 1 ? variableWithNS[1] : variableWithNS[0];
        }
        public string Name { get; private set; }
        public string NamePrefix { get; private set; }
        public int InstanceIndex { get; private set; }
        public string VariablePart { get; private set; }
        public bool IsAttribute { get; private set; }

        /// <summary>
        /// IsAttribute is not printed, but VariablePart still shows the leading @.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Project Variable Part: {0}, Name Prefix: {1}, Name: {2}, Instance Index: {3}",
                VariablePart, NamePrefix, Name, InstanceIndex);
        }
    }
}
