/*
 * Renames a named entity through an undoable command. Execute refuses a name that a sibling
 * already uses, remembers the old name, and applies the new one. Undo restores the old name, and
 * Redo sets the new one again.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	class ChangeItemNameCommand : IUndoableCommand
	{
		private NamedEntity _item;
		private string _newName;
		private string _oldName;

		public ChangeItemNameCommand(NamedEntity item, string newName)
		{
			_item = item;
			_newName = newName;
		}

		#region IUndoableCommand Members

		public bool CanUndo()
		{
			return true;
		}

		public void Undo()
		{
			 _item.Name = _oldName;
		}

		#endregion

		#region ICommand Members

		public bool CanRedo()
		{
			return true;
		}

		public void Redo()
		{
			_item.Name = _newName;
		}

		public void Execute()
		{
            // The duplicate check runs only on the first execution; Redo assigns the name without
            // repeating it.
            bool exists = IsDuplicateName(_item, _newName);
            if (exists)
            {
                throw new InvalidOperationException(String.Format("It is not possible to rename an item with an already existing name. The name '{0}' is already in use.", _newName));
            }
            // The old name is stored only after the check passes, so a refused rename leaves the
            // item and this command's state untouched.
            _oldName = _item.Name;
			_item.Name = _newName;
		}

        /// <summary>
        /// The check counts as a duplicate only a different sibling under the same parent, compared
        /// case-insensitively. For example, with a sibling named "Phase1", the new name "PHASE1"
        /// gives true. Items that are not ItemBase, or that have no parent, never count as
        /// duplicates.
        /// </summary>
        internal static bool IsDuplicateName(NamedEntity item, string newName)
        {
            // Check if the item has a parent
            if (item is ItemBase && (item as ItemBase).Parent != null)
            {
                // Check if name exists in the other siblings
                foreach (ItemBase sibling in (item as ItemBase).Parent.Children)
                {
                    // The item itself is skipped, so renaming an item to a case variant of its own
                    // name is allowed.
                    if (sibling != item)
                    {
                        if (sibling.Name.ToLower() == newName.ToLower())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

		public bool ModifiesState
		{
			get { return false; }
		}
		#endregion
	}
}
