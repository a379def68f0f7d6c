using System.Collections.Generic;

namespace Zenleza.DataExport
{
    /// <summary>
    /// The FormData class is the base type for the data exchanged in form export plug-ins.
    /// </summary>
    public class FormData
    {
        /// <summary>
        /// Gets or sets the documents.
        /// </summary>
        /// <value>The documents.</value>
        public List<Document> Documents { get; set; }
        /// <summary>
        /// Gets or sets the heading.
        /// </summary>
        /// <value>The heading.</value>
        public string Heading { get; set; }
        /// <summary>
        /// Gets or sets the name of the default file.
        /// </summary>
        /// <value>The name of the default file.</value>
        public string DefaultFileName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormData"/> class.
        /// </summary>
        public FormData()
        {
            // Documents starts as an empty list, so parsers can add to it without checking for
            // null.
            Documents = new List<Document>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormData"/> class.
        /// </summary>
        /// <param name="documents">The documents.</param>
        /// <param name="heading">The heading.</param>
        /// <param name="defaultFileName">Default name of the file.</param>
        public FormData(List<Document> documents, string heading, string defaultFileName)
        {
            // The list is kept by reference and may be null, in which case later calls to
            // Documents.Add will fail.
            Documents = documents;
            Heading = heading;
            DefaultFileName = defaultFileName;
        }
    }
}
