using System;

using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that copies the specified <see cref="Purpose"/> instance to clipboard and
	/// delete it from its parent project.
	/// </summary>
	public class CutPurposeCommand : IUndoableCommand
	{
		private Purpose _purpose;
		private Project _prj;
		private int _idx;

		/// <summary>
		/// Creates a new instance of <see cref="CutPurposeCommand"/> type.
		/// </summary>
		public CutPurposeCommand( Purpose purpose )
		{
			_purpose = purpose;
			// Owner is cast to Project, so the purpose must belong to a project. The index is
			// captured here, before Execute removes the purpose, so Undo can reinsert it at the
			// same position.
			_prj = (Project)purpose.Owner;
			_idx = purpose.Owner.ProjectPurposes.IndexOf( purpose );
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
			_prj.ProjectPurposes.Insert( _idx, _purpose );
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return true;
		}

		/// <inheritdoc/>
		public void Redo()
		{
			// Redo copies the purpose to the clipboard again as well as removing it.
			Execute();
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			ClipboardFacade.Instance.Copy( _purpose );
			_prj.ProjectPurposes.Remove( _purpose );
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
