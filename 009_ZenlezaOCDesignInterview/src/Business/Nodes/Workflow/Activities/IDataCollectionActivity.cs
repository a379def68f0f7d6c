/*
 * Extends the activity contract with settings for activities that collect form data: the form's
 * XML schema text with a switch for generating it automatically, export names for the receipt and
 * the form XML, receipt generation options and export data, and a switch for interview sessions.
 * GetXmlSchemaForAttachedForm works against a content environment and an XmlSchemaSet and returns
 * a qualified name. GetStyleSheetId picks a stylesheet content id for each receipt export type.
 */
using System.Xml;
using System.Xml.Schema;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	public interface IDataCollectionActivity: IActivity, ISecurityResource
	{

		/// <summary>
		/// The stylesheet is looked up per receipt export type, so each type can map to a different
		/// content id.
		/// </summary>
		ContentId GetStyleSheetId(ReceiptExportDataInformation.ReceiptExportType receiptType);

		bool AutoGenerateFormXmlSchema {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		string ReceiptExportName {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		string FormXmlSchema {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		XmlQualifiedName GetXmlSchemaForAttachedForm(Zenleza.OC.Design.Interview.Business.ImportExport.IContentEnvironment<Zenleza.OC.Design.Interview.Business.ImportExport.IContentItem> targetEnvironment, System.Xml.Schema.XmlSchemaSet schemaSet);

		/// <summary>
		/// Method form of the setting that IInfoPathActivity also exposes as the settable
		/// IncludeRootElementInProjectVariables property.
		/// </summary>
		bool GetIncludeRootElementInProjectVariables();

		DataCollectionActivityGenerateReceiptOptions AutoGenerateReceipt {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		string FormXmlExportName {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		ReceiptExportDataInformation ReceiptExportDataInfo {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		bool EnableInterviewSession {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}
	}
}
