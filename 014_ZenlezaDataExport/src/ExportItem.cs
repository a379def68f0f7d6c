using System;
using System.Text;

namespace Zenleza.DataExport
{
    public class ExportItem : IExportItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportItem"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="encoding">The encoding.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        public ExportItem(byte[] data, Encoding encoding, string mimeType)
        {
            // The array is kept by reference and not copied.
            this.data = data;
            this.mimeType = mimeType;
            this.encoding = encoding;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public byte[] Data
        {
            get { return data; }
        }

        /// <summary>
        /// Gets the encoding.
        /// </summary>
        /// <value>The encoding.</value>
        public Encoding Encoding
        {
            get { return encoding; }
        }

        /// <summary>
        /// Gets the MIME type of the document.
        /// </summary>
        /// <value>The MIME type.</value>
        public string MimeType
        {
            get { return mimeType; }
        }

        /// <summary>
        /// Holds the data provided in the constructor.
        /// </summary>
        readonly byte[] data;
        /// <summary>
        /// Holds the MIME type provided in the constructor.
        /// </summary>
        readonly string mimeType;
        /// <summary>
        /// Holds the encoding provided in the constructor.
        /// </summary>
        readonly Encoding encoding;
    }
}
