using System;
using System.Collections.Generic;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.Standard
{
    /// <summary>
    /// Answers permission questions for one user from the ACLs of the items.
    /// Rules, as the workflow editor's ACL grid shows them:
    /// - Read is needed to see an item, Write to start it.
    /// - A role's value for a permission on an item comes from the nearest parent (up to and
    ///   including the project) that has an entry for that role and permission; only when no
    ///   parent has one does the item's own entry count. Deny beats Allow within one ACL.
    /// - A role without any such entry has no right.
    /// - The user has the right when one of the project roles the user is in allows it and none
    ///   of them denies it. A user who is in no role has no right.
    /// - A public project can be seen and started by anyone.
    /// </summary>
    public class StandardProjectSecurityInspector : IProjectSecurityInspector
    {
        private readonly IOCUser _user;

        public StandardProjectSecurityInspector(IOCUser user)
        {
            _user = user;
        }

        /// <summary>
        /// Explicit membership only; a null user (nobody logged in) is in no role.
        /// </summary>
        public virtual bool UserIsInRole(IProjectRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            if (_user == null)
            {
                return false;
            }
            return role.IsUserInRole(_user);
        }

        /// <summary>
        /// The cache maps role names to the answer, so a role is checked once per cache.
        /// </summary>
        public bool UserIsInRole(IProjectRole role, IDictionary<string, bool> userRolesCache)
        {
            if (userRolesCache == null)
            {
                return UserIsInRole(role);
            }
            bool result;
            if (!userRolesCache.TryGetValue(role.Name, out result))
            {
                result = UserIsInRole(role);
                userRolesCache[role.Name] = result;
            }
            return result;
        }

        public bool CanStartProject(IProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            return project.PublicProject || CanStartItem(project);
        }

        public bool CanSeeProject(IProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            return project.PublicProject || CanSeeItem(project);
        }

        public bool CanStartItem(IItemBase item)
        {
            return UserHasPermission(item, PermissionType.Write, null, null);
        }

        public bool CanStartItem(IItemBase item, IDictionary<string, bool> userRolesCache)
        {
            return UserHasPermission(item, PermissionType.Write, userRolesCache, null);
        }

        public bool CanStartItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return UserHasPermission(item, PermissionType.Write, null, userPermissionCache);
        }

        public bool CanStartItem(IItemBase item, IDictionary<string, bool> userRolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return UserHasPermission(item, PermissionType.Write, userRolesCache, userPermissionCache);
        }

        public bool CanSeeItem(IItemBase item)
        {
            return UserHasPermission(item, PermissionType.Read, null, null);
        }

        public bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRolesCache)
        {
            return UserHasPermission(item, PermissionType.Read, userRolesCache, null);
        }

        public bool CanSeeItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return UserHasPermission(item, PermissionType.Read, null, userPermissionCache);
        }

        public bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return UserHasPermission(item, PermissionType.Read, userRolesCache, userPermissionCache);
        }

        public bool CanRoleStartItem(IProjectRole role, IItemBase item)
        {
            return GetRolePermission(role, item, PermissionType.Write) == SecurityResult.Allow;
        }

        public bool CanRoleSeeItem(IProjectRole role, IItemBase item)
        {
            return GetRolePermission(role, item, PermissionType.Read) == SecurityResult.Allow;
        }

        /// <summary>
        /// Walks phase, activity set and activity; an item is skipped with its subtree unless it
        /// is active, not closed and visible to the user.
        /// </summary>
        public IEnumerable<IItemBase> GetVisibleActivityActivities(IProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            var rolesCache = new Dictionary<string, bool>();
            var permissionCache = new Dictionary<Tuple<IItemBase, PermissionType>, bool>();
            var list = new List<IItemBase>();
            foreach (IItemBase phase in project.Children)
            {
                if (!IsVisible(phase, rolesCache, permissionCache))
                {
                    continue;
                }
                foreach (IItemBase activitySet in phase.Children)
                {
                    if (!IsVisible(activitySet, rolesCache, permissionCache))
                    {
                        continue;
                    }
                    foreach (IItemBase activity in activitySet.Children)
                    {
                        if (IsVisible(activity, rolesCache, permissionCache))
                        {
                            list.Add(activity);
                        }
                    }
                }
            }
            return list;
        }

        private bool IsVisible(IItemBase item, IDictionary<string, bool> rolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> permissionCache)
        {
            return item.Active && item.Status < ItemBaseStatus.StClosed && CanSeeItem(item, rolesCache, permissionCache);
        }

        private bool UserHasPermission(IItemBase item, PermissionType permission, IDictionary<string, bool> userRolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            bool result;
            var key = Tuple.Create(item, permission);
            if (userPermissionCache != null && userPermissionCache.TryGetValue(key, out result))
            {
                return result;
            }

            IProject project = item as IProject ?? item.Owner;
            result = false;
            foreach (IProjectRole role in project.Roles)
            {
                if (!UserIsInRole(role, userRolesCache))
                {
                    continue;
                }
                SecurityResult roleResult = GetRolePermission(role, item, permission);
                if (roleResult == SecurityResult.Deny)
                {
                    result = false;
                    break;
                }
                if (roleResult == SecurityResult.Allow)
                {
                    result = true;
                }
            }

            if (userPermissionCache != null)
            {
                userPermissionCache[key] = result;
            }
            return result;
        }

        /// <summary>
        /// Allow or Deny from the nearest parent with an entry, else from the item itself;
        /// Unresolved when none has one.
        /// </summary>
        private static SecurityResult GetRolePermission(IProjectRole role, IItemBase item, PermissionType permission)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (!(item is IProject))
            {
                for (IItemBase parent = item.Parent; parent != null; parent = parent is IProject ? null : parent.Parent)
                {
                    SecurityResult inherited = GetAclPermission(role, parent.Acl, permission);
                    if (inherited != SecurityResult.Unresolved)
                    {
                        return inherited;
                    }
                }
            }
            return GetAclPermission(role, item.Acl, permission);
        }

        private static SecurityResult GetAclPermission(IProjectRole role, IAcl acl, PermissionType permission)
        {
            if (acl == null)
            {
                return SecurityResult.Unresolved;
            }
            SecurityResult result = SecurityResult.Unresolved;
            foreach (IAclEntry entry in acl.Entries)
            {
                if (entry.Permission != permission || !IsSameRole(entry.Role, role))
                {
                    continue;
                }
                if (entry.Type == AccessType.Deny)
                {
                    return SecurityResult.Deny;
                }
                result = SecurityResult.Allow;
            }
            return result;
        }

        private static bool IsSameRole(IProjectRole entryRole, IProjectRole role)
        {
            if (entryRole == null)
            {
                return false;
            }
            return entryRole == role || string.Equals(entryRole.Name, role.Name, StringComparison.Ordinal);
        }
    }
}
