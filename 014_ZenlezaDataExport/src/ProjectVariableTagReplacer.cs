using System.Configuration;
using System.Collections;
using System.Collections.Generic;


namespace Zenleza.DataExport
{
		/// <summary>
		/// Replaces project variable i.e [FORM_LETTER_FORWARDING_MESSAGE] with their value i.e Hey there
		/// </summary>
	public class ProjectVariableTagReplacer
	{
		/// <summary>
		/// Replaces the project variable tags with their corresponding values.
		/// </summary>
		public static string ReplaceProjectVariableTagsWithValues(string input, IDictionary<string, string> projectVariables)
		{
		    // Input that contains neither marker, in any case, is returned unchanged, and so is
		    // not entity-decoded.
		    string lowerCaseInput = input.ToLower();
			if(lowerCaseInput.IndexOf("hashtable") == -1 && lowerCaseInput.IndexOf("configuration") == -1)
				return input;
				
			string result = string.Empty;
			// The input is split on '+'. Each part containing "hashtable" is looked up in
			// projectVariables, and each containing "configuration" in appSettings; all other
			// parts are kept as text. Unknown keys add nothing.
			string[] parts = input.Split(new char[] { '+' });

			foreach(string part in parts)
			{
				if(part.ToLower().IndexOf("hashtable") != -1)
				{
					string key = ExtractKey(part);
					if(projectVariables.ContainsKey(key))
					{
						result += projectVariables[key];
					}
				}
				else if(part.ToLower().IndexOf("configuration") != -1)
				{
					string key = ExtractKey(part);
					if(ConfigurationManager.AppSettings.Get(key) != null)
					{
						result += System.Configuration.ConfigurationManager.AppSettings.Get(key);
					}
				}
				else
					result += part;
			}

			// Only &amp; is decoded, and only in the replaced result.
			result = result.Replace("&amp;", "&");

			return result;
		}

		private static string ExtractKey(string part)
		{
			part = part.Replace("{", string.Empty);
			part = part.Replace("}", string.Empty);
			
			int startIndex = part.IndexOf("[");
			// Takes the text between the first '[' and the last ']' after braces are removed, for
			// example "{Hashtable[NAME]}" gives "NAME". Missing or misordered brackets give an
			// empty key.
			int endIndex = part.LastIndexOf("]");

			if(startIndex == -1 || endIndex == -1 || endIndex <= startIndex)
				return string.Empty;

			return part.Substring(startIndex + 1, endIndex - startIndex - 1);
		}
	}
}
