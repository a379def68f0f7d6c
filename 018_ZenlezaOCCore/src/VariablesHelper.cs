/*
 * Converts user variables between XML of the form Vars root with Var children that carry Name and
 * Value attributes and a string dictionary. Parsing selects nodes with the relative path
 * "Vars/Var", so the root element must be named Vars, and serializing writes the same shape back.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zenleza.OC.Core
{
	public class VariablesHelper
	{
		private VariablesHelper()
		{
		}

		public static IDictionary<string, string> GetVariableDictionary(string variableXml)
		{
			// Both null and empty input give a new empty dictionary instead of a parse error.
			if (string.IsNullOrEmpty(variableXml))
			{
				return new Dictionary<string, string>();
			}

			var doc = new XmlDocument();
			// Clearing XmlResolver stops the document from resolving external DTDs or entities
			// while loading.
			doc.XmlResolver = null;
			doc.LoadXml(variableXml);

			return GetVariableDictionary(doc);
		}

		public static IDictionary<string, string> GetVariableDictionary(XmlDocument variableXml)
		{
			if (variableXml == null)
			{
				throw new ArgumentNullException("variableXml");
			}

			var retVal = new Dictionary<string, string>();

			var variableNodes = variableXml.SelectNodes("Vars/Var");

			if (variableNodes == null)
			{
				throw new ArgumentNullException("variableXml", "Cannot find variable nodes");
			}

			foreach (XmlElement node in variableNodes)
			{
				var name = node.GetAttribute("Name");
				var value = node.GetAttribute("Value");
				// A repeated Name overwrites the earlier one, so the last Var wins, and a missing
				// attribute is read as an empty string.
				retVal[name] = value;
			}

			return retVal;
		}

		/// <summary>
		/// Merges into an existing dictionary, overwriting keys that match and keeping all others;
		/// unlike GetVariableDictionary, an empty string is not treated as no variables.
		/// </summary>
		public static void FillVariablesDictionary(IDictionary<string, string> variables, string variablesXml)
		{
			if (variables == null)
			{
				throw new ArgumentNullException("variables");
			}
			if (variablesXml == null)
			{
				throw new ArgumentNullException("variablesXml");
			}

			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(variablesXml);
			var variableNodes = doc.SelectNodes("Vars/Var");
			if (variableNodes == null)
			{
				throw new ArgumentNullException("variablesXml", "Cannot find variable nodes");
			}

			foreach (XmlElement node in variableNodes)
			{
				var name = node.GetAttribute("Name");
				var value = node.GetAttribute("Value");
				variables[name] = value;
			}
		}

		public static XmlDocument GetVariableXml(IDictionary<string, string> dict)
		{
			var doc = new XmlDocument();

			var variables = doc.CreateElement("Vars");
			doc.AppendChild(variables);

			// Writes one Var element per entry in the dictionary's own enumeration order.
			foreach (var kvp in dict)
			{
				var varElement = doc.CreateElement("Var");
				varElement.SetAttribute("Name", kvp.Key);
				varElement.SetAttribute("Value", kvp.Value);
				variables.AppendChild(varElement);
			}

			return doc;
		}
	}
}
