/*
 * Callback signature mapping an item to another IItemBase chosen by the handler.
 */
namespace Zenleza.OC.Shared
{
    public delegate IItemBase InitParentHandler(IItemBase sender);
}
