namespace	Zenleza.OC.Design.Interview.Business
{
	/// <summary>
	/// Kind of custom form data to be merged.
	/// </summary>
	public enum	CustomFormdataType
	{
		/// <summary>
		/// PDF formdata to be merged.
		/// </summary>
		PdfMerge,
		/// <summary>
		/// HTML formdata to be merged.
		/// </summary>
		HtmlMerge
	}
}
