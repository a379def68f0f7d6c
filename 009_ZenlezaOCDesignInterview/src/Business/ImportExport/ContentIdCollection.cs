/*
 * Wraps a List<ContentId> behind both the generic and the non-generic IList interfaces and raises
 * Changed after each mutating call. Each non-generic member casts its argument to ContentId and
 * forwards to the generic member or the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// The list is serialized, but the Changed field is marked NonSerialized, so a deserialized
    /// collection starts with no subscribers.
    /// </summary>
    [Serializable]
    public class ContentIdCollection : IList<ContentId>, IList
    {
        public ContentIdCollection()
        {
            _contentIds = new List<ContentId>();
        }
        /// <summary>
        /// Copies the given items into a new list, so later changes to the source do not reach this
        /// collection.
        /// </summary>
        public ContentIdCollection(IEnumerable<ContentId> contentIds)
        {
            _contentIds = new List<ContentId>(contentIds);
        }

        #region ICollection
        public int Count
        {
            get { return _contentIds.Count; }
        }

        public object SyncRoot
        {
            get { return ((ICollection)_contentIds).SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return ((ICollection)_contentIds).IsSynchronized; }
        }

        public IEnumerator<ContentId> GetEnumerator()
        {
            return _contentIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region ICollection<ContentId>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(ContentId item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            _contentIds.Add(item);
            // Changed is raised only after the item is stored, so handlers see the new count.
            OnChange(EventArgs.Empty);
        }

        public int Add(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Add((ContentId)value);
            // The returned index is Count - 1 because Add appends; after the first item is added,
            // it returns 0.
            return _contentIds.Count - 1;
        }

        /// <summary>
        /// A value of another type throws InvalidCastException here instead of returning false.
        /// </summary>
        public bool Contains(object value)
        {
            return Contains((ContentId)value);
        }

        public void Clear()
        {
            _contentIds.Clear();
            OnChange(EventArgs.Empty);
        }

        public bool Contains(ContentId item)
        {
            return _contentIds.Contains(item);
        }

        public void CopyTo(ContentId[] array, int arrayIndex)
        {
            _contentIds.CopyTo(array, arrayIndex);
        }

        public bool Remove(ContentId item)
        {
            var result = _contentIds.Remove(item);
            // Changed is raised whether or not an item was actually removed.
            OnChange(EventArgs.Empty);
            return result;
        }
        #endregion

        #region IList<ContentId>
        public bool IsFixedSize
        {
            get { return ((IList)_contentIds).IsFixedSize; }
        }

        public int IndexOf(object value)
        {
            return IndexOf((ContentId)value);
        }

        public void Insert(int index, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Insert(index, (ContentId)value);
        }

        public void Remove(object value)
        {
            Remove((ContentId)value);
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)_contentIds).CopyTo(array, index);
        }

        public int IndexOf(ContentId item)
        {
            return _contentIds.IndexOf(item);
        }

        public void Insert(int index, ContentId item)
        {
            _contentIds.Insert(index, item);
            OnChange(EventArgs.Empty);
        }

        public void RemoveAt(int index)
        {
            _contentIds.RemoveAt(index);
            OnChange(EventArgs.Empty);
        }

        object IList.this[int index]
        {
            get { return ((IList)_contentIds)[index]; }
            // The inner list's IList setter checks the value's type and throws for a non-ContentId
            // before Changed is raised.
            set { ((IList)_contentIds)[index] = value; OnChange(EventArgs.Empty); }
        }

        public ContentId this[int index]
        {
            get { return _contentIds[index]; }
            set { _contentIds[index] = value; OnChange(EventArgs.Empty); }
        }

        private readonly List<ContentId> _contentIds;
        #endregion

        #region Event: Changed
        /// <summary>
        /// Occurs when the collection has been modified in any way
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<EventArgs> Changed;

        /// <summary>
        /// Raises the Changed event
        /// </summary>
        /// <param name="e"></param>
        void OnChange(EventArgs e)
        {
            // Copying the delegate to a local means a handler that unsubscribes between the null
            // check and the call cannot cause a NullReferenceException.
            EventHandler<EventArgs> handler = Changed;
            if (handler != null)
                handler(this, e);
        }
        #endregion
    }
}
