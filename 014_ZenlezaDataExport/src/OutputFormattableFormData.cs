using System.Collections.Generic;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Specifies the output that the form data would format its output. To be compatible with
    /// all form and form/population plug-ins add this as base class to your plug-in's form
    /// data types.
    /// </summary>
    public class OutputFormattableFormData : FormData
    {
        /// <summary>
        /// Gets or sets the output format.
        /// </summary>
        /// <value>The output format.</value>
        public string OutputFormat { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputFormattableFormData"/> class.
        /// </summary>
        public OutputFormattableFormData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputFormattableFormData"/> class.
        /// </summary>
        /// <param name="documents">The documents.</param>
        /// <param name="heading">The heading.</param>
        /// <param name="defaultFileName">Default name of the file.</param>
        public OutputFormattableFormData(
            List<Document> documents,
            string heading,
            string defaultFileName)
            : base(documents, heading, defaultFileName)
        {
        }
    }
}
