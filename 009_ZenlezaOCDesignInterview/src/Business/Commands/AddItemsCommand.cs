using System;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Adds nodes to a target, side by side from the given index on (an index past the end
    /// appends), one AddItemCommand a node; each gets an id unique in the target and, when new,
    /// a variable name.
    /// </summary>
    public class AddItemsCommand : AbstractAggregateCommand
    {
        private readonly int _index;
        private readonly NodeCollection _nodes;
        private readonly bool _nodesAreNew;
        private readonly bool _relativeLayout;
        private readonly INode _target;

        public AddItemsCommand(INode node, INode target, int index, bool nodeIsNew)
            : this(new NodeCollection(new[] {node}), target, index, true, nodeIsNew)
        {
        }

        public AddItemsCommand(NodeCollection nodes, INode target, int index, bool nodesAreNew)
            : this(nodes, target, index, true, nodesAreNew)
        {
        }

        /// <param name="nodes">The nodes to add.</param>
        /// <param name="target">The new parent.</param>
        /// <param name="index">Where the first node goes.</param>
        /// <param name="relativeLayout">Whether the target tree has a relative layout tree.</param>
        /// <param name="nodesAreNew">Whether the nodes are new rather than taken from a tree.</param>
        public AddItemsCommand(NodeCollection nodes, INode target, int index, bool relativeLayout, bool nodesAreNew)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            _nodes = nodes;
            _target = target;
            _index = index;
            _relativeLayout = relativeLayout;
            _nodesAreNew = nodesAreNew;
        }

        public bool RelativeLayout
        {
            get { return _relativeLayout; }
        }

        /// <summary>
        /// Each node is added before the next is made, so the ids of the later nodes are checked
        /// against the earlier ones.
        /// </summary>
        public override void Execute()
        {
            var index = _index < 0 ? 0 : _index;
            foreach (var node in _nodes)
            {
                var addCommand = new AddItemCommand(_target, node, index++, _nodesAreNew);
                addCommand.Execute();
                Commands.Add(addCommand);
            }
        }
    }
}
