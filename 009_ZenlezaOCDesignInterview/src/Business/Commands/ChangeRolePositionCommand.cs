/*
 * Reorders a role within its project as an undoable command, remembering the role's old index on
 * execute so that undo can restore it.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Moves a role to another position among the roles of its project; undo moves it back.
    /// </summary>
    public class ChangeRolePositionCommand : AbstractUndoableCommand
    {
        private readonly int _index;
        private readonly IRole _role;
        private int _oldIndex;
        private IProject _project;

        public ChangeRolePositionCommand(IRole role, int index)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            _role = role;
            _index = index;
        }

        public override bool ModifiesState
        {
            get { return true; }
        }

        protected override void InternalExecute()
        {
            // The project is looked up at execute time from the role's root and kept for undo and
            // redo; a role whose root is not a project makes execute throw.
            _project = _role.FindRoot() as IProject;
            if (_project == null)
            {
                throw new InvalidOperationException("The role does not belong to a project.");
            }
            _oldIndex = _project.GetRoleIndex(_role);
            _project.SetRoleIndex(_role, _index);
        }

        protected override void InternalUndo()
        {
            _project.SetRoleIndex(_role, _oldIndex);
        }

        protected override void InternalRedo()
        {
            // Redo reuses the project and old index from execute. For example, a role moved from 3
            // to 0 goes back to 3 on undo and to 0 again here.
            _project.SetRoleIndex(_role, _index);
        }
    }
}
