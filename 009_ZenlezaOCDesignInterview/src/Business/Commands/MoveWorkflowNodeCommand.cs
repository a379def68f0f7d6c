/*
 * Moves one workflow node to a position under a new parent and gives it an identifier that is
 * unique there, recording what undo needs. Execute must run first: it captures the old parent,
 * index and id. It also stores the new id, so Redo restores that same id rather than asking the
 * parent for another one.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Commands {
    internal class MoveWorkflowNodeCommand : IUndoableCommand {
        private readonly int _index;
        private readonly IWorkflowNode _node;
        private readonly IWorkflowNode _parent;
        private string _newId;
        private string _oldId;
        private int _oldIndex;
        private INode _oldParent;

        public MoveWorkflowNodeCommand(int index, IWorkflowNode node, IWorkflowNode parent) {
            if (node == null) {
                throw new ArgumentNullException("node");
            }
            if (parent == null) {
                throw new ArgumentNullException("parent");
            }
            _index = index;
            _node = node;
            _parent = parent;
        }

        #region IUndoableCommand Members

        public bool CanUndo() {
            return true;
        }

        public bool CanRedo() {
            return true;
        }

        public void Undo() {
            _parent.Children.Remove(_node);
            _node.Id = _oldId;
            // Reinserting at the recorded index puts the node back where it was, provided the old
            // parent's children are as they were after the move.
            _oldParent.Children.Insert(_oldIndex, _node);
        }

        public void Redo() {
            _oldParent.Children.Remove(_node);
            _node.Id = _newId;
            _parent.Children.Insert(_index, _node);
        }

        #endregion

        #region ICommand Members

        public bool ModifiesState {
            get { return true; }
        }

        public void Execute() {
            _oldParent = _node.Parent;
            // The index and id are taken before removal, because after Remove the node can no
            // longer be found in the old parent's children.
            _oldIndex = _oldParent.Children.IndexOf(_node);
            _oldId = _node.Id;
            _oldParent.Children.Remove(_node);
            _node.Id = _newId = _parent.CreateUniqueIdForNode(_node);
            _parent.Children.Insert(_index, _node);
        }

        #endregion
    }
}
