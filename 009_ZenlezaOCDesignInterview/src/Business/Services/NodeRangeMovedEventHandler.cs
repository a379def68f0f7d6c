/*
 * Event signature that carries NodeRangeEventArgs when a range of nodes moves.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	using Zenleza.OC.Design.Interview.Business.Nodes;

	public delegate void NodeRangeMovedEventHandler(object sender, NodeRangeEventArgs e);
}
