using System.ComponentModel;
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers
{
    /// <summary>
    /// Carries one list entry to listeners that may cancel the expand or collapse under way.
    /// </summary>
    public class ItemCancelEventArgs : CancelEventArgs
    {
        private readonly Item _item;

        public ItemCancelEventArgs(Item item)
        {
            _item = item;
        }

        public Item Item
        {
            get { return _item; }
        }
    }
}
