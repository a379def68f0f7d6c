/*
 * Ties a single typed slot to the object it points at and keeps that object's ReferencesCache in
 * step with it. Setting Value takes this reference out of the old object's cache, adds it to the
 * new object's cache and raises ValueChanged. Through the IReference interface a caller can clear
 * or restore the slot. The static RemoveReferences and UndoRemoveReferences pair uses that to
 * detach every reference to a node and later put each one back. After deserialization the callback
 * re-registers the reference, because event handlers are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    [Serializable]
    public class NodeReference<T> : IReference, IDeserializationCallback
        where T: class, IReferencedObject
    {
        private T _value;

        [NonSerialized]
        private EventHandler _valueChanged;

        public NodeReference() { }

        public NodeReference(T value)
        {
            Value = value;
        }

        public T Value
        {
            get
            {
                return this._value;
            }
            set
            {
                // T is constrained to class, so this is a reference comparison; assigning the
                // current value again does nothing and raises no event.
                if (value != this._value)
                {
                    // Order matters here: the old value must leave its cache before _value is
                    // overwritten, or the old object would keep a stale entry.
                    this.OnValueRemoved();
                    this._value = value;
                    this.OnValueAdded();
                    this.OnValueChanged(new EventArgs());
                }
            }
        }

        private void OnValueAdded()
        {
            // The Contains check keeps the cache free of duplicates when the same reference is
            // registered again, for instance by the deserialization callback.
            if (this._value != null &&
                this._value.ReferencesCache.Contains(this) == false)
            {
                this._value.ReferencesCache.Add(this);
            }
        }

        private void OnValueRemoved()
        {
            if (this._value != null &&
                this._value.ReferencesCache.Contains(this) == true)
            {
                this._value.ReferencesCache.Remove(this);
            }
        }

        // Explicit implementation (method will be invoked on cast only).
        void IReference.RemoveReference()
        {
            this.Value = null;
        }

        void IReference.AddReference(IReferencedObject node)
        {
            // The cast throws InvalidCastException if node is not a T.
            this.Value = (T) node;
        }

        public IReferencedObject GetReferencedObject()
        {
            return this.Value;
        }

        public event EventHandler ValueChanged
        {
            add
            {
                // Subscribers live only in the non-serialized field, so they are lost across
                // serialization and must be attached again.
                this._valueChanged = (EventHandler)
                    Delegate.Combine(this._valueChanged, value);
            }
            remove
            {
                this._valueChanged = (EventHandler)
                    Delegate.Remove(this._valueChanged, value);
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (this._valueChanged != null)
            {
                this._valueChanged(this, e);
            }
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Re-adds this reference to the restored value's cache; with a null value nothing is
            // registered.
            this.OnValueAdded();
        }

        /// <summary>
        /// Removes all refences to the specified node.
        /// </summary>
        public static IDictionary<T, IList<IReference>> RemoveReferences(T node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            IDictionary<T, IList<IReference>> referenceList = new Dictionary<T, IList<IReference>>();

            // A list-object must be used to avoid enumeration corruption.
            List<IReference> references = new List<IReference>(node.GetAllReferences());
            foreach (IReference reference in references)
            {
                // Each reference is cleared but remembered under the object it pointed to, so the
                // returned dictionary holds enough to restore every link.
                T refNode = (T) reference.GetReferencedObject();
                if (refNode != null)
                {
                    reference.RemoveReference();

                    IList<IReference> foundReferences;
                    if (referenceList.TryGetValue(refNode, out foundReferences) == false)
                    {
                        foundReferences = new List<IReference>();
                        referenceList.Add(refNode, foundReferences);
                    }

                    foundReferences.Add(reference);
                }
            }

            return referenceList;
        }

        public static void UndoRemoveReferences(
            IEnumerable<KeyValuePair<T, IList<IReference>>> referenceList)
        {
            if (referenceList == null)
            {
                throw new ArgumentNullException("referenceList");
            }

            foreach (KeyValuePair<T, IList<IReference>> reference in referenceList)
            {
                foreach (IReference item in reference.Value)
                {
                    // AddReference sets Value back to the key, which also re-registers the
                    // reference in the key's cache.
                    item.AddReference(reference.Key);
                }
            }
        }
    }
}
