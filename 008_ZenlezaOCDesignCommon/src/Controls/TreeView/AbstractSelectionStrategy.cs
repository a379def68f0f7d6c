using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls.TreeView
{
    /// <summary>
    /// Base of the selection strategies of the MultiSelectTreeView. A strategy decides, before and
    /// after the native selection, which nodes the shared SelectedNodes collection holds.
    /// </summary>
    internal abstract class AbstractSelectionStrategy
    {
        private readonly TreeNodeCollection _selectedNodes;

        /// <summary>
        /// The strategy works on the view's own collection; primarySelection is the first anchor.
        /// </summary>
        protected AbstractSelectionStrategy(TreeNodeCollection selectedNodes, TreeNode primarySelection)
        {
            _selectedNodes = selectedNodes;
            FirstNode = primarySelection;
        }

        public event EventHandler SelectionChanged;

        public TreeNodeCollection SelectedNodes
        {
            get { return _selectedNodes; }
        }

        /// <summary>
        /// The anchor node that range selections start from.
        /// </summary>
        public TreeNode FirstNode { get; set; }

        /// <summary>
        /// Returns true to cancel the native selection of the node.
        /// </summary>
        public abstract bool DoBeforeSelect(TreeNode node, bool bControl, bool bShift);

        public abstract void DoAfterSelect(TreeNode node, bool bControl, bool bShift);

        protected void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// True when parent is an ancestor of child (not the node itself).
        /// </summary>
        protected static bool IsParent(TreeNode parent, TreeNode child)
        {
            if (parent == null || child == null)
            {
                return false;
            }
            for (TreeNode node = child.Parent; node != null; node = node.Parent)
            {
                if (node == parent)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
