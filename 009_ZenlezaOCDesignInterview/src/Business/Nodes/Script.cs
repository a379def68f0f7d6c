/*
 * Holds a server script's name, version, language and code as plain settable strings; the class is
 * marked Serializable.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    /// <summary>
    /// A server script: its name, version, language and code.
    /// </summary>
    [Serializable]
    public class Script : IScript
    {
        /// <summary>
        /// The arguments come in the order language, content, version, name, which is not the order
        /// of the properties.
        /// </summary>
        public Script(string language, string content, string version, string name)
        {
            Language = language;
            Content = content;
            Version = version;
            Name = name;
        }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Content { get; set; }

        public string Language { get; set; }
    }
}
