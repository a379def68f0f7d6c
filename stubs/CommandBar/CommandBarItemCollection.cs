// Stands in for the CommandBar library's item collection of a command bar.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// The items of one command bar, in the order they were added; each item is also placed on
    /// the bar's tool strip.
    /// </summary>
    public class CommandBarItemCollection : IEnumerable
    {
        private readonly ToolStrip _toolStrip;
        private readonly List<CommandBarItem> _items = new List<CommandBarItem>();

        internal CommandBarItemCollection(ToolStrip toolStrip)
        {
            _toolStrip = toolStrip;
        }

        /// <summary>
        /// Adds a button that shows the image (the text as its tool tip, or as its caption when
        /// there is no image) and calls the handler when clicked.
        /// </summary>
        public CommandBarItem AddButton(Image image, string text, EventHandler clickHandler)
        {
            ToolStripButton button = new ToolStripButton(text, image, clickHandler);
            button.DisplayStyle = image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            button.ToolTipText = text;
            return Add(button);
        }

        /// <summary>
        /// Adds the combo box itself to the bar, keeping its width.
        /// </summary>
        public CommandBarItem AddComboBox(string text, ComboBox comboBox)
        {
            if (comboBox == null)
            {
                throw new ArgumentNullException("comboBox");
            }

            ToolStripControlHost host = new ToolStripControlHost(comboBox);
            host.Name = text;
            host.ToolTipText = text;
            host.AutoSize = false;
            host.Width = comboBox.Width;
            return Add(host);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        private CommandBarItem Add(ToolStripItem toolStripItem)
        {
            _toolStrip.Items.Add(toolStripItem);
            CommandBarItem item = new CommandBarItem(toolStripItem);
            _items.Add(item);
            return item;
        }
    }
}
