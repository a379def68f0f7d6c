/*
 * Swaps a named entity's Text for a new value. The same swap serves Execute, Undo and Redo.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    class ChangeNamedEntityTextCmd : IUndoableCommand
    {
        private string _newValue;
        private NamedEntity _entity;

        public ChangeNamedEntityTextCmd(NamedEntity entity, string newValue)
        {
            _newValue = newValue;
            _entity = entity;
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
            string oldVal = _entity.Text;
            _entity.Text = _newValue;
            // The old value replaces the pending one, so each call flips between the two texts.
            // With "A" current and "B" pending, Execute shows "B" and keeps "A", and Undo then
            // shows "A" and keeps "B". The calls must strictly alternate.
            _newValue = oldVal;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }
}
