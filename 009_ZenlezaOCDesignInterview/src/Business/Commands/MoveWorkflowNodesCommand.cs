/*
 * Moves several workflow nodes under one parent, starting at a given index, as one undoable step.
 * Execute runs one MoveWorkflowNodeCommand per node on a private CommandStack. Undo and Redo drain
 * that stack, so undo takes the nodes back in reverse order of their moves.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Commands {
    public class MoveWorkflowNodesCommand : IUndoableCommand {
        private readonly CommandStack _commandStack;
        private readonly NodeCollection _nodes;
        private readonly IWorkflowNode _parent;
        private int _index;

        public MoveWorkflowNodesCommand(int index, NodeCollection nodes, IWorkflowNode parent) {
            if (nodes == null) {
                throw new ArgumentNullException("nodes");
            }
            if (parent == null) {
                throw new ArgumentNullException("parent");
            }
            _commandStack = new CommandStack(nodes.Count);
            _index = index;
            _nodes = nodes;
            _parent = parent;

            // When the first node already sits before the index in the same parent, removing it
            // moves later children down one position, so the index drops by one: with children A,
            // B, C, D and A moved to 3, the index becomes 2, and A lands between C and D.
            if (parent == nodes[0].Parent) {
                int nodesIndex = nodes[0].Parent.Children.IndexOf(nodes[0]);
                if (nodesIndex < index) {
                    _index--;
                }
            }
        }

        #region IUndoableCommand Members

        public bool CanUndo() {
            return true;
        }

        public void Undo() {
            // Loops until the stack reports nothing left to undo, undoing one node move per pass.
            while (_commandStack.CanUndo) {
                _commandStack.Undo();
            }
        }

        public bool CanRedo() {
            return true;
        }

        public void Redo() {
            while (_commandStack.CanRedo) {
                _commandStack.Redo();
            }
        }

        #endregion

        #region ICommand Members

        public void Execute() {
            bool firstNode = true;
            foreach (IWorkflowNode node in _nodes) {
                // The index advances past each moved node; a later node removed from before the
                // index in the same parent frees a slot, so it goes one position lower. The first
                // node was already adjusted in the constructor.
                int indexAdjust = 1;
                int nodesIndex = node.Parent.Children.IndexOf(node);
                if (!firstNode && (_parent == node.Parent) && (nodesIndex < _index)) {
                    _index--;
                }
                firstNode = false;
                // Each move goes through the stack so that Undo and Redo here can replay it.
                _commandStack.Execute(new MoveWorkflowNodeCommand(_index, node, _parent));
                _index += indexAdjust;
            }
        }

        public bool ModifiesState {
            get { return true; }
        }

        #endregion
    }
}
