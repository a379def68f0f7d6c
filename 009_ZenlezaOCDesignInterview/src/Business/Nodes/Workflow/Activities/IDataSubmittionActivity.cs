/*
 * Contract for an activity that submits the data of several linked data-collection activities. Its
 * export settings come in families that pair a create or auto-generate setting with an export name
 * and export data: aggregate, sign data and receipt. The CSS and logo URLs each have a
 * StringSource property beside a literal property and a variable-name property. Form id, namespace
 * and OIO XML settings are inherited from IDataSubmittionWorkflowNode, so they are shared with
 * other submission nodes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	public interface IDataSubmittionActivity: IActivity, IDataSubmittionWorkflowNode
	{

		/// <summary>
		/// Can be replaced as a whole, while AddDataCollectionActivity and
		/// RemoveDataCollectionActivity change it one activity at a time.
		/// </summary>
		IEnumerable<IDataCollectionActivity> DataCollectionActivities {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}
		
		void AddDataCollectionActivity(IDataCollectionActivity activity);
		
		void RemoveDataCollectionActivity(IDataCollectionActivity activity);

		string AggregateExportName {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool AutoGenerateAggregate {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string AggregateExportData {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool CreateSignData {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool AutoGenerateSignData {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string SignDataExportName {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string SignDataExportData {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool CreateReceipt {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		/// <summary>
		/// Typed GenerateReceiptType here, unlike the DataCollectionActivityGenerateReceiptOptions
		/// property of the same name on IDataCollectionActivity.
		/// </summary>
		GenerateReceiptType AutoGenerateReceipt {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string ReceiptExportName {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		ReceiptExportDataInformation ReceiptExportData {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		/// <summary>
		/// Sits beside CssUrl and CssUrlVariable, one a literal and one a variable name;
		/// LogoUrlSource, LogoUrlLiteral and LogoUrlVariable follow the same layout.
		/// </summary>
		StringSource CssUrlSource {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string CssUrl {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string CssUrlVariable {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		StringSource LogoUrlSource {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string LogoUrlLiteral {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string LogoUrlVariable {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		ReceiptFormatType ReceiptOutputFormat {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}

		IEnumerable<string> CollectionIdVariableNames {
			[System.Diagnostics.DebuggerStepThrough()]
			get;
			[System.Diagnostics.DebuggerStepThrough()]
			set;
		}
	}
}
