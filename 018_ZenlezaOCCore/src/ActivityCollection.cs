using System;
using System.Collections;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// Custom typed collection.  Collection of Activity class
    /// </summary>
    [Serializable()]
    public class ActivityCollection : CollectionBase
    {

        /// <summary>
        /// Item indexer that returns an Activity
        /// </summary>
        public Activity this[int index]
        {
            get
            {
                // For items added through this class the cast cannot fail, because OnValidate
                // rejects anything that is not an Activity.
                return ((Activity)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Adds an Activity to the collection
        /// </summary>
        public int Add(Activity value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Find the index of the specified Activity in the collection
        /// </summary>
        public int IndexOf(Activity value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts the specified Activity at the provided index
        /// </summary>
        public void Insert(int index, Activity value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified Activity from the collection
        /// </summary>
        public void Remove(Activity value)
        {
            // CollectionBase throws ArgumentException when the value is not in the list. Check
            // Contains first if the value may be absent.
            List.Remove(value);
        }

        /// <summary>
        /// Check to see if the collection contains the specified activity
        /// </summary>
        public bool Contains(Activity value)
        {
            return List.Contains(value);
        }

        private static readonly Type activityType = typeof(Activity);

        private bool IsSupported(Object value)
        {
            // value is never null here. CollectionBase calls OnValidate first, and a null fails
            // the "is Activity" test there.
            return activityType.IsAssignableFrom(value.GetType());
        }

        protected override void OnInsert(int index, Object value)
        {
            if (IsSupported(value) == false)
            {
                throw new System.ArgumentException(string.Format("Insert at index {0} failed: value must be assignable to type Activity.", index));
            }
        }

        protected override void OnRemove(int index, Object value)
        {
            if (IsSupported(value) == false)
            {
                throw new System.ArgumentException(string.Format("Remove at index {0} failed: value must be assignable to type Activity.", index));
            }
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            if (IsSupported(newValue) == false)
            {
                throw new System.ArgumentException(string.Format("Set at index {0} failed: newValue must be assignable to type Activity.", index));
            }
        }

        /// <summary>
        /// CollectionBase runs this before every insert, set and remove. It also rejects null,
        /// because "null is Activity" is false.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if (!(value is Activity))
            {
                throw new System.ArgumentException("value must be assignable to type Activity.");
            }
        }

    }

}
