/*
 * Undoable command that toggles an action's UrlClosesAction flag. Execute, Undo and Redo each
 * invert the current flag, and newValue is never read. Undo returns the flag to its earlier value
 * only when calls alternate, starting with Execute.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class SetActionUrlClosesActionCommand : IUndoableCommand
    {
        Action _action;
        bool _newValue;

        public SetActionUrlClosesActionCommand(Action action, bool newValue)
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
            Execute();
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            Execute();
        }

        #endregion

        #region ICommand Members

        public void Execute()
        {
            // Example: false becomes true on Execute, false on Undo and true again on Redo.
            _action.UrlClosesAction = !_action.UrlClosesAction;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }
}
