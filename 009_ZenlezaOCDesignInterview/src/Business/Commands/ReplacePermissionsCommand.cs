/*
 * Replaces the whole set of permissions a role has on one security resource with a given array,
 * undoably. InternalExecute reads the role's current binding, saves and removes every existing
 * permission, then adds the new ones. InternalUndo reverses that from the saved array.
 * InternalRedo re-runs InternalExecute, which reads the binding again.
 */
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public sealed class ReplacePermissionsCommand : AbstractUndoableCommand
    {
        private readonly IPermission[] _permissions;
        private readonly IRole _role;
        private readonly ISecurityResource _securityResource;
        private IPermission[] _previousPermissions;

        public ReplacePermissionsCommand(ISecurityResource securityResource, IRole role, IPermission[] permissions)
        {
            _securityResource = securityResource;
            _role = role;
            _permissions = permissions;
        }

        public override bool ModifiesState
        {
            get { return true; }
        }

        protected override void InternalUndo()
        {
            foreach (IPermission permission in _permissions)
            {
                _securityResource.RemovePermission(_role, permission);
            }
            foreach (IPermission permission in _previousPermissions)
            {
                _securityResource.AddPermission(_role, permission);
            }
        }

        protected override void InternalRedo()
        {
            InternalExecute();
        }

        protected override void InternalExecute()
        {
            IPermissionBinding binding = _securityResource.GetPermissionBindingForRole(_role);
            if (binding != null)
            {
                _previousPermissions = binding.GetPermissions();
            }
            else
            {
                // With no binding the previous set is empty, so Undo only removes the new
                // permissions.
                _previousPermissions = new IPermission[]{};
            }
            
            // Removal comes before addition, so a permission found in both arrays ends up present
            // afterwards.
            foreach (IPermission permission in _previousPermissions)
            {
                _securityResource.RemovePermission(_role, permission);
            }
            foreach (IPermission permission in _permissions)
            {
                _securityResource.AddPermission(_role, permission);
            }
        }
    }
}
