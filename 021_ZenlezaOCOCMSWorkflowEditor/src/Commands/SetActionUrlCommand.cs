/*
 * Undoable command that replaces an action's Url. Execute and Redo write the new Url, and Undo
 * writes back the Url read in the constructor.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class SetActionUrlCommand : IUndoableCommand
    {
        Action _action;
        string _newValue;
        string _oldValue;

        public SetActionUrlCommand(Action action, string newUrl)
        {
            _action = action;
            _newValue = newUrl;
            // Captured at construction, so if Url changes before Execute, Undo still restores the
            // construction-time value.
            _oldValue = action.Url;
        }

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _action.Url = _oldValue;
        }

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
            _action.Url = _newValue;
        }

        public bool ModifiesState
        {
            get { return true; }
        }
    }
}
