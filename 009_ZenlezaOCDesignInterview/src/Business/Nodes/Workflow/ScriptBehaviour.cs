/*
 * The two choices for a workflow node's ScriptBehaviour property: Extend or Override.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	public enum ScriptBehaviour
	{
		Extend,
		Override,
	}
}
