/*
 * Callback signature mapping an item to an IProject, as the handler decides.
 */
namespace Zenleza.OC.Shared
{
    public delegate IProject InitOwnerHandler(IItemBase sender);
}
