using System;
using System.IO;
using System.Xml;

namespace Zenleza.DataExport
{
    /// <summary>
    /// A document is a part of the form data. See the <code>documents.xsd</code> file in the export
    /// schemata folder for a full description of the format.
    /// </summary>
    public abstract class Document
    {
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The document content.</returns>
        public abstract Stream GetData();
        /// <summary>
        /// Gets the MIME type of the document.
        /// </summary>
        /// <value>The MIME type.</value>
        public abstract string MimeType{ get; }
            /// <summary>
            /// Reads the data.
            /// </summary>
            /// <returns>The document content</returns>
            public abstract byte[] ReadData();
            /// <summary>
            /// Gets the type of the document.
            /// </summary>
            /// <value>The type of the document.</value>
        public abstract string DocumentType
        {
            get;
        }

        /// <summary>
        /// Writes the content of the document as XML.
        /// </summary>
        /// <param name="writer">The writer to use when outputting content.</param>
        public abstract void WriteContentTo(XmlWriter writer);

        /// <summary>
        /// The constructor accepts the URI of the document
        /// </summary>
        /// <param name="uri">The uri.</param>
        protected Document(Uri uri)
        {
            // uri may be null when the document has no name; see DocumentFactory.CreateDocument.
            this.uri = uri;
        }

        /// <summary>
        /// Gets the uri.
        /// </summary>
        /// <value>The uri.</value>
        public Uri Uri
        {
            // Null for documents created without a documentName.
            get { return uri; }
        }

        /// <summary>
        /// URI that says where in external storage the document was/is stored
        /// </summary>
        readonly Uri uri;
    }
}
