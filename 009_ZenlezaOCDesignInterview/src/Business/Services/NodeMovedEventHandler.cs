/*
 * Event signature that carries NodeMovedEventArgs for a moved node.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	using Zenleza.OC.Design.Interview.Business.Nodes;
	public delegate void NodeMovedEventHandler(object sender, NodeMovedEventArgs e);
}
