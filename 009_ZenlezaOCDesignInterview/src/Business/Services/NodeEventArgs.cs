using System;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Carries the node an event is about.
    /// </summary>
    public class NodeEventArgs : EventArgs
    {
        private readonly INode _node;

        public NodeEventArgs(INode node)
        {
            _node = node;
        }

        public INode Node
        {
            get { return _node; }
        }
    }
}
