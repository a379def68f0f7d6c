/*
 * Extends CollectionBase so that each completed insert, remove, set or clear raises Changed once,
 * after the base hook has run. Serialization writes the inner list as one object array under the
 * key "items", and the serialization constructor reads that same key back. Subclasses that add
 * state of their own must still call both base members.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Common
{
    /// <summary>
    /// A CollectionBase that raises Changed after every insert, remove, set or clear, and that
    /// serializes its items itself.
    /// </summary>
    [Serializable]
    public abstract class AbstractEventCollectionBase : CollectionBase, ISerializable
    {
        /// <summary>
        /// Not serialized, so handlers are not carried over and a deserialized collection starts
        /// with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler Changed;

        protected AbstractEventCollectionBase()
        {
        }

        protected AbstractEventCollectionBase(SerializationInfo info, StreamingContext context)
        {
            object[] items = (object[])info.GetValue("items", typeof(object[]));
            // Adds straight to InnerList, so no insert hook runs and Changed is not raised while
            // deserializing.
            InnerList.AddRange(items);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key must match the one read in the serialization constructor.
            info.AddValue("items", InnerList.ToArray());
        }

        protected virtual void OnChanged(EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnChanged(EventArgs.Empty);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnChanged(EventArgs.Empty);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnChanged(EventArgs.Empty);
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            OnChanged(EventArgs.Empty);
        }
    }
}
