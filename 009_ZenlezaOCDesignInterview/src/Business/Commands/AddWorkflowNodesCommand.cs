using System;
using System.Diagnostics.CodeAnalysis;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Command used to add nodes to the interview 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddWorkflowNodesCommand : IUndoableCommand
    {
        #region Fields

        /// <summary>
        /// Only meaningful when _insert is true; the two-argument constructor leaves it at zero.
        /// </summary>
        private readonly int _index;
        private readonly bool _insert;
        private readonly NodeCollection _nodes;
        private readonly IWorkflowNode _parent;

        #endregion Fields 

        #region Constructor

        /// <summary>
        /// Creates a new command used to insert the placeholders after a question element in the interview
        /// </summary>
        /// <param name="nodes"> The list of placeholders to insert </param>
        /// <param name="parent"> the parent where the nodes will be added as children</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public AddWorkflowNodesCommand(NodeCollection nodes, IWorkflowNode parent)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            _nodes = nodes;
            _parent = parent;
        }

        /// <summary>
        ///  Creates a new command used to insert a question element in the interview at a specified position
        /// </summary>
        /// <param name="index"> The position where the placeholders should be inserted</param>
        /// <param name="nodes"> The list of placeholders to insert</param>
        /// <param name="parent"> the parent where the nodes will be added as children</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public AddWorkflowNodesCommand(int index, NodeCollection nodes, IWorkflowNode parent)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            _nodes = nodes;
            _parent = parent;
            _index = index;
            _insert = true;
        }

        #endregion Constructor

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public bool CanRedo()
        {
            return true;
        }

        /// <summary>
        /// Removes each added node individually; nodes already removed by other edits are simply
        /// looked up again.
        /// </summary>
        public void Undo()
        {
            foreach (IWorkflowNode node in _nodes)
            {
                _parent.Children.Remove(node);
            }
        }

        /// <summary>
        /// Re-adds the same node instances at the original index, or at the end when no index was
        /// given.
        /// </summary>
        public void Redo()
        {
            if (_insert)
            {
                // The index was taken when the command was created; if the parent's children
                // changed since then, the nodes land at that numeric position anyway.
                _parent.Children.InsertRange(_index, _nodes);
            }
            else
            {
                _parent.Children.AddRange(_nodes);
            }
        }

        public void Execute()
        {
            // Ids are checked against a copy holding both the existing children and all new nodes,
            // so two new nodes cannot be given the same id and the parent's own list is not
            // changed before the ids are set.
            NodeCollection children = new NodeCollection(_parent.Children);
            children.AddRange(_nodes, true);
            foreach (var node in _nodes)
            {
                // Each node gets a fresh id on every Execute; Redo does not regenerate ids, so
                // redone nodes keep the ids from the first run.
                node.Id = _parent.CreateUniqueIdForNode(node, children);
            }

            if (_insert)
            {
                _parent.Children.InsertRange(_index, _nodes);
            }
            else
            {
                _parent.Children.AddRange(_nodes);
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion IUndoableCommand Members
    }
}
