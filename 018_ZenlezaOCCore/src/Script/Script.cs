using System.IO;
using System.Text;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
    /// <summary>
    /// Encapsulates a named and language tagged script and a script store.
    /// </summary>
	public class Script : IScriptData
	{
		private string _name;
		private string _language;
		private string _code;

        /// <summary>
        /// Initializes a new instance of the <see cref="Script"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="store">The store.</param>
		public Script(string name, IScriptStore store)
		{
			// A file under the resource dir takes precedence over the store: name "Main" looks for
			// "<resources>/Scripts/Main.txt". Name and language then come from the file's header,
			// not from this argument.
			string fullPath = Globals.GetResourceDir() + "/Scripts/" + name + ".txt";
			if (File.Exists(fullPath))
			{
				LoadFromFile(fullPath);
			}
			else
			{
				// Values are copied, so later changes to the loaded data do not reach this script.
				IScriptData data = store.Load(name);
				_name = data.Name;
				_language = data.Language;
				_code = data.Code;
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Script"/> class.
        /// </summary>
        /// <param name="script">The script.</param>
        public Script(Stream script)
		{
			// Read as UTF-16 little-endian unless a byte order mark says otherwise. Disposing the
			// reader also closes the caller's stream.
			using (StreamReader reader = new StreamReader(script, Encoding.Unicode))
			{
				LoadFromStream(reader);
			}
		}

		#region IScript Members

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
		public string Language
		{
			get { return _language; }
			set { _language = value; }
		}

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
		public string Code
		{
			get { return _code; }
			set { _code = value; }
		}

		#endregion

		private void LoadFromStream(StreamReader reader)
		{
			string scriptString = reader.ReadToEnd();
			ScriptBuilder.ConvertStringToScript(scriptString, out _name, out _language, out _code);
		}

		private void LoadFromFile(string fileName)
		{
			using (StreamReader reader = new StreamReader(fileName, Encoding.Unicode))
			{
				LoadFromStream(reader);
			}
		}

		/// <summary>
		/// Replaces only the code. Name and language are kept.
		/// </summary>
		internal void  ReplaceCode(string code)
		{
			_code = code;
		}
	}
}
