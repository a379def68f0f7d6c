/*
 * Event signature for handlers that receive PurposeEventArgs when a purpose changes.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	public delegate void PurposeChangedEventHandler(object sender, PurposeEventArgs args);
}
