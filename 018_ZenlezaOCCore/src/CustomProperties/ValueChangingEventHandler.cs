/*
 * Delegate signature for handlers that take a sender and ValueChangingEventArgs.
 */
namespace Zenleza.OC.Core.CustomProperties
{
    public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs args);
}
