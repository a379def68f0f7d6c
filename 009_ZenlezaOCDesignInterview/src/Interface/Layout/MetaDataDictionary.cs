using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// The data entries of a questionnaire or page that the designer does not edit; they are
    /// kept and written back unchanged. Entries named as static data are left out, since the
    /// node writes those from its own properties.
    /// </summary>
    [Serializable]
    public class MetaDataDictionary : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();
        private readonly List<string> _staticDataNames;

        public MetaDataDictionary(IEnumerable<string> staticDataNames)
        {
            _staticDataNames = new List<string>(staticDataNames ?? new string[0]);
        }

        public MetaDataDictionary(IEnumerator<KeyValuePair<string, string>> entries, IEnumerable<string> staticDataNames)
            : this(staticDataNames)
        {
            while (entries.MoveNext())
            {
                Add(entries.Current.Key, entries.Current.Value);
            }
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        /// <summary>
        /// Null for a missing key.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                return _entries.TryGetValue(key, out value) ? value : null;
            }
            set { Add(key, value); }
        }

        /// <summary>
        /// Adds or replaces an entry; static data names are ignored.
        /// </summary>
        public void Add(string key, string value)
        {
            if (key == null || _staticDataNames.Contains(key))
            {
                return;
            }
            _entries[key] = value;
        }

        public bool Remove(string key)
        {
            return _entries.Remove(key);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
