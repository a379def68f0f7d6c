/*
 * Callback signature taking an IPurpose sender and returning an EntityCollection.
 */
namespace Zenleza.OC.Shared
{
    public delegate EntityCollection InitPurposeItemsHandler(IPurpose sender);
}
