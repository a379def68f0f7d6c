/*
 * Moves an item by combining a cut of the source with a paste onto the target. Both steps are
 * built at construction and run in order. Undo runs them back in reverse order, and Redo replays
 * them forward.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    class CutPasteItemBaseCommand : IUndoableCommand
    {
        private CutItemBaseCommand _cut;
        private PasteItemBaseCommand _paste;

        public CutPasteItemBaseCommand(ItemBase sourceItem, ItemBase target)
        {
            _cut = new CutItemBaseCommand(sourceItem);
            _paste = new PasteItemBaseCommand(target);
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            // Undo availability is taken from the paste alone and redo availability from the cut
            // alone.
            return _paste.CanUndo();
        }

        public void Undo()
        {
            // The steps are undone in the reverse of the order they ran: paste first, then cut.
            _paste.Undo();
            _cut.Undo();
        }

        #endregion

        #region ICommand Members

        public bool CanRedo()
        {
            return _cut.CanRedo();
        }

        public void Redo()
        {
            _cut.Redo();
            _paste.Redo();
        }

        public void Execute()
        {
            _cut.Execute();
            // A failed paste reverts the cut and is rethrown, so the command is not recorded as
            // done; the drop that runs it reports the failure.
            try
            {
                _paste.Execute();
            }
            catch (Exception)
            {
                _cut.Undo();
                throw;
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }
        #endregion
    }
}
