/*
 * Wraps the linking of two workflow items as an undoable command. Executing asks the successor to
 * add the predecessor and keeps the returned link, and undo hands that same link back to the
 * successor to remove.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Makes one workflow item the predecessor of another, with the given cascaded reset; undo
    /// removes the link again.
    /// </summary>
    public class AddPredecessorCommand : AbstractUndoableCommand
    {
        private readonly bool _cascadedReset;
        private readonly IWorkflowItem _predecessor;
        private readonly IWorkflowItem _successor;
        /// <summary>
        /// Holds the link from the latest execute or redo; undo needs it to remove exactly that
        /// link.
        /// </summary>
        private IPredecessor _link;

        public AddPredecessorCommand(IWorkflowItem predecessor, IWorkflowItem successor, bool cascadedReset)
        {
            if (predecessor == null)
            {
                throw new ArgumentNullException("predecessor");
            }
            if (successor == null)
            {
                throw new ArgumentNullException("successor");
            }
            _predecessor = predecessor;
            _successor = successor;
            _cascadedReset = cascadedReset;
        }

        public override bool ModifiesState
        {
            get { return true; }
        }

        protected override void InternalExecute()
        {
            _link = _successor.AddPredecessor(_predecessor);
            _link.CascadedReset = _cascadedReset;
        }

        protected override void InternalUndo()
        {
            _successor.RemovePredecessor(_link);
        }

        protected override void InternalRedo()
        {
            // Redo builds a fresh link and sets its cascaded reset again, replacing _link so the
            // next undo removes the new one.
            InternalExecute();
        }
    }
}
