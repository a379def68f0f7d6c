/*
 * Adds a phase to a project as an undoable command. Execute lets the phase initialise itself
 * against the project and then records where it sits among the project's children. Undo removes
 * it, and Redo inserts it back at that index.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class AddPhaseCommand : IUndoableCommand
    {
        readonly Project _parent;
        readonly Phase _phase;
        int _idx;

        public AddPhaseCommand(Project parent, Phase phase)
        {
            _parent = parent;
            _phase = phase;
        }

        #region ICommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _parent.Children.Remove(_phase);
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            _parent.Children.Insert(_idx, _phase);
        }

        public void Execute()
        {
            _phase.InitNew(_parent, _parent);
            // The index is read after InitNew, and it is read only here, so Execute must run
            // before any Redo.
            _idx = _parent.Children.IndexOf(_phase);
        }

        public bool ModifiesState
        {
            get { return true; }
        }
        #endregion

    }
}
