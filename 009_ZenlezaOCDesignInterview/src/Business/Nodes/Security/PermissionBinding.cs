/*
 * Ties one role, which may not be null, to the permission list that NodeSecurityResource edits
 * through the internal Permissions property; outside callers only read that list through
 * GetPermissions.
 */
using System;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Security
{
    /// <summary>
    /// The permissions of one role on one security resource.
    /// </summary>
    [Serializable]
    public class PermissionBinding : IPermissionBinding
    {
        private readonly IRole _role;
        private readonly PermissionCollection _permissions = new PermissionCollection();

        public PermissionBinding(IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            _role = role;
        }

        public IRole Role
        {
            get { return _role; }
        }

        internal PermissionCollection Permissions
        {
            get { return _permissions; }
        }

        public IPermission[] GetPermissions()
        {
            // The array reflects the permissions held at the moment of the call.
            return _permissions.ToArray();
        }
    }
}
