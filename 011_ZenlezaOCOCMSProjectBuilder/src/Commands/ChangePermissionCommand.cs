/*
 * Cycles one role's access on a workflow item among None, Read and Write, and keeps enough state
 * to undo or redo the step. Execute reads the current level from the item, adds the increment,
 * wraps the result, applies it through SetPermissions, and stores both the permissions it replaced
 * and the level it chose. Undo puts the replaced permissions back and Redo applies the chosen
 * level again, so Execute must run before either of them.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes.Security;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    public class ChangePermissionCommand : IUndoableCommand
    {
        private readonly int _increment;
        private readonly IRole _role;
        private readonly IWorkflowItem _workflowItem;
        private WorkflowPermissions _newPermissions;
        /// <summary>
        /// Snapshot taken in Execute before anything changes; when the role had no binding it holds
        /// a single Read Deny entry, the same shape SetPermissions writes for None.
        /// </summary>
        private IPermission[] _previousPermissions;

        public ChangePermissionCommand(IWorkflowItem workflowItem, IRole role, int increment)
        {
            _workflowItem = workflowItem;
            _role = role;
            _increment = increment;
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _workflowItem.ReplacePermissions(_role, _previousPermissions);
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            SetPermissions(_newPermissions);
        }

        public void Execute()
        {
            IPermissionBinding existingBinding = _workflowItem.GetPermissionBindingForRole(_role);
            var noAccess = new Permission(PermissionType.Read, AccessType.Deny);

            _previousPermissions = existingBinding != null ? existingBinding.GetPermissions() : new[] {noAccess};
            // Read as the grid draws it: None keeps a Read entry (see SetPermissions), while read
            // access adds View.
            var permission = WorkflowPermissions.None;
            if (_workflowItem.HasPermission(_role, PermissionType.Write))
            {
                permission = WorkflowPermissions.Write;
            }
            else if (_workflowItem.HasPermission(_role, PermissionType.View))
            {
                permission = WorkflowPermissions.Read;
            }

            // C# keeps the sign of the left operand in a remainder, so for any increment the
            // result lies between -2 and 2. An increment of 1 on the value 2 gives 3 % 3 = 0,
            // while a negative increment can give, for example, -1 % 3 = -1.
            permission = (WorkflowPermissions) (((int) permission + _increment) % 3);

            // Negative remainders from a negative increment are clamped here to None instead of
            // wrapping round to the top level.
            if (permission < WorkflowPermissions.None)
            {
                //for right click
                permission = WorkflowPermissions.None;
            }
            SetPermissions(permission);
            _newPermissions = permission;
        }

        #endregion

        public bool ModifiesState
        {
            get { return true; }
        }

        private void SetPermissions(WorkflowPermissions permission)
        {
            switch (permission)
            {
                case WorkflowPermissions.None:
                    // Existing bindings are removed first, then a single Read Deny entry is
                    // added.
                    _workflowItem.RemovePermissionsForRole(_role);
                    _workflowItem.AddPermission(_role, AccessType.Deny, PermissionType.Read);
                    break;

                case WorkflowPermissions.Read:
                    _workflowItem.GrantReadAccess(_role);
                    break;

                case WorkflowPermissions.Write:
                    _workflowItem.GrantWriteAccess(_role);
                    break;
            }
        }
    }
}
