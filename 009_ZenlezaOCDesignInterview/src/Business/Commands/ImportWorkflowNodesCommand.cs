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
    public class ImportWorkflowNodesCommand : IUndoableCommand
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
        public ImportWorkflowNodesCommand(NodeCollection nodes, IWorkflowNode parent)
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
        public ImportWorkflowNodesCommand(int index, NodeCollection nodes, IWorkflowNode parent)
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
        /// Removes each imported node individually from the parent's children.
        /// </summary>
        public void Undo()
        {
            foreach (IWorkflowNode node in _nodes)
            {
                _parent.Children.Remove(node);
            }
        }

        /// <summary>
        /// Re-adds the same node instances with the ids assigned by the first Execute.
        /// </summary>
        public void Redo()
        {
            if (_insert)
            {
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
            // so imported nodes cannot share an id with each other or with existing children.
            NodeCollection children = new NodeCollection(_parent.Children);
            children.AddRange(_nodes, true);
            foreach (var node in _nodes)
            {
                node.Id = _parent.CreateUniqueIdForNode(node, children);
            }
            
            if (_insert)
            {
                // Execute adds the nodes through ImportNodes, whereas Redo uses plain InsertRange
                // or AddRange on the children list.
                _parent.ImportNodes(_index, _nodes);
            }
            else
            {
                _parent.ImportNodes(_nodes);
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion IUndoableCommand Members
    }
}
