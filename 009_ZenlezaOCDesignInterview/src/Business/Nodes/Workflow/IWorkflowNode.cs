/*
 * Base contract for workflow nodes: it accepts a visitor, holds script ids with a ScriptBehaviour
 * of Extend or Override, supplies script arguments as key-value pairs, carries custom data, and
 * can apply or remove templates.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;


namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	public interface IWorkflowNode: INode, IIconable, IPropertyDisplayable
	{
		void Accept(IWorkflowNodeVisitor nodeVisitor);

		/// <summary>
		/// Has no setter, so callers change the collection itself rather than replacing it.
		/// </summary>
		ContentIdCollection Scripts {
			[System.Diagnostics.DebuggerStepThrough]
			get;
		}

		ScriptBehaviour ScriptBehaviour {
			[System.Diagnostics.DebuggerStepThrough]
			get;
			[System.Diagnostics.DebuggerStepThrough]
			set;
		}

		IEnumerable<KeyValuePair<string, string>> GetScriptArguments();


		CustomDataCollection CustomData {
			[System.Diagnostics.DebuggerStepThrough]
			get;
			[System.Diagnostics.DebuggerStepThrough]
			set;
		}

		void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite);

		void RemoveTemplates();
	}
}
