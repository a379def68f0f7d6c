/*
 * Same shape as the predecessor and successor callbacks: item in, EntityCollection out.
 */
namespace Zenleza.OC.Shared
{
    public delegate EntityCollection InitPurposeHandler(IItemBase sender);
}
