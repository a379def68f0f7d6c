using System;
using System.Text;
using System.IO;
using System.Xml;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Document with arbitrary xml content. This is intended to be added as any arbitrary xml content: it can contain any number
    /// of root elements, and the xml is not validated in any way.
    /// </summary>
    public class FixedDocument : Document
    {
        /// <summary>
        /// Constructs a fixed document.
        /// </summary>
        /// <param name="uri">The uri by which this document can be referenced.</param>
        /// <param name="data">The data contents of the document</param>
        public FixedDocument(Uri uri, byte[] data)
            : base(uri)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            this.data = data;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The document data.</returns>
        public override Stream GetData()
        {
            // Each call gives a new stream, so readers do not share a position.
            return new MemoryStream(data);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <returns>Returns the document data.</returns>
        public override byte[] ReadData()
        {
            // Returns the internal array itself, so changes made by the caller affect this
            // document.
            return data;
        }

        /// <summary>
        /// Gets the type of the document.
        /// </summary>
        /// <value>The type of the document.</value>
        public override string DocumentType
        {
            get { return "fixed"; }
        }

        /// <summary>
        /// Writes the content of the document to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteContentTo(XmlWriter writer)
        {
            // here we assume that the data contents is has utf-8 encoding
            writer.WriteRaw(Encoding.UTF8.GetString(data));
        }

        /// <summary>
        /// Contents of the fixed document
        /// </summary>
        readonly byte[] data;

        /// <summary>
        /// Gets the MIME type.
        /// </summary>
        /// <value>The MIME type.</value>
        public override string MimeType
        {
            get { return "text/html"; }
        }
    }
}
