namespace Zenleza.OC.Core.Commands
{
	/// <summary>
	/// Defines an interface for a command in the OC system.
	/// </summary>
	internal interface ICommand
	{
		/// <summary>
		/// Gets a value defining whether or not this command modifies object state variables.
		/// A typical example for such a command would be changing the name of a project. Note
		/// that atabase operations should be given a false for ModifiesState because they
		/// should not be undoble.
		/// </summary>
		bool ModifiesState { get; }

		/// <summary>
		/// Executes the command.
		/// </summary>
		void Execute();
	}
}
