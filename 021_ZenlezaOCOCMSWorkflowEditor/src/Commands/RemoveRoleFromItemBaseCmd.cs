/*
 * Undoable command that removes every ACL entry of one role from an ItemBase and keeps the removed
 * entries so Undo can add them back. The _deletedItems list doubles as the command's state:
 * non-empty means Undo is possible, and empty means Redo is.
 */
using System;
using System.Collections;

using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Shared;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Removes all ACL entries of a role from an ItemBase.
	/// </summary>
	public class RemoveRoleFromItemBaseCmd : IUndoableCommand
	{
		private readonly ItemBase _item;
		private readonly IProjectRole _role;
		private readonly ArrayList _deletedItems = new ArrayList();

		public RemoveRoleFromItemBaseCmd(ItemBase item, IProjectRole role)
		{
			_item = item;
			_role = role;
		}

		#region New IUndoableCommand
		public bool	CanUndo()
		{
			return ( _deletedItems.Count > 0 );
		}

		public void	Undo()
		{
			foreach (AclEntry entry in _deletedItems)
			{
				_item.Acl.Entries.Add(entry);
			}
			_deletedItems.Clear();
		}

		public bool	CanRedo()
		{
			return ( _deletedItems.Count < 1 );
		}

		public void	Redo()
		{
			Execute();
		}

		public void Execute()
		{
			// Matching entries are collected first and removed in a second loop, so Acl.Entries is
			// not changed while it is being enumerated; roles are compared with ==.
			foreach (AclEntry entry in _item.Acl.Entries)
			{
				if (entry.Role == _role)
					_deletedItems.Add( entry );
			}
			foreach (AclEntry entry in _deletedItems)
			{
				_item.Acl.Entries.Remove( entry );
			}
		}

		public bool	ModifiesState
		{ 
			get { return true; }
		}
		#endregion
	}
}
