using System;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Carries several nodes changed in one step. For an added range IndexOrOffset is the index of
    /// the first added node; for a moved range it is the offset the nodes were moved by.
    /// </summary>
    public class NodeRangeEventArgs : EventArgs
    {
        private readonly NodeCollection _nodes;
        private readonly int _indexOrOffset;

        public NodeRangeEventArgs(NodeCollection nodes, int indexOrOffset)
        {
            _nodes = nodes;
            _indexOrOffset = indexOrOffset;
        }

        public NodeCollection Nodes
        {
            get { return _nodes; }
        }

        public int IndexOrOffset
        {
            get { return _indexOrOffset; }
        }
    }
}
