/*
 * Represents a loaded server plugin and gives typed access to its configured settings.
 * CreateFromConfiguration is the entry point: it loads the assembly named by a configuration
 * element and instantiates the first class implementing IServerPlugIn. It then wraps that instance
 * with the name, the full path and the element. The setting getters all read the element's
 * settings cluster through GetSettingString(name, default). RegistryKey derives a key from the
 * element under a parent key whose path the static constructor builds once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using System.Reflection;
using Microsoft.Win32;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Core.Extensibility
{
    public class PlugIn
    {
        private const string AuxiliaryPluginKeyName = "LegacyPluginConfigs";
        private const string AuxiliaryPluginParentKeyName = "Software\\Zenleza\\OC";
        /// <summary>
        /// Set once by the static constructor and used on every RegistryKey read.
        /// </summary>
        private static readonly string _auxiliaryPluginKeyFullName;

        /// <summary>
        /// Builds the key path from the major and minor version of this assembly. For version 4.2.x
        /// the path is Software\Zenleza\OC\4.2\LegacyPluginConfigs.
        /// </summary>
        static PlugIn()
        {
            // Revision and build numbers are dropped, so every build with the same major and minor
            // numbers shares one key.
            Version auxPluginVersion = typeof (PlugIn).Assembly.GetName().Version;
            _auxiliaryPluginKeyFullName = string.Format("{0}\\{1}\\{2}",
                AuxiliaryPluginParentKeyName,
                string.Format("{0}.{1}", auxPluginVersion.Major, auxPluginVersion.Minor),
                AuxiliaryPluginKeyName);
        }

        private readonly Assembly _assembly;
        private readonly PluginElement _configElement;
        private readonly string _fileName;
        private readonly IServerPlugIn _implementation;
        private readonly string _name;

        /// <summary>
        /// Instances come from CreateFromConfiguration, which passes the combined full path as
        /// fileName.
        /// </summary>
        internal PlugIn(string name, string fileName, Assembly assembly, IServerPlugIn implementation, PluginElement configElement)
        {
            _name = name;
            _fileName = fileName;
            _assembly = assembly;
            _implementation = implementation;
            _configElement = configElement;
        }

        public Assembly SourceAssembly
        {
            get { return _assembly; }
        }

        /// <summary>
        /// Gets the name of the plugin.
        /// </summary>
        /// <value>The name of the plugin.</value>
        public string Name
        {
            get { return _name; }
        }

        public IServerPlugIn Implementation
        {
            get { return _implementation; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public RegistryKey RegistryKey
        {
            get
            {
                // Each read calls CreateSubKey on HKEY_LOCAL_MACHINE, which opens the parent key
                // for writing and creates it if it is absent. The configuration element then
                // derives the returned key from that parent.
                RegistryKey parentKey = getAuxPluginParentKey();
                return _configElement.ToRegistryKey(parentKey);
            }
        }

        private static RegistryKey getAuxPluginParentKey()
        {
            return Registry.LocalMachine.CreateSubKey(_auxiliaryPluginKeyFullName);
        }

        public static PlugIn CreateFromConfiguration(PluginElement pluginConfigurationElement)
        {
            using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion("PlugIn.CreateFromConfiguration"))
            {
                // With SuppressLoadExceptions set, every failure below is only logged as a warning
                // and the method returns null; otherwise it throws InitializationException.
                string pluginName = pluginConfigurationElement.Name;
                bool suppressExceptions = pluginConfigurationElement.SuppressLoadExceptions;

                // Create info
                string assemblyFile = pluginConfigurationElement.AssemblyFile;
                string assemblyDir = pluginConfigurationElement.AssemblyDir;
                // Path.Combine joins directory and file, so 'plugins' and 'Ext.dll' give
                // 'plugins\Ext.dll' on Windows; a rooted AssemblyFile replaces the directory
                // entirely.
                string assemblyPath = Path.Combine(assemblyDir, assemblyFile);
                traceSource.TraceInformation(string.Format("Loading plugins from '{0}'.", assemblyPath));
                if (!File.Exists(assemblyPath))
                {
                    string msg = string.Format("Plugin file missing at '{0}'", assemblyPath);
                    traceSource.TraceEvent(TraceEventType.Warning, 0, msg);
                    if (!suppressExceptions)
                    {
                        throw new InitializationException(msg);
                    }
                }
                else
                {
                    try
                    {
                        // Any exception from loading, type enumeration or construction in this
                        // block is handled by the catch below.
                        Assembly plugInAssembly = Assembly.LoadFrom(assemblyPath);
                        Type plugInInterface = typeof (IServerPlugIn);

                        foreach (Type currType in plugInAssembly.GetTypes())
                        {
                            if (!currType.IsClass)
                            {
                                continue;
                            }
                            // GetInterfaces includes inherited interfaces, so a class qualifies
                            // whether it implements IServerPlugIn directly or through a base type.
                            // The first qualifying class in GetTypes order is used and any others
                            // are ignored. It needs a public parameterless constructor; without
                            // one the lookup yields null and the resulting exception goes to the
                            // catch.
                            foreach (Type currIFace in currType.GetInterfaces())
                            {
                                // Find the class implementing the plugin interface
                                if (currIFace != plugInInterface)
                                {
                                    continue;
                                }

                                // Create plugin instance and add to collection
                                IServerPlugIn plugIn = (IServerPlugIn) currType.GetConstructor(Type.EmptyTypes).Invoke(null);
                                traceSource.TraceEvent(TraceEventType.Information, 0, string.Format("Plugin of type '{1}' successfully loaded from '{0}'", assemblyPath, currType.FullName));
                                // Returns as soon as one plugin class is found, passing the full
                                // path rather than the bare file name.
                                return new PlugIn(pluginName, assemblyPath, plugInAssembly, plugIn, pluginConfigurationElement);
                            }
                        }

                        string msg = string.Format("No plugin class found in '{0}'", assemblyPath);
                        traceSource.TraceEvent(TraceEventType.Warning, 0, msg);
                        if (!suppressExceptions)
                        {
                            // This throw is inside the try, so the catch below also receives it.
                            // The catch logs it again as an unexpected error and throws a new
                            // InitializationException with it as the inner exception.
                            throw new InitializationException(msg);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The trace gets the full exception text, including the stack trace; the
                        // rethrown exception's message carries only the path.
                        traceSource.TraceEvent(TraceEventType.Warning, 0, 
                            string.Format("Unexpected error loading plugins from '{0}'. The error was '{1}'", assemblyPath, ex));
                        if (!suppressExceptions)
                        {
                            throw new InitializationException(string.Format("Unexpected error loading plugins from '{0}'.", assemblyPath), ex);
                        }
                    }
                }

                // Reached only when a failure was suppressed: a missing file, no plugin class, or
                // an exception during loading.
                return null;
            }
        }

        /// <summary>
        /// May return null; the setting getters treat a null cluster as having no settings.
        /// </summary>
        public PluginConfigurationElement GetBaseSettingsCluster()
        {
            return _configElement.SettingsCluster;
        }

        /// <summary>
        /// The setting must exist: a missing one throws ConfigurationException from
        /// GetSettingString. A value that is not an integer, such as '4.5' or '', throws
        /// OCException, while '42' returns 42.
        /// </summary>
        public int GetSettingInt(string settingName)
        {
            int val;
            if (int.TryParse(GetSettingString(settingName), out val))
            {
                return val;
            }

            throw new OCException(ErrMsg.PlugIn.SettingNotInt(settingName));
        }

        /// <summary>
        /// Returns an int. A missing setting falls back to defaultValue, which is turned into text
        /// and parsed back, so default 30 returns 30. A present value that does not parse, such as
        /// 'abc', throws OCException instead of using the default.
        /// </summary>
        public int GetSettingLong(string settingName, int defaultValue)
        {
            int val;
            if (int.TryParse(GetSettingString(settingName, Convert.ToString(defaultValue)), out val))
            {
                return val;
            }

            throw new OCException(ErrMsg.PlugIn.SettingNotInt(settingName));
        }

        public string GetSettingString(string settingName)
        {
            // A setting whose stored value is null looks the same here as a missing one, so it
            // also throws.
            string value = GetSettingString(settingName, null);
            if (value == null)
            {
                throw new ConfigurationException(ErrMsg.PlugIn.SettingDoesntExist(settingName));
            }

            return value;
        }

        /// <summary>
        /// Linear scan with exact, case-sensitive comparison; the first setting with the name wins,
        /// so later duplicates are never read. A missing cluster, a missing settings collection or
        /// no match returns defaultValue.
        /// </summary>
        public string GetSettingString(string settingName, string defaultValue)
        {
            if (_configElement.SettingsCluster == null || _configElement.SettingsCluster.Settings == null)
            {
                return defaultValue;
            }

            foreach (PluginSettingElement setting in _configElement.SettingsCluster.Settings)
            {
                if (setting.Name == settingName)
                {
                    return setting.Value;
                }
            }

            return defaultValue;
        }
    }
}
