/*
 * Declares the PDF operations the exporter relies on: turning HTML bytes into a PDF, optionally
 * with margins, merging several PDFs, and stamping page numbers, a header or a footer onto an
 * existing PDF. Every operation takes and returns whole PDF byte arrays.
 */
using PdfServer2Reference = Zenleza.DataExport.PdfServer2Reference;

namespace Zenleza.Html2PDFConverter
{
    /// <summary>
    /// HTML to PDF conversion and PDF operations.
    /// </summary>
    public interface IPdfService
    {
        byte[] ConvertHtmlBytesToPdf(byte[] htmlByteData);

        byte[] ConvertHtmlBytesToPdf(byte[] htmlByteData, int topMargin, int bottomMargin, int leftMargin, int rightMargin);

        byte[] MergePdfs(byte[][] pdfs);

        byte[] AddPageNumbersToPdf(byte[] pdf, PdfServer2Reference.Font font, PdfServer2Reference.FooterSetting footerSetting);

        byte[] AddHeaderToPdf(byte[] pdf, string html, PdfServer2Reference.HeaderSetting headerSetting);

        byte[] AddFooterToPdf(byte[] pdf, string html, PdfServer2Reference.FooterSetting footerSetting);
    }
}
