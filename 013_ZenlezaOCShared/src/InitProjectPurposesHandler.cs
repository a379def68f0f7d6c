/*
 * Callback signature taking an IProject, not an item, returning a named entity collection.
 */
namespace Zenleza.OC.Shared
{
    public delegate NamedEntityCollection InitProjectPurposesHandler(IProject sender);
}
