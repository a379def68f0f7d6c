namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Defines the context command interface.
	/// </summary>
	public interface IContextCommand : ICommand
	{
		/// <summary>
		/// Determines whether the commands can execute with the current selected object.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if the command can execute with the specified active object; otherwise, <c>false</c>.
		/// </returns>
		bool CanExecute(object activeObject);
	}
}
