using System;
using System.Collections;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// An ordered list of nodes. A collection made for an owner holds that node's children: a node
    /// added to it gets the owner as Parent, and a node removed from it loses that Parent. Any
    /// other collection is a plain list and leaves Parent alone. Events are raised with the
    /// collection as sender, after the change.
    /// </summary>
    [Serializable]
    public class NodeCollection : IEnumerable<INode>, ICollection, IDisposable
    {
        private readonly List<INode> _nodes = new List<INode>();
        private readonly INode _owner;
        private bool _isReadOnly;

        public NodeCollection()
        {
        }

        /// <summary>
        /// Creates the child collection of the owner.
        /// </summary>
        public NodeCollection(INode owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Creates a plain list holding the given nodes; their Parent is not changed.
        /// </summary>
        public NodeCollection(IEnumerable<INode> nodes)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }
            _nodes.AddRange(nodes);
        }

        [field: NonSerialized]
        public event EventHandler<NodeEventArgs> NodeAdded;

        [field: NonSerialized]
        public event EventHandler<NodeRemovedEventArgs> NodeRemoved;

        [field: NonSerialized]
        public event NodeMovedEventHandler NodeMoved;

        [field: NonSerialized]
        public event EventHandler<NodeRangeEventArgs> RangeAdded;

        [field: NonSerialized]
        public event NodeRangeMovedEventHandler RangeMoved;

        public int Count
        {
            get { return _nodes.Count; }
        }

        /// <summary>
        /// Marks a collection whose nodes the user may not remove or reorder. It is a flag for the
        /// callers; the collection itself still accepts changes.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// Setting replaces the node at the index: the old node is reported removed, the new one
        /// added.
        /// </summary>
        public INode this[int index]
        {
            get { return _nodes[index]; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                RemoveAt(index);
                Insert(index, value);
            }
        }

        /// <summary>
        /// The first node with the given Id, or null.
        /// </summary>
        public INode this[string id]
        {
            get
            {
                foreach (var node in _nodes)
                {
                    if (node.Id == id)
                    {
                        return node;
                    }
                }
                return null;
            }
        }

        public int Add(INode node)
        {
            return Add(node, false);
        }

        /// <summary>
        /// Appends the node. Unless skipIntegrityCheck is set, a child collection refuses a node
        /// whose Id another child already has, while its owner validates. A plain list takes any
        /// node, since nodes of different parents may share an id.
        /// </summary>
        public int Add(INode node, bool skipIntegrityCheck)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (!skipIntegrityCheck)
            {
                CheckIntegrity(node);
            }
            _nodes.Add(node);
            Attach(node);
            OnNodeAdded(new NodeEventArgs(node));
            return _nodes.Count - 1;
        }

        public void AddRange(IEnumerable<INode> nodes)
        {
            AddRange(nodes, false);
        }

        public void AddRange(IEnumerable<INode> nodes, bool skipIntegrityCheck)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }
            var range = new NodeCollection(nodes);
            if (!skipIntegrityCheck)
            {
                foreach (var node in range)
                {
                    CheckIntegrity(node);
                }
            }
            var index = _nodes.Count;
            _nodes.AddRange(range);
            foreach (var node in range)
            {
                Attach(node);
            }
            OnRangeAdded(new NodeRangeEventArgs(range, index));
        }

        public void Insert(int index, INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            _nodes.Insert(index, node);
            Attach(node);
            OnNodeAdded(new NodeEventArgs(node));
        }

        public void InsertRange(int index, IEnumerable<INode> nodes)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }
            var range = new NodeCollection(nodes);
            _nodes.InsertRange(index, range);
            foreach (var node in range)
            {
                Attach(node);
            }
            OnRangeAdded(new NodeRangeEventArgs(range, index));
        }

        /// <summary>
        /// Inserts the node right after an existing node of the collection.
        /// </summary>
        public void InsertAfter(INode existing, INode node)
        {
            Insert(IndexOfExisting(existing) + 1, node);
        }

        /// <summary>
        /// Inserts the node right before an existing node of the collection.
        /// </summary>
        public void InsertBefore(INode existing, INode node)
        {
            Insert(IndexOfExisting(existing), node);
        }

        /// <summary>
        /// A node that is not in the collection is ignored.
        /// </summary>
        public void Remove(INode node)
        {
            var index = _nodes.IndexOf(node);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            var node = _nodes[index];
            _nodes.RemoveAt(index);
            if (_owner != null && node.Parent == _owner)
            {
                node.Parent = null;
            }
            OnNodeRemoved(new NodeRemovedEventArgs(node, index));
        }

        /// <summary>
        /// Moves the node at fromIndex so that it ends up at toIndex.
        /// </summary>
        public void Move(int fromIndex, int toIndex)
        {
            var node = _nodes[fromIndex];
            if (toIndex < 0 || toIndex >= _nodes.Count)
            {
                throw new ArgumentOutOfRangeException("toIndex");
            }
            if (fromIndex == toIndex)
            {
                return;
            }
            _nodes.RemoveAt(fromIndex);
            _nodes.Insert(toIndex, node);
            OnNodeMoved(new NodeMovedEventArgs(node, fromIndex, toIndex));
        }

        public int IndexOf(INode node)
        {
            return _nodes.IndexOf(node);
        }

        public bool Contains(INode node)
        {
            return _nodes.Contains(node);
        }

        /// <summary>
        /// Searches each node of the collection and its descendants, in order, for the unique id.
        /// </summary>
        public INode FindByUniqueId(string uniqueId)
        {
            foreach (var node in _nodes)
            {
                var found = node.FindNodeByUniqueID(uniqueId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public INode[] ToArray()
        {
            return _nodes.ToArray();
        }

        public Array ToArray(Type type)
        {
            var array = Array.CreateInstance(type, _nodes.Count);
            for (var i = 0; i < _nodes.Count; i++)
            {
                array.SetValue(_nodes[i], i);
            }
            return array;
        }

        public IEnumerator<INode> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_nodes).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)_nodes).SyncRoot; }
        }

        /// <summary>
        /// Drops the event handlers and disposes the nodes of a child collection with its owner.
        /// </summary>
        public void Dispose()
        {
            NodeAdded = null;
            NodeRemoved = null;
            NodeMoved = null;
            RangeAdded = null;
            RangeMoved = null;
            if (_owner != null)
            {
                foreach (var node in _nodes.ToArray())
                {
                    node.Dispose();
                }
            }
        }

        protected virtual void OnNodeAdded(NodeEventArgs args)
        {
            if (NodeAdded != null)
            {
                NodeAdded(this, args);
            }
        }

        protected virtual void OnNodeRemoved(NodeRemovedEventArgs args)
        {
            if (NodeRemoved != null)
            {
                NodeRemoved(this, args);
            }
        }

        protected virtual void OnNodeMoved(NodeMovedEventArgs args)
        {
            if (NodeMoved != null)
            {
                NodeMoved(this, args);
            }
        }

        protected virtual void OnRangeAdded(NodeRangeEventArgs args)
        {
            if (RangeAdded != null)
            {
                RangeAdded(this, args);
            }
        }

        private void Attach(INode node)
        {
            if (_owner != null)
            {
                node.Parent = _owner;
            }
        }

        private int IndexOfExisting(INode existing)
        {
            var index = _nodes.IndexOf(existing);
            if (index < 0)
            {
                throw new ArgumentException(string.Format("{0} is not in the collection.", existing), "existing");
            }
            return index;
        }

        private void CheckIntegrity(INode node)
        {
            if (_owner == null || _owner.DisableValidation)
            {
                return;
            }
            if (!string.IsNullOrEmpty(node.Id))
            {
                var existing = this[node.Id];
                if (existing != null && !ReferenceEquals(existing, node))
                {
                    throw new ArgumentException(string.Format("A node with the id '{0}' is already in the collection.", node.Id), "node");
                }
            }
        }
    }
}
