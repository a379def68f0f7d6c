using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.Shared {
    public class NamedEntityCollection : IEnumerable<INamedEntity> {
        /// <summary>
        /// Filled only by name lookups; Add and Insert leave it untouched.
        /// </summary>
        private readonly Hashtable _cache = new Hashtable(); //Caches item name to item.
        private readonly List<INamedEntity> _list = new List<INamedEntity>();
        public event NamedEntityCollectionEventHandler OnItemAdded;
        public event NamedEntityCollectionEventHandler OnItemRemoved;

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedEntityCollection"/> class.
        /// </summary>
        public NamedEntityCollection() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedEntityCollection"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public NamedEntityCollection(IEnumerable items) {
            if (items != null) {
                // Initial items are neither de-duplicated nor announced, and a non-INamedEntity
                // element throws InvalidCastException.
                foreach (INamedEntity i in items)
                    _list.Add(i);
            }
        }

        /// <summary>
        /// Adds the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public int Add(INamedEntity element) {
            // Add is idempotent by Equals: an element already present keeps its index and raises
            // no event; different elements may share a name.
            int index = _list.IndexOf(element);
            if (index != -1) {
                return index;
            }

            _list.Add(element);
            index = _list.Count - 1;
            if (OnItemAdded != null) {
                OnItemAdded(this, new NamedEntityCollectionEventArgs(element, index));
            }
            return index;
        }

        /// <summary>
        /// Removes the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        public void Remove(INamedEntity element) {
            int index = _list.IndexOf(element);
            // Removing an absent element is a silent no-op.
            if (index == -1) {
                return;
            }

            _list.RemoveAt(index);
            // Evicts only when the name's cached entry is this very element, so another entity
            // cached under the same name stays.
            if (element != null && element.Name != null && _cache[element.Name] == element) {
                _cache.Remove(element.Name);
            }
            if (OnItemRemoved != null) {
                OnItemRemoved(this, new NamedEntityCollectionEventArgs(element, index));
            }
        }

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public int IndexOf(INamedEntity element) {
            return _list.IndexOf(element);
        }

        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="element">The element.</param>
        public void Insert(int index, INamedEntity element) {
            // Unlike Add, Insert neither checks for duplicates nor updates the cache.
            _list.Insert(index, element);
            if (OnItemAdded != null) {
                OnItemAdded(this, new NamedEntityCollectionEventArgs(element, index));
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count {
            get { return _list.Count; }
        }

        /// <summary>
        /// Gets the <see cref="NamedEntityCollection"/> at the specified index.
        /// </summary>
        /// <value></value>
        public INamedEntity this[object index] {
            get {
                if (index is string) {
                    return this[(string) index];
                }

                // Only string, short and int are accepted; short is widened, and long, null or any
                // other type throw ArgumentException.
                if (index is short) {
                    return this[System.Convert.ToInt32((short) index)];
                }

                if (index is int) {
                    return this[(int) index];
                }

                throw new System.ArgumentException("Bad object type for indexer.");
            }
        }

        /// <summary>
        /// Gets the <see cref="INamedEntity"/> with the specified name.
        /// </summary>
        /// <value></value>
        public INamedEntity this[string name] {
            get {
                if (name == null) {
                    return null;
                }

                // Cache hits need an exact, case-sensitive match on the trimmed key; otherwise the
                // first case-insensitive match wins. Example: " alpha " misses, finds "Alpha" by
                // scan and caches it as "Alpha".
                string key = name.Trim();
                var entry = (INamedEntity) _cache[key]; //Use the cache first.
                // The Name check discards a cached entry whose Name has changed since it was
                // cached.
                if (entry != null && entry.Name == key) {
                    return entry;
                }

                entry = null;
                foreach (INamedEntity e in _list) {
                    if (string.Compare(e.Name, key, System.StringComparison.InvariantCultureIgnoreCase) == 0) {
                        entry = e;
                        break;
                    }
                }
                if (entry != null) {
                    _cache[entry.Name] = entry;
                }

                return entry;
            }
        }

        /// <summary>
        /// Gets the <see cref="INamedEntity"/> at the specified index.
        /// </summary>
        /// <value></value>
        public INamedEntity this[int index] {
            get {
                // Out-of-range indexes throw OverflowException, not ArgumentOutOfRangeException.
                if (index < 0) {
                    throw new System.OverflowException();
                }

                if (index >= _list.Count) {
                    throw new System.OverflowException();
                }

                return _list[index];
            }
        }

        /// <summary>
        /// Determines whether the specified key contains key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if the specified key contains key; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(string key) {
            // Same trim and case-insensitive rules as the name indexer; a null key gives false.
            return this[key] != null;
        }

        #region IEnumerable Members

        public IEnumerator<INamedEntity> GetEnumerator() {
            // Modifying the collection while enumerating makes the List enumerator throw
            // InvalidOperationException.
            return _list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return _list.GetEnumerator();
        }

        #endregion
    }

    public class NamedEntityCollectionEventArgs : System.EventArgs {
        private INamedEntity _entity;
        private int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedEntityCollectionEventArgs"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="index">The index.</param>
        public NamedEntityCollectionEventArgs(INamedEntity element, int index) {
            _entity = element;
            // For removals Index is where the element stood before removal.
            _index = index;
        }

        /// <summary>
        /// Gets the element.
        /// </summary>
        /// <value>The element.</value>
        public INamedEntity Element {
            get { return _entity; }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public int Index {
            get { return _index; }
        }
    }
}
