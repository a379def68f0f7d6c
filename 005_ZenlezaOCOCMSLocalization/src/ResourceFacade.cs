using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Zenleza.OC.OCMS.Localization
{
    /// <summary>
    /// Reads the designer's texts from the resource sets embedded in this assembly. A set is named
    /// after a ResourceNames constant, "Messages", "Strings", "HelpTextProperties",
    /// "EnumerationFacade.&lt;enum&gt;", or the name of the type whose texts it holds (e.g. the
    /// "HelpTextProperties" set holds the texts of the HelpTextProperties property type).
    /// A key that no set holds comes back unchanged, so a missing text shows its key.
    /// </summary>
    public sealed class ResourceFacade
    {
        private const string ResourcePrefix = "Zenleza.OC.OCMS.Localization.Resources.";
        private const string MessageSet = "Messages";
        private const string StringSet = "Strings";

        private static readonly ResourceFacade _instance = new ResourceFacade();

        private readonly Assembly _assembly = typeof(ResourceFacade).Assembly;
        private readonly Dictionary<string, ResourceManager> _managers = new Dictionary<string, ResourceManager>();
        private readonly HashSet<string> _manifestNames;

        private ResourceFacade()
        {
            _manifestNames = new HashSet<string>(_assembly.GetManifestResourceNames());
        }

        public static ResourceFacade Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The texts of a type are kept in the set named after the type.
        /// </summary>
        public static string GetString(Type type, string key)
        {
            return Instance.GetText(type, key);
        }

        /// <summary>
        /// Returns the resource manager of the named set, or null when the set does not exist.
        /// </summary>
        public ResourceManager GetResourceManager(string set)
        {
            if (set == null)
            {
                return null;
            }

            lock (_managers)
            {
                ResourceManager manager;
                if (!_managers.TryGetValue(set, out manager))
                {
                    string baseName = ResourcePrefix + set;
                    if (_manifestNames.Contains(baseName + ".resources"))
                    {
                        manager = new ResourceManager(baseName, _assembly);
                    }
                    _managers.Add(set, manager);
                }
                return manager;
            }
        }

        public string GetText(string set, string key)
        {
            ResourceManager manager = GetResourceManager(set);
            string text = (manager == null || key == null) ? null : manager.GetString(key);
            return text ?? key;
        }

        public string GetText(Type type, string key)
        {
            return GetText(type.Name, key);
        }

        public string GetMessage(string key)
        {
            return GetText(MessageSet, key);
        }

        public string GetString(string key)
        {
            return GetText(StringSet, key);
        }
    }
}
