/*
 * Keeps a list of Attribute items on top of CollectionBase and turns each completed change into
 * events. Adds, removes and replacements go through the base class's List, whose hooks call the
 * OnXxxComplete overrides below; each override raises the per-item event and then Changed. The
 * handler fields are not serialized, so a deserialized collection starts with no subscribers.
 */
using System;
using System.Collections;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// The extra attributes of an element or option. Changes made through the collection raise
    /// AttributeAdded or AttributeRemoved and then Changed; the copy constructor raises nothing.
    /// </summary>
    [Serializable]
    public class AttributeCollection : CollectionBase
    {
        public AttributeCollection()
        {
        }

        /// <summary>
        /// Each item must be an Attribute, or the cast throws.
        /// </summary>
        public AttributeCollection(IList copyFrom)
        {
            foreach (Attribute attribute in copyFrom)
            {
                // Writing to InnerList skips the CollectionBase hooks, which is why copying raises
                // no event.
                InnerList.Add(attribute);
            }
        }

        public Attribute this[int index]
        {
            get { return (Attribute)List[index]; }
            // Replacing an item runs OnSetComplete, so listeners see the old item removed and then
            // the new one added.
            set { List[index] = value; }
        }

        public int Add(Attribute attribute)
        {
            // Returns the index the item landed at, which equals Count before the add.
            return List.Add(attribute);
        }

        public void Remove(Attribute attribute)
        {
            List.Remove(attribute);
        }

        [field: NonSerialized]
        public event AttributeChangedEventHandler AttributeAdded;

        [field: NonSerialized]
        public event AttributeChangedEventHandler AttributeRemoved;

        [field: NonSerialized]
        public event EventHandler Changed;

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // This runs after the item is stored, so a handler that throws leaves the item in the
            // list.
            OnAttributeAdded(new AttributeEventArgs((Attribute)value));
            OnChanged(EventArgs.Empty);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnAttributeRemoved(new AttributeEventArgs((Attribute)value));
            OnChanged(EventArgs.Empty);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnAttributeRemoved(new AttributeEventArgs((Attribute)oldValue));
            OnAttributeAdded(new AttributeEventArgs((Attribute)newValue));
            OnChanged(EventArgs.Empty);
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Clear raises only Changed, with no AttributeRemoved per item, so listeners tracking
            // items one by one must handle Changed.
            OnChanged(EventArgs.Empty);
        }

        protected void OnAttributeAdded(AttributeEventArgs args)
        {
            // Skips raising when no handler is attached.
            if (AttributeAdded != null)
            {
                AttributeAdded(this, args);
            }
        }

        protected void OnAttributeRemoved(AttributeEventArgs args)
        {
            if (AttributeRemoved != null)
            {
                AttributeRemoved(this, args);
            }
        }

        protected void OnChanged(EventArgs args)
        {
            if (Changed != null)
            {
                Changed(this, args);
            }
        }
    }
}
