/*
 * Contract for workflow activities: a workflow item and security resource that carries an
 * interview id and answers whether auto-close should be attempted.
 */
using System.Diagnostics;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	public interface IActivity: IWorkflowItem, ISecurityResource
	{
		ContentId InterviewId {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool GetAttemptAutoClose();
	}
}
