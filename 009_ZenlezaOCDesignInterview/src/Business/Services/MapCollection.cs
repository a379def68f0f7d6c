/*
 * Holds IMap entries in a CollectionBase list and turns every change into events, so listeners
 * learn of edits whether they come through the typed members or the untyped IList. CollectionBase
 * calls the On...Complete hooks after it has changed its inner list, and these hooks raise
 * MappingAdded or MappingRemoved first and Changed last. The event fields are not serialized, so a
 * deserialized collection starts with no subscribers.
 */
using System;
using System.Collections;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// The field mappings of a code picker. Every change made through the collection, also by a
    /// collection editor through IList, raises MappingAdded or MappingRemoved and then Changed.
    /// </summary>
    [Serializable]
    public class MapCollection : CollectionBase
    {
        public IMap this[int index]
        {
            get { return (IMap)List[index]; }
            set { List[index] = value; }
        }

        public int Add(IMap map)
        {
            return List.Add(map);
        }

        public void Remove(IMap map)
        {
            List.Remove(map);
        }

        public bool Contains(IMap map)
        {
            return List.Contains(map);
        }

        [field: NonSerialized]
        public event MappingChangedEventHandler MappingAdded;

        [field: NonSerialized]
        public event MappingChangedEventHandler MappingRemoved;

        [field: NonSerialized]
        public event EventHandler Changed;

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnMappingAdded(new MappingEventArgs((IMap)value));
            OnChanged(EventArgs.Empty);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnMappingRemoved(new MappingEventArgs((IMap)value));
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Replacing an entry counts as removing the old map and then adding the new one, followed
        /// by a single Changed.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnMappingRemoved(new MappingEventArgs((IMap)oldValue));
            OnMappingAdded(new MappingEventArgs((IMap)newValue));
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Clear raises only Changed. No MappingRemoved is sent for the maps that were dropped, so
        /// listeners that track single maps must rebuild from the collection.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Each raiser checks for subscribers first, because an event with no handlers is null.
        /// </summary>
        protected void OnMappingAdded(MappingEventArgs args)
        {
            if (MappingAdded != null)
            {
                MappingAdded(this, args);
            }
        }

        protected void OnMappingRemoved(MappingEventArgs args)
        {
            if (MappingRemoved != null)
            {
                MappingRemoved(this, args);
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
