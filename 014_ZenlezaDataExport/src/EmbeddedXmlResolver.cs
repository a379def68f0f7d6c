using System;
using System.Net;
using System.Reflection;
using System.Xml;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Xml resolver that resolves schemas embedded within the dll.
    /// Absolute uri's are not supported, and nor is setting the <see cref="Credentials"/> property.
    /// </summary>
    public class EmbeddedXmlResolver : XmlResolver
    {
        /// <summary>
        /// Create a new instance of <see cref="EmbeddedXmlResolver"/>.
        /// </summary>
        /// <param name="namespaceScope">The root namespace to use when resolving schemas.
        /// For example. If the schema to resolve is embedded in Zenleza.OC.DataExport assembly
        /// in the Zenleza.OC.DataExport.Schemas.Exports namespace, and its filename is fixed.xsd
        /// passing an namespaceScope of "Zenleza.OC.DataExport.Schemas.Exports" and a assembly reference
        /// to Zenleza.OC.DataExport will allow this class to resolve the fixed.xsd file when
        /// <see cref="GetEntity"/> is called with the "fixed.xsd" uri.
        /// </param>
        /// <param name="assembly">The assembly that contains the embedded schema(s)</param>
        public EmbeddedXmlResolver(string namespaceScope, Assembly assembly)
        {
            if (namespaceScope == null)
            {
                throw new ArgumentNullException("namespaceScope");
            }
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }
            this.namespaceScope = namespaceScope;
            this.assembly = assembly;
        }

        /// <summary>
        /// From <see cref="XmlResolver.ResolveUri"/>
        /// </summary>
        public override Uri ResolveUri(Uri baseUri, string relativeUri)
        {
            // The base URI is ignored. The relative string stays as it is and is used as the
            // resource name in GetEntity.
            return new Uri(relativeUri ?? string.Empty, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// From <see cref="XmlResolver.GetEntity"/>
        /// </summary>
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            // The resource name is the scope plus "." plus the original URI string, for example
            // "A.B" and "fixed.xsd" give "A.B.fixed.xsd". A name with no match returns null.
            return assembly.GetManifestResourceStream(
                namespaceScope + "." + absoluteUri.OriginalString);
        }

        /// <summary>
        /// From <see cref="XmlResolver.Credentials"/>
        /// </summary>
        public override ICredentials Credentials
        {
            // Credentials are ignored on purpose, since only embedded resources are read.
            set
            {
                // Not implemented
            }
        }

        readonly string namespaceScope;
        readonly Assembly assembly;
    }
}
