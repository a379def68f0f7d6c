/*
 * Callback signature taking an item and returning an EntityCollection, like the predecessor
 * callback.
 */
namespace Zenleza.OC.Shared
{
    public delegate EntityCollection InitSuccessorsHandler(IItemBase sender);
}
