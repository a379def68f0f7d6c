using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Carries a removed node and the index it had before it was removed.
    /// </summary>
    public class NodeRemovedEventArgs : NodeEventArgs
    {
        private readonly int _index;

        public NodeRemovedEventArgs(INode node, int index)
            : base(node)
        {
            _index = index;
        }

        public int Index
        {
            get { return _index; }
        }
    }
}
