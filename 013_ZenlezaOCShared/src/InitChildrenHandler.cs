/*
 * Callback signature taking the requesting item and returning a named entity collection.
 */
namespace Zenleza.OC.Shared
{
    public delegate NamedEntityCollection InitChildrenHandler(IItemBase sender);
}
