/*
 * Data-collection activity that is also a form-data node. It adds a settable flag for including
 * the form's root element in project variables and a method that returns the base directory of its
 * resources.
 */
using System.Diagnostics;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	public interface IInfoPathActivity: IDataCollectionActivity, IFormdataNode
	{
		bool IncludeRootElementInProjectVariables {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string GetResourcesBaseDir();
	}
}
