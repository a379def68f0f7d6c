using System.Windows.Forms;

namespace Zenleza.OC.OCMS.InterviewEditor.Toolbars
{
	/// <summary>
	/// BAse abstract class for the all toolbars
	/// </summary>
	public class AbstractToolbar
	{
		private CommandBar _toolbar;

		/// <summary>
		/// Initializes a new instance of the <see cref="AbstractToolbar"/> class.
		/// </summary>
		/// <param name="commandBarManager">Parent command bar manager</param>
		public AbstractToolbar(CommandBarManager commandBarManager)
		{
			// Each toolbar owns one command bar in toolbar style, created for the given manager.
			this._toolbar = new CommandBar(commandBarManager, CommandBarStyle.Toolbar);
		}

		/// <summary>
		/// Gets command bar instance
		/// </summary>
		/// <value>The command bar instance.</value>
		public CommandBar CommandBarInstance
		{
			get { return this._toolbar; }
		}

		/// <summary>
		/// Enables this instance.
		/// </summary>
		public void Enable()
		{
			// Only items already in the bar are changed, and items added later keep their own
			// state.
			foreach (CommandBarItem i in this.CommandBarInstance.Items)
			{
				i.IsEnabled = true;
			}
		}

		/// <summary>
		/// Disables this instance.
		/// </summary>
		public void Disable()
		{
			foreach (CommandBarItem i in this.CommandBarInstance.Items)
			{
				i.IsEnabled = false;
			}
		}
	}
}
