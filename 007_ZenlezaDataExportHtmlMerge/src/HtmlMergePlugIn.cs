/*
 * Exports HtmlMerge form data as one HTML page, or as one PDF built from all of its HTML
 * documents. Export fills project variables into the stylesheet address, the header and the
 * footer. It then either returns the merged HTML, or sends it to the PDF server with margins
 * enlarged by the header, footer and page-number heights, so HtmlBuilder can stamp the repeating
 * parts onto each page. GetHtmlBytes decides which header and footer are written inline. In HTML
 * output both go into the body; in PDF the footer and a repeating header are left to the PDF
 * service. Each input document must be XML whose root element is Content, and its child elements
 * are concatenated as markup.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Zenleza.DataExport.HtmlMerge.Formdata;

namespace Zenleza.DataExport.HtmlMerge
{
    [DataExportPlugIn("HtmlMerge")]
    public class HtmlMergePlugIn : ExportPlugInBase<HtmlMergeFormDataValidator, HtmlMergeFormDataParser, FormData>
    {
        protected override File Export(FormData fd, IPlugInContext context)
        {
            // The parser from CreateParser returns HtmlMergeFormData, so this check fails only
            // when the plug-in receives form data built elsewhere.
            if (!(fd is Formdata.HtmlMergeFormData))
            {
                throw new System.ArgumentException("The HtmlMergePlugin requires a HtmlMergeFormData input formdata");
            }
            
            var formData = (HtmlMergeFormData) (fd);

            // A CSS address that the form data writer gave as "{ProjectVariables[name]}" is filled
            // in here, as the header and footer are below.
            formData.OutputFormatInfo.CssUrl = new System.Uri(Formdata.ProjectVariableTagReplacer.ReplaceProjectVariableTagsWithValues(context.GetProjectVariables(), formData.OutputFormatInfo.CssUrl.ToString()), System.UriKind.RelativeOrAbsolute);
            
            //Construct HeaderHtml and FooterHtml, sets project variables
            formData.HeaderHtmlInfo.ConstructHeaderHtml(context.GetProjectVariables(), GetHtmlHeader(formData),GetHtmlFooter(), formData.OutputFormatInfo.Format);
            // Both calls receive a page head that already carries the stylesheet address filled
            // above, so that replacement has to stay before them.
            formData.FooterHtmlInfo.ConstructFooterHtml(context.GetProjectVariables(), GetHtmlHeader(formData), GetHtmlFooter(), formData.OutputFormatInfo.Format);


            var htmlBuilder = new HtmlBuilder(Configuration.Server.Services.PdfServerUrl, Configuration.Server.PdfServer.PdfPaperSize);
            // Non-HTML documents are rejected before any conversion, but after the header and
            // footer have been built.
            if (((FormData)formData).Documents.Any(d => d.MimeType != "text/html"))
            {
                throw new System.Exception("The HtmlMergePlugin does not allow non HTML Export documents.");
            }
                
                if (formData.OutputFormatInfo.Format.ToLower() == "pdf")
                {
                    // The body margins reserve room for the stamped parts. The top adds the header
                    // height, and the bottom adds the page-number and footer heights, so the body
                    // text does not run under them.
                    htmlBuilder.AddHtml(GetHtmlBytes(formData),
                                        formData.OutputFormatInfo.TopMargin + formData.HeaderHtmlInfo.HeaderSetting.Height,
                                        formData.OutputFormatInfo.BottomMargin + formData.PageNumberInfo.PageNumberFooterSetting.Height + formData.FooterHtmlInfo.FooterSetting.Height,
                                        formData.OutputFormatInfo.LeftMargin, formData.OutputFormatInfo.RightMargin);

                    // GetPdf skips the merge step for this single converted page and then applies
                    // the stamped parts.
                    return new File {Data = htmlBuilder.GetPdf(formData), Heading = ((FormData)formData).Heading, MimeType = "application/pdf", DefaultFileName = ((FormData)formData).DefaultFileName};
                }
                else
                {
                    return new File {Data = GetHtmlBytes(formData), Heading = ((FormData)formData).Heading, MimeType = "text/html", DefaultFileName = ((FormData)formData).DefaultFileName};
                }
       }

        /// <summary>
        /// Uses UTF-8 without a byte-order mark, matching the utf-8 declaration written by
        /// GetHtmlHeader.
        /// </summary>
        private static byte[] GetHtmlBytes(HtmlMergeFormData formData)
        {
            var encoding = new UTF8Encoding(false);
            var result = GetHtmlHeader(formData);
            // Example: PDF with RepeatOnAllPages true leaves the header out for stamping. PDF
            // without repeat puts it inline once. HTML puts it inline whenever it is enabled.
            result += formData.HeaderHtmlInfo.EnableHeaderHtml && (!formData.HeaderHtmlInfo.RepeatOnAllPages || formData.OutputFormatInfo.Format.ToLower() == "html") ? formData.HeaderHtmlInfo.HeaderHtml : "";
                // Each HTML document's Content children are appended in document order, each
                // followed by a newline.
                result = formData.Documents.Where(d => d.MimeType == "text/html").Aggregate(result, (current, htmlDoc) => current + (GetHtmlString(htmlDoc.GetData()) + System.Environment.NewLine));
            
                // In PDF the footer is stamped by HtmlBuilder instead, so it is added inline only
                // for HTML.
                result += (formData.FooterHtmlInfo.EnableFooterHtml && formData.OutputFormatInfo.Format.ToLower() == "html") ? formData.FooterHtmlInfo.FooterHtml : "";
                result += GetHtmlFooter();
            return encoding.GetBytes(result);
        }

        /// <summary>
        /// Builds an XHTML head with an HTML-encoded title and stylesheet link, and leaves body
        /// open for GetHtmlFooter to close. ConstructHeaderHtml and ConstructFooterHtml also use it
        /// to turn fragments into standalone pages.
        /// </summary>
        private static string GetHtmlHeader(HtmlMergeFormData formData)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?>"
                       + "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">"
                       + "<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"en\" xml:lang=\"en\">"
                       + "<head>" + "<title>" + WebUtility.HtmlEncode(formData.OutputFormatInfo.Title) + "</title>"
                       + "<link rel=\"stylesheet\" href=\"" + WebUtility.HtmlEncode(System.Convert.ToString(formData.OutputFormatInfo.CssUrl)) + "\" type=\"text/css\" />"
                       + "<meta http-equiv=\"content-type\" content=\"text/html;charset=UTF-8\" />" + "</head><body>";

        }

        private static string GetHtmlFooter()
        {
            return "</body></html>";
        }


        private static string GetHtmlString(Stream stream)
        {
            // With XmlResolver set to null, external resources the document refers to are not
            // resolved.
            var reader = new XmlTextReader(stream) {XmlResolver = null};
            var xdoc = XDocument.Load(reader);
            // Single throws unless the document's root is an element named Content with no
            // namespace.
            var root = xdoc.Elements().Single(e => e.Name == "Content");
            // Only child elements are kept. Text directly under Content is dropped, and each
            // element is serialized as markup.
            return root.Elements().Aggregate("", (current, descendant) => current + descendant);
        }

        protected override HtmlMergeFormDataParser CreateParser(IPlugInContext context)
        {
            // The parser loads documents through the export server, using this plug-in's data
            // loader, context and factory.
            var documentFactory = new DocumentFactory(new ExportServerExportFacade(DataLoader, context, Factory));
            return new HtmlMergeFormDataParser(documentFactory);
        }
    }
}
