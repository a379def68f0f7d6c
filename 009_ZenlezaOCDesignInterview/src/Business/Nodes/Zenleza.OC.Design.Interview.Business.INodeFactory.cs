/*
 * Extends the activity factory to create roles, projects, groups, and nodes chosen by a string
 * type id.
 */
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
	public interface INodeFactory : IActivityFactory
	{
		IRole CreateRole();

		IProject CreateProject();

		IWorkflowGroup CreateGroup();

		INode CreateNode(string nodeTypeId);
	}
}
