/*
 * Keeps an ordered list of strings on the event collection base: the typed indexer and the add,
 * insert, search and membership calls pass straight to the base List, and OnValidate refuses any
 * value that is not a string.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;

namespace Zenleza.OC.Design.Common
{
    [Serializable]
    public class EventFullStringCollection : AbstractEventCollectionBase
    {
        public EventFullStringCollection()
        {
        }

        protected EventFullStringCollection( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public string this[int index]
        {
            get
            {
                return (string) List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(string value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Adds each value in enumeration order through Add, so every item gets the same checks as
        /// a single Add; a null sequence throws before anything is added.
        /// </summary>
        public void AddRange(IEnumerable<string> values)
        {
            foreach(string s in values)
            {
                Add(s);
            }
        }

        public int IndexOf(string value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, string value)
        {
            List.Insert(index, value);
        }

        public bool Contains(string value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Runs the base check first, then rejects anything that is not a string, null included.
        /// </summary>
        protected override void OnValidate(  object value  )
        {
            base.OnValidate(value);

            if (!(value is string))
            {
                throw new ArgumentException("value must be of type string.", "value");
            }
        }
    }
}
