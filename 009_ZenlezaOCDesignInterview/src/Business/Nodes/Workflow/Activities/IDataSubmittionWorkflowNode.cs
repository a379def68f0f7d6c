/*
 * Node-level contract for data submission: an unsigned form id, a namespace name and URI, OIO XML
 * create, auto-generate, export-name and export-data settings, a transaction XML export name and a
 * single-schema switch. IDataSubmittionActivity inherits it.
 */
using System.Diagnostics;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	public interface IDataSubmittionWorkflowNode: INode
	{

		/// <summary>
		/// Declared unsigned, so a form id can never be negative.
		/// </summary>
		uint FormId {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string Namespace {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string NameSpaceUri {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool CreateOioXml {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool AutoGenerateOioXml {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string OioXmlExportName {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string OioXmlExportData {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string TransactionXmlExportName {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool GenerateSingleSchema {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}
	}
}
