/*
 * Parses PdfMerge form-data XML. The base parser builds the common FormData, then the page-number
 * and header settings are read from the same XML and attached in a PdfMergeFormData. The namespace
 * returned by GetNamespace is bound to the "fd" prefix that both setting readers rely on in their
 * XPath queries.
 */
using System.Xml;
using Zenleza.DataExport.PdfMerge.Formdata;

namespace Zenleza.DataExport.PdfMerge
{
    public class PdfMergeFormDataParser : FormDataParserBase<FormData>
    {
        public PdfMergeFormDataParser(DocumentFactory documentFactory)
			: base(documentFactory)
		{
		}

        public PdfMergeFormDataParser(IExportFacade exportFacade)
            : base(exportFacade)
        {
        }

        protected override string GetNamespace()
        {
            return "http://www.zenleza.com/Exports/PdfMerge";
        }

        public override FormData Parse(XmlNode node)
        {
            FormData fd = base.Parse(node);
            
            // A new namespace manager with its own name table is enough, because the queries use
            // only the "fd" prefix.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
            nsmgr.AddNamespace("fd", GetNamespace());

            PageNumberInfo pageNumberInfo = PageNumberInfo.GetPageNumberInformation(node, nsmgr);
            HeaderHtmlInfo headerHtmlInfo = HeaderHtmlInfo.GetHeaderHtmlInfo(node, nsmgr);
            
            // Null settings from the readers are stored as they are, and the PdfMergeFormData
            // getters replace them with disabled defaults.
            return new PdfMergeFormData(fd)
            {
                PageNumberInfo = pageNumberInfo,
                HeaderHtmlInfo = headerHtmlInfo
            };
        }
    }
}
