/*
 * Delegate signature for handlers notified while a value is changing.
 */
namespace Zenleza.OC.Design.Common.CustomProperties {
	public delegate void ValueChangingEventHandler( object sender , ValueChangingEventArgs args );
}
