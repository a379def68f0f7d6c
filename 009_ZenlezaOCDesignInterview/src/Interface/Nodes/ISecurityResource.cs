/*
 * Declares the permission operations of a node that roles get access to. Permissions can be
 * checked, added, replaced and removed per role, per permission or per permission type, and read
 * back as bindings. There are shortcuts for read, write and signing access, and events for a
 * changed binding and for clearing.
 */
using System;

namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// A node that roles are given permissions on.
    /// </summary>
    public interface ISecurityResource
    {
        event PermissionBindingEventHandler PermissionChanged;

        event EventHandler PermissionsCleared;

        bool HasPermission(IRole role, PermissionType permissionType);

        void AddPermission(IRole role, AccessType accessType, PermissionType permissionType);

        void AddPermission(IRole role, IPermission permission);

        void RemovePermission(IRole role, IPermission permission);

        IPermissionBinding GetPermissionBindingForRole(IRole role);

        IPermissionBinding[] GetAllPermissionBindings();

        void RemoveAllPermissions();

        void RemovePermissionsForRole(IRole role);

        void RemovePermissionsByType(PermissionType type);

        void GrantWriteAccess(IRole role);

        void GrantReadAccess(IRole role);

        void GrantSigningAccess(IRole role);

        void ReplacePermissions(IRole role, IPermission[] permissions);
    }
}
