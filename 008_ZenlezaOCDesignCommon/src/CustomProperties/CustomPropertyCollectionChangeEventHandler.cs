/*
 * Delegate signature for handlers of custom property collection changes.
 */
namespace Zenleza.OC.Design.Common.CustomProperties {
	public delegate void CustomPropertyCollectionChangeEventHandler( object sender , CustomPropertyCollectionChangeEventArgs e );
}
