/*
 * Holds the seven service endpoints under the required serverResources element that Configuration
 * declares, each a ServerResourceConfigurationElement with its own resource, transport and port.
 * Every property reads its child through the base indexer by the same name given in its attribute,
 * so the two strings must stay identical.
 */
using System.Configuration;

namespace Zenleza.OC.Design.Interview.Business.Configuration {
    public class ServerResourcesConfigurationElement : ConfigurationElement {
        /// <summary>
        /// Configuration element names are case-sensitive, so the XML element must be spelled
        /// OcLoginService exactly; the same holds for every property below.
        /// </summary>
        [ConfigurationProperty("OcLoginService")]
        public ServerResourceConfigurationElement OcLoginService {
            get {
                return (ServerResourceConfigurationElement)base["OcLoginService"];
            }
        }

        [ConfigurationProperty("OcFrontend")]
        public ServerResourceConfigurationElement OcFrontend {
            get {
                return (ServerResourceConfigurationElement)base["OcFrontend"];
            }
        }

        [ConfigurationProperty("OcTransferService")]
        public ServerResourceConfigurationElement OcTransferService {
            get {
                return (ServerResourceConfigurationElement)base["OcTransferService"];
            }
        }

        [ConfigurationProperty("OcScriptsService")]
        public ServerResourceConfigurationElement OcScriptsService {
            get {
                return (ServerResourceConfigurationElement)base["OcScriptsService"];
            }
        }

        [ConfigurationProperty("AccessConfigurationService")]
        public ServerResourceConfigurationElement AccessConfigurationService {
            get {
                return (ServerResourceConfigurationElement)base["AccessConfigurationService"];
            }
        }

        /// <summary>
        /// No child here sets IsRequired, so a file may leave any of them out; only the resource
        /// attribute inside a present child is required.
        /// </summary>
        [ConfigurationProperty("FileRepositoryService")]
        public ServerResourceConfigurationElement FileRepositoryService {
            get {
                return (ServerResourceConfigurationElement) base["FileRepositoryService"];
            }
        }

        [ConfigurationProperty("ExportServerAdminService")]
        public ServerResourceConfigurationElement ExportServerAdminService {
            get {
                return (ServerResourceConfigurationElement) base["ExportServerAdminService"];
            }
        }
    }
}
