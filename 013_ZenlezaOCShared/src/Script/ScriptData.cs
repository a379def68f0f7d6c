using System;

namespace Zenleza.OC.Shared.Script {

    /// <summary>
    /// Marked Serializable so instances can cross binary serialization boundaries; all three fields
    /// may be null.
    /// </summary>
    [Serializable]
    public class ScriptData : IScriptData {

        /// <summary>
        /// Default constructor
        /// </summary>
        public ScriptData()
            : this(null, null, null) {
        }

        /// <summary>
        /// Constructor that can't be called form Xml serializer because Init is required
        /// for deserialization.
        /// </summary>
        public ScriptData(string name, string language, string code) {
            _name = name;
            _language = language;
            _code = code;
        }

        private string _name;
        public string Name { get { return _name; } set { _name = value; } }

        private string _language;
        public string Language { get { return _language; } set { _language = value; } }

        private string _code;
        public string Code { get { return _code; } set { _code = value; } }
    }
}
