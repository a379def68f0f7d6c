using System;

namespace Zenleza.OC.Design.Common.CustomProperties
{
    /// <summary>
    /// The lowest frontend version that can run what the assembly produces; written into the
    /// custom properties of the saved resources.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyMinimumFrontendVersionAttribute : Attribute
    {
        private readonly string _version;

        public AssemblyMinimumFrontendVersionAttribute(string version)
        {
            _version = version;
        }

        public string Version
        {
            get { return _version; }
        }
    }
}
