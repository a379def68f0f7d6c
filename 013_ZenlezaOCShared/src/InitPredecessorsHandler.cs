/*
 * Callback signature taking an item and returning an EntityCollection for it.
 */
namespace Zenleza.OC.Shared
{
    public delegate EntityCollection InitPredecessorsHandler(IItemBase sender);
}
