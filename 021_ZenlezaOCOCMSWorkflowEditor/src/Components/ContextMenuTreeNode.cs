/*
 * A plain tree node that holds no item; its one addition is a context menu passed in at
 * construction, returned through the ContextMenuStrip override and replaceable through its setter.
 */
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
    public class ContextMenuTreeNode : TreeNode, IContextMenuTreeNode
    {
        private ContextMenuStrip _ctxMenuStrip;

        public ContextMenuTreeNode(ContextMenuStrip ctxMenu, string text)
            : base(text)
        {
            _ctxMenuStrip = ctxMenu;
        }

        #region IContextMenuTreeNode Members

        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return _ctxMenuStrip;
            }
            set
            {
                _ctxMenuStrip = value;
            }
        }

        #endregion
    }
}
