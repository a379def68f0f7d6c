/*
 * Turns an HtmlMerge form-data XML node into HtmlMergeFormData. The base parser handles the shared
 * parts: documents, heading and default file name. Parse then binds the fd prefix to the HtmlMerge
 * namespace and runs the four section readers, which all query from the document root. A reader
 * that returns null leaves its property unset, so the form data's getters supply disabled
 * defaults.
 */
using System.Xml;
using Zenleza.DataExport.HtmlMerge.Formdata;

namespace Zenleza.DataExport.HtmlMerge
{
    public class HtmlMergeFormDataParser : FormDataParserBase<FormData>
    {
        public HtmlMergeFormDataParser(DocumentFactory documentFactory) : base(documentFactory)
        {
        }

        public HtmlMergeFormDataParser(IExportFacade exportFacade) : base(exportFacade)
        {
        }

        protected override string GetNamespace()
        {
            return "http://www.zenleza.com/Exports/HtmlMerge";
        }


        public override FormData Parse(XmlNode node)
        {
            var formData = base.Parse(node);
            var namespaceManager = new XmlNamespaceManager(new NameTable());
            // Every section reader uses the fd prefix in its XPath. Without this binding,
            // SelectSingleNode throws XPathException for an undefined prefix.
            namespaceManager.AddNamespace("fd",GetNamespace());
            var pageNumberInformation = PageNumberInfo.GetPageNumberInformation(node, namespaceManager);
            var headerHtmlInformation = HeaderHtmlInfo.GetHeaderHtmlInfo(node,namespaceManager);
            // This is the one reader that can throw instead of returning null. An Output element
            // with a missing attribute aborts the whole parse.
            var outputFormatInformation = OutputFormatInfo.GetOutputFormatInfo(node, namespaceManager);
            var footerHtmlInformation = FooterHtmlInfo.GetFooterHtmlInfo(node,namespaceManager);
            return new HtmlMergeFormData(formData)
                                    {
                                        PageNumberInfo = pageNumberInformation,
                                        HeaderHtmlInfo = headerHtmlInformation,
                                        OutputFormatInfo = outputFormatInformation,
                                        FooterHtmlInfo = footerHtmlInformation
                                    };
        }
    }
}
