using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Zenleza.DataExport
{
    /// <summary>
    /// An exported file backed by a memory stream. The Stream and Data properties both go through
    /// the same buffer.
    /// </summary>
    public class File
    {
        public File()
        {
            // Starts with an empty, writable stream.
            _stream = new MemoryStream();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataExport.File"/> class.
        /// </summary>
        /// <param name="_stream">The _stream.</param>
        public File(MemoryStream _stream)
        {
            this._stream = _stream;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="File"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The encoding.</param>
        /// <param name="heading">The heading.</param>
        /// <param name="defaultFileName">Default name of the file.</param>
        public File(MemoryStream stream, Encoding encoding, string heading, string defaultFileName) : this (stream)
        {
            CharacterEncoding = encoding;
            Heading = heading;
            DefaultFileName = defaultFileName;
        }

        private MemoryStream _stream;

        [XmlIgnore]
        public Encoding CharacterEncoding;

        /// <summary>
        /// Gets or sets the name of the encoding.
        /// </summary>
        /// <value>The name of the encoding.</value>
        public string EncodingName
        {
            get
            {
                return CharacterEncoding != null ? CharacterEncoding.WebName : null;
            }
            set
            {
                // Throws if value is null or if the platform does not recognise the encoding name.
                CharacterEncoding = Encoding.GetEncoding(value);
            }
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <value>The stream.</value>
        [XmlIgnore]
        public Stream Stream
        {
            get { return _stream; }
        }

        public string DefaultFileName = "";
        public string MimeType = "";
        public string Heading = "";

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public byte[] Data
        {
            get { return _stream.ToArray(); }
            // Replaces the stream object, so a Stream reference taken earlier no longer sees the
            // new data. The new stream starts at position 0.
            set { _stream = new MemoryStream(value, true); }
        }
    }
}
