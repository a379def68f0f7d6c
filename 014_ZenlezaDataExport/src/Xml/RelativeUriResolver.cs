/*
 * An XmlResolver that resolves relative references against a fixed default base URI when the
 * caller supplies no base. Everything else, including fetching content, goes to an inner resolver,
 * which is an XmlUrlResolver unless one is given. Download failures are rethrown with the failing
 * URI in the message.
 */
using System;
using System.Net;
using System.Xml;

namespace Zenleza.DataExport.Xml {

    public class RelativeUriResolver : XmlResolver {
        protected readonly XmlResolver externalDocumentResolver;
        protected readonly Uri defaultBaseUri;

        /// <summary>
        /// A null inner resolver is replaced here, so externalDocumentResolver is never null
        /// afterwards.
        /// </summary>
        public RelativeUriResolver(Uri defaultBaseUri, XmlResolver externalDocumentResolver) {
            if (externalDocumentResolver == null) {
                externalDocumentResolver = new XmlUrlResolver();
            }
            this.externalDocumentResolver = externalDocumentResolver;
            this.defaultBaseUri = defaultBaseUri;
        }

        public RelativeUriResolver(Uri defaultBaseUri) : this(defaultBaseUri, null) {
        }

        public RelativeUriResolver() : this(null, null) {
        }

        /// <summary>
        /// The default base applies only when it is set. Then an empty reference returns the
        /// default base itself, and a reference with no baseUri is combined with it if relative or
        /// used alone if absolute. For example, a default base ending in /exports/ plus "a.xml"
        /// gives .../exports/a.xml. With a baseUri present, the inner resolver decides.
        /// </summary>
        public override Uri ResolveUri(Uri baseUri, string relativeUri) {
            if (defaultBaseUri != null) {
                if (string.IsNullOrEmpty(relativeUri)) {
                    return defaultBaseUri;
                }
                if (baseUri == null) {
                    var isAbsolute = new Uri(relativeUri, UriKind.RelativeOrAbsolute).IsAbsoluteUri;
                    if (!isAbsolute) {
                        return new Uri(defaultBaseUri, relativeUri);
                    } else {
                        return new Uri(relativeUri);
                    }
                }
            }
            return externalDocumentResolver.ResolveUri(baseUri, relativeUri);
        }

        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) {
            try {
                return externalDocumentResolver.GetEntity(absoluteUri, role, ofObjectToReturn);
            } catch (WebException e) {
                // Keeps the original status and response and wraps the original exception as the
                // inner one, adding only the URI to the message.
                throw new WebException("Could not download file from :" + absoluteUri, e, e.Status, e.Response);
            }
        }

        public override ICredentials Credentials {
            // Credentials are only forwarded to the inner resolver; this class keeps no copy.
            set { externalDocumentResolver.Credentials = value; }
        }

        public XmlResolver ExternalDocumentResolver {
            get { return externalDocumentResolver; }
        }
    }
}
