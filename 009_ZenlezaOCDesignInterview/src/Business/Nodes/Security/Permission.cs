/*
 * Pairs a permission type with allow or deny as an immutable value; its equality and hash depend
 * on those two fields only.
 */
using System;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Security
{
    /// <summary>
    /// A permission type that is allowed or denied. Two permissions with the same type and access
    /// are equal.
    /// </summary>
    [Serializable]
    public class Permission : IPermission
    {
        private readonly PermissionType _permissionType;
        private readonly AccessType _accessType;

        public Permission(PermissionType permissionType, AccessType accessType)
        {
            _permissionType = permissionType;
            _accessType = accessType;
        }

        public PermissionType PermissionType
        {
            get { return _permissionType; }
        }

        public AccessType AccessType
        {
            get { return _accessType; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as IPermission;
            // Any IPermission with the same two values counts as equal, so RemovePermission can
            // match a newly built Permission against stored entries.
            return other != null && other.PermissionType == _permissionType && other.AccessType == _accessType;
        }

        public override int GetHashCode()
        {
            // Shifting the type by four keeps it apart from small access values: a type of value 3
            // with an access of value 1 gives 48 ^ 1 = 49.
            return ((int)_permissionType << 4) ^ (int)_accessType;
        }

        public override string ToString()
        {
            // Gives text such as "Allow Read".
            return _accessType + " " + _permissionType;
        }
    }
}
