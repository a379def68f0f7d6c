using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Moves children of a parent by an offset (negative is up, positive is down) in one undo
    /// step. The nodes keep their order among themselves: a node stops at the first or last
    /// place, or next to a moved node that stopped. For example, children 0 and 2 moved up by
    /// one end at 0 and 1.
    /// </summary>
    public class ChangePositionsCommand : AbstractAggregateCommand
    {
        private readonly NodeCollection _nodes;
        private readonly int _offset;
        private readonly INode _parent;

        public ChangePositionsCommand(NodeCollection nodes, int offset, INode parent)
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
            _offset = offset;
            _parent = parent;
        }

        public override void Execute()
        {
            var indexes = new List<int>();
            foreach (var node in _nodes)
            {
                var index = _parent.Children.IndexOf(node);
                if (index >= 0 && !indexes.Contains(index))
                {
                    indexes.Add(index);
                }
            }
            indexes.Sort();
            if (_offset > 0)
            {
                indexes.Reverse();
            }

            // Moving the nodes nearest the direction of travel first keeps the indexes of the
            // others valid.
            var limit = _offset > 0 ? _parent.Children.Count - 1 : 0;
            foreach (var from in indexes)
            {
                var to = _offset > 0 ? Math.Min(from + _offset, limit) : Math.Max(from + _offset, limit);
                if (to != from)
                {
                    var command = new ChangePositionCommand(_parent, from, to);
                    command.Execute();
                    Commands.Add(command);
                }
                limit = _offset > 0 ? to - 1 : to + 1;
            }
        }
    }
}
