/*
 * Holds the details of one loaded module: its folder, its shadow copy folder and whether shadow
 * copying was used, plus the assembly file paths and the loaded Assembly objects. Values are set
 * once in the constructor and read through getter-only properties.
 */
using System.Reflection;
using System.Xml.Serialization;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Core
{
    public sealed class LoadedModuleInfo
    {
        private string moduleFolder;
        private string shadowCopyFolder;
        private bool isShadowCopied;
        /// <summary>
        /// Nothing here requires AssemblyFiles and Assemblies to match in length or order.
        /// </summary>
        private string[] assemblyFiles;
        private Assembly[] assemblies;

        /// <summary>
        /// No argument is checked. Nulls are stored exactly as passed.
        /// </summary>
        public LoadedModuleInfo(string moduleFolder, string shadowCopyFolder, bool isShadowCopied, string[] assemblyFiles, Assembly[] assemblies)
        {
            this.moduleFolder = moduleFolder;
            this.shadowCopyFolder = shadowCopyFolder;
            this.isShadowCopied = isShadowCopied;
            this.assemblyFiles = assemblyFiles;
            this.assemblies = assemblies;
        }
        public string ModuleFolder
        {
            get
            {
                return moduleFolder;
            }
        }
        public string ShadowCopyFolder
        {
            get
            {
                return shadowCopyFolder;
            }
        }
        public bool IsShadowCopied
        {
            get
            {
                return isShadowCopied;
            }
        }
        /// <summary>
        /// Returns the stored array reference, so a change to its elements is seen by every holder
        /// of this object.
        /// </summary>
        public string[] AssemblyFiles
        {
            get
            {
                return assemblyFiles;
            }
        }
        public Assembly[] Assemblies
        {
            get
            {
                return assemblies;
            }
        }
    }
}
