/*
 * Flips a project's public flag. Execute, Undo and Redo all perform the same flip.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Exceptions;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class ChangeProjectIsPublicCommand : IUndoableCommand
    {
        private Project _project;

        public ChangeProjectIsPublicCommand(Project prj)
        {
            _project = prj;
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            Execute();
        }

        #endregion

        #region ICommand Members

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            Execute();
        }

        public void Execute()
        {
            // Because this is a plain toggle, Undo restores the earlier state only when it
            // directly follows Execute or Redo. Two undos in a row leave the flag where it
            // started.
            _project.PublicProject = !_project.PublicProject;
        }

        public bool ModifiesState
        {
            get { return false; }
        }

        #endregion
    }
}
