/*
 * Ties the monitor's ID to the item's ActivityId, so IsNew holds while it reads null; setting it
 * unboxes to long.
 */
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    class ItemBaseChangeMonitor : ChangeMonitor
    {
        readonly ItemBase _itemBase;

        public ItemBaseChangeMonitor( ItemBase itemBase )
        {
            _itemBase = itemBase;
        }

        public override object ID
        {
            get { return _itemBase.ActivityId; }
            protected set { _itemBase.ActivityId = (long)value; }
        }
    }
}
