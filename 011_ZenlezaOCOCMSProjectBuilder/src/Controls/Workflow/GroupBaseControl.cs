/*
 * Keeps a Group's rows in step with a workflow node and its children. The constructor stores the
 * node in Tag, copies its text and identity path, and subscribes to the node's change events and
 * to its children collection. The handlers turn each add, remove or move into an AddItem at the
 * node's index, a Remove plus Dispose, or a MoveItem. Dispose unsubscribes the same handlers.
 * Derived classes decide how a row is built by implementing AddItem(item, position).
 */
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
    using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
    using Zenleza.OC.Design.Interview.Business.Services;
    using Zenleza.OC.Design.Interview.Business.Nodes;

    public abstract class GroupBaseControl : Group
    {
        /// <summary>
        /// Implementations create the row for item and insert it at position, the node's index
        /// within its parent's Children.
        /// </summary>
        protected abstract void AddItem(IWorkflowItem item, int position);

        #region Constructors

        protected GroupBaseControl(ItemContainer parent, IWorkflowNode workflowGroup) : base(parent)
        {
            if (workflowGroup == null)
                throw new ArgumentNullException("workflowGroup");

            // Dispose finds the node to unsubscribe from through Tag, so replacing WorkflowNode
            // later leaves the first node's handlers attached.
            Tag = workflowGroup;
            Text = workflowGroup.Text;
            PreText = workflowGroup.IdentityPath;
            workflowGroup.TextChanged += phase_TextChanged;
            workflowGroup.IdentityPathChanged += new EventHandler<NodeEventArgs>(workflowGroup_IdentityPathChanged);


            workflowGroup.Children.NodeAdded += Children_NodeAdded;
            workflowGroup.Children.RangeAdded += Children_RangeAdded;
            workflowGroup.Children.NodeRemoved += Children_NodeDeleted;
            workflowGroup.Children.NodeMoved += Children_NodeMoved;
            workflowGroup.Children.RangeMoved += Children_RangeMoved;
        }

        private void workflowGroup_IdentityPathChanged(object sender, NodeEventArgs e)
        {
            this.PreText = e.Node.IdentityPath; 
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the Item cast as an IWorkflowNode.
        /// </summary>
        public IWorkflowNode WorkflowNode
        {
            get { return Tag as IWorkflowNode; }
            set { Tag = value; }
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                WorkflowNode.TextChanged -= phase_TextChanged;
                WorkflowNode.Children.NodeAdded -= Children_NodeAdded;
                WorkflowNode.Children.RangeAdded -= Children_RangeAdded;
                WorkflowNode.Children.NodeRemoved -= Children_NodeDeleted;
                WorkflowNode.Children.NodeMoved -= Children_NodeMoved;
                WorkflowNode.Children.RangeMoved -= Children_RangeMoved;
                WorkflowNode.IdentityPathChanged -= new EventHandler<NodeEventArgs>(workflowGroup_IdentityPathChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Appends at Count, after every current row.
        /// </summary>
        protected virtual void AddItem(IWorkflowItem item)
        {
            AddItem(item, Count);
        }

        private void phase_TextChanged(object sender, EventArgs e)
        {
            Text = WorkflowNode.Text;
        }

        private void Children_NodeAdded(object sender, NodeEventArgs args)
        {
            // The index is read after the add, so the row takes the same position as the node in
            // the collection.
            var position = ((NodeCollection)sender).IndexOf(args.Node);

            AddItem((IWorkflowItem)args.Node, position);
        }

        private void Children_RangeAdded(object sender, NodeRangeEventArgs e)
        {
            if (e.Nodes.Count > 0)
            {
                // Every node in the range is taken to share the first node's parent.
                var nodes = e.Nodes[0].Parent.Children;
                // Keyed by current index, so rows are inserted in ascending order; e.g. nodes at 5
                // and 2 are added at 2, then at 5, so each row lands on its final slot.
                var sorted = new SortedList();

                foreach (IWorkflowItem item in e.Nodes)
                {
                    sorted.Add(nodes.IndexOf(item), item);
                }

                foreach (DictionaryEntry entry in sorted)
                {
                    AddItem((IWorkflowItem)entry.Value, (int)entry.Key);
                }
            }
        }

        /// <summary>
        /// Find the item assocataed with the removed node and remove the item.
        /// </summary>
        /// <param name="args"></param>
        private void Children_NodeDeleted(object sender, NodeEventArgs args)
        {
            // Matches by Tag reference and stops at the first match.
            foreach (Item item in this)
            {
                if (item.Tag == args.Node)
                {
                    Remove(item);
                    // The row goes with its node (an undo makes a new one); kept, it still paints.
                    item.Dispose();
                    break;
                }
            }
        }

        private void Children_NodeMoved(object sender, NodeMovedEventArgs e)
        {
            // FromIndex indexes this group's rows, so the rows must already match the children's
            // order.
            MoveItem(this[e.FromIndex], e.ToIndex);
        }

        private void Children_RangeMoved(object sender, NodeRangeEventArgs e)
        {
            var data = new SortedList(e.Nodes.Count);

            // Layout is held off until every moved row is back in place.
            SubControl.SuspendLayout();

            // Place the items in the list before removing them so they
            // are not accidentily removed from the treecollection.
            foreach (IWorkflowNode node in e.Nodes)
            {
                var item = this[node];
                // The key is each node's index after the move, so the rows are re-placed in
                // ascending order.
                data.Add(node.Parent.Children.IndexOf(node), item);
                SubControl.Controls.Remove(item);
            }

            Item movedItem;
            foreach (DictionaryEntry entry in data)
            {
                movedItem = (Item)entry.Value;
                SubControl.Controls.Add(movedItem);
                // Adding appends the row at the end, and MoveItem then puts it at its new index.
                MoveItem(movedItem, (int)entry.Key);
            }

            SubControl.ResumeLayout();
        }

        #endregion

    }
}
