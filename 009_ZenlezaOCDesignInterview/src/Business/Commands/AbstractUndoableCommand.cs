/*
 * Gives undoable commands a shared state machine. Before Execute, neither undo nor redo is
 * allowed. Execute runs once and enables undo, Undo switches the command to redo-only, and Redo
 * switches it back to undo-only. Subclasses do the actual work through three protected hooks and
 * declare whether they change state.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public abstract class AbstractUndoableCommand : IUndoableCommand
    {
        #region IUndoableCommand Members

        private bool _canRedo;
        private bool _canUndo;
        private bool _executed;

        public bool CanUndo()
        {
            return _canUndo;
        }

        public bool CanRedo()
        {
            return _canRedo;
        }

        public void Undo()
        {
            InternalUndo();
            _canUndo = false;
            _canRedo = true;
        }

        public virtual void Redo()
        {
            InternalRedo();
            _canUndo = true;
            _canRedo = false;
        }

        /// <summary>
        /// A second call throws NotSupportedException, so each instance runs once; later
        /// re-application goes through Redo instead.
        /// </summary>
        public virtual void Execute()
        {
            if (!_executed)
            {
                InternalExecute();
                _executed = true;
                _canUndo = true;
            }
            else
            {
                throw new NotSupportedException("Command already executed");
            }
        }

        #endregion

        protected abstract void InternalUndo();

        protected abstract void InternalRedo();

        protected abstract void InternalExecute();

        #region ICommand Members

        public abstract bool ModifiesState { get; }

        #endregion
    }
}
