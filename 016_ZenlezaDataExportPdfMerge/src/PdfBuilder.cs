/*
 * Collects documents as PDF byte arrays and produces one PDF from them through an IPdfService.
 * HTML documents are converted as they are added and PDFs are stored as given, and the list keeps
 * the order in which they were added, which becomes the page order when merged. GetPdf with form
 * data then optionally stamps page numbers, and after that a header, onto the combined result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenleza.DataExport.PdfMerge.Formdata;
using Zenleza.Html2PDFConverter;

namespace Zenleza.DataExport.PdfMerge
{
    public class PdfBuilder
    {
        readonly IPdfService _pdfService;
		/// <summary>
		/// Holds one PDF per added document in the order added. Nothing clears it, so each GetPdf
		/// call sees every document added so far.
		/// </summary>
		readonly List<byte[]> _pdfs = new List<byte[]>();
        
        public PdfBuilder(string pdfServerUrl, string pdfPaperSize)
        {
			_pdfService = new AutoGeneratePdf(pdfServerUrl, pdfPaperSize);
        }

        public PdfBuilder(IPdfService pdfService)
        {
            _pdfService = pdfService;
        }

        public virtual void AddPdf(byte[] pdf)
        {
            _pdfs.Add(pdf);
        }
        
		public virtual void AddHtml(byte[] html)
		{
            _pdfs.Add(_pdfService.ConvertHtmlBytesToPdf(html));
		}

        public virtual void AddDocument(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            byte[] data = document.ReadData();
            //Don't try to add any documents with no content.
            if (Encoding.UTF8.GetString(data).Length < 2)
            {
                return;
            }

            string mimeType = document.MimeType;
            switch (mimeType)
            {
                case "text/html":
                    AddHtml(data);
                    break;
                case "application/pdf":
                    AddPdf(data);
                    break;
                default:
                    // Any MIME type other than the two exact strings throws, so AddDocuments adds
                    // none of the documents that follow it.
                    throw new ApplicationException(string.Format("Unsupported mime type:{0} supported mimetypes are {1} and {2}", mimeType, "text/html", "application/pdf"));
            }
        }

        public byte[] GetPdf()
        {
			if (_pdfs.Count == 0)
			{
                // Without form data, an empty builder returns an empty array rather than a PDF.
                return new byte[0];
			}
			
            // A single document is returned unchanged, with no merge call to the service.
            if (_pdfs.Count == 1)
			{
				return _pdfs[0];
			}

            return _pdfService.MergePdfs(_pdfs.ToArray());
        }

        public byte[] GetPdf(PdfMergeFormData fd)
        {
            byte[] pdf =
                _pdfs.Count == 0 ? GetMinimalPdf() :
                _pdfs.Count == 1 ? _pdfs[0] :
                _pdfService.MergePdfs(_pdfs.ToArray());

            //Add page numbers if so requested
            if (fd.PageNumberInfo.EnablePageNumbers)
            {
                pdf = _pdfService.AddPageNumbersToPdf(pdf, fd.PageNumberInfo.PageNumberFont, fd.PageNumberInfo.PageNumberFooterSetting);
            }


            if (fd.HeaderHtmlInfo.EnableHeaderHtml)
            {
                // The header is stamped after the page numbers, onto the already numbered PDF.
                pdf = _pdfService.AddHeaderToPdf(pdf, fd.HeaderHtmlInfo.HeaderHtml, fd.HeaderHtmlInfo.HeaderSetting);
			}
			
			return pdf;
		}

		private byte[] GetMinimalPdf()
		{
			// Uses strict UTF-8 without a byte-order mark. The markup is an HTML page with only a
			// title, and it is converted like any other HTML document.
			var utf8WithoutBom = new UTF8Encoding(false, true);
			return _pdfService.ConvertHtmlBytesToPdf(utf8WithoutBom.GetBytes("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 3.2 Final//EN\"><TITLE>Empty document</TITLE>"));
        }

        public void AddDocuments(IEnumerable<Document> documents)
        {
            foreach (Document document in documents)
            {
                AddDocument(document);
            }
        }
    }
}
