/*
 * Parses serialized script text: the first line must equal the version header exactly, the next
 * two lines give name and language, and all remaining text becomes the code.
 */
using System;
using System.IO;

namespace Zenleza.OC.Core.Script
{
	internal class ScriptBuilder
	{
		private ScriptBuilder()
		{ }

		public static  void ConvertStringToScript(string scriptCode, out string name, out string language, out string script)
		{
			using (StringReader reader = new StringReader(scriptCode))
			{
				String version = reader.ReadLine();
				if (version != "Zenleza script v. 1.0")
					throw new Exception("Error converting string to script. String does not comply with valid format.");
				name = reader.ReadLine();
				language = reader.ReadLine();
				script = reader.ReadToEnd();
			}
		}
	}
}
