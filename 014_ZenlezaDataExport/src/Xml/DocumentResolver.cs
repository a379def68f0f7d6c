/*
 * An XML resolver that serves registered in-memory documents by their URI and passes every other
 * request to the relative-URI resolver it extends. ResolveUri keeps a registered URI unchanged so
 * that GetEntity can find it in the same map and open its stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Zenleza.DataExport.Xml {
    public class DocumentResolver : RelativeUriResolver {
        /// <summary>
        /// Maps each document URI to a function that opens a new stream on each request.
        /// </summary>
        private readonly Dictionary<Uri, Func<Stream>> funcs = new Dictionary<Uri, Func<Stream>>();

        public DocumentResolver(IEnumerable<Document> documents, Uri defaultBaseUri, XmlResolver externalDocumentResolver)
            : base(defaultBaseUri, externalDocumentResolver) {
            if (documents != null) {
                foreach (var doc in documents) {
                    if (doc.Uri != null) {
                        // Documents without a URI are skipped. A URI that is already registered
                        // makes Add throw ArgumentException.
                        funcs.Add(doc.Uri, doc.GetData);
                    }
                }
            }
        }

        public DocumentResolver(IEnumerable<Document> documents, Uri defaultBaseUri)
            : this(documents, defaultBaseUri, null) {
        }

        public DocumentResolver(Uri defaultBaseUri)
            : this(null, defaultBaseUri, null) {
        }

        public override Uri ResolveUri(Uri baseUri, string relativeUri) {
            Uri source;
            // The relative string is parsed on its own, ignoring baseUri, so it must match a
            // registered key exactly to bypass normal resolution.
            if (!string.IsNullOrEmpty(relativeUri)
                && Uri.TryCreate(relativeUri, UriKind.RelativeOrAbsolute, out source)
                && funcs.ContainsKey(source)) {
                return source;
            }
            return base.ResolveUri(baseUri, relativeUri);
        }

        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) {
            Func<Stream> func;
            if (funcs.TryGetValue(absoluteUri, out func)) {
                // The function is called on every request, so each caller gets its own stream.
                return func();
            }
            return base.GetEntity(absoluteUri, role, ofObjectToReturn);
        }

        /// <summary>
        /// Exposes the mutable map, so callers can register more documents after construction.
        /// </summary>
        public Dictionary<Uri, Func<Stream>> Funcs {
            get { return funcs; }
        }
    }
}
