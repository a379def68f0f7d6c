using System;

namespace Zenleza.DataExport
{
        /// <summary>
        /// Manages the creation of output converters given an output definition.
        /// </summary>
    public class OutputConverterFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputConverterFactory"/> class.
        /// </summary>
        /// <param name="setup">The setup.</param>
        public OutputConverterFactory(OutputConverterFactorySetup setup)
        {
            this.setup = setup;
        }
        /// <summary>
        /// Creates a converter of the appropriate type, given a definition.
        /// </summary>
        /// <param name="destinationType">The type of output</param>
        /// <returns>An output converter.</returns>
        public IOutputConverter CreateConverter(OutputType destinationType)
        {
            // Html needs no conversion, so callers must handle a null converter.
            switch (destinationType)
            {
                case OutputType.Pdf:
                    return new HtmlToPdfConverter(setup.PdfServerUrl, PdfPaperSize,
                        setup.PdfMimeType);
                case OutputType.Html:
                    return null;
                default:
                    throw new NotSupportedException(string.Format(
                        "Unsupported output type: {0}", destinationType));
            }
        }

        /// <summary>
        /// Gets or sets the size of the pdf paper.
        /// </summary>
        /// <value>The size of the pdf paper.</value>
        public string PdfPaperSize
        {
            get
            {
                // Null or empty falls back to the setup's paper size.
                if (string.IsNullOrEmpty(pdfPaperSize))
                {
                    return setup.PdfPaperSize;
                }
                return pdfPaperSize;
            }
            set
            {
                pdfPaperSize = value;
            }
        }

        /// <summary>
        /// Setup.
        /// </summary>
        readonly OutputConverterFactorySetup setup;
        /// <summary>
        /// Pdf paper size.
        /// </summary>
        string pdfPaperSize;
    }
}
