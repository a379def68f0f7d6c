/*
 * Deletes a role from its project and from every access list that holds it. The project's own ACL
 * is handled first, then each descendant item with an ACL, each through a
 * RemoveRoleFromItemBaseCmd kept in execution order. Undo reinserts the role at its old index and
 * undoes those commands from last to first.
 */
using System;
using System.Collections;

using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that deletes a <see cref="ProjectRole"/> instance from the specified
	/// <see cref="Project"/> instance.
	/// </summary>
	public class RemoveRoleCommand : IUndoableCommand
	{
		#region Privates
		private readonly Project _prj;
		private readonly ProjectRole _role;
		private readonly ArrayList _removeCommands = new ArrayList();
		/// <summary>
		/// Stays -1 until Execute, so CanUndo and CanRedo report false before the command has run.
		/// </summary>
		private int _idx = (-1);
		#endregion

		/// <summary>
		/// Creates a new <see cref="RemoveRoleCommand"/> instance.
		/// </summary>
		/// <param name="role">role to remove.</param>
		public RemoveRoleCommand( ProjectRole role )
		{
			_role = role;
			_prj = (Project)role.Owner;
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			return ( _idx > -1 );
		}

		/// <inheritdoc/>
		public void Undo()
		{
			_prj.Roles.Insert( _idx, _role );
			for ( int i=_removeCommands.Count-1;i>=0;i-- )
			{
				((RemoveRoleFromItemBaseCmd) _removeCommands[i]).Undo();
			}
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return ( _idx > -1 );
		}

		/// <inheritdoc/>
		public void Redo()
		{
			// Redo also walks the commands from last to first, the same order Undo uses.
			_prj.Roles.Remove( _role );
			for ( int i=_removeCommands.Count-1;i>=0;i-- )
			{
				((RemoveRoleFromItemBaseCmd) _removeCommands[i]).Redo();
			}
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			if (_prj.Acl != null)
			{
				RemoveRoleFromItemBaseCmd rolePrjCmd = new RemoveRoleFromItemBaseCmd(_prj, _role);
				_removeCommands.Add(rolePrjCmd);
				rolePrjCmd.Execute();
			}
			// Read before Remove so Undo can put the role back at the same position.
			_idx = _prj.Roles.IndexOf( _role );
			_prj.Roles.Remove( _role );
			removeRoleFromItem( _prj );
		}

		/// <inheritdoc/>
		public bool ModifiesState
		{
			get 
			{
				return true;
			}
		}
		#endregion

		#region Private Methods

		private void removeRoleFromItem( IItemBase parent )
		{
			RemoveRoleFromItemBaseCmd roleItemCmd;
		
			foreach ( ItemBase item in parent.Children )
			{
				// Children are processed before their parent item, so commands are recorded in
				// depth-first, child-first order.
				removeRoleFromItem( item );
				if (item.Acl != null)
				{
					roleItemCmd = new RemoveRoleFromItemBaseCmd(item, _role);
					_removeCommands.Add(roleItemCmd);
					roleItemCmd.Execute();
				}
			}
		}
		#endregion

	}
}
