/*
 * Undoable commands that detach a child item from its parent and attach a new child. Removal also
 * deletes every predecessor and successor link of the removed child. It does this through the
 * link-removal commands in ItemBaseCommands, bundled into one AggregateCommand so that Undo can
 * bring the links back. Adding does not insert into Children directly; instead it calls the
 * child's InitNew with the owning project and the parent.
 */
using System;
using System.Collections;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Exceptions;

using LocalizationFacade = Zenleza.OC.OCMS.Localization.ResourceFacade;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands {

	class RemoveItemFromItemCommand: IUndoableCommand {
		private ItemBase _parent;
		private ItemBase _child;
		private int _idx;
		/// <summary>
		/// Built on the first Execute and kept afterwards, so later Redo calls replay the same link
		/// removals instead of scanning the links again.
		/// </summary>
		AggregateCommand aggCmd = null;

		public RemoveItemFromItemCommand(ItemBase parent, ItemBase item) {
			_child = item;
			_parent = parent;
			_idx = _parent.Children.IndexOf(_child);
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			// The child goes back to the index captured at construction before its links are
			// restored.
			_parent.Children.Insert(_idx, _child);
			if (aggCmd != null)
				aggCmd.Undo();
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_parent.Children.Remove(_child);
			if (aggCmd != null) {
				aggCmd.Redo();
				return;
			}

			// All removal commands are created before any of them runs, so the Predecessors and
			// Successors collections are not changed while they are being enumerated.
			ArrayList temp = new ArrayList();
			foreach (PredecessorRef refItem in _child.Predecessors) {
				temp.Add(new Zenleza.OC.OCMS.WorkflowEditor.Commands.RemoveItemBasePredecessorCommand(_child, refItem));
			}
			foreach (PredecessorRef refItem in _child.Successors) {
				temp.Add(new RemoveItemBaseSuccessorCommand(_child, refItem));
			}
			aggCmd = new AggregateCommand(temp.ToArray(typeof(IUndoableCommand)) as IUndoableCommand[], true);
			aggCmd.Execute();
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}
	}

	class AddItemToItemCommand: IUndoableCommand {
		private ItemBase _parent;
		private ItemBase _child;
		private int _idx;

		public AddItemToItemCommand(ItemBase parent, ItemBase item) {
			_child = item;
			_parent = parent;
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_parent.Children.Remove(_child);
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			_parent.Children.Insert(_idx, _child);
		}

		public void Execute() {
			// A Project parent is passed as both the owner and the parent; any other parent passes
			// its own Owner.
			if (_parent is Project) // project root item 
				_child.InitNew((Shared.IProject)_parent, (Shared.IItemBase)_parent);
			else
				_child.InitNew(_parent.Owner, (Shared.IItemBase)_parent);

			if (_child is Activity)
				(_child as Activity).StaticData["CachingEnabled"] = "false";
			// The index is read after InitNew so that Undo and Redo can remove and reinsert the
			// child at that position.
			_idx = _parent.Children.IndexOf(_child);
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}
	}
}
