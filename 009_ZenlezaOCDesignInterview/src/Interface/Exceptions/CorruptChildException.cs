/*
 * Exception that records the offending child node and the parent that rejected it, exposed
 * read-only through Child and Parent.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Interface.Exceptions {
    /// <summary>
    /// Exception thrown when a child is found in a node that doesn't permit children
    /// </summary>
    public class CorruptChildException : System.ApplicationException {
        private INode _child;
        private INode _parent;
        /// <summary>
        /// Private, so code outside the class must give a message and both nodes, though either
        /// node may still be null.
        /// </summary>
        private CorruptChildException() { }

        public CorruptChildException(string message, INode child, INode parent) : base(message) {
            this._child = child;
            this._parent = parent;
        }

        public CorruptChildException(string message, INode child, INode parent, Exception innerException) : base(message, innerException) {
            this._child = child;
            this._parent = parent;
        }

        public INode Child {
            get { return _child; }
        }

        public INode Parent {
            get { return _parent; }
        }
    }
}
