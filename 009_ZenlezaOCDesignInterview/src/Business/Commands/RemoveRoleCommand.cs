/*
 * Undoably removes a role from a project, together with the permissions it holds on security
 * resources and the references to it. Execute takes one snapshot of the role's
 * resource-to-permissions map. RemoveRole then strips those permissions, removes the references
 * and takes the role out of the project, remembering its index. Undo reinserts the role at that
 * index, re-adds each permission from the snapshot and restores the references. Redo replays
 * RemoveRole with the same snapshot.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class RemoveRoleCommand : IUndoableCommand
    {
        private readonly IProject _project;

        private readonly IRole _role;
        /// <summary>
        /// The index returned by project.RemoveRole; Undo reinserts the role there.
        /// </summary>
        private int _index;
        private IDictionary<ISecurityResource, IPermission[]> _nodePermissionMap;
        private IDictionary<IRole, IList<IReference>> _removedReferenceList;

        public RemoveRoleCommand(IRole role, IProject project)
        {
            _role = role;
            _project = project;
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _project.InsertRole(_index, _role);
            foreach (KeyValuePair<ISecurityResource, IPermission[]> entry in _nodePermissionMap)
            {
                ISecurityResource securityResource = entry.Key;
                IPermission[] permissions = entry.Value;

                foreach (IPermission permission in permissions)
                {
                    securityResource.AddPermission(_role, permission);
                }
            }
            NodeReference<IRole>.UndoRemoveReferences(_removedReferenceList);
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            RemoveRole();
        }

        public void Execute()
        {
            // The map is read only here. Redo reuses this snapshot rather than reading the map
            // again.
            _nodePermissionMap = _role.GetNodePermissionMap();
            RemoveRole();
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion

        #region Private methods

        private void RemoveRole()
        {
            foreach (KeyValuePair<ISecurityResource, IPermission[]> entry in _nodePermissionMap)
            {
                ISecurityResource securityResource = entry.Key;
                IPermission[] permissions = entry.Value;

                foreach (IPermission permission in permissions)
                {
                    securityResource.RemovePermission(_role, permission);
                }
            }

            // Replaced on every RemoveRole, so Undo restores the references taken by the latest
            // removal.
            _removedReferenceList = NodeReference<IRole>.RemoveReferences(_role);
            _index = _project.RemoveRole(_role);
        }

        #endregion
    }
}
