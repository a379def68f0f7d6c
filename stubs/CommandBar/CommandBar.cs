// Stands in for the CommandBar library's CommandBar; each bar is one ToolStrip.
namespace System.Windows.Forms
{
    /// <summary>
    /// One bar of commands, shown once it is added to its manager's CommandBars.
    /// </summary>
    public class CommandBar
    {
        private readonly ToolStrip _toolStrip;
        private readonly CommandBarItemCollection _items;

        /// <summary>
        /// The bar is shown by the manager that it is later added to; every style is shown as a
        /// tool bar.
        /// </summary>
        public CommandBar(CommandBarManager manager, CommandBarStyle style)
        {
            _toolStrip = new ToolStrip();
            _toolStrip.GripStyle = ToolStripGripStyle.Visible;
            _items = new CommandBarItemCollection(_toolStrip);
        }

        public CommandBarItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The tool strip that shows this bar.
        /// </summary>
        internal ToolStrip ToolStrip
        {
            get { return _toolStrip; }
        }
    }
}
