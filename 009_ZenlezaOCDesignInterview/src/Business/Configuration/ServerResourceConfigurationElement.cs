/*
 * Configuration element for one server endpoint: a required resource attribute, a transport
 * defaulting to "http" and a port defaulting to 80, each read back from the element's attribute
 * bag.
 */
using System.Configuration;

namespace Zenleza.OC.Design.Interview.Business.Configuration {
    public class ServerResourceConfigurationElement : ConfigurationElement {
        [ConfigurationProperty("transport", DefaultValue = "http")]
        public string Transport {
            get {
                return (string) base["transport"];
            }
        }

        [ConfigurationProperty("resource", IsRequired = true)]
        public string Resource {
            get {
                return (string) base["resource"];
            }
        }

        [ConfigurationProperty("port", DefaultValue = 80)]
        public int Port {
            get {
                return (int) base["port"];
            }
        }
    }
}
