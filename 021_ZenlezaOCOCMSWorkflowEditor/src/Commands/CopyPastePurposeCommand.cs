using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that copies a source <see cref="Purpose"/> instance and pastes it in target instance.
	/// </summary>
	public class CopyPastePurposeCommand : IUndoableCommand
	{
		private CopyPurposeCommand _copy;
		private PastePurposeCommand _paste;

		/// <summary>
		/// Creates a new instance of <see cref="CopyPastePurposeCommand"/> type.
		/// </summary>
		public CopyPastePurposeCommand( Purpose sourcePurpose, Project targetProject )
		{
			_copy = new CopyPurposeCommand( sourcePurpose );
			_paste = new PastePurposeCommand( targetProject );
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			// Undo removes only the pasted purpose; the copy step touched nothing but the
			// clipboard.
			return _paste.CanUndo();
		}

		/// <inheritdoc/>
		public void Undo()
		{
			_paste.Undo();
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return _paste.CanRedo();
		}

		/// <inheritdoc/>
		public void Redo()
		{
			// Redo copies the source again before pasting, so the paste uses the source whatever
			// the clipboard held after Undo.
			Execute();
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			_copy.Execute();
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
