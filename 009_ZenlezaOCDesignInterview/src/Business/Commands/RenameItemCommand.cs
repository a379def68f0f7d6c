using System;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Gives a node a new id; undo gives back the old one. The node's Id setter checks the new
    /// id, so an invalid or clashing id fails the command and nothing is recorded.
    /// </summary>
    public class RenameItemCommand : AbstractUndoableCommand
    {
        private readonly string _newId;
        private readonly INode _node;
        private string _oldId;

        public RenameItemCommand(INode node, string newId)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            _node = node;
            _newId = newId;
        }

        public override bool ModifiesState
        {
            get { return true; }
        }

        protected override void InternalExecute()
        {
            _oldId = _node.Id;
            _node.Id = _newId;
        }

        protected override void InternalUndo()
        {
            _node.Id = _oldId;
        }

        protected override void InternalRedo()
        {
            _node.Id = _newId;
        }
    }
}
