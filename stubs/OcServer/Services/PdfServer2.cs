// Stands in for PdfServer2 (PdfServer2/PdfServer2.asmx), the HTML-to-PDF server: a plain renderer over PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Services;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Snippets.Font;
using Zenleza.DataExport.PdfServer2Reference;

namespace OcServer.Services
{
    /// <summary>
    /// Stands in for PdfServer2, the HTML-to-PDF server that the export plug-ins call through
    /// 014's PdfServer2Reference client. A plain renderer: it lays the text of an HTML page out on
    /// pages in one font, Segoe WP from PDFsharp's own font resolver (no styles, images or tables);
    /// merging and stamping headers, footers and page numbers are done with PDFsharp. Margins and
    /// heights are millimetres.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    public class PdfServer2 : WebService
    {
        private const int DefaultMargin = 15;

        private const string Family = "Segoe WP";

        static PdfServer2()
        {
            GlobalFontSettings.FontResolver = new FailsafeFontResolver();
        }

        [WebMethod]
        public byte[] ConvertHtml(byte[] html, string baseUrl, Paper paper)
        {
            return ConvertHtml2(html, baseUrl, paper, DefaultMargin, DefaultMargin, DefaultMargin, DefaultMargin);
        }

        [WebMethod]
        public byte[] ConvertHtml2(byte[] html, string baseUrl, Paper paper, int topMargin, int bottomMargin, int leftMargin, int rightMargin)
        {
            PageSize size;
            if (paper == null || !Enum.TryParse(paper.PaperSize, true, out size))
                size = PageSize.A4;
            var font = new XFont(Family, 10);
            double lineHeight = font.GetHeight();
            var document = new PdfDocument();
            XGraphics graphics = NewPage(document, size, null);
            double width = document.Pages[0].Width.Point - Mm(leftMargin + rightMargin);
            double top = Mm(topMargin), bottom = document.Pages[0].Height.Point - Mm(bottomMargin);
            double y = top;
            foreach (string paragraph in Paragraphs(html))
            {
                foreach (string line in Wrap(paragraph, font, graphics, width))
                {
                    if (y + lineHeight > bottom && y > top)
                    {
                        graphics = NewPage(document, size, graphics);
                        y = top;
                    }
                    graphics.DrawString(line, font, XBrushes.Black, new XRect(Mm(leftMargin), y, width, lineHeight), XStringFormats.TopLeft);
                    y += lineHeight;
                }
                y += lineHeight / 2;
            }
            graphics.Dispose();
            return Save(document);
        }

        /// <summary>
        /// The pages of the documents one after the other. The callers pass no bookmarks, and the
        /// flags between the documents have no effect here.
        /// </summary>
        [WebMethod]
        public byte[] Merge(byte[][] pdfs, string[] bookmarks, bool[] flags)
        {
            var merged = new PdfDocument();
            foreach (byte[] pdf in pdfs)
            {
                using (PdfDocument part = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Import))
                {
                    foreach (PdfPage page in part.Pages)
                        merged.AddPage(page);
                }
            }
            return Save(merged);
        }

        /// <summary>
        /// "Page n of m" on each page, in the footer band that the setting gives.
        /// </summary>
        [WebMethod]
        public byte[] AddPageNumbersOnPdfByteStream(byte[] pdf, Font font, FooterSetting footerSetting)
        {
            var pageFont = new XFont(font.FontType, font.FontSize);
            return Stamp(pdf, (graphics, page, number, count) =>
                DrawLines(graphics, new[] { string.Format("Page {0} of {1}", number, count) }, pageFont, FooterBand(page, footerSetting), footerSetting.FooterAlignment));
        }

        /// <summary>
        /// The text of the header's HTML at the top of each page; an empty header leaves the PDF
        /// as it is.
        /// </summary>
        [WebMethod]
        public byte[] AddHeader1(byte[] pdf, byte[] html, HeaderSetting headerSetting)
        {
            var font = new XFont(Family, 9);
            List<string> lines = Paragraphs(html).ToList();
            if (lines.Count == 0)
                return pdf;
            return Stamp(pdf, (graphics, page, number, count) =>
                DrawLines(graphics, lines, font,
                    new XRect(Mm(headerSetting.LeftMargin), Mm(headerSetting.TopMargin), page.Width.Point - Mm(headerSetting.LeftMargin + headerSetting.RightMargin), Mm(headerSetting.Height)),
                    FooterAlignment.Left));
        }

