// Stands in for the CommandBar library's collection of command bars.
using System.Collections.ObjectModel;

namespace System.Windows.Forms
{
    /// <summary>
    /// The command bars of a manager; adding a bar joins its tool strip to the manager's panel,
    /// removing it takes the strip out again.
    /// </summary>
    public class CommandBarCollection : Collection<CommandBar>
    {
        private readonly CommandBarManager _manager;

        internal CommandBarCollection(CommandBarManager manager)
        {
            _manager = manager;
        }

        protected override void InsertItem(int index, CommandBar item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            base.InsertItem(index, item);
            _manager.Join(item.ToolStrip, _manager.Rows.Length);
        }

        protected override void RemoveItem(int index)
        {
            CommandBar bar = this[index];
            base.RemoveItem(index);
            _manager.Controls.Remove(bar.ToolStrip);
        }
    }
}
