using System;

using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that adds a new <see cref="ProjectRole"/> instance
	/// to the specified <see cref="Project"/> instance.
	/// </summary>
	public class AddRoleCommand : IUndoableCommand
	{
		#region Privates

		/// <summary>
		/// Shared by all instances to number generated names. Undo decrements it and Redo
		/// increments it, so the next default name reuses a freed number.
		/// </summary>
		private static int _newCnt = 0;
		private readonly Project _prj;
		private readonly ProjectRole _role;
		private int _idx = (-1);

		#endregion

		/// <summary>
		/// Creates a new <see cref="AddRoleCommand"/> instance.
		/// </summary>
		/// <param name="prj"><see cref="Project"/> instance.</param>
		public AddRoleCommand( Project prj )
			: this( prj, null )
		{
		}

		/// <summary>
		/// Creates a new <see cref="AddRoleCommand"/> instance.
		/// </summary>
		/// <param name="prj"><see cref="Project"/> instance.</param>
		/// <param name="name">name attribute of the new <see cref="ProjectRole"/> instance.</param>
		public AddRoleCommand( Project prj, string name )
		{
			_prj = prj;
			_role = new ProjectRole();
			++_newCnt;
			if ( name == null )
			{
				// The default name is the localized prefix plus the counter with spaces removed;
				// for example "New role" and 3 give "Newrole3".
				name = Zenleza.OC.OCMS.Localization.ResourceFacade.Instance.GetString( "name_new_role" ) + _newCnt;
				name = name.Replace( " ", "" );
			}
			_role.Name = name;
			_role.Text = name;
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			// _idx stays -1 until Execute records the role's position, so Undo and Redo require a
			// prior Execute.
			return ( _idx > -1 );
		}

		/// <inheritdoc/>
		public void Undo()
		{
			_prj.Roles.Remove( _role );
			--_newCnt;
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return ( _idx > -1 );
		}

		/// <inheritdoc/>
		public void Redo()
		{
			_prj.Roles.Insert( _idx, _role );
			++_newCnt;
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			_role.InitNew(_prj);
			// The position is recorded after InitNew so Redo reinserts the role at the same index.
			_idx = _prj.Roles.IndexOf( _role );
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

	}
}
