/*
 * Extends the common form data with page-number and header settings, copying the documents,
 * heading and default file name from an already parsed FormData. Neither getter returns null: a
 * missing setting yields a new object with the feature disabled, so callers can test the Enable
 * flag directly.
 */
namespace Zenleza.DataExport.PdfMerge.Formdata
{
    public class PdfMergeFormData : FormData
	{
		public PdfMergeFormData(FormData fd)
			: base(fd.Documents, fd.Heading, fd.DefaultFileName)
		{}

		private PageNumberInfo _pageNumberInfo;
		public PageNumberInfo PageNumberInfo
		{
			get
			{
                // While the field is null, each read builds a new default object, so changes made
                // to that object are not kept.
                return _pageNumberInfo ?? new PageNumberInfo()
                                              {
                                                  EnablePageNumbers = false
                                              };
			}
            set { _pageNumberInfo = value; }
		}

		private HeaderHtmlInfo _headerHtmlInfo;
		public HeaderHtmlInfo HeaderHtmlInfo
		{
			get
			{
				return _headerHtmlInfo ?? new HeaderHtmlInfo()
				                              {
				                              		EnableHeaderHtml = false
				                              };
			}
            set { _headerHtmlInfo = value; }
		}
	}
}
