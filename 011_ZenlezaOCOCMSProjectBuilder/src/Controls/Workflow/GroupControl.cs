/*
 * Shows a workflow group as a container control whose child controls are built from the group's
 * items. The constructor walks the group's Children in order and hands each one to AddItem.
 * AddItem turns a nested group into another GroupControl, so a whole subtree is built by
 * recursion, and turns each known activity type into its matching activity control at the
 * requested position. The group object is kept in Tag and read back through WorkflowGroup.
 */
using System;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using System.Drawing.Drawing2D;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.IconSweatshop;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    class GroupControl : GroupBaseControl
    {
        #region Constructors
        /// <summary>
        /// A tricky constructor: Creates and adds the control to its parent.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="workflowGroup"></param>
        /// <remarks>Caller doesn't need to add control to parent, since control already does that</remarks>
        public GroupControl(ItemContainer parent, IWorkflowGroup workflowGroup)
            : base(parent, workflowGroup)
        {
            #region Build and add items
            // Children are added in collection order, so the child controls appear in the same
            // order as the group's items.
            foreach (IWorkflowItem item in workflowGroup.Children)
            {
                AddItem(item);
            }
            #endregion
        }
        #endregion

        #region WorkflowGroup
        public IWorkflowGroup WorkflowGroup
        {
            // Returns null rather than throwing when Tag holds something other than an
            // IWorkflowGroup.
            get { return this.Tag as IWorkflowGroup; }
        } 
        #endregion

        #region ContainsType
        public override Type ContainsType
        {
            get
            {
                return typeof(IActivity);
            }
        }
        #endregion

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        protected override void AddItem(IWorkflowItem item, int position)
        {
            #region If group
            // A nested group gets its own GroupControl, and that constructor builds the nested
            // group's children in turn, so deep nesting is handled by recursion.
            if (item is IWorkflowGroup)
            {
                InsertAt(position, new GroupControl(this, (IWorkflowGroup)item));
            }
            #endregion
            else
            {
                #region Build control
                ActivityBaseControl control;
                // The checks run in this order and the first matching interface wins, so an item
                // that implements several of these interfaces gets the control for the earliest
                // one listed.
                if (item is ICustomInterviewActivity)
                {
                    control = new CustomInterviewActivityControl(this, (ICustomInterviewActivity)item);
                }
                else if (item is IEmailInvitationActivity)
                {
                    control = new InviteeDetails(this, (IEmailInvitationActivity)item);
                }
                else if (item is IEmailInvitationCommitActivity)
                {
                    control = new InvitationSend(this, (IEmailInvitationCommitActivity)item);
                }
                else if (item is ISigningActivity)
                {
                    control = new SigningStep(this, (ISigningActivity)item);
                }
                else if (item is IInfoPathActivity)
                {
                    control = new InfoPathActivityControl(this, (IInfoPathActivity)item);
                }
                else if (item is IDataSubmitActivity)
                {
                    control = new DataSubmitActivityControl(this, (IDataSubmitActivity)item);
                }
                else
                {
                    // Any item that is neither a group nor one of the six listed activity types
                    // stops the build with this exception.
                    throw new NotSupportedException("Unknown activity added to Group");
                }
                #endregion

                InsertAt(position, control);
            }
        }
    }
}
