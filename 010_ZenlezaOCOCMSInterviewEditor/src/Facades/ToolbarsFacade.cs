/*
 * Creates one styles toolbar, registers its command bar with the given manager and exposes it
 * through a shared instance.
 */
using System.Windows.Forms;

using Zenleza.OC.OCMS.InterviewEditor.Toolbars;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	public sealed class ToolbarsFacade
	{
		private static ToolbarsFacade _instance;

		private StylesToolbar _stylesToolbar;

		public static ToolbarsFacade Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// Instance stays null until this runs; each call builds a new toolbar and adds another
		/// command bar to the manager.
		/// </summary>
		public static void Initialise(CommandBarManager toolbarManager)
		{
			_instance = new ToolbarsFacade(toolbarManager);
		}

		private ToolbarsFacade(CommandBarManager toolbarManager)
		{
			_stylesToolbar = new StylesToolbar(toolbarManager);

			toolbarManager.CommandBars.Add( _stylesToolbar.CommandBarInstance );
		}

		public StylesToolbar StylesToolbar
		{
			get
			{
				return _stylesToolbar;
			}
		}
	}
}
