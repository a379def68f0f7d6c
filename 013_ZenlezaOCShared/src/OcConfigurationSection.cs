/*
 * Maps the attributes and child elements of a System.Configuration section onto the
 * IOcConfiguration properties. Each property reads its value from the base indexer under the same
 * key named in its attribute. Only connectionString is required; the log levels and flags fall
 * back to their declared defaults when absent.
 */
using System.Configuration;

namespace Zenleza.OC.Shared {
    public class OcConfigurationSection : ConfigurationSection, IOcConfiguration {
        #region IOcConfiguration Members

        /// <summary>
        /// IsRequired makes a missing connectionString a configuration error when the section is
        /// loaded.
        /// </summary>
        [ConfigurationProperty("connectionString", IsRequired = true)]
        public string ConnectionString {
            get { return (string) this["connectionString"]; }
        }

        /// <summary>
        /// Defaults to 5 when the attribute is absent; the value is read as an int.
        /// </summary>
        [ConfigurationProperty("logLevel", DefaultValue = 0x5, IsRequired = false)]
        public int LogLevel {
            get { return (int) this["logLevel"]; }
        }

        [ConfigurationProperty("errorLevel", DefaultValue = 0x5, IsRequired = false)]
        public int ErrorLevel {
            get { return (int) this["errorLevel"]; }
        }

        [ConfigurationProperty("resourceDir", IsRequired = false)]
        public string ResourceDir {
            get { return (string) this["resourceDir"]; }
        }

        /// <summary>
        /// Defaults to true, while debugExceptions below defaults to false.
        /// </summary>
        [ConfigurationProperty("transactionalCommands", IsRequired = false, DefaultValue = true)]
        public bool TransactionalCommands {
            get { return (bool) this["transactionalCommands"]; }
        }

        [ConfigurationProperty("debugExceptions", IsRequired = false, DefaultValue = false)]
        public bool DebugExceptions {
            get { return (bool) this["debugExceptions"]; }
        }

        /// <summary>
        /// These are nested elements, not attributes, and each is read as its own configuration
        /// collection or element type.
        /// </summary>
        [ConfigurationProperty("ServerParameters", IsRequired = false)]
        public ServerParameterElementCollection ServerParameters {
            get { return (ServerParameterElementCollection) this["ServerParameters"]; }
        }

        [ConfigurationProperty("Plugins", IsRequired = false)]
        public PluginElementCollection Plugins {
            get { return (PluginElementCollection) this["Plugins"]; }
        }

        [ConfigurationProperty("ServiceProviders", IsRequired = false)]
        public StructureMapConfigurationElement ServiceProviders {
            get { return (StructureMapConfigurationElement) this["ServiceProviders"]; }
        }

        #endregion
    }
}
