/*
 * Represents a role as a leaf node in a project's node tree: it accepts no child types, and its
 * visitor and backend conversion both return null. Setting the Id reports an error through
 * ValidationFailed when the value is "Owner", in any letter case. The Deleted event keeps
 * subscribers in a delegate field that is updated without locks, and OnDelete raises it with this
 * role and its former index. GetNodePermissionMap walks the whole project tree and gathers the
 * permissions that each security resource grants to this role.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
	[TypeConverter(typeof(RoleTypeConverter))]
	[Serializable]
	public class Role
		: NodePropertiesObjectBase, IRole
	{
		/// <summary>
		/// Node type identifier that GetNodeTypeId returns for every Role.
		/// </summary>
		public static readonly string NodeTypeId = "role";

		/// <summary>
		/// Backing delegate for Deleted; it is only replaced through Interlocked.CompareExchange in
		/// the event accessors.
		/// </summary>
		private RoleEventHandler deleted;

		/// <summary>
		/// Deserialization constructor; the base class restores the node state.
		/// </summary>
		protected Role(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public Role(string id)
			: base(id)
		{
		}

		public Role()
		{
		}

		public override string Id
		{
			get { return base.Id; }
			set
			{
                // The comparison ignores case, so "owner" and "OWNER" raise the same error code.
                if(string.Equals(value, "Owner", StringComparison.InvariantCultureIgnoreCase))
				{
                    this.ValidationFailed(ErrorCode.OwnerIsNotSupportedAsRoleId, new object[0]);
				}
			    base.Id = value;
			}
		}

		public override object Accept(NodeVisitor visitor, object[] parameters)
		{
			return null;
		}

		public override bool CanAdd(Type o)
		{
			return false;
		}

		public override bool CanRemove(INode childnode)
		{
			return true;
		}

		public override bool CanRemove(NodeCollection childNodes)
		{
			return true;
		}

		public override object ConvertToBackendObject()
		{
			return null;
		}

		/// <summary>
		/// Parent is cast directly, so a parent that is not an IProject throws
		/// InvalidCastException. The == test compares references.
		/// </summary>
		public bool IsProjectStarter()
		{
			IProject project = (IProject) Parent;
			return project.GetProjectStarter() == this;
		}

		public event RoleEventHandler Deleted
		{
			add
			{
				RoleEventHandler oldEventHandler;
				RoleEventHandler newEventHandler;

				// Reads the current delegate, builds the combined one, and stores it only if the
				// field still holds the value read. If another thread changed it in between, the
				// loop retries, so no concurrent subscription is lost.
				do
				{
					oldEventHandler = this.deleted;
					newEventHandler = (RoleEventHandler) Delegate.Combine(oldEventHandler, value);
				} while (Interlocked.CompareExchange(ref this.deleted, newEventHandler, oldEventHandler) != oldEventHandler);
			}
			remove
			{
				RoleEventHandler oldEventHandler;
				RoleEventHandler newEventHandler;

				do
				{
					oldEventHandler = this.deleted;
					newEventHandler = (RoleEventHandler) Delegate.Remove(oldEventHandler, value);
				} while (Interlocked.CompareExchange(ref this.deleted, newEventHandler, oldEventHandler) != oldEventHandler);
			}
		}

		/// <summary>
		/// Notifies listeners that this RoleNode is about to be removed
		/// </summary>
		/// <param name="sender">The object that previously has been this RoleNode's parent</param>
		/// <param name="index">Index of this RoleNode in its former parent's collection</param>
		/// <remarks>Intention of this method is to notify interested Views that this Node is
		/// about to be removed so that it can be removed e.g. from treeview etc.</remarks>
		public void OnDelete(object sender, int index)
		{
			if(deleted != null)
			{
				deleted(sender, new RoleEventArgs(this, index));
			}
		}

        public IDictionary<ISecurityResource, IPermission[]> GetNodePermissionMap()
        {
            // The root must be an IProject, or the cast throws before the null check.
            IProject project = (IProject) FindRoot();

            if (project == null)
                throw new NotSupportedException("Cannot create permissionMap when the node is not attached to a project");

            Dictionary<ISecurityResource, IPermission[]> permissionMap = new Dictionary<ISecurityResource, IPermission[]>();

            ISecurityResource node;
            // Preorder includes the project itself and all descendants. Nodes that are not
            // ISecurityResource, or that have no binding for this role, are left out.
            // Dictionary.Add throws if the same node is visited twice.
            foreach (INode childnode in ((INode)project).Preorder)
            {
                node = childnode as ISecurityResource;

                if (node != null)
                {
                    IPermissionBinding bindings = node.GetPermissionBindingForRole(this);

                    if (bindings != null)
                    {
                        permissionMap.Add(node, bindings.GetPermissions());
                    }
                }
            }

            return permissionMap;
        }

		/// <summary>
		/// Returns the id this IOCNode-Implementation is registered to
		/// </summary>
		/// <returns>Node type id</returns>
		public override string GetNodeTypeId()
		{
			return NodeTypeId;
		}
	}
}
