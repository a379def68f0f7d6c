/*
 * Shows a Phase as a tree node and lets the editor's context menu, move, cut/copy/paste and
 * drag-and-drop code work on that phase. The node's text follows the phase through its OnChange
 * event. Clipboard checks and commands are all built around the wrapped phase. Dropping an
 * ActivitySet onto the node yields a command that moves or copies that set into the phase.
 */
using System;
using System.Windows.Forms;

using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class PhaseTreeNode : TreeNode, IEditableObjectTreeNode, IItemBaseTreeNode, IRelocatableNode, IContextMenuTreeNode, ICutAndPasteItem, IDropTarget
	{
		private Phase _phase;
		private ContextMenuStrip _ctxMenuStrip;

		public Phase Phase
		{
			get { return _phase; }
		}

		public PhaseTreeNode(Phase phase, ContextMenuStrip ctxMenu)
			: base(phase.Text)
		{
			this._phase = phase;
			this._ctxMenuStrip = ctxMenu;

			_phase.OnChange += new EventHandler(_phase_OnChange);
		}

		public object GetObject()
		{
			return this._phase;
		}

		#region IContextMenu
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return this._ctxMenuStrip;
			}
			set
			{
				this._ctxMenuStrip = value;
			}
		}
		#endregion

		#region IItemBaseTreeNode Members

		public ItemBase Item
		{
			get { return _phase; }
		}

		#endregion

		private void _phase_OnChange(object sender, EventArgs e)
		{
			// Keeps the displayed label equal to the phase text whenever the phase reports a
			// change.
			this.Text = _phase.Text;
		}

		#region IRelocatableNode Members
		public bool CanMoveUp
		{
			get
			{
				if (this.Index == 0)
					return false;
				return true;
			}
		}

		public bool CanMoveDown
		{
			get
			{
				if (this.Parent == null)
					return false;
				// The last child of its parent cannot move down, and a node without a parent is
				// reported as unable to move down whatever its index.
				if (this.Index == this.Parent.Nodes.Count - 1)
					return false;
				return true;
			}
		}
		#endregion

		#region ICutAndPasteItem Members

		public OperationInfo CanCut()
		{
			return ItemBaseOperationInfoFactory.Instance.CanCut(_phase);
		}

		public OperationInfo CanCopy()
		{
			return ItemBaseOperationInfoFactory.Instance.CanCopy(_phase);
		}

		public OperationInfo CanPaste()
		{
			return ItemBaseOperationInfoFactory.Instance.CanPaste(_phase);
		}

		public ICommand GetCutCommand()
		{
			return new CutItemBaseCommand(_phase);
		}

		public ICommand GetCopyCommand()
		{
			return new CopyItemBaseCommand(_phase);
		}

		public ICommand GetPasteCommand()
		{
			return new PasteItemBaseCommand(_phase);
		}

		#endregion

		#region IDropTarget Members

		public void SetDropEffects(DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(ActivitySet)))
			{
				// KeyState bit 4 is Shift and bit 8 is Ctrl. Shift is tested first, so with both
				// held a drop moves. With no key held, a move is offered when allowed, and a
				// copy-only source gets None unless Ctrl is held.
				if ((e.KeyState & 4) == 4 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
				{
					//If [Shift] is pressed and Move effect is allowed, the we use a move effect
					e.Effect = DragDropEffects.Move | DragDropEffects.Scroll; //The scroll effect makes the dragimage work if we drag to the top/bottom of the tree
				}
				else if ((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
				{
					//If [Ctrl] is pressed and Copy effect is allowed, the we use a copy effect
					e.Effect = DragDropEffects.Copy | DragDropEffects.Scroll; //The scroll effect makes the dragimage work if we drag to the top/bottom of the tree
				}
				else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
				{
					e.Effect = DragDropEffects.Move | DragDropEffects.Scroll;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				// Only ActivitySet data can be dropped on a phase.
				e.Effect = DragDropEffects.None;
			}
		}


		public ICommand GetDropDataCommand(IDataObject data, DragEventArgs e)
		{
			ActivitySet set = (ActivitySet)data.GetData(typeof(ActivitySet));
			// Move is tested before Copy, matching SetDropEffects; an effect with neither bit set
			// returns null, so the caller gets no command.
			if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
				return new CutPasteItemBaseCommand(set,_phase);
			else if ((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy)
				return new CopyPasteItemBaseCommand(set, _phase);
			else
				return null;
		}

		#endregion
	}
}
