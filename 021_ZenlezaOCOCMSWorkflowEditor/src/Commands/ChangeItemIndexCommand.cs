/*
 * Undoable command that moves a child within its parent's Children list by a relative shift. The
 * constructor computes both the original and the target index and rejects a target outside the
 * list. Because of that check, Execute and Undo never test bounds.
 */
using System;
using Zenleza.OC.Core;
using LocalizationFacade = Zenleza.OC.OCMS.Localization.ResourceFacade;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	class ChangeItemIndexCommand: Zenleza.OC.Design.Common.LegacyFramework.IUndoableCommand
	{
		public ChangeItemIndexCommand(ItemBase parent, ItemBase child, int shift)
		{
			_parent = parent;
			_child = child;
			_shift = shift;
			_originalIdx = _parent.Children.IndexOf(_child);
			// The constructor range-checks this target. With three children, shifting index 0 by
			// -1 gives -1 and shifting index 2 by +1 gives 3, and both throw ArgumentException.
			_newIndex = _originalIdx + _shift;
			
			if (_newIndex < 0)
				throw new ArgumentException(LocalizationFacade.Instance.GetMessage("err_msg_cannot_reduce_idx_below_zero"), "");
			if (_newIndex >= (_parent.Children.Count))
				throw new ArgumentException(LocalizationFacade.Instance.GetMessage("err_msg_cannot_increase_idx_beyond_max"), "");
		}

		public bool CanUndo()
		{
			return true;
		}

		public void Undo()
		{
			_parent.Children.Remove(_child);
			_parent.Children.Insert(_originalIdx, _child);
		}

		public bool CanRedo()
		{
			return true;
		}

		public void Redo()
		{
			Execute();
		}

		public void Execute()
		{
			// Removing first shortens the list, so inserting at _newIndex leaves the child exactly
			// there. For example, [A,B,C] with B shifted +1 becomes [A,C] and then [A,C,B].
			_parent.Children.Remove(_child);
			_parent.Children.Insert(_newIndex, _child);
		}

		public bool ModifiesState
		{
			get { return true; }
		}
	

		private int _originalIdx;
		private int _newIndex;
		private int _shift;
		private ItemBase _parent;
		private ItemBase _child;
	}
}
