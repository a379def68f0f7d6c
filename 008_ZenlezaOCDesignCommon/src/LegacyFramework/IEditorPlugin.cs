using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Defines editor plug in interface.
	/// </summary>
	public interface IEditorPlugin : IPlugin
	{
		/// <summary>
		/// Creates the editor.
		/// </summary>
		/// <param name="obj">The object to be edited.</param>
		/// <param name="commandStack">The command stack for the object.</param>
		/// <returns>
		/// A UI control to where the object should be edited.
		/// </returns>
		Control CreateEditor(object obj, CommandStack commandStack);
		
		/// <summary>
		/// Gets the friendly name for display.
		/// </summary>
		/// <returns>
		/// the friendly name.
		/// </returns>
		string FriendlyName { get;}

		/// <summary>
		/// Gets or sets the resent menu.
		/// </summary>
		/// <value>The resent menu.</value>
		ToolStripMenuItem ResentMenu { get; set; }

		/// <summary>
		/// Creates the open recent command.
		/// </summary>
		/// <param name="item">recently used.</param>
		ICommand CreateOpenRecentCommand(RecentInfoItem item);
	}
}
