using System;
using System.Text;
using System.IO;
using System.Xml;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Document with arbitrary text content. This is intended to be added as any arbitrary textual content.
    /// </summary>
    public class FixedTextDocument : Document
    {
        /// <summary>
        /// Constructs a fixed document.
        /// </summary>
        /// <param name="uri">The uri by which this document can be referenced.</param>
        /// <param name="data">The data contents of the document</param>
        public FixedTextDocument(Uri uri, string data)
            : base(uri)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // Data has a public setter that does not check for null, so later calls can throw when
            // encoding a null value.
            this.Data = data;
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public string Data { get; set; }

        /// <summary>
        /// Gets the type of the document.
        /// </summary>
        /// <value>The type of the document.</value>
        public override string DocumentType
        {
            get { return "fixedtext"; }
        }

        /// <summary>
        /// Gets the MIME type.
        /// </summary>
        /// <value>The MIME type.</value>
        public override string MimeType
        {
            get { return "text/html"; }
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <returns>Returns data in utf-8 encoding.</returns>
        public override byte[] ReadData()
        {
            return Encoding.UTF8.GetBytes(Data);
        }

        /// <summary>
        /// Writes the textual data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteContentTo(XmlWriter writer)
        {
            // Writes the text escaped, unlike FixedDocument, which writes its content raw.
            writer.WriteString(Data);
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>A memeory stream</returns>
        public override Stream GetData()
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(Data));
        }        
    }
}
