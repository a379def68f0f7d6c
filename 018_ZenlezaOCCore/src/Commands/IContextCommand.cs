/*
 * Command that reports whether it can run against an active object.
 */
namespace Zenleza.OC.Core.Commands
{
	internal interface IContextCommand : ICommand
	{
		#region Public Methods
		bool CanExecute(object activeObject);
		#endregion Public Methods
	}
}
