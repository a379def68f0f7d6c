using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that pastes a <see cref="Purpose"/> instance into the specified target project.
	/// </summary>
	public class PastePurposeCommand : IUndoableCommand
	{
		private Project _target;
		private Purpose _purpose;

		/// <summary>
		/// Creates a new instance of <see cref="PastePurposeCommand"/> type.
		/// </summary>
		public PastePurposeCommand( Project target )
		{
			_target = target;
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			// Undo is possible only after Execute has stored the pasted purpose.
			return ( _purpose != null );
		}

		/// <inheritdoc/>
		public void Undo()
		{
			_target.ProjectPurposes.Remove( _purpose );
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return true;
		}

		/// <inheritdoc/>
		public void Redo()
		{
			if ( _purpose == null )
				Execute();
			else
				_target.ProjectPurposes.Add( _purpose );
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			// The pasted object is cast to Purpose, so the clipboard must hold one. Every Execute
			// pastes again and may yield a different instance.
			_purpose = (Purpose)ClipboardFacade.Instance.Paste( _target );
		}

		/// <inheritdoc/>
		public bool ModifiesState
		{
			get 
			{
				return false;
			}
		}
		#endregion

	}
}
