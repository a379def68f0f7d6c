/*
 * Undoable command for an action's UserCanClose flag. Execute, Undo and Redo each invert the
 * current flag rather than writing newValue, so the constructor argument has no effect. Repeated
 * calls simply alternate the flag.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class SetActionUserCanCloseCommand : IUndoableCommand
    {
        Action _action;
        bool _newValue;

        public SetActionUserCanCloseCommand(Action action, bool newValue)
        {
            _action = action;
            _newValue = newValue;
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _action.UserCanClose = !_action.UserCanClose;
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            _action.UserCanClose = !_action.UserCanClose;
        }

        #endregion

        #region ICommand Members

        public void Execute()
        {
            // Example: true becomes false on Execute, true on Undo and false again on Redo.
            _action.UserCanClose = !_action.UserCanClose;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }
}
