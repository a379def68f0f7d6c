/*
 * Caches one namespace provider per content environment, each built from that environment's
 * "Namespacelist" configuration, plus one default provider built from an embedded
 * NamespacesTemplate.xml resource. Get creates and stores a provider the first time an environment
 * is requested, and ClearCache drops entries so that the next Get reads the configuration again.
 * Each provider parses its namespace entries once, when it is constructed. It then answers lookups
 * by prefix or by friendly name from that list and falls back to built-in "tmp" defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Interface.Formdata;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{

    public class NamespaceProviderFactory
    {
        /// <summary>
        /// Single shared instance; the private constructor prevents any other instance from being
        /// created.
        /// </summary>
        public static readonly NamespaceProviderFactory Instance = new NamespaceProviderFactory();
        readonly Dictionary<IContentEnvironment<IContentItem>, INamespaceProvider> providers = new Dictionary<IContentEnvironment<IContentItem>, INamespaceProvider>();
        /// <summary>
        /// Created together with the instance during the type's static initialization, so a missing
        /// template resource makes that initialization fail.
        /// </summary>
        readonly NamespaceProvider @default = new NamespaceProvider();

        NamespaceProviderFactory()
        {
        }

        /// <summary>
        /// A null environment throws ArgumentNullException from the dictionary lookup. If the
        /// provider constructor throws, nothing is cached, and the next call tries again.
        /// </summary>
        public INamespaceProvider Get(IContentEnvironment<IContentItem> contentEnvironment)
        {
            INamespaceProvider cachedProvider;
            if (providers.TryGetValue(contentEnvironment, out cachedProvider))
            {
                return cachedProvider;
            }

            cachedProvider = new NamespaceProvider(contentEnvironment);
            providers.Add(contentEnvironment, cachedProvider);
            return cachedProvider;
        }

        public INamespaceProvider GetDefault()
        {
            return @default;
        }

        /// <summary>
        /// Clears only the per-environment cache; the default provider keeps its parsed template.
        /// </summary>
        public void ClearCache()
        {
            providers.Clear();
        }

        public void ClearCache(IContentEnvironment<IContentItem> contentEnvironment)
        {
            providers.Remove(contentEnvironment);
        }

        public class NamespaceProvider : INamespaceProvider
        {
            const string NAMESPACE_CONFIG_NAME = "Namespacelist";
            const string DEFAULT_NAMESPACE = "tmp";
            const string DEFAULT_NAMESPACE_URI = "http://rep.oio.dk/tmp.dk/xml/schemas/2003/12/01/";
            const string DEFAULT_AUTHORITY_NAME = "tmp";
            const string DEFAULT_FRIENDLYNAME = "tmp";
            const string DEFAULT_SCHEMAPATH = "tmp";
            const string DEFAULT_AUTHORITY_LOGO = "/tmp/tmp_receipt_logo.png";

            private const string NameSpace_TYPES_FILE = "NamespacesTemplate.xml";
            private const string NameSpace_TYPES_PREFIX = "Zenleza.OC.Design.Interview.Business.";

            /// <summary>
            /// Filled once by either constructor; the lookup methods read this list and never
            /// reread the configuration.
            /// </summary>
            private readonly List<NamespaceInfo> _namespaceNodeList;

            public NamespaceProvider()
            {
                var resourceStream = GetType().Assembly.GetManifestResourceStream(NameSpace_TYPES_PREFIX + NameSpace_TYPES_FILE);
                var xmlResourceFile = new XmlDocument();

                if (resourceStream == null)
                    throw new OCException(string.Format("Cannot find {0}.", NameSpace_TYPES_FILE));

                xmlResourceFile.Load(resourceStream);

                _namespaceNodeList = ParseConfigXml(xmlResourceFile);
            }

            public NamespaceProvider(IContentEnvironment<IContentItem> contentEnvironment)
            {
                if (contentEnvironment == null)
                {
                    throw new ArgumentNullException("contentEnvironment");
                }

                // The cast expects the exported item to be an OcConfigXml. A missing item is
                // reported with both the config name and the environment name.
                var xmlContentItem = (OcConfigXml)contentEnvironment
                    .Export(new ContentId(NAMESPACE_CONFIG_NAME, ContentTypeIds.OcConfigXml));

                if (xmlContentItem == null)
                {
                    throw new ServerConfigurationNotFoundException(NAMESPACE_CONFIG_NAME, contentEnvironment.Name);
                }

                _namespaceNodeList = ParseConfigXml(xmlContentItem.ConfigXml);
            }

            private static List<NamespaceInfo> ParseConfigXml(XmlNode config)
            {
                if (config == null)
                {
                    throw new ArgumentNullException("config");
                }

                // Takes every namespace element at any depth of the config, whatever its parent;
                // if SelectNodes returns null, an empty list is used instead.
                XmlNodeList namespaceNodes = config.SelectNodes("//namespace");

                if (namespaceNodes != null)
                {
                    return XmlNamespaceConfigReader.ParseNamespaceNodeList(namespaceNodes);
                }

                return new List<NamespaceInfo>();
            }
            
            /// <summary>
            /// "tmp" returns the default URI without consulting the list. That check is
            /// case-sensitive, so "TMP" falls through to the case-insensitive friendly-name search.
            /// Any other name returns the URI of the first entry whose friendly name matches
            /// ignoring case, or null when none does.
            /// </summary>
            public string GetNameSpaceUriFromString(string nameSpace)
            {
                if (nameSpace == DEFAULT_NAMESPACE) return DEFAULT_NAMESPACE_URI;

                var possibleProcessIds = from t in GetNamespaceInfoList()
                                         where string.Compare(t.NamespaceFriendlyName, nameSpace, true) == 0
                                         select t.NamespaceURI;

                return possibleProcessIds.FirstOrDefault();
            }

            public IEnumerable<NamespaceInfo> GetNamespaceInfoList()
            {
                foreach (var namespaceInfo in _namespaceNodeList)
                {
                    yield return namespaceInfo;
                }
            }

            /// <summary>
            /// Yields the prefixes that GetNamespace matches against, in configuration order.
            /// </summary>
            public IEnumerable<string> GetNamespaceNames()
            {
                foreach (var namespaceInfo in _namespaceNodeList)
                {
                    yield return namespaceInfo.RootNamespacePrefix;
                }
            }

            /// <summary>
            /// Matches RootNamespacePrefix with an ordinal case-insensitive comparison and returns
            /// the first match, or null; GetNameSpaceUriFromString matches friendly names instead.
            /// </summary>
            public NamespaceInfo GetNamespace(string name)
            {
                return _namespaceNodeList.Find(namespaceInfo => string.Equals(namespaceInfo.RootNamespacePrefix, name, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// A configured "tmp" entry takes precedence over the built-in defaults.
            /// </summary>
            public NamespaceInfo GetDefaultNamespace()
            {
                NamespaceInfo namespaceInfo = GetNamespace(DEFAULT_NAMESPACE);
                if (namespaceInfo != null)
                {
                    return namespaceInfo;
                }

                return CreateDefaultNamespace();
            }

            /// <summary>
            /// Returns a new instance on each call, built only from the constants.
            /// </summary>
            public static NamespaceInfo CreateDefaultNamespace()
            {
                return new NamespaceInfo()
                {
                    AuthorityLogo = DEFAULT_AUTHORITY_LOGO,
                    AuthorityName = DEFAULT_AUTHORITY_NAME,
                    NamespaceFriendlyName = DEFAULT_FRIENDLYNAME,
                    RootNamespacePrefix = DEFAULT_NAMESPACE,
                    SchemaPath = DEFAULT_SCHEMAPATH,
                    NamespaceURI = DEFAULT_NAMESPACE_URI
                };
            }
        }
    }
}
