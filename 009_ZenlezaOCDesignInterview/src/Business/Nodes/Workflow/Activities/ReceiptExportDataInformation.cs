namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	using System;

	/// <summary>
	/// Represents the data that can be exported through the Receipt action.
	/// </summary>
	[Serializable]
	public class ReceiptExportDataInformation
	{
		#region public properties
		/// <summary>
		/// Gets or sets the data that "describes"/defines the data to be exported. Its exact meaning depends on the ExportType property.
		/// </summary>
		public string ReceipExportData { get; set; }

		/// <summary>
		/// Gets or sets the type of this export.
		/// </summary>
		public ReceiptExportType Type { get; set; }
		#endregion
		
		#region constructor
		/// <summary>
		/// Only for serialization purposes, will set its defaults to pdf export.
		/// </summary>
		public ReceiptExportDataInformation()
		{
			// A new instance is a PdfMerge export until a caller sets Type; ReceipExportData stays
			// null, so ToString returns null as well.
			Type = ReceiptExportType.PdfMerge;
		}
		#endregion 

		#region object overrides
		/// <summary>
		/// Returns the data that defines the export.
		/// </summary>
		/// <returns>The export data.</returns>
		public override string ToString()
		{
			return ReceipExportData;
		}
		#endregion

		#region constants
		/// <summary>
		/// Describes all the supported types of receipt export.
		/// </summary>
		public enum ReceiptExportType
		{
			/// <summary>
			/// Indicates that we are to export a pdfmerge template.
			/// </summary>
			PdfMerge,

			/// <summary>
			/// Indicates a pdf mapping.
			/// </summary>
			PdfMapping,
			
			/// <summary>
			/// Indicates that we are to export a htmlmerge template.
			/// </summary>
			HtmlMerge,
			
			/// <summary>
			/// Indicates that we are to export an XSLT for pdf transformation.
			/// </summary>
			XsltForPdf,
			
			/// <summary>
			/// Indicates that we are to export an XSLT for html transformation.
			/// </summary>
			XsltForHtml
		}
		#endregion
		
		#region converters
		/// <summary>
		/// Converts from the string representation of a receipte export type (generated 
		/// via ToString()) to a ReceiptExportType.
		/// </summary>
		/// <param name="receiptExportDataType">The string representation of a receipte export type (generated 
		/// via ToString())</param>
		/// <returns>A ReceiptExportType that corresponds to the specified string.</returns>
		public static ReceiptExportType ParseReceiptExportType(string receiptExportDataType)
		{
			string receiptExportDataType2 = receiptExportDataType;
			// Legacy names are mapped before parsing: "Xslt" becomes PdfMerge and "Html" becomes
			// HtmlMerge. Any other string must match a member name exactly, otherwise Enum.Parse
			// throws ArgumentException (or ArgumentNullException for null).
			receiptExportDataType2 = receiptExportDataType2 == "Xslt" ? "PdfMerge" : receiptExportDataType2 == "Html" ? "HtmlMerge" : receiptExportDataType2;
			return (ReceiptExportType)Enum.Parse(typeof(ReceiptExportType), receiptExportDataType2);
		}
		
		/// <summary>
		/// Converts from the string representation of a GenerateReceiptType (generated 
		/// via ToString()) to a GenerateReceiptType.
		/// </summary>
		/// <param name="generateReceiptType">The string representation of a GenerateReceiptType (generated via ToString()).</param>
		/// <returns>A GenerateReceiptType that corresponds to the specified string.</returns>
		public static GenerateReceiptType ParseGenerateReceiptType(string generateReceiptType)
		{
			string generateReceiptType2 = generateReceiptType;
			// Same legacy mapping for the receipt type: "GenerateXsltReceipt" parses as
			// GeneratePdfMergeReceipt and "GenerateHtmlReceipt" as GenerateHtmlMergeReceipt.
			generateReceiptType2 = generateReceiptType2 == "GenerateXsltReceipt" ? "GeneratePdfMergeReceipt" : generateReceiptType2 == "GenerateHtmlReceipt" ? "GenerateHtmlMergeReceipt" : generateReceiptType2;
			return (GenerateReceiptType)Enum.Parse(typeof(GenerateReceiptType), generateReceiptType2);
		}
		
		/// <summary>
		/// Converts from the string representation of a DataCollectionActivityGenerateReceiptOptions (generated 
		/// via ToString()) to a DataCollectionActivityGenerateReceiptOptions.
		/// </summary>
		/// <param name="dataCollectionActivityGenerateReceiptOptions">The string representation of a DataCollectionActivityGenerateReceiptOptions (generated 
		/// via ToString())</param>
		/// <returns>A DataCollectionActivityGenerateReceiptOptions that corresponds to the specified string.</returns>
		public static DataCollectionActivityGenerateReceiptOptions ParseDataCollectionActivityGenerateReceiptOptions(string dataCollectionActivityGenerateReceiptOptions)
		{
			string dataCollectionActivityGenerateReceiptOptions2 = dataCollectionActivityGenerateReceiptOptions;
			// Both merge names and both legacy names collapse onto the XSLT options. For example,
			// "GeneratePdfMergeReceipt" and "GenerateXsltReceipt" both yield GenerateXsltForPdf.
			dataCollectionActivityGenerateReceiptOptions2 = dataCollectionActivityGenerateReceiptOptions2 == "GeneratePdfMergeReceipt" || dataCollectionActivityGenerateReceiptOptions2 == "GenerateXsltReceipt" ? "GenerateXsltForPdf" : dataCollectionActivityGenerateReceiptOptions2 == "GenerateHtmlMergeReceipt" || dataCollectionActivityGenerateReceiptOptions2 == "GenerateHtmlReceipt" ? "GenerateXsltForHtml" : dataCollectionActivityGenerateReceiptOptions2;
			return (DataCollectionActivityGenerateReceiptOptions)Enum.Parse(typeof(DataCollectionActivityGenerateReceiptOptions), dataCollectionActivityGenerateReceiptOptions2);
		}
		
		/// <summary>
		/// Sets this instance from the specified GenerateReceiptType.
		/// </summary>
		/// <param name="receiptType">The type of export.</param>
		public void SetFromGenerateReceiptType(GenerateReceiptType receiptType)
		{
			Type = ConvertFromGenerateReceiptType(receiptType);
		}

		/// <summary>
		/// Sets this instance from the specified DataCollectionActivityGenerateReceiptOptions.
		/// </summary>
		/// <param name="generateReceiptOptions">The export options.</param>
		public void SetFromDataCollectionActivityReceiptOptions(DataCollectionActivityGenerateReceiptOptions generateReceiptOptions)
		{
			Type = ConvertFromDataCollectionActivityReceiptOptions(generateReceiptOptions);
		}

		/// <summary>
		/// Gets this instance's GenerateReceiptType.
		/// </summary>
		/// <returns>The GenerateReceiptType corresponding to this instance.</returns>
		public GenerateReceiptType GetGenerateReceiptType()
		{
			// Only the two merge types have a GenerateReceiptType counterpart; PdfMapping and both
			// XSLT types throw.
			switch (Type)
			{
				case ReceiptExportType.PdfMerge:
					return GenerateReceiptType.GeneratePdfMergeReceipt;
					
				case ReceiptExportType.HtmlMerge:
					return GenerateReceiptType.GenerateHtmlMergeReceipt;
					
				default:
					throw new ArgumentException(string.Format("Cannot convert {0} to GenerateReceiptType.", Type));
			}
		}
		
		/// <summary>
		/// Gets this instance's DataCollectionActivityGenerateReceiptOptions.
		/// </summary>
		/// <returns>The DataCollectionActivityGenerateReceiptOptions corresponding to this instance.</returns>
		public DataCollectionActivityGenerateReceiptOptions GetDataCollectionActivityGenerateReceiptOptions()
		{
			// Only the two XSLT types have an options counterpart, so the merge types and
			// PdfMapping throw here.
			switch (Type)
			{
				case ReceiptExportType.XsltForHtml:
					return DataCollectionActivityGenerateReceiptOptions.GenerateXsltForHtml;
					
				case ReceiptExportType.XsltForPdf:
					return DataCollectionActivityGenerateReceiptOptions.GenerateXsltForPdf;
					
				default:
					throw new ArgumentException(string.Format("Cannot convert {0} to DataCollectionActivityGenerateReceiptOptions.", Type));
			}
		}

		internal static ReceiptExportType ConvertFromDataCollectionActivityReceiptOptions(DataCollectionActivityGenerateReceiptOptions dataCollectionActivityGenerateReceiptOptions)
		{
			// Every option other than GenerateXsltForHtml, including any value added later, falls
			// back to XsltForPdf.
			if (dataCollectionActivityGenerateReceiptOptions == DataCollectionActivityGenerateReceiptOptions.GenerateXsltForHtml)
			{
				return ReceiptExportType.XsltForHtml;
			}

			return ReceiptExportType.XsltForPdf;
		}

		internal static ReceiptExportType ConvertFromGenerateReceiptType(GenerateReceiptType receiptType)
		{
			// Anything that is not the HTML merge receipt maps to PdfMerge. The round trip through
			// GetGenerateReceiptType therefore holds only for the two merge types.
			if (receiptType == GenerateReceiptType.GenerateHtmlMergeReceipt)
			{
				return ReceiptExportType.HtmlMerge;
			}

			return ReceiptExportType.PdfMerge;
		}

		internal static ReceiptExportType ConvertFromCustomFormdataType(CustomFormdataType customFormdataType)
		{
			// Every non-HTML form data type falls back to PdfMerge.
			if (customFormdataType == CustomFormdataType.HtmlMerge)
			{
				return ReceiptExportType.HtmlMerge;
			}

			return ReceiptExportType.PdfMerge;
		}
		
		internal static CustomFormdataType ConvertToCustomFormdataType(ReceiptExportType receiptExportType)
		{
			// This is the inverse of ConvertFromCustomFormdataType, but only for the two merge
			// types; any other type throws.
			switch (receiptExportType)
			{
				case ReceiptExportType.HtmlMerge:
					return CustomFormdataType.HtmlMerge;
                
				case ReceiptExportType.PdfMerge:
					return CustomFormdataType.PdfMerge;
                
				default:
					throw new ArgumentException(string.Format("Cannot convert receipt export type {0}.", receiptExportType));
			}
		}
		#endregion
	}
}
