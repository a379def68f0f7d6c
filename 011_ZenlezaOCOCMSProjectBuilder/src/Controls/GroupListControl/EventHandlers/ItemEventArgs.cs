/*
 * Event data carrying one Item, fixed at construction and exposed to handlers without a setter.
 */
using System;
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers
{
    public class ItemEventArgs : EventArgs
    {
        private readonly Item _item;
        /// <summary>
        /// Stores the item as given, including null.
        /// </summary>
        public ItemEventArgs(Item item)
        {
            _item = item;
        }
        public Item Item
        {
            get { return _item; }
        }
    }
}
