namespace Zenleza.OC.Core.Commands
{
	/// <summary>
	/// Defines an interface for a command in the OC system with support for undo and redo.
	/// </summary>
	internal interface IUndoableCommand : ICommand
	{
		#region Methods
		/// <summary>
		/// Returns a value indicating whether it is possible to undo this command.
		/// </summary>
		bool CanUndo();

		/// <summary>
		/// Returns a value indicating whether it is possible to redo an action.
		/// </summary>
		bool CanRedo();

		/// <summary>
		/// Undoes whatever state change the execution of this command issues.
		/// </summary>
		void Undo();

		/// <summary>
		/// Redoes an undone command.
		/// </summary>
		void Redo();
		#endregion Methods
	}
}
