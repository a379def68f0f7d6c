/*
 * Removes several workflow nodes as one undoable step. Each node gets its own
 * RemoveWorkflowNodeCommand, run through a private CommandStack. Undo and Redo drain that stack
 * fully in one direction.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class RemoveWorkflowNodesCommand : IUndoableCommand
    {
        private readonly CommandStack _commandStack;
        private readonly NodeCollection _nodes;

        public RemoveWorkflowNodesCommand(NodeCollection nodes)
        {
            if (nodes == null)
            {
                throw new System.ArgumentNullException("nodes");
            }

            _nodes = nodes;
            _commandStack = new CommandStack(nodes.Count);
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            // Loops until the stack reports nothing left, so every per-node removal is reverted.
            while (_commandStack.CanUndo)
            {
                _commandStack.Undo();
            }
        }

        public bool CanRedo()
        {
            return true;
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
            foreach (IWorkflowNode node in _nodes)
            {
                // A node whose parent is not a workflow node makes the RemoveWorkflowNodeCommand
                // constructor throw before anything runs for that node. Nodes earlier in the loop
                // stay removed.
                _commandStack.Execute(new RemoveWorkflowNodeCommand(node));
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }
}
