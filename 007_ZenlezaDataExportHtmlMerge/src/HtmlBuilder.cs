/*
 * Collects HTML pages converted to PDF by a PDF service and assembles the final document. Each
 * AddHtml call converts its bytes immediately with the given margins and keeps the resulting PDF
 * in call order. GetPdf merges the kept PDFs when there is more than one. It then applies the
 * repeating header, the footer and the page numbers, in that order, each as a further pass over
 * the whole PDF. The instance keeps its pages across calls, so one instance serves one export.
 */
using System;
using System.Collections.Generic;
using Zenleza.DataExport.HtmlMerge.Formdata;
using Zenleza.Html2PDFConverter;

namespace Zenleza.DataExport.HtmlMerge
{
    public class HtmlBuilder
    {
        private readonly IPdfService _pdfService;
        private readonly List<byte[]> _pdfs = new List<byte[]>();

        public HtmlBuilder(string pdfServerUrl, string pdfPaperSize)
        {
            _pdfService = new AutoGeneratePdf(pdfServerUrl, pdfPaperSize);
        }

        public HtmlBuilder(IPdfService pdfService)
        {
            _pdfService = pdfService;
        }

        public virtual void AddHtml(byte[] html, int topMargin, int bottomMargin, int leftMargin, int rightMargin)
        {
            // The conversion happens here, not in GetPdf, so a failing PDF service surfaces at
            // AddHtml.
            _pdfs.Add(_pdfService.ConvertHtmlBytesToPdf(html, topMargin, bottomMargin, leftMargin, rightMargin));
        }


        public Byte[] GetPdf(HtmlMergeFormData fd)
        {
            if (_pdfs.Count == 0)
            {
                // With no pages, the result is an empty array and no header, footer or numbers are
                // applied.
                return new byte[0];
            }

            var pdfConverted = _pdfs.Count == 1 ? _pdfs[0] : _pdfService.MergePdfs(_pdfs.ToArray());

            // A header that does not repeat is already inline in the body HTML, so only a
            // repeating header is stamped here.
            if (fd.HeaderHtmlInfo.EnableHeaderHtml && fd.HeaderHtmlInfo.RepeatOnAllPages)
            {
                pdfConverted = _pdfService.AddHeaderToPdf(pdfConverted, fd.HeaderHtmlInfo.HeaderHtml, fd.HeaderHtmlInfo.HeaderSetting);
            }


            // The footer is not checked against the output format here; the plug-in calls GetPdf
            // only for PDF output.
            if (fd.FooterHtmlInfo.EnableFooterHtml)
            {
                pdfConverted = _pdfService.AddFooterToPdf(pdfConverted,
                                                                fd.FooterHtmlInfo.FooterHtml,
                                                                fd.FooterHtmlInfo.FooterSetting);
            }
            if (fd.PageNumberInfo.EnablePageNumbers)
            {
                pdfConverted = _pdfService.AddPageNumbersToPdf(pdfConverted, fd.PageNumberInfo.PageNumberFont,
                                                               fd.PageNumberInfo.PageNumberFooterSetting);
            }
            return pdfConverted;


        }
    }
}
