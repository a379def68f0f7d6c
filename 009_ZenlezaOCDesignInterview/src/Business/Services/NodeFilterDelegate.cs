/*
 * Predicate over an INode that filters nodes by returning true or false.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	using Zenleza.OC.Design.Interview.Business.Nodes;

	public delegate bool NodeFilterDelegate(INode node);
}
