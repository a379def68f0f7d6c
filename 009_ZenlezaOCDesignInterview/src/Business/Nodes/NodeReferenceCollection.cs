/*
 * Presents a list of T while storing each item inside its own NodeReference, so every element is
 * registered in that item's ReferencesCache. A reference whose Value becomes null, for example
 * through NodeReference.RemoveReferences, stays in the inner list but is skipped. IndexOf, Count,
 * CopyTo and enumeration work on the non-null values only, and GetReferenceIndex translates a
 * visible index into a position in the inner list. Removing or clearing an element first sets its
 * Value to null, so the item's cache no longer holds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    /// <summary>
    /// A wrapper for a list of NodeReference objects to provide a simple
    /// IList implementation without the internal reference overhead.
    /// </summary>
    [Serializable]
    public class NodeReferenceCollection<T> : IList<T>
        where T: class, IReferencedObject
    {
        /// <summary>
        /// Contains all references associated with this collection.
        /// </summary>
        private readonly List<NodeReference<T>> _referenceList =
            new List<NodeReference<T>>();

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a value in the array.
        /// </summary>
        public int IndexOf(T item)
        {
            // ValueList builds a fresh list of the non-null values, so the result is an index
            // among visible items, and each call walks the whole inner list.
            return this.ValueList.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // GetReferenceIndex(index - 1) + 1 places the new reference right after the visible
            // item before it; for index 0, GetReferenceIndex(-1) returns -1, so the insert goes to
            // position 0. Example: with inner [A, null, B], Insert(1, X) gives [A, X, null, B].
            this._referenceList.Insert(
                this.GetReferenceIndex(index - 1) + 1,
                new NodeReference<T>(item));
        }

        public void RemoveAt(int index)
        {
            int referenceIndex = GetReferenceIndex(index);
            // Prevent leaking references.
            this._referenceList[referenceIndex].Value = null;
            this._referenceList.RemoveAt(referenceIndex);
        }

        public T this[int index]
        {
            get
            {
                // Hidden null entries are skipped, so index counts visible items only.
                return this._referenceList[this.GetReferenceIndex(index)].Value;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Replacing a value in place moves the reference from the old item's cache to the
                // new one through the NodeReference setter.
                this._referenceList[this.GetReferenceIndex(index)].Value = value;
            }
        }

        public void Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            this._referenceList.Add(new NodeReference<T>(item));
        }

        public void Clear()
        {
            // Prevent leaking references.
            this._referenceList.ForEach(
                delegate(NodeReference<T> n)
                {
                    n.Value = null;
                });

            this._referenceList.Clear();
        }

        public bool Contains(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Null-valued references never match, because item is checked to be non-null first.
            return this._referenceList.FindIndex(
                delegate(NodeReference<T> n) { return n.Value == item; }) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            // The size check uses the count of visible items, since only non-null values are
            // copied.
            if (array.Rank > 1 ||
                this.ValueList.Count + arrayIndex > array.Length)
            {
                throw new ArgumentException();
            }

            foreach (NodeReference<T> reference in this._referenceList)
            {
                if (reference.Value != null)
                {
                    array[arrayIndex++] = reference.Value;
                }
            }
        }

        public bool Remove(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            NodeReference<T> element = this._referenceList.Find(
                delegate(NodeReference<T> n) { return n.Value == item; });
            if (element == null)
            {
                return false;
            }
            // Prevent leaking references.
            element.Value = default(T); 

            // Find and Remove both act on the first reference holding item, so with duplicates
            // only that one entry is removed.
            return this._referenceList.Remove(element);
        }

        public int Count
        {
            get { return this.ValueList.Count; }
        }

        bool ICollection<T>.IsReadOnly
        {
            // A List cast to IList reports false, so the collection counts as writable.
            get { return ((IList<NodeReference<T>>) this._referenceList).IsReadOnly; }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            foreach (NodeReference<T> reference in this._referenceList)
            {
                if (reference.Value != null)
                {
                    yield return reference.Value;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable<T>) this).GetEnumerator();
        }

        private List<T> ValueList
        {
            get
            {
                List<T> valueList = new List<T>();
                foreach (NodeReference<T> reference in this._referenceList)
                {
                    if (reference.Value != null)
                    {
                        valueList.Add(reference.Value);
                    }
                }
                return valueList;
            }
        }

        private int GetReferenceIndex(int index)
        {
            // currentIndex counts the visible items seen so far and refIndex counts the inner
            // entries passed; the loop stops on reaching the requested visible item. Example: with
            // inner [A, null, B] and index 1, A makes currentIndex 0, null leaves it, and B makes
            // it 1; refIndex is then 3, so 2 is returned. Any index below 0 skips the loop and
            // returns -1.
            int currentIndex = -1;

            int refIndex = 0;
            IEnumerator<NodeReference<T>> enumerator = this._referenceList.GetEnumerator();
            while (currentIndex < index)
            {
                if (!enumerator.MoveNext())
                {
                    // Reached when index is at or beyond the number of visible items.
                    throw new ArgumentOutOfRangeException("index");
                }

                if (enumerator.Current.Value != null)
                {
                    currentIndex++;
                }

                refIndex++;
            }
            return refIndex - 1;
        }
    }
}
