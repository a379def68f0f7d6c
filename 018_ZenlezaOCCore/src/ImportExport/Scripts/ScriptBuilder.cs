/*
 * Writes a Script as text and reads it back. The text holds a fixed header line, then the name and
 * the language on one line each, then the code as the rest of the text. Parsing recovers a name or
 * language only if it has no line breaks.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Zenleza.OC.Core.ImportExport.Scripts
{
    public class ScriptBuilder
    {
        private const string scriptBeginning = "Zenleza script v. 1.0";

        public string ConvertScriptToString(Zenleza.OC.ImportExport.Scripts.Script script)
        {
            StringWriter result = new StringWriter();
            result.WriteLine(scriptBeginning);
            result.WriteLine(script.Name);
            result.WriteLine(script.Language);
            // When Code is null nothing is written, so parsing the result gives back an empty
            // string, not null.
            if (script.Code != null)
            {
                result.Write(script.Code);
            }
            return result.ToString();
        }

        public Zenleza.OC.ImportExport.Scripts.Script ConvertStringToScript(string scriptCode)
        {
            using (var reader = new StringReader(scriptCode))
            {
                var first = reader.ReadLine();
                // Empty input fails here too, because ReadLine returns null and null never equals
                // the header.
                if (first != scriptBeginning)
                { throw new Exception("Error converting string to script. String does not comply with valid format."); }

                var name = reader.ReadLine();
                var language = reader.ReadLine();
                // Past the end ReadLine returns null, so text holding only the header gives a null
                // name and language and an empty code string.
                var code = reader.ReadToEnd();

                return new Zenleza.OC.ImportExport.Scripts.Script(name, language, code);
            }
        }

    }
}
