using System;

namespace Zenleza.OC.Shared.Script
{
    /// <summary>
    /// Summary description for ScriptStatus.
    /// </summary>
    [Serializable]
    public class ScriptStatus
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ScriptStatus()
        {
        }

        #region Properties

        /// <summary>
        /// Gets/sets the name of the script codeBehind file.
        /// </summary>
        public string ScriptName
        {
            get { return scriptName; }
            set { scriptName = value; }
        }

        /// <summary>
        /// Gets/sets the name of the assembly.
        /// </summary>
        public string AssemblyPath
        {
            get { return assemblyPath; }
            set { assemblyPath = value; }
        }

        /// <summary>
        /// Gets/sets the path of the temporary assembly. This member is
        /// defined when the codeBehind file is added or modified in the cache.
        /// </summary>
        public string TempAssemblyPath
        {
            get { return tempAssemblyPath; }
            set { tempAssemblyPath = value; }
        }

        /// <summary>
        /// Gets/sets the language of the script.
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Gets/sets the script version.
        /// </summary>
        public Version ScriptVersion
        {
            get { return scriptVersion; }
            set { scriptVersion = value; }
        }

        /// <summary>
        /// Gets/sets the value that indicates whether the script is loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        #endregion Properties

        #region Private variables

        /// <summary>
        /// All fields start unset; consumers must tolerate null paths and version until the script
        /// has been processed.
        /// </summary>
        private string scriptName = null;
        private string assemblyPath = null;
        private string tempAssemblyPath = null;
        private string language = null;
        private Version scriptVersion = null;
        /// <summary>
        /// False until the script is loaded.
        /// </summary>
        private bool isLoaded = false;
        #endregion Private variables
    }
}
