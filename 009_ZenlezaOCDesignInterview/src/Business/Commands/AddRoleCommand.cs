/*
 * Adds a role to a project as an undoable step. The first execution adds the role and grants it
 * read access through the project's security-resource view. Undo only removes the role, and redo
 * only adds it back.
 */
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;
namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class AddRoleCommand : AbstractUndoableCommand
    {
        #region Variables

        private readonly IProject _project;
        private readonly IRole _role;

        #endregion Variables

        #region Constructor

        public AddRoleCommand(IRole role, IProject project)
        {
            _role = role;
            _project = project;
        }

        #endregion Constructor

        #region Public methods

        #region AbstractUndoableCommand

        public override bool ModifiesState
        {
            get { return true; }
        }

        #endregion AbstractUndoableCommand

        #endregion Public methods

        #region Protected methods

        #region AbstractUndoableCommand

        protected override void InternalUndo()
        {
            _project.RemoveRole(_role);
        }

        protected override void InternalRedo()
        {
            _project.AddRole(_role);
        }

        /// <summary>
        /// The read grant happens only here, not in redo. The cast needs the project to also
        /// implement ISecurityResource; otherwise it throws InvalidCastException after the role was
        /// already added.
        /// </summary>
        protected override void InternalExecute()
        {
            _project.AddRole(_role);
            ((ISecurityResource)_project).GrantReadAccess(_role);
        }

        #endregion AbstractUndoableCommand

        #endregion Protected methods
    }
}
