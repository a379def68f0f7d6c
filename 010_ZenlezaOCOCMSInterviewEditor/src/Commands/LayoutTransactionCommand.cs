/*
 * Groups a list of undoable layout operations into one undoable step. Execute runs each operation,
 * in list order, through a private CommandStack. Undo and Redo then repeat the stack's own undo or
 * redo until it reports that nothing is left, so the whole group is reversed or replayed as one
 * unit.
 */
using System.Collections;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    public class LayoutTransactionCommand : IUndoableCommand
    {
        /// <summary>
        /// Each entry is cast to ICommand as the loop runs; the list is not copied, so the caller's
        /// list is what gets executed.
        /// </summary>
        private readonly IList _operations;
        private readonly CommandStack _commandStack = new CommandStack();

        #region constructor
        public LayoutTransactionCommand(IList operations)
        {
            _operations = operations;
        }
        #endregion
        
        #region IUndoableCommand Members
        public bool CanUndo()
        {
            return (true);
        }

        /// <summary>
        /// Loops until the stack has nothing left to undo, which reverses every operation this
        /// transaction executed.
        /// </summary>
        public void Undo()
        {
            while (_commandStack.CanUndo)
            {
                _commandStack.Undo();
            } 
        }
        #endregion

        #region ICommand Members
        public bool CanRedo()
        {
            return (true);
        }

        public void Redo()
        {
            while (_commandStack.CanRedo)
            {
                _commandStack.Redo(); 
            }
        }

        public void Execute()
        {
            foreach (ICommand command in _operations)
            {
                _commandStack.Execute(command);
            } 
        }

        public bool ModifiesState
        {
            get { return true; }
        }
        #endregion
    }
}
