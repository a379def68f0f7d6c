using System.Diagnostics.CodeAnalysis;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Command used to add nodes to the interview 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddWorkflowNodeCommand : IUndoableCommand
    {
        #region Fields

        private readonly bool _insert;
        private readonly IWorkflowNode _node;
        private readonly IWorkflowNode _parent;
        private readonly int _position;
        private string _newId;

        #endregion Fields 

        #region Constructor

        /// <summary>
        /// Without an index the node is appended to the end of the parent's children.
        /// </summary>
        public AddWorkflowNodeCommand(IWorkflowNode node, IWorkflowNode parent)
        {
            _node = node;
            _parent = parent;
        }

        /// <summary>
        ///  Creates a new command used to insert a question element in the interview at a specified position
        /// </summary>
        /// <param name="index"> The position where the new node should be inserted</param>
        /// <param name="node">the node being added</param>
        /// <param name="parent"> the parent where the node will be added as a child</param>
        public AddWorkflowNodeCommand(int index, IWorkflowNode node, IWorkflowNode parent)
        {
            _node = node;
            _parent = parent;
            _position = index;
            _insert = true;
        }

        #endregion Constructor

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _parent.Children.Remove(_node);
        }

        public bool CanRedo()
        {
            return true;
        }

        /// <summary>
        /// Redo puts a node first inserted at _position back at that position; otherwise it
        /// appends the node to the end of the list.
        /// </summary>
        public void Redo()
        {
            _node.Id = _newId;
            if (_insert)
            {
                _parent.Children.Insert(_position, _node);
            }
            else
            {
                _parent.Children.Add(_node);
            }
        }

        public void Execute()
        {
            // The unique id is computed once and kept in _newId so that Redo restores the same id
            // instead of generating a new one.
            _node.Id = _newId = _parent.CreateUniqueIdForNode(_node);
            if (_insert)
            {
                // _position must lie within 0 and the parent's child count, or the insert fails.
                _parent.Children.Insert(_position, _node);
            }
            else
            {
                _parent.Children.Add(_node);
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion IUndoableCommand Members
    }
}
