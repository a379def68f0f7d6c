namespace Zenleza.OC.Design.Interview.Business	
{
	/// <summary>
	/// Member order sets the underlying values 0, 1, 2; stored or compared values depend on it.
	/// </summary>
	public enum	DataCollectionActivityGenerateReceiptOptions
	{
		/// <summary>
		/// Generate XSLT for PDF receipt.
		/// </summary>
		GenerateXsltForPdf,
		/// <summary>
		/// Custom receipt.
		/// </summary>
		Custom,
		/// <summary>
		/// Generate XSLT for HTML receipt.
		/// </summary>
		GenerateXsltForHtml
	}

	/// <summary>
	/// Output format of generated receipts
	/// </summary>
	public enum ReceiptFormatType
	{
		/// <summary>
		/// Generate pdf receipts
		/// </summary>
		Pdf,
		/// <summary>
		/// Generate receipts in HTML
		/// </summary>
		Html
	}

	/// <summary>
	/// Generate receipt with XSLT
	/// </summary>
	public enum GenerateReceiptType
	{
		/// <summary>
		/// Generate an PdfMerge formatted XSLT file
		/// </summary>
		GeneratePdfMergeReceipt,
		/// <summary>
		/// No Xslt file is generated
		/// </summary>
		Custom,
		/// <summary>
		/// Generate a HtmlMerge formatted XSLT file
		/// </summary>
		GenerateHtmlMergeReceipt,
	}
	
}
