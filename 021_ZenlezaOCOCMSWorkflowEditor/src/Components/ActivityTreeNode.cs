/*
 * Shows a workflow Activity as a WinForms tree node and keeps the node's label in step with the
 * activity's Text through its OnChange event. Cut, copy and paste checks go to
 * ItemBaseOperationInfoFactory, and the operations come back as command objects built around the
 * wrapped activity for the caller to run. Drag-and-drop takes two steps: SetDropEffects picks an
 * effect while an Action is dragged over the node, then GetDropDataCommand turns that effect into
 * a move or copy command targeting this activity. Position checks tell whether the node can shift
 * within its siblings.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Design.Common.LegacyFramework;

using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
    public class ActivityTreeNode : TreeNode, IEditableObjectTreeNode, IItemBaseTreeNode, IRelocatableNode, IContextMenuTreeNode, ICutAndPasteItem, IDropTarget
    {
        /// <summary>
        /// The wrapped activity, which GetObject and Item also return, so all three give the same
        /// instance.
        /// </summary>
        private Activity _activity;
        public Activity Activity { get { return _activity; } }        

        /// <summary>
        /// The menu shown for this node, supplied by the creator and replaceable through the
        /// ContextMenuStrip setter.
        /// </summary>
        private ContextMenuStrip _ctxMenuStrip;

        /// <summary>
        /// The label starts as the activity's Text, and the OnChange subscription keeps it current
        /// after that.
        /// </summary>
        public ActivityTreeNode(Activity activity, ContextMenuStrip ctxMenu): base(activity.Text)
        {
            _activity = activity;
            _ctxMenuStrip = ctxMenu;
            _activity.OnChange += new EventHandler(_activity_OnChange);
        }

        public object GetObject()
        {
            return _activity;
        }

        #region IItemBaseTreeNode Members

        public Zenleza.OC.Core.ItemBase Item
        {
            get { return _activity; }
        }

        #endregion

        #region IRelocatableNode Members

        /// <summary>
        /// True for any node that is not first among its siblings, so a node at index 0 cannot move
        /// up.
        /// </summary>
        public bool CanMoveUp
        {
            get
            {
               if (Index == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A node with no parent reports false; otherwise the result is false only for the last of
        /// its parent's nodes, for example index 2 of 3.
        /// </summary>
        public bool CanMoveDown
        {
            get
            {
                if (Parent == null)
                {
                    return false;
                }
                if (Index == Parent.Nodes.Count - 1)
                {
                    return false;
                }
                return true;
            }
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

        /// <summary>
        /// Copies the activity's new Text onto the node label each time the activity raises
        /// OnChange.
        /// </summary>
        private void _activity_OnChange(object sender, EventArgs e)
        {
            Text = _activity.Text;
        }

        #region ICutAndPasteItem Members

        public OperationInfo CanCut()
        {
            return ItemBaseOperationInfoFactory.Instance.CanCut(_activity);
        }

        public OperationInfo CanCopy()
        {
            return ItemBaseOperationInfoFactory.Instance.CanCopy(_activity);
        }

        public OperationInfo CanPaste()
        {
            return ItemBaseOperationInfoFactory.Instance.CanPaste(_activity);
        }

        /// <summary>
        /// Each call builds a new command, and nothing runs until the caller executes it.
        /// </summary>
        public ICommand GetCutCommand()
        {
            return new CutItemBaseCommand(_activity);
        }

        public ICommand GetCopyCommand()
        {
            return new CopyItemBaseCommand(_activity);
        }

        public ICommand GetPasteCommand()
        {
            return new PasteItemBaseCommand(this._activity);
        }

        #endregion

        #region IDropTarget Members

        /// <summary>
        /// Only Core.Action data can drop here, and anything else gets None. KeyState bit 4 is
        /// Shift and bit 8 is Ctrl: Shift asks for Move and Ctrl for Copy, each only if the source
        /// allows it, and otherwise Move is the default when allowed, else None. Example: with Ctrl
        /// held and the source allowing Copy|Move, the result is Copy.
        /// </summary>
        public void SetDropEffects(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Zenleza.OC.Core.Action)))
            {
                if ((e.KeyState & 4) == 4
                    && ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move))
                {
                    e.Effect = DragDropEffects.Move;
                }
                else if ((e.KeyState & 8) == 8
                          && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Reads the dragged Action and pairs it with this activity as the target. Move is tested
        /// first, so an effect carrying both flags gives a cut-paste, and None gives null.
        /// </summary>
        public ICommand GetDropDataCommand(System.Windows.Forms.IDataObject data, DragEventArgs e)
        {
            Zenleza.OC.Core.Action item = (Zenleza.OC.Core.Action)data.GetData(typeof(Zenleza.OC.Core.Action));           

            if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                return new CutPasteItemBaseCommand(item, this._activity);
            }
            else if ((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                return new CopyPasteItemBaseCommand(item, this._activity);
            }
            else 
            { 
                return null;
            }
            
        }

        #endregion
    }
}
