using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Carries a node moved inside one collection, with its old and new index.
    /// </summary>
    public class NodeMovedEventArgs : NodeEventArgs
    {
        private readonly int _fromIndex;
        private readonly int _toIndex;

        public NodeMovedEventArgs(INode node, int fromIndex, int toIndex)
            : base(node)
        {
            _fromIndex = fromIndex;
            _toIndex = toIndex;
        }

        public int FromIndex
        {
            get { return _fromIndex; }
        }

        public int ToIndex
        {
            get { return _toIndex; }
        }
    }
}
