/*
 * Event signature for handlers that receive MappingEventArgs when a mapping changes.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Services
{
	public delegate void MappingChangedEventHandler(object sender,MappingEventArgs args);
}
