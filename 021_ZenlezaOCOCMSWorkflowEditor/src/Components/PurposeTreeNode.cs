/*
 * Wraps a Purpose object as a tree node that shows the purpose's text, carries a caller-supplied
 * context menu, sorts by label ignoring case and answers the edit-menu queries. The wrapped
 * Purpose comes back through GetObject and the Purpose property, cut and copy commands are built
 * around it, and the paste check asks the clipboard facade about that same purpose.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;


using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;



namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
    public class PurposeTreeNode: TreeNode,IEditableObjectTreeNode, IComparable, IContextMenuTreeNode,
         ICutAndPasteItem
    {
        private Purpose _purpose;
        private ContextMenuStrip _ctxMenuStrip;
        public Purpose Purpose
        {
            get
            {
                return _purpose;
            }
        }
        /// <summary>
        /// Built with the culture that is current when the node is created, so a later culture
        /// change does not alter how this node sorts.
        /// </summary>
        private CaseInsensitiveComparer _comparer = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);
        /// <summary>
        /// The label is copied from purpose.Text once here and nothing in this class refreshes it;
        /// a null purpose throws before either field is set.
        /// </summary>
        public PurposeTreeNode(Purpose purpose, ContextMenuStrip ctxMenu)
            :base(purpose.Text)
        {
            _purpose = purpose;
            _ctxMenuStrip = ctxMenu;
        }

        #region IEditableObjectTreeNode Members

        public object GetObject()
        {
            return _purpose;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders nodes by label without regard to case, so "Budget" and "budget" give 0; an
        /// argument that is not a PurposeTreeNode throws InvalidCastException, and null fails when
        /// node.Text is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            PurposeTreeNode node = (PurposeTreeNode)obj;
            return _comparer.Compare(Text,node.Text);
        }

        #endregion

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

        #region ICutAndPasteItem Members

        public OperationInfo CanCut()
        {
            return new OperationInfo(false,string.Empty,string.Empty,
                    ResourceFacade.Instance.GetString("Menu.Edit.Cut"));
        }

        public OperationInfo CanCopy()
        {
            return new OperationInfo(false,string.Empty,string.Empty,
                    ResourceFacade.Instance.GetString("Menu.Edit.Copy"));
        }

        public OperationInfo CanPaste()
        {
            return new OperationInfo(ClipboardFacade.Instance.CanPaste(_purpose), string.Empty, string.Empty, ResourceFacade.Instance.GetString("Menu.Edit.Paste"));
        }

        public ICommand GetCutCommand()
        {
            return new CutPurposeCommand(Purpose );
        }

        public ICommand GetCopyCommand()
        {
            return new CopyPurposeCommand(Purpose);
        }

        public ICommand GetPasteCommand()
        {
            return null;
        }

        #endregion
    }
}
