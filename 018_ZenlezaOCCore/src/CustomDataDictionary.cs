/*
 * Presents the custom-data entries of a wrapped IDataRessource as a plain string dictionary. Each
 * key is stored in the wrapped resource with the prefix "CustomData::", so writing key "color"
 * stores "CustomData::color". Enumeration, Keys, Values, Count and Clear see only prefixed keys
 * and return them with the prefix stripped, and other entries in the same resource are left alone.
 * Lookups, adds and removes pass straight through after prefixing, so what happens on a missing or
 * duplicate key is up to the wrapped resource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Shared.Util;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core {
    internal class CustomDataDictionary : IDictionary<string, string> {
        private const string Prefix = "CustomData::";
        
        public CustomDataDictionary(IDataRessource wrappedResource) {
            this._wrappedResource = wrappedResource;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
            var innerKeys = _wrappedResource.Keys;
            // Keeps only prefixed keys and strips the prefix, so "CustomData::color" is yielded as
            // "color".
            foreach (string key in innerKeys.Where(key => key.StartsWith(Prefix))) {
                yield return new KeyValuePair<string, string>(key.Substring(Prefix.Length), _wrappedResource[key]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<string, string> item) {
            _wrappedResource.Add(new KeyValuePair<string, string>(Prefix + item.Key, item.Value));
        }

        public void Clear() {
            // The keys are copied to an array first, so entries can be removed without changing
            // the sequence being enumerated.
            string[] keys = _wrappedResource.Keys.Where(key => key.StartsWith(Prefix)).ToArray();
            foreach (string key in keys) {
                _wrappedResource.Remove(key);
            }
        }

        public bool Contains(KeyValuePair<string, string> item) {
            return _wrappedResource.Contains(new KeyValuePair<string, string>(Prefix + item.Key, item.Value));
        }

        /// <summary>
        /// Fills the array from arrayIndex onward in enumeration order.
        /// </summary>
        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex) {
            int i = arrayIndex;
            foreach(KeyValuePair<string, string> item in this) {
                array[i] = item;
                i++;
            }
        }

        public bool Remove(KeyValuePair<string, string> item) {
            return _wrappedResource.Remove(new KeyValuePair<string, string>(Prefix + item.Key, item.Value));
        }

        /// <summary>
        /// Counted by walking the enumerator on each call, so the cost grows with the size of the
        /// whole wrapped resource.
        /// </summary>
        public int Count {
            get {
                int i = 0;
                IEnumerator<KeyValuePair<string, string>> enumerator = GetEnumerator();
                while (enumerator.MoveNext()) {
                    i++;                    
                }
                return i;
            }
        }

        public bool IsReadOnly {
            get { return _wrappedResource.IsReadOnly; }
        }

        public bool ContainsKey(string key) {
            return _wrappedResource.ContainsKey(Prefix + key);
        }

        public void Add(string key, string value) {
            _wrappedResource.Add(Prefix + key, value);
        }

        public bool Remove(string key) {
            return _wrappedResource.Remove(Prefix + key);
        }

        public bool TryGetValue(string key, out string value) {
            return _wrappedResource.TryGetValue(Prefix + key, out value);
        }

        public string this[string key] {
            get {
                return _wrappedResource[Prefix + key];
            }
            set {
                _wrappedResource[Prefix + key] = value;
            }
        }

        /// <summary>
        /// Returns a new list on each call; later changes to the dictionary do not show up in it.
        /// </summary>
        public ICollection<string> Keys {
            get {
                return _wrappedResource.Keys.Where(key => key.StartsWith(Prefix)).Select(k => k.Remove(0, Prefix.Length)).ToList();
            }
        }

        public ICollection<string> Values {
            get {
                return Keys.Select(key => _wrappedResource[Prefix + key]).ToList();
            }
        }

        private IDataRessource _wrappedResource;
    }
}
