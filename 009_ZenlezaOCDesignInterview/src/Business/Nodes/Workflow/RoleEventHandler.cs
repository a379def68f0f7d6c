/*
 * Event signature for the role events that IProject raises: RoleAdded, RoleRemoved and RoleMoved.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	public delegate void RoleEventHandler(object sender, RoleEventArgs e);
}
