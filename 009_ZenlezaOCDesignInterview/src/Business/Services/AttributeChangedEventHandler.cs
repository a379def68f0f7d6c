/*
 * Event signature for handlers that receive AttributeEventArgs when an attribute changes.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	public delegate void AttributeChangedEventHandler(object sender, AttributeEventArgs args);
}
