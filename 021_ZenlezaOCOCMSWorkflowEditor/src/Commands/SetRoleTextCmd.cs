/*
 * Undoable command that sets a project role's text by swapping it with a stored value, so Execute,
 * Undo and Redo are the same operation.
 */
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	public class SetRoleTextCmd : IUndoableCommand, ICommand
	{
		#region Member variables
		private readonly ProjectRole _role;

		private string _newValue;
		#endregion
		
		#region Constructor
		public SetRoleTextCmd( ProjectRole role, string newText )
		{
			_role = role;
			_newValue = newText;
		}
		#endregion
		
		#region IUndoableCommand implementation
		public bool CanUndo()
		{
			return true;
		}

		public void Undo()
		{
			Execute();
		}

		public bool CanRedo()
		{
			return true;
		}

		public void Redo()
		{
			Execute();
		}

		public void Execute()
		{
			// swap the values
			string		swapVal = _role.Text;

			// Example: with text "A" and new text "B", Execute leaves "B" and stores "A"; Undo
			// then restores "A" and stores "B".
			_role.Text = _newValue;
			_newValue  = swapVal;
		}

		public bool ModifiesState
		{ 
			get { return true; }
		}
		#endregion
	}
}
