// Stands in for the CommandBar library's CommandBarManager: the area of the main window that
// holds the command bars, here a ToolStripPanel.
namespace System.Windows.Forms
{
    /// <summary>
    /// Holds the command bars of a window and lays them out in rows.
    /// </summary>
    public class CommandBarManager : ToolStripPanel
    {
        private readonly CommandBarCollection _commandBars;

        public CommandBarManager()
        {
            _commandBars = new CommandBarCollection(this);
            Dock = DockStyle.Top;
        }

        /// <summary>
        /// The bars shown by this manager; a bar added here is shown at once.
        /// </summary>
        public CommandBarCollection CommandBars
        {
            get { return _commandBars; }
        }
    }
}
