/*
 * Base class that exposes a string-to-string dictionary over a serialized Data string and reports
 * every edit. The dictionary is created lazily. Unless one was passed to the constructor, the
 * first member that touches OurDictionary parses Data through XmlDictionaryConvert. Read members
 * forward straight to that dictionary. Each mutating member forwards and then calls Change, which
 * notifies OnChange subscribers and then calls the subclass's Changed hook so it can drop anything
 * derived from the old contents.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Core
{
    public abstract class DataRessource : IDataRessource, IDictionary<string, string>
    {
        public event EventHandler OnChange;

        public abstract string Data { get; }
        protected abstract void Changed();

        protected DataRessource()
        {
        }

        /// <summary>
        /// A dictionary given here becomes the backing store as it is, so Data is not parsed to
        /// fill it.
        /// </summary>
        protected DataRessource(IDictionary<string, string> dictionary)
        {
            InnerDictionary = dictionary;
        }

        protected IDictionary<string, string> InnerDictionary { get; private set; }

        /// <summary>
        /// The first access stores the parsed dictionary in InnerDictionary, so later calls reuse
        /// that same object instead of parsing Data again.
        /// </summary>
        private IDictionary<string, string> OurDictionary
        {
            get { return (InnerDictionary ?? (InnerDictionary = CreateDictionary())); }
        }

        public bool TryGetValue(string key, out string value)
        {
            return OurDictionary.TryGetValue(key, out value);
        }

        public string this[string key]
        {
            get { return OurDictionary[key]; }
            set
            {
                OurDictionary[key] = value;
                // Change runs only after the write returns; if the inner dictionary throws, no
                // change is reported.
                Change();
            }
        }

        public ICollection<string> Keys
        {
            get { return OurDictionary.Keys; }
        }

        public ICollection<string> Values
        {
            get { return OurDictionary.Values; }
        }

        public void Add(KeyValuePair<string, string> item)
        {
            OurDictionary.Add(item);
            Change();
        }

        public void Clear()
        {
            OurDictionary.Clear();
            Change();
        }

        public bool Contains(KeyValuePair<string, string> item)
        {
            return OurDictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            OurDictionary.CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, string> item)
        {
            bool result = OurDictionary.Remove(item);
            Change();
            return result;
        }

        public int Count
        {
            get { return OurDictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return OurDictionary.IsReadOnly; }
        }

        public bool ContainsKey(string key)
        {
            return OurDictionary.ContainsKey(key);
        }

        public void Add(string key, string value)
        {
            OurDictionary.Add(key, value);
            Change();
        }

        /// <summary>
        /// Explicit implementation that returns whether the key was removed; the public
        /// Remove(string) below does the same removal but discards the result.
        /// </summary>
        bool IDictionary<string, string>.Remove(string key)
        {
            bool result = OurDictionary.Remove(key);
            Change();
            return result;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return OurDictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return OurDictionary.GetEnumerator();
        }

        /// <summary>
        /// The subclass's Data is the only input here, so it must be available when the dictionary
        /// is first needed.
        /// </summary>
        protected IDictionary<string, string> CreateDictionary()
        {
            return XmlDictionaryConvert.ToDictionary(Data);
        }

        /// <summary>
        /// Subscribers get null event args and run before Changed, so they are called before the
        /// subclass has reacted to the edit.
        /// </summary>
        private void Change()
        {
            if (OnChange != null)
            {
                OnChange(this, null);
            }
            Changed();
        }

        public void Remove(string key)
        {
            OurDictionary.Remove(key);
            Change();
        }
    }
}
