// Stands in for the CommandBar library's CommandBarItem; wraps the ToolStripItem that shows it.
namespace System.Windows.Forms
{
    /// <summary>
    /// One item of a command bar.
    /// </summary>
    public class CommandBarItem
    {
        private readonly ToolStripItem _toolStripItem;

        internal CommandBarItem(ToolStripItem toolStripItem)
        {
            _toolStripItem = toolStripItem;
        }

        /// <summary>
        /// Whether the item can be used; a disabled item is shown greyed.
        /// </summary>
        public bool IsEnabled
        {
            get { return _toolStripItem.Enabled; }
            set { _toolStripItem.Enabled = value; }
        }
    }
}