        /// <summary>
        /// The text of the footer's HTML in the footer band of each page; an empty footer leaves
        /// the PDF as it is.
        /// </summary>
        [WebMethod]
        public byte[] AddFooter(byte[] pdf, byte[] html, FooterSetting footerSetting)
        {
            var font = new XFont(Family, 9);
            List<string> lines = Paragraphs(html).ToList();
            if (lines.Count == 0)
                return pdf;
            return Stamp(pdf, (graphics, page, number, count) =>
                DrawLines(graphics, lines, font, FooterBand(page, footerSetting), footerSetting.FooterAlignment));
        }

        /// <summary>
        /// The text of an HTML page by blocks: head, scripts and styles left out, block elements
        /// and line breaks starting a new paragraph, other tags dropped, entities decoded.
        /// </summary>
        private static IEnumerable<string> Paragraphs(byte[] html)
        {
            string text = Encoding.UTF8.GetString(html);
            text = Regex.Replace(text, @"<(head|title|style|script)\b.*?</\1\s*>|<!--.*?-->|<![^>]*>|<\?.*?\?>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</?(br|p|div|h[1-6]|li|tr|table|ul|ol|body)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
            return text.Split('\n').Select(line => Regex.Replace(line, @"\s+", " ").Trim()).Where(line => line.Length > 0);
        }

        private static List<string> Wrap(string paragraph, XFont font, XGraphics graphics, double width)
        {
            var lines = new List<string>();
            string line = null;
            foreach (string word in paragraph.Split(' '))
            {
                string longer = line == null ? word : line + " " + word;
                if (line != null && graphics.MeasureString(longer, font).Width > width)
                {
                    lines.Add(line);
                    longer = word;
                }
                line = longer;
            }
            lines.Add(line);
            return lines;
        }

        private static XGraphics NewPage(PdfDocument document, PageSize size, XGraphics previous)
        {
            if (previous != null)
                previous.Dispose();
            PdfPage page = document.AddPage();
            page.Size = size;
            return XGraphics.FromPdfPage(page);
        }

        private static XRect FooterBand(PdfPage page, FooterSetting setting)
        {
            return new XRect(Mm(setting.LeftMargin), page.Height.Point - Mm(setting.BottomMargin + setting.Height),
                page.Width.Point - Mm(setting.LeftMargin + setting.RightMargin), Mm(setting.Height));
        }

        private static void DrawLines(XGraphics graphics, IEnumerable<string> lines, XFont font, XRect band, FooterAlignment alignment)
        {
            XStringFormat format = alignment == FooterAlignment.Center ? XStringFormats.TopCenter
                : alignment == FooterAlignment.Right ? XStringFormats.TopRight : XStringFormats.TopLeft;
            double y = band.Top;
            foreach (string line in lines)
            {
                graphics.DrawString(line, font, XBrushes.Black, new XRect(band.Left, y, band.Width, font.GetHeight()), format);
                y += font.GetHeight();
            }
        }

        private static byte[] Stamp(byte[] pdf, Action<XGraphics, PdfPage, int, int> draw)
        {
            using (PdfDocument document = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Modify))
            {
                for (int i = 0; i < document.PageCount; i++)
                {
                    using (XGraphics graphics = XGraphics.FromPdfPage(document.Pages[i], XGraphicsPdfPageOptions.Append))
                        draw(graphics, document.Pages[i], i + 1, document.PageCount);
                }
                return Save(document);
            }
        }

        private static byte[] Save(PdfDocument document)
        {
            var stream = new MemoryStream();
            document.Save(stream, false);
            return stream.ToArray();
        }

        private static double Mm(int millimetres)
        {
            return XUnit.FromMillimeter(millimetres).Point;
        }
    }
}
