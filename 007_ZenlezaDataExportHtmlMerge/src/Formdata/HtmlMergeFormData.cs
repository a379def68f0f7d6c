/*
 * Carries the parsed HtmlMerge settings alongside the base form data's documents, heading and
 * default file name. Each of the four settings properties returns a disabled or default object
 * when nothing was assigned, including when a section reader returned null. Callers can therefore
 * read flags such as EnableHeaderHtml without null checks. These fallback objects are built anew
 * on each get and are not stored, so changes made to them are lost; a settings object must be
 * assigned through its setter to persist. The writer reads most of the string and flag properties
 * at the end to build the Output element.
 */
namespace Zenleza.DataExport.HtmlMerge.Formdata
{
    public class HtmlMergeFormData : OutputFormattableFormData
    {
        private PageNumberInfo _pageNumberInfo;
        private HeaderHtmlInfo _headerHtmlInfo;
        private FooterHtmlInfo _footerHtmlInfo;
        private OutputFormatInfo _outputFormatInfo;

        /// <summary>
        /// Passes the documents, heading and default file name of a plain FormData to the base.
        /// Every other property starts unset until the parser or the caller assigns it.
        /// </summary>
        public HtmlMergeFormData(FormData fd)
            : base(fd.Documents, fd.Heading, fd.DefaultFileName)
        {
        }

        public PageNumberInfo PageNumberInfo
        {
            get
            {
                var information = _pageNumberInfo;
                if (information == null)
                {
                    // The fallback only switches numbering off. Its font and footer setting stay
                    // null, and HtmlBuilder reads them only when numbering is enabled.
                    information = new PageNumberInfo() {EnablePageNumbers = false};
                }
                return information;
            }
            set { _pageNumberInfo = value; }
        }

        public HeaderHtmlInfo HeaderHtmlInfo
        {
            get
            {
                var headerHtmlInfo = _headerHtmlInfo;
                if (headerHtmlInfo == null)
                {
                    // The fallback header has no content and no HeaderSetting.
                    headerHtmlInfo = new HeaderHtmlInfo
                                         {
                                             EnableHeaderHtml = false
                                         };
                }
                return headerHtmlInfo;
            }
            set { _headerHtmlInfo = value; }
        }

        public FooterHtmlInfo FooterHtmlInfo
        {   get
            {
                var footerHtmlInfo = _footerHtmlInfo;
                if(footerHtmlInfo == null)
                {
                    // The fallback footer has no content and no FooterSetting.
                    footerHtmlInfo = new FooterHtmlInfo
                                         {
                                             EnableFooterHtml = false
                                         };
                }
                return footerHtmlInfo;
            }
            set { _footerHtmlInfo = value; }
        }

        public OutputFormatInfo OutputFormatInfo
        {
            get
            {
                var outputFormatInfo = _outputFormatInfo;
                if(outputFormatInfo == null)
                {
                    // GetOutputFormatInfo never returns null, so this fallback appears only when
                    // nothing was assigned. It is HTML output with a margin of 10 on every side
                    // and a fixed title. CssUrl stays null.
                    outputFormatInfo = new OutputFormatInfo
                                           {
                                               Format = "Html",
                                               Title = "Kvittering",
                                               LeftMargin = 10,
                                               RightMargin = 10,
                                               BottomMargin = 10,
                                               TopMargin = 10
                                           };
                }
                return outputFormatInfo;
            }
            set { _outputFormatInfo = value; }
        }

        public string ActivityId { get; set; }
        public string ActivityText { get; set; }
        public string ActivityDescription { get; set; }
        public string ActivityNamespace { get; set; }
        public string WorkflowName { get; set; }
        public string TransactionFormId { get; set; }
        /// <summary>
        /// When true, the writer emits CssUrl as a project-variable placeholder instead of a
        /// literal address.
        /// </summary>
        public bool InterpretCssUrlAsVariable { get; set; }
        public string CssUrl { get; set; }
        /// <summary>
        /// When true, the writer emits LogoUrl as a placeholder in the logo's src. An empty LogoUrl
        /// is rejected by the writer either way.
        /// </summary>
        public bool InterpretLogoUrlAsVariable { get; set; }
        public string LogoUrl { get; set; }
    }
}
