/*
 * Undoably detaches one workflow node from its workflow parent and removes the references that
 * point at it. The constructor fixes both the node and the parent. Execute records the node's
 * index among the parent's children and then removes it. Undo inserts it back at that index and
 * restores the references captured by the last removal.
 */
using System;
using System.Collections.Generic;

using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class RemoveWorkflowNodeCommand : IUndoableCommand
    {
        private readonly Nodes.Workflow.IWorkflowNode _node;
        private readonly Nodes.Workflow.IWorkflowNode _parent;

        private int _position;
        private IDictionary<IReferencedObject, IList<IReference>> _removedReferenceList;

        public RemoveWorkflowNodeCommand(Nodes.Workflow.IWorkflowNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            _node = node;
            // The parent must itself be a workflow node; otherwise the check below throws
            // ArgumentException, so _parent is never null after construction.
            _parent = node.Parent as Nodes.Workflow.IWorkflowNode;

            if (_parent == null)
            {
                throw new ArgumentException("Node does not have a valid parent.", "node");
            }
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _parent.Children.Insert(_position, _node);
            NodeReference<IReferencedObject>.UndoRemoveReferences(_removedReferenceList);
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            Remove();
        }

        public void Execute()
        {
            // The index is captured before removal, and only here. Redo relies on Undo having put
            // the node back at that same position.
            _position = _parent.Children.IndexOf(_node);
            Remove();
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion

        #region Private methods

        private void Remove()
        {
            _parent.Children.Remove(_node);
            _removedReferenceList = NodeReference<IReferencedObject>.RemoveReferences(_node);
        }

        #endregion
    }
}
