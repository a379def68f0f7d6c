/*
 * Routes a workflow node to a chain of overridable hooks, one for each interface the node is
 * viewed as. Each public Visit method first calls the hook for its own exact type, then hooks for
 * more and more general interfaces, and ends with INode. Each call's static type picks the
 * overload at compile time; the node's runtime type does not. Every hook is empty, so a subclass
 * overrides only the ones it needs and receives them in this fixed order.
 */
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Conversion
{
    /// <summary>
    /// The class can be used without overrides, in which case every visit does nothing.
    /// </summary>
    public class WorkflowNodeVisitorBase : IWorkflowNodeVisitor
    {
        public void VisitGroup(IWorkflowGroup group)
        {
            Visit(group);
            // When the node does not implement the target interface, `as` yields null. The hook is
            // still called, so an override must accept a null argument.
            Visit(group as IWorkflowItem);
            Visit(group as ISecurityResource);
            Visit(group as IWorkflowNode);
            Visit(group as INode);
        }

        public void VisitProject(IProject project)
        {
            Visit(project);
            // A project goes through the IRootnode hook instead of the IWorkflowItem hook, so item
            // hooks never fire from this method.
            Visit(project as IRootnode);
            Visit(project as ISecurityResource);
            Visit(project as IWorkflowNode);
            Visit(project as INode);
        }

        public void VisitInterviewActivity(Interface.Nodes.Workflow.Activities.ICustomInterviewActivity activity)
        {
            Visit(activity);
            Visit(activity as IDataCollectionActivity);
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        public void VisitInvitationBeginActivity(Interface.Nodes.Workflow.Activities.IEmailInvitationActivity activity)
        {
            Visit(activity);
            Visit(activity as IDataCollectionActivity);
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        public void VisitInvitationCommitActivity(
            Interface.Nodes.Workflow.Activities.IEmailInvitationCommitActivity activity)
        {
            Visit(activity);
            // Unlike the invitation begin activity, the commit activity skips the
            // IDataCollectionActivity hook.
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        public void VisitSigningActivity(ISigningActivity activity)
        {
            Visit(activity);
            // For signing, the submission activity hook runs before the submission workflow node
            // hook; VisitDataSubmitActivity uses the reverse order.
            Visit(activity as IDataSubmittionActivity);
            Visit(activity as IDataSubmittionWorkflowNode);
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        public void VisitCommitTransactionActivity(Interface.Nodes.Workflow.Activities.ICommitTransactionActivity activity)
        {
            Visit(activity);
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        public void VisitTransaction(Interface.Nodes.Workflow.ITransaction transaction)
        {
            // Transactions get no ISecurityResource hook and no IActivity hook.
            Visit(transaction);
            Visit(transaction as IDataSubmittionWorkflowNode);
            // This is a direct cast, not `as`. A transaction that does not implement IWorkflowItem
            // throws InvalidCastException here, after the first two hooks have already run.
            Visit((IWorkflowItem)transaction);
            Visit(transaction as IWorkflowNode);
            Visit(transaction as INode);
        }

        public void VisitInfoPathActivity(IInfoPathActivity activity)
        {
            Visit(activity);
            Visit(activity as IDataCollectionActivity);
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        public void VisitDataSubmitActivity(IDataSubmitActivity activity)
        {
            Visit(activity);
            Visit(activity as IDataSubmittionWorkflowNode);
            Visit(activity as IDataSubmittionActivity);
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        public void VisitEmailResumeLinkActivity(IEmailResumeLinkActivity activity)
        {
            // The resume link activity goes from its own hook straight to IActivity, with no data
            // collection or submission hook.
            Visit(activity);
            Visit(activity as IActivity);
            Visit(activity as IWorkflowItem);
            Visit(activity as ISecurityResource);
            Visit(activity as IWorkflowNode);
            Visit(activity as INode);
        }

        /// <summary>
        /// These hooks are empty defaults. Overriding one affects every public method that reaches
        /// it. For example, Visit(INode) fires once, always last, for each call of any of the
        /// eleven public methods.
        /// </summary>
        protected virtual void Visit(IInfoPathActivity activity)
        {
        }

        protected virtual void Visit(Interface.Nodes.Workflow.ITransaction transaction)
        {
        }

        protected virtual void Visit(INode node)
        {
        }

        protected virtual void Visit(IWorkflowNode node)
        {
        }

        protected virtual void Visit(IWorkflowItem node)
        {
        }

        protected virtual void Visit(IWorkflowGroup group)
        {
        }

        protected virtual void Visit(IProject project)
        {
        }

        protected virtual void Visit(IRootnode project)
        {
        }

        /// <summary>
        /// Reached from the eight activity entry points, but not from group, project or transaction
        /// visits.
        /// </summary>
        protected virtual void Visit(IActivity activity)
        {
        }

        protected virtual void Visit(IDataCollectionActivity activity)
        {
        }

        protected virtual void Visit(IDataSubmittionActivity activity)
        {
        }

        protected virtual void Visit(Interface.Nodes.Workflow.Activities.ICustomInterviewActivity activity)
        {
        }

        protected virtual void Visit(Interface.Nodes.Workflow.Activities.IEmailInvitationActivity activity)
        {
        }

        protected virtual void Visit(Interface.Nodes.Workflow.Activities.IEmailInvitationCommitActivity activity)
        {
        }

        protected virtual void Visit(ISigningActivity activity)
        {
        }

        protected virtual void Visit(IDataSubmitActivity activity)
        {
        }

        protected virtual void Visit(Interface.Nodes.Workflow.Activities.ICommitTransactionActivity activity)
        {
        }

        /// <summary>
        /// Called from every public method except VisitTransaction.
        /// </summary>
        protected virtual void Visit(ISecurityResource node)
        {
        }

        /// <summary>
        /// Reached only from signing, data submit and transaction visits.
        /// </summary>
        protected virtual void Visit(IDataSubmittionWorkflowNode node)
        {
        }

        protected virtual void Visit(IEmailResumeLinkActivity node)
        {
        }
    }
}
