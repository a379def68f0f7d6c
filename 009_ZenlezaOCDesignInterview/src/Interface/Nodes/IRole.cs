using System.Collections.Generic;
using System.ComponentModel;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// A role of a workflow project; permissions are granted to roles.
    /// </summary>
    [TypeConverter(typeof(RoleTypeConverter))]
    public interface IRole : INode
    {
        event RoleEventHandler Deleted;

        bool IsProjectStarter();

        void OnDelete(object sender, int index);

        /// <summary>
        /// The permissions of this role on each resource of the project.
        /// </summary>
        IDictionary<ISecurityResource, IPermission[]> GetNodePermissionMap();
    }
}
