using System;
using Zenleza.DataExport.Diagnostics;
using Zenleza.Html2PDFConverter;

namespace Zenleza.DataExport
{
	/// <summary>
	/// Converts an HTML file to PDF through the server at pdfServerUrl.
	/// </summary>
	public class HtmlToPdfConverter : IOutputConverter
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlToPdfConverter"/> class.
        /// </summary>
        /// <param name="pdfServerUrl">The PDF server URL.</param>
        /// <param name="pdfPaperSize">Size of the PDF paper.</param>
        /// <param name="pdfMimeType">Type of the PDF MIME.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public HtmlToPdfConverter(
            string pdfServerUrl,
            string pdfPaperSize,
            string pdfMimeType)
        {
            if (pdfServerUrl == null)
            {
                throw new ArgumentNullException("pdfServerUrl");
            }
            this.pdfServerUrl = pdfServerUrl;
            // Null arguments fall back to "application/pdf" and "A4"; empty strings are kept as
            // they are.
            this.pdfMimeType = pdfMimeType ?? "application/pdf";
            this.pdfPaperSize = pdfPaperSize ?? "A4";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlToPdfConverter"/> class.
        /// </summary>
        /// <param name="pdfServerUrl">The PDF server URL.</param>
        public HtmlToPdfConverter(string pdfServerUrl)
            : this(pdfServerUrl, null, null)
        {
        }

    public void Convert(Zenleza.DataExport.File file)
		{
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            
            // The input file is changed in place: its MIME type and data are replaced. The Data
            // setter creates a new stream, so references to the old Stream are no longer current.
            File outputFile = CallPdfServerToConvertToPdf(file);
            file.MimeType = GetMimeType();
            file.Data = outputFile.Data;
        }

		public string GetMimeType()
		{
			return this.pdfMimeType;
		}

        /// <summary>
        /// Virtual so it can be overridden to replace the call to the server.
        /// </summary>
        internal virtual File CallPdfServerToConvertToPdf(File inputFile)
        {
            AutoGeneratePdf pdfGenerator = new AutoGeneratePdf(pdfServerUrl, pdfPaperSize);
            return pdfGenerator.ConvertHtml2Pdf(inputFile);
        }

        public string PdfServerUrl
        {
            get { return pdfServerUrl; }
            set { pdfServerUrl = value; }
        }

        public string PdfPaperSize
        {
            get { return pdfPaperSize; }
            set { pdfPaperSize = value; }
        }

        public string PdfMimeType
        {
            get { return pdfMimeType; }
            set { pdfMimeType = value; }
        }

	private string pdfServerUrl;
        private string pdfPaperSize;
        private string pdfMimeType;
	}
}
