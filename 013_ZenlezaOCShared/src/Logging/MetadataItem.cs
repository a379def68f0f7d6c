/*
 * A typed CollectionBase of MetadataItem name, type and value entries that raises CollectionChange
 * after each clear, insert, remove or set made through List. Those changes first pass
 * CollectionBase's validation hook. The array constructor and the Sort methods work on InnerList
 * directly, so they raise no event. A MetadataItem needs a name and a value type name, and only
 * its Value can change after construction.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Zenleza.OC.Shared.Logging {
    public class MetadataItemCollection : CollectionBase {
        public MetadataItemCollection() : this(null) {
        }

        /// <summary>
        /// A null array leaves the collection empty. The array's items go straight into InnerList,
        /// so OnValidate is not run and no event is raised.
        /// </summary>
        public MetadataItemCollection(MetadataItem[] items) {
            if (items != null) {
                InnerList.AddRange(items);
            }
        }

        public event CollectionChangeEventHandler CollectionChange;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnCollectionChange(CollectionChangeEventArgs args) {
            if (CollectionChange != null) {
                CollectionChange(this, args);
            }
        }

        /// <summary>
        /// Clear is reported as Refresh with a null element, because this hook is not given the
        /// removed items.
        /// </summary>
        protected override void OnClearComplete() {
            base.OnClearComplete();
            OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        protected override void OnInsertComplete(int index, object value) {
            base.OnInsertComplete(index, value);
            OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected override void OnRemoveComplete(int index, object value) {
            base.OnRemoveComplete(index, value);
            OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        }

        /// <summary>
        /// Replacing an element by index is reported as a Remove of the old value and then an Add
        /// of the new one, in that order, so a listener that tracks membership stays in step.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            base.OnSetComplete(index, oldValue, newValue);
            var marker = new CollectionChangeEventArgs(CollectionChangeAction.Remove, oldValue);
            OnCollectionChange(marker);
            marker = new CollectionChangeEventArgs(CollectionChangeAction.Add, newValue);
            OnCollectionChange(marker);
        }

        /// <summary>
        /// CollectionBase calls this before each insert, set and remove made through List. Any
        /// value that is not a MetadataItem, null included, is rejected with ArgumentException.
        /// </summary>
        protected override void OnValidate(object value) {
            if (!(value is MetadataItem)) {
                throw new ArgumentException("value must be of type MetadataItem", "value");
            }
        }

        /// <summary>
        /// The setter goes through List, so it is validated and raises Remove and then Add. The
        /// getter casts the stored object back to MetadataItem.
        /// </summary>
        public MetadataItem this[int index] {
            get { return (MetadataItem) List[index]; }
            set { List[index] = value; }
        }

        public int Add(MetadataItem value) {
            return List.Add(value);
        }

        public int IndexOf(MetadataItem value) {
            return List.IndexOf(value);
        }

        public bool Contains(MetadataItem value) {
            return List.Contains(value);
        }

        /// <summary>
        /// These reorder InnerList directly, so positions change without any CollectionChange
        /// event.
        /// </summary>
        public void Sort() {
            InnerList.Sort();
        }

        public void Sort(IComparer comparer) {
            InnerList.Sort(comparer);
        }

        public void Sort(int index, int count, IComparer comparer) {
            InnerList.Sort(index, count, comparer);
        }
    }

    /// <summary>
    /// Name and ValueTypeName are set once and must not be null. Value may be null and can be
    /// replaced later.
    /// </summary>
    public class MetadataItem {
        private string name;
        private object value;
        private string valueTypeName;

        /// <summary>
        /// Chains to the full constructor with a null Value.
        /// </summary>
        public MetadataItem(string name, string valueTypeName) : this(name, valueTypeName, null) {
        }

        public MetadataItem(string name, string valueTypeName, object value) {
            if (name == null) {
                throw new ArgumentNullException("name");
            }
            if (valueTypeName == null) {
                throw new ArgumentNullException("valueTypeName");
            }
            this.name = name;
            this.valueTypeName = valueTypeName;
            this.value = value;
        }

        public string Name {
            get { return name; }
        }

        public string ValueTypeName {
            get { return valueTypeName; }
        }

        public object Value {
            get { return value; }
            set { this.value = value; }
        }
    }
}
