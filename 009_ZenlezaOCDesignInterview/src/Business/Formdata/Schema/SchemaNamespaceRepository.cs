/*
 * Keeps a one-to-one, case-insensitive map from namespace prefixes to namespace URIs for generated
 * form-data schemas. The constructor first settles a default namespace, which is either passed in,
 * taken from the provider, or generated. It then loads the provider's list and finally adds the
 * default if its prefix is still missing. Looking up an unknown prefix is not a failure:
 * GetNamespaceMappingByPrefix builds a URI from the constant base and records it, so reads can
 * grow the map. Each XmlQualifiedName returned carries the prefix in Name and the URI in
 * Namespace.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    public class SchemaNamespaceRepository
    {
        private const string DEFAULT_NAMESPACE_URI_PREFIX = "http://www.vendor.example/OCMS/QuestionnaireNamespaces/";
        /// <summary>
        /// Keys compare case-insensitively, so "Abc" and "abc" are one prefix. Values stay unique
        /// because AddMapping is the only writer and it rejects a URI already present.
        /// </summary>
        private readonly Dictionary<string, string> namespaceMappingsDictionary;
        private readonly XmlQualifiedName _defaultNamespace;
        
        public SchemaNamespaceRepository(Interface.Providers.INamespaceProvider namespaceProvider)
            :
            this(namespaceProvider, null)
        {
        }

        public SchemaNamespaceRepository(Interface.Providers.INamespaceProvider namespaceProvider, XmlQualifiedName defaultNamespace)
        {
            if (namespaceProvider == null)
            {
                throw new ArgumentNullException("namespaceProvider");
            }

            namespaceMappingsDictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            if(defaultNamespace != null)
            {
                _defaultNamespace = defaultNamespace;
            }
            else
            {
                // With no explicit default, the provider decides. A prefix plus URI is used as
                // given but is only stored after the list is loaded. A prefix alone, or nothing
                // (which falls back to "tmp"), gets a generated URI that is stored right away.
                NamespaceInfo namespaceInfo = namespaceProvider.GetDefaultNamespace();
                if (!string.IsNullOrEmpty(namespaceInfo.NamespaceURI) && !string.IsNullOrEmpty(namespaceInfo.RootNamespacePrefix))
                {
                    _defaultNamespace = new XmlQualifiedName(namespaceInfo.RootNamespacePrefix, namespaceInfo.NamespaceURI);
                }
                else if (!string.IsNullOrEmpty(namespaceInfo.RootNamespacePrefix))
                {
                    _defaultNamespace = GetNamespaceMappingByPrefix(namespaceInfo.RootNamespacePrefix);
                }
                else
                {
                    _defaultNamespace = GetNamespaceMappingByPrefix("tmp");
                }
            }

            foreach (var namespaceInfo in namespaceProvider.GetNamespaceInfoList())
            {
                // Provider entries whose lowered prefix is already present are skipped instead of
                // reaching AddMapping's duplicate-prefix exception. This includes a prefix
                // generated for the default above.
                if (!ContainsMapping(namespaceInfo.RootNamespacePrefix.ToLower()))
                {
                    AddMapping(namespaceInfo.RootNamespacePrefix.ToLower(), namespaceInfo.NamespaceURI);
                }
            }

            // Needed for a given or fully specified default, which has not been stored yet.
            // AddMapping still throws if its URI is already mapped under another prefix.
            if (!ContainsMapping(this.DefaultNamespaceMapping.Name))
            {
                AddMapping(this.DefaultNamespaceMapping);
            }

            

        }
        
        public void AddMapping(XmlQualifiedName namespaceMapping)
        {
            AddMapping(namespaceMapping.Name, namespaceMapping.Namespace);
        }

        public XmlQualifiedName AddMapping(string namespacePrefix, string namespaceUri)
        {
            // Both checks run before the insert, so a rejected pair leaves the map unchanged. A
            // prefix clash reports the URI the prefix is already bound to.
            if (namespaceMappingsDictionary.ContainsKey(namespacePrefix))
            {
                string exceptionString = String.Format("The namespaceprefix: {0} with namespaceURI: {1} already exists in the collection and so it can not be added to collection with a new mapping to namespaceURI: {2}.",
                    namespacePrefix, namespaceMappingsDictionary[namespacePrefix], namespaceUri);
                throw new ApplicationException(exceptionString);
            }
            if (namespaceMappingsDictionary.ContainsValue(namespaceUri))
            {
                string exceptionString = String.Format("The namespacepreURI: {0} already exists in the collection and so it can not be added to collection with a new mapping to namespacePrefix: {1}. This can happen if the namespace mappings file on the server contains more than one entry, where same namespace Uri is mapped to more than one namespace prefix.",
                    namespaceUri, namespacePrefix);
                throw new ApplicationException(exceptionString);
            }

            namespaceMappingsDictionary.Add(namespacePrefix, namespaceUri);
            return new XmlQualifiedName(namespacePrefix, namespaceUri);
        }

        /// <summary>
        /// Delegates to GetNamespaceMappingByPrefix, so the URI is generated from the prefix rather
        /// than supplied.
        /// </summary>
        public XmlQualifiedName AddMappingIfNotFound(string namespacePrefix)
        {
            return GetNamespaceMappingByPrefix(namespacePrefix);
        }

        public XmlQualifiedName AddMappingIfNotFound(string namespacePrefix, string namespaceUri)
        {
            // An existing prefix wins and the supplied URI is ignored, even if it differs. Only a
            // new prefix reaches AddMapping and its URI uniqueness check.
            if(namespaceMappingsDictionary.ContainsKey(namespacePrefix))
            {
                return new XmlQualifiedName(namespacePrefix, namespaceMappingsDictionary[namespacePrefix]);
            }
            return AddMapping(namespacePrefix, namespaceUri);
        }

        public bool ContainsMapping(string namespacePrefix)
        {
            return namespaceMappingsDictionary.ContainsKey(namespacePrefix);
        }

        public XmlQualifiedName GetNamespaceMappingByPrefix(string namespacePrefix)
        {
            if (namespaceMappingsDictionary.ContainsKey(namespacePrefix))
            {
                return new XmlQualifiedName(namespacePrefix, namespaceMappingsDictionary[namespacePrefix]);
            }
            else
            {
                // Example: prefix "survey" becomes the constant base followed by "survey/". If
                // that URI is already mapped under another prefix, AddMapping throws instead of
                // this method returning.
                string namespaceUri = String.Format("{0}{1}/", DEFAULT_NAMESPACE_URI_PREFIX, namespacePrefix);
                this.AddMapping(namespacePrefix, namespaceUri);
                return new XmlQualifiedName(namespacePrefix, namespaceUri);
            }
        }

        public XmlQualifiedName GetNamespaceMappingByNamespaceUri(string namespaceUri)
        {
            // URIs are compared case-sensitively, unlike prefixes. Because URIs are unique, the
            // loop returns the single matching prefix. An unknown URI yields
            // XmlQualifiedName.Empty rather than null.
            if(namespaceMappingsDictionary.ContainsValue(namespaceUri))
            {
                foreach (var pair in namespaceMappingsDictionary)
                {
                    if(pair.Value.Equals(namespaceUri))
                        return new XmlQualifiedName(pair.Key, namespaceUri);
                }
            }
            return XmlQualifiedName.Empty;
        }

        public int NamespacesCount
        {
            get { return namespaceMappingsDictionary.Count; }
        }

        public XmlQualifiedName DefaultNamespaceMapping
        {
            get { return _defaultNamespace; }
        }
    }
}
