using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that adds a new purpose.
	/// </summary>
	public class AddPurposeCommand : IUndoableCommand
	{
		#region Privates
		private Project _project;
		private Purpose _purpose;
		#endregion

		/// <summary>
		/// Creates a new instance of <see cref="AddPurposeCommand"/> type.
		/// </summary>
		public AddPurposeCommand( Project parent, Purpose purpose )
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
			_project.ProjectPurposes.Remove( _purpose );
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return true;
		}

		/// <inheritdoc/>
		public void Redo()
		{
			_project.ProjectPurposes.Add( _purpose );
		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			// Execute hands the purpose to InitNew with the project. Undo and Redo then work
			// directly on ProjectPurposes with this same instance, so the purpose keeps its
			// identity across undo cycles.
			_purpose.InitNew( _project );			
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
