using System;

namespace Zenleza.OC.Shared.Script
{
    /// <summary>
    /// Summary description for ScriptListItem.
    /// </summary>
    [Serializable]
    public sealed class ScriptListItem
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ScriptListItem()
            : this(string.Empty, string.Empty, null)
        {
        }

        /// <summary>
        /// A null language throws NullReferenceException here, because the version constructor
        /// calls CanCompile.
        /// </summary>
        public ScriptListItem(string name, string language)
            : this(name, language, null)
        {
        }

        /// <summary>
        /// Constructor computing whether the script can be compiled
        /// based on the language property.
        /// </summary>
        /// <param name="name">Script name</param>
        /// <param name="language">Script language, script can be compiled if this is set
        /// to 'csharp'</param>
        /// <param name="scriptVersion">Script version in major.minor.build format</param>
        public ScriptListItem(string name, string language, Version scriptVersion)
            : this(name, language, scriptVersion, CanCompile(language))
        {
        }

        /// <summary>
        /// Constructor that can't be called form Xml serializer because the
        /// "CanBeCompiled setter" is useful in production.
        /// </summary>
        public ScriptListItem(string name, string language, Version scriptVersion, bool canBeCompiled)
        {
            // Stores values as given; no constructor validates name or version.
            this.name = name;
            this.language = language;
            this.scriptVersion = scriptVersion;
            this.canBeCompiled = canBeCompiled;
        }

        #region Script properties

        /// <summary>
        /// Gets or sets the script name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the script language
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Gets or sets the script's version number (major.minor.build)
        /// </summary>
        public Version ScriptVersion
        {
            get { return scriptVersion; }
            set { scriptVersion = value; }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether the script is ready
        /// for compilation or if it requires further preprocessing.
        /// </summary>
        public bool CanBeCompiled
        {
            get { return canBeCompiled; }
            set { canBeCompiled = value; }
        }

        /// <summary>
        /// The comparison ignores case, so "CSharp" and "CSHARP" both count as compilable; any
        /// other language needs preprocessing. ToLower uses the current culture.
        /// </summary>
        private static bool CanCompile(string language)
        {
            return language.ToLower() == "csharp";
        }
        #endregion

        #region Private variables

        /// <summary>
        /// Fields stay non-readonly so the property setters and serializers can assign them after
        /// construction.
        /// </summary>
        private string name;
        private string language;
        private Version scriptVersion;
        private bool canBeCompiled;
        #endregion
    }
}
