using System.Configuration;

namespace Zenleza.OC.Design.Interview.Business.Configuration {
    /// <summary>
    /// Reads the "business" configuration section, whose "serverResources" child is marked required
    /// so loading fails when it is absent.
    /// </summary>
    public class Configuration : ConfigurationSection {
        private static readonly ConfigurationProperty _serverResources;
        private static Configuration _configuration;

        static Configuration() {
            _serverResources = new ConfigurationProperty("serverResources",
                                                         typeof(ServerResourcesConfigurationElement),
                                                         null, ConfigurationPropertyOptions.IsRequired);
        }

        /// <summary>
        /// Returns null when no "business" section is registered; the cast fails if that section
        /// maps to another type. The section is kept once read: under Mono the first web service
        /// call hands ConfigurationManager to System.Web, which no longer sees the program's file.
        /// </summary>
        public static Configuration GetConfiguration() {
            return _configuration ?? (_configuration = (Configuration)ConfigurationManager.GetSection("business"));
        }

        [ConfigurationProperty("serverResources")]
        public ServerResourcesConfigurationElement ServerResources {
            get { return (ServerResourcesConfigurationElement)base[_serverResources]; }
        }
    }
}
