/*
 * Contract for an activity that sends a resume link by email. It holds the role to invite, an
 * export type kept as a plain string, and the email subject.
 */
using System.Diagnostics;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	public interface IEmailResumeLinkActivity: IActivity, ISecurityResource
	{

		/// <summary>
		/// Uses the interface-layer IRole, the same role type that IProject manages.
		/// </summary>
		Zenleza.OC.Design.Interview.Interface.Nodes.IRole RoleToInvite {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string ExportType {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string EmailSubject {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}
	}
}
