/*
 * Keeps, for one owning node, a list of bindings, each pairing a role with its permissions. Every
 * lookup goes through FindBinding and GetOrCreateBinding, so each role reaches at most one
 * binding. The mutating methods edit a binding's permissions in place and then raise
 * PermissionChanged with that binding; RemoveAllPermissions raises PermissionsCleared instead. The
 * Grant methods call AddPermission with raiseEvent false for all but the last call, so a listener
 * sees one change per grant. Both events are kept out of serialization, so listeners must
 * subscribe again after a resource is deserialized.
 */
using System;
using System.Linq;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Security
{
    /// <summary>
    /// Holds the permission bindings of one node: per role, a list of permissions that are allowed
    /// or denied. A role has a permission type when an Allow entry of that type is bound to it.
    /// Roles are matched by instance or by id.
    /// </summary>
    [Serializable]
    public class NodeSecurityResource
    {
        private readonly INode _owner;
        /// <summary>
        /// Roles are found only by scanning this list in FindBinding, so each lookup is linear in
        /// the number of bound roles.
        /// </summary>
        private readonly PermissionBindingCollection _bindings = new PermissionBindingCollection();

        [field: NonSerialized]
        public event PermissionBindingEventHandler PermissionChanged;

        [field: NonSerialized]
        public event EventHandler PermissionsCleared;

        public NodeSecurityResource(INode owner)
        {
            _owner = owner;
        }

        public INode Owner
        {
            get { return _owner; }
        }

        public bool HasPermission(IRole role, PermissionType permissionType)
        {
            // FindBinding throws on a null role. A role with no binding has no permissions, and a
            // Deny entry never counts as having the type.
            var binding = FindBinding(role);
            return binding != null && binding.Permissions.Cast<IPermission>()
                .Any(p => p.PermissionType == permissionType && p.AccessType == AccessType.Allow);
        }

        public void AddPermission(IRole role, AccessType accessType, PermissionType permissionType)
        {
            AddPermission(role, new Permission(permissionType, accessType));
        }

        public void AddPermission(IRole role, IPermission permission)
        {
            AddPermission(role, permission, true);
        }

        /// <summary>
        /// Adds the permission to the role's binding unless an equal one is there already. An entry
        /// of the same type with the other access is replaced.
        /// </summary>
        public void AddPermission(IRole role, IPermission permission, bool raiseEvent)
        {
            if (permission == null)
            {
                throw new ArgumentNullException("permission");
            }
            var binding = GetOrCreateBinding(role);
            // Every entry of the same type is removed first, whatever its access, so adding Deny
            // Write to a role with Allow Write leaves only Deny Write.
            foreach (var existing in binding.Permissions.Cast<IPermission>().Where(p => p.PermissionType == permission.PermissionType).ToArray())
            {
                binding.Permissions.Remove(existing);
            }
            binding.Permissions.Add(permission);
            if (raiseEvent)
            {
                OnPermissionChanged(binding);
            }
        }

        public void RemovePermission(IRole role, IPermission permission)
        {
            var binding = FindBinding(role);
            if (binding == null)
            {
                return;
            }
            // Matches by each entry's Equals, which for Permission means the same type and access,
            // so removing Deny Read leaves Allow Read in place.
            foreach (var existing in binding.Permissions.Cast<IPermission>().Where(p => p.Equals(permission)).ToArray())
            {
                binding.Permissions.Remove(existing);
            }
            // A binding left empty is dropped from the list, but the event that follows still
            // carries it, and the event is raised even when nothing matched.
            if (binding.Permissions.Count == 0)
            {
                _bindings.Remove(binding);
            }
            OnPermissionChanged(binding);
        }

        public IPermissionBinding GetPermissionBindingForRole(IRole role)
        {
            return FindBinding(role);
        }

        public IPermissionBinding[] GetAllPermissionBindings()
        {
            return _bindings.ToArray();
        }

        public void RemoveAllPermissions()
        {
            _bindings.Clear();
            if (PermissionsCleared != null)
            {
                PermissionsCleared(this, EventArgs.Empty);
            }
        }

        public void RemovePermissionsForRole(IRole role)
        {
            var binding = FindBinding(role);
            if (binding != null)
            {
                _bindings.Remove(binding);
                OnPermissionChanged(binding);
            }
        }

        public void RemovePermissionsByType(PermissionType type)
        {
            foreach (PermissionBinding binding in _bindings.ToArray())
            {
                foreach (var existing in binding.Permissions.Cast<IPermission>().Where(p => p.PermissionType == type).ToArray())
                {
                    binding.Permissions.Remove(existing);
                }
                if (binding.Permissions.Count == 0)
                {
                    _bindings.Remove(binding);
                }
                // Raised once for every binding scanned, whether or not it held the type.
                OnPermissionChanged(binding);
            }
        }

        /// <summary>
        /// Write access includes read access; on an activity it is shown and run as Execute (and
        /// View).
        /// </summary>
        public void GrantWriteAccess(IRole role)
        {
            // Read, View and Execute are added without events; only the Write call raises one,
            // when the binding already holds all four.
            AddPermission(role, new Permission(PermissionType.Read, AccessType.Allow), false);
            AddPermission(role, new Permission(PermissionType.View, AccessType.Allow), false);
            AddPermission(role, new Permission(PermissionType.Execute, AccessType.Allow), false);
            AddPermission(role, new Permission(PermissionType.Write, AccessType.Allow));
        }

        /// <summary>
        /// Read access only (Read and View): a write or execute permission of the role is taken
        /// away.
        /// </summary>
        public void GrantReadAccess(IRole role)
        {
            var binding = GetOrCreateBinding(role);
            // Write and Execute entries of either access are removed without an event, so this
            // also lifts a Deny Write; the final Read call raises the one event.
            foreach (var existing in binding.Permissions.Cast<IPermission>().Where(p => p.PermissionType == PermissionType.Write || p.PermissionType == PermissionType.Execute).ToArray())
            {
                binding.Permissions.Remove(existing);
            }
            AddPermission(role, new Permission(PermissionType.View, AccessType.Allow), false);
            AddPermission(role, new Permission(PermissionType.Read, AccessType.Allow));
        }

        public void GrantSigningAccess(IRole role)
        {
            AddPermission(role, new Permission(PermissionType.Signing, AccessType.Allow));
        }

        public void ReplacePermissions(IRole role, IPermission[] permissions)
        {
            // The old binding is discarded rather than cleared, and a new one is appended at the
            // end of the list. A null array leaves the role with an empty binding, and the given
            // permissions are added as they are, duplicates included.
            var binding = FindBinding(role);
            if (binding != null)
            {
                _bindings.Remove(binding);
            }
            binding = GetOrCreateBinding(role);
            foreach (var permission in permissions ?? new IPermission[0])
            {
                binding.Permissions.Add(permission);
            }
            OnPermissionChanged(binding);
        }

        private PermissionBinding FindBinding(IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            foreach (PermissionBinding binding in _bindings)
            {
                // Matches on the same instance first; otherwise two different role objects with
                // the same non-null Id share one binding. The first match in list order wins.
                if (binding.Role == role || (binding.Role.Id != null && binding.Role.Id == role.Id))
                {
                    return binding;
                }
            }
            return null;
        }

        private PermissionBinding GetOrCreateBinding(IRole role)
        {
            var binding = FindBinding(role);
            if (binding == null)
            {
                binding = new PermissionBinding(role);
                _bindings.Add(binding);
            }
            return binding;
        }

        private void OnPermissionChanged(IPermissionBinding binding)
        {
            if (PermissionChanged != null)
            {
                PermissionChanged(this, new PermissionBindingEventArgs(binding));
            }
        }
    }
}
