/*
 * Event data asking whether the user has a given permission on an item. The item and permission
 * type are fixed at construction, and handlers record the answer in UserHasPermission.
 */
using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security
{
    public class UserHasPermissionEventArgs : EventArgs
    {
        private bool? _userHasPermission;
        private readonly IItemBase _item;
        private readonly PermissionType _permissionType;

        public UserHasPermissionEventArgs(IItemBase item, PermissionType permissionType)
        {
            _item = item;
            _permissionType = permissionType;
        }

        public PermissionType PermissionType
        {
            get { return _permissionType; }
        }

        public IItemBase Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Starts as null and stays null until set, so readers can tell an unanswered question from
        /// an explicit false.
        /// </summary>
        public bool? UserHasPermission
        {
            get { return _userHasPermission; }
            set { _userHasPermission = value; }
        }
    }
}
