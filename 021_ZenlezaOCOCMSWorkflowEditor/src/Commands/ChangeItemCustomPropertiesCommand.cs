/*
 * Undoable command that replaces an item's CustomProperties string. The old value is read in the
 * constructor, so the command must be built just before it runs. Execute and Redo write the new
 * value, and Undo writes back the value captured at construction.
 */
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Exceptions;

using LocalizationFacade = Zenleza.OC.OCMS.Localization.ResourceFacade;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands {
	class ChangeItemCustomPropertiesCommand: IUndoableCommand {
		private ItemBase _item;
		private string _newValue;
		private string _oldValue;

		public ChangeItemCustomPropertiesCommand(ItemBase item, string newValue) {
			_item = item;
			_newValue = newValue;
			_oldValue = _item.CustomProperties;
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_item.CustomProperties = _oldValue;
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_item.CustomProperties = _newValue;
		}

		public bool ModifiesState {
			get { return true; }
		}
	}
}
