/*
 * Removes a purpose from a project after first running CheckAndCorrectPurposeRulesCmd with every
 * other project purpose as the allowed set, so rules naming the purpose are rewritten or the user
 * can cancel. Execute goes on only if that check was neither cancelled nor failed. It then records
 * the purpose's position, drops it from the list, and strips its name from the project's
 * comma-separated default purposes through a nested command. Undo and Redo replay the list change,
 * the nested commands and the rule check.
 */
using System;
using System.Collections;

using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that removes a purpose.
	/// </summary>
	public class RemovePurposeCommand : IUndoableCommand
	{
		#region Privates
		private Project _project;
		private Purpose _purpose;
		/// <summary>
		/// Position of the purpose before removal, so Undo can reinsert it at the same place.
		/// </summary>
		private int _idx;
		private ArrayList _removeCmds = new ArrayList();
		private string[] _defaultPurposes;
		#endregion

		private CheckAndCorrectPurposeRulesCmd chkAndRemovePRuleCmd;

		/// <summary>
		/// Creates a new instance of <see cref="RemovePurposeCommand"/> type.
		/// </summary>
		/// <param name="parent">parent project.</param>
		/// <param name="purpose">purpose.</param>
		public RemovePurposeCommand( Project parent, Purpose purpose )
		{
			_project = parent;
			_purpose = purpose;
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			return true;
		}

		/// <inheritdoc/>
		public void Undo()
		{
			_project.ProjectPurposes.Insert( _idx, _purpose );
			for ( int i=_removeCmds.Count-1;i>=0;i-- )
			{
				((IUndoableCommand) _removeCmds[i]).Undo();
			}
			// The rule check is undone last, after the purpose is back and the nested commands are
			// reversed.
			if (chkAndRemovePRuleCmd != null)
			{
				chkAndRemovePRuleCmd.Undo();
			}
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return true;
		}

		/// <inheritdoc/>
		public void Redo()
		{
			_project.ProjectPurposes.Remove( _purpose );
			for ( int i=_removeCmds.Count-1;i>=0;i-- )
			{
				((IUndoableCommand) _removeCmds[i]).Redo();
			}
			if (chkAndRemovePRuleCmd != null)
			{
				chkAndRemovePRuleCmd.Redo();
			}
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			Purpose[] allowedPurpose = this.CreateAllowedPurposes();
			chkAndRemovePRuleCmd = new CheckAndCorrectPurposeRulesCmd( _project,
					CheckAndCorrectPurposeRulesCause.PurposeDeleted,
					allowedPurpose);
			chkAndRemovePRuleCmd.Execute();
			// Returning here leaves the purpose list and default purposes untouched.
			if (chkAndRemovePRuleCmd.HasState(CommandState.Cancelled))
			{
				return;
			}
			if (chkAndRemovePRuleCmd.HasState(CommandState.Failed))
			{
				return;
			}

			_idx = _project.ProjectPurposes.IndexOf( _purpose );
			_project.ProjectPurposes.Remove( _purpose );

			removeDefaultPurposes();
		}

		private Purpose[] CreateAllowedPurposes()
		{
			// Example: purposes A, B, C with B being removed give A, C; if the purpose is not in
			// the project, an empty array makes every purpose disallowed.
			int idx = _project.ProjectPurposes.IndexOf(this._purpose);
			if (idx < 0)
			{
				return new Purpose[0];
			}
			ArrayList list = new ArrayList(_project.ProjectPurposes.Count);
			for (int i=0;i!=_project.ProjectPurposes.Count;++i)
			{
				if (i != idx)
				{
					list.Add(_project.ProjectPurposes[i]);
				}
			}
			return (Purpose[])list.ToArray(typeof(Purpose));
		}

		/// <inheritdoc/>
		public bool ModifiesState
		{
			get 
			{
				return true;
			}
		}

		private void removePurposeFromItems( ItemBase parent )
		{
			RemoveItemBasePurposeCommand rm;
		
			foreach ( ItemBase item in parent.Children )
			{
				removePurposeFromItems( item );
				if (item.Purposes != null)
				{
					foreach ( PurposeRef purpose in item.Purposes )
					{
						if ( purpose.Purpose == _purpose )
						{
							rm = new RemoveItemBasePurposeCommand( item, purpose );
							_removeCmds.Add( rm );
						}
					}
				}
			}

			foreach ( IUndoableCommand cmd in _removeCmds )
			{
				cmd.Execute();
			}
		}

		private void removeDefaultPurposes()
		{
			if (_project.DefaultPurposes == null)
			{
				return;
			}
			//split string to get default purposes
			ArrayList purposes = new ArrayList( _project.DefaultPurposes.Split(",".ToCharArray()) );

			foreach ( string purpose in purposes )
			{
				if ( purpose == _purpose.Name )
				{
					purposes.Remove( purpose );
					// Leaving the loop right after Remove avoids further enumeration of a list
					// that was just changed, which would throw; only the first match goes.
					// Example: "A,B,C" with B removed gives A, C.
					break;
				}
			}
			_defaultPurposes = (string[])purposes.ToArray( typeof(string) );
			// The command runs even when no entry matched, writing the same list back.
			SetProjectDefaultPurposesCommand cmd = 
				new SetProjectDefaultPurposesCommand( _project, _defaultPurposes );
			_removeCmds.Add( cmd );
			cmd.Execute();
		}
		#endregion
	}
}
