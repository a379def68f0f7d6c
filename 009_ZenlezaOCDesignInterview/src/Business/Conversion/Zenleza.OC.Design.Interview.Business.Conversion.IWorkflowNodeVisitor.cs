/*
 * Declares a visitor over workflow nodes, with one Visit method for each node kind: the project,
 * groups, transactions and each activity interface. An implementation supplies handling for every
 * kind, and the caller picks the method that matches the node's interface.
 */
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Conversion
{
	public interface IWorkflowNodeVisitor
	{
		void VisitGroup(IWorkflowGroup group);
		void VisitProject(IProject project);
		void VisitInterviewActivity(ICustomInterviewActivity activity);
        void VisitInvitationBeginActivity(IEmailInvitationActivity activity);
		void VisitInvitationCommitActivity(IEmailInvitationCommitActivity activity);
		void VisitSigningActivity(ISigningActivity activity);
		void VisitCommitTransactionActivity(ICommitTransactionActivity activity);
		void VisitTransaction(ITransaction transaction);
		void VisitInfoPathActivity(IInfoPathActivity activity);
		void VisitDataSubmitActivity(IDataSubmitActivity activity);
		void VisitEmailResumeLinkActivity(IEmailResumeLinkActivity activity);
	}
}
