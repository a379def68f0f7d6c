using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that cuts the source <see cref="Purpose"/> instance and pastes it in target instance.
	/// </summary>
	public class CutPastePurposeCommand : IUndoableCommand
	{

		CutPurposeCommand _cut;
		PastePurposeCommand _paste;

		/// <summary>
		/// Creates a new instance of <see cref="CutPastePurposeCommand"/> type.
		/// </summary>
		public CutPastePurposeCommand( Purpose source, Project target )
		{
			_cut = new CutPurposeCommand( source );
			_paste = new PastePurposeCommand( target );
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			return _paste.CanUndo();
		}

		/// <inheritdoc/>
		public void Undo()
		{
			// Undo runs in reverse order: it removes the pasted purpose first, then reinserts the
			// cut one at its former index.
			_paste.Undo();
			_cut.Undo();
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return _cut.CanRedo();
		}

		/// <inheritdoc/>
		public void Redo()
		{
			// Redo cuts before pasting so the clipboard holds the source again.
			_cut.Redo();
			_paste.Redo();
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			_cut.Execute();
			_paste.Execute();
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
