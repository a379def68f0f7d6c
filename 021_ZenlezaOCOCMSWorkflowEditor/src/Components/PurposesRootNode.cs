/*
 * Represents a Project in the tree as a node that accepts purposes: clipboard paste and
 * drag-and-drop of a PurposeTreeNode both yield commands aimed at the held project. Cut and copy
 * report false and return no command. During a drag, SetDropEffects picks an effect from the held
 * keys and the allowed effects, and GetDropDataCommand then turns the effect found in e.Effect
 * into a move or copy command.
 */
using System.Text;
using System.Windows.Forms;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
    public class PurposesRootNode :ContextMenuTreeNode, ICutAndPasteItem, IDropTarget
    {
        /// <summary>
        /// Bit values of DragEventArgs.KeyState: 4 is set while Shift is held and 8 while Ctrl is
        /// held.
        /// </summary>
        private const int ShiftKeyState = 4;
        private const int ControlKeyState = 8;

        private Project _prj;
        public PurposesRootNode(ContextMenuStrip ctxMenu, Project project)
            :base (ctxMenu,"Purposes")
        {
            _prj = project;
        }

        public Project Project
        {
            get { return _prj; }
        }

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
            return new OperationInfo(ClipboardFacade.Instance.CanPaste(_prj),string.Empty ,string.Empty,
                ResourceFacade.Instance.GetString("Menu.Edit.Paste"));
        }

        public ICommand GetCutCommand()
        {
            return null;
        }

        public ICommand GetCopyCommand()
        {
            return null;
        }

        public ICommand GetPasteCommand()
        {
            return new PastePurposeCommand(_prj);
        }

        #endregion

        #region IDropTarget Members

        /// <summary>
        /// Priority is Shift-move, then Ctrl-copy, then a plain move, and a key only counts if its
        /// effect is allowed. For example, Ctrl held with only Move allowed falls through to Move,
        /// and Shift plus Ctrl with both allowed gives Move because Shift is tested first. Data
        /// that is not a PurposeTreeNode gets None.
        /// </summary>
        public void SetDropEffects(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(PurposeTreeNode)))
            {
                if ((e.KeyState & ShiftKeyState) == ShiftKeyState
                    &&
                    (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                if ((e.KeyState & ControlKeyState) == ControlKeyState
                    &&
                    (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    e.Effect = DragDropEffects.Copy;
                    return;
                }

                if ( (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.None;
        }


        /// <summary>
        /// Expects data to hold a PurposeTreeNode, the only case in which SetDropEffects picks an
        /// effect other than None; other data makes GetData return null and the Purpose access
        /// throw. Move is tested before Copy, and an effect of None returns null.
        /// </summary>
        public ICommand GetDropDataCommand(IDataObject data, DragEventArgs  e)
        {
            Purpose draggedPurpose = ((PurposeTreeNode)data.GetData(typeof(PurposeTreeNode))).Purpose;
            if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                return new CutPastePurposeCommand(draggedPurpose,_prj);
            }
            else if ((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                return new CopyPastePurposeCommand(draggedPurpose, _prj);
            }
            return null;
        }
        #endregion
    }
}
