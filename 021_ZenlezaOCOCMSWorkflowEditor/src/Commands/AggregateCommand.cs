/*
 * Groups several undoable commands so they execute, undo and redo as one step. Execute and Redo
 * run the inner commands in array order, and Undo walks them backwards. CanUndo and CanRedo return
 * true whatever the inner commands would report. ModifiesState returns the flag passed to the
 * constructor and does not ask the inner commands.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class AggregateCommand : IUndoableCommand
    {
        /// <summary>
        /// Held as given; the array is neither copied nor checked for null, and an empty array
        /// makes every operation a no-op.
        /// </summary>
        IUndoableCommand[] _commands;
        bool _modifiesState;

        public AggregateCommand(IUndoableCommand[] commands, bool modifiesState)
        {
            _commands = commands;
            _modifiesState = modifiesState;
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            // Undo runs the inner commands in the reverse order of Execute, so
            // commands that depend on each other undo against the state they left.
            for (int i = _commands.Length - 1; i >= 0; i--)
            {
                _commands[i].Undo();
            }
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
            foreach (IUndoableCommand cmd in _commands)
            {
                cmd.Execute();
            }
        }

        public bool ModifiesState
        {
            get { return _modifiesState; }
        }

        #endregion
    }
}
