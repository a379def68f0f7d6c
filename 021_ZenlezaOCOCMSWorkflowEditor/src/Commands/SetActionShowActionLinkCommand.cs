/*
 * Undoable command that sets an action's ShowActionLink flag to a fixed value. Execute and Redo
 * write the value, while Undo writes its negation instead of a saved earlier value.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class SetActionShowActionLinkCommand : IUndoableCommand
    {
        Action _action;
        bool _newValue;

        public SetActionShowActionLinkCommand(Action action, bool newValue)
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
            // For newValue true, Undo always leaves ShowActionLink false, even if it was already
            // true before Execute.
            _action.ShowActionLink = !_newValue;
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
            _action.ShowActionLink = _newValue;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }
}
