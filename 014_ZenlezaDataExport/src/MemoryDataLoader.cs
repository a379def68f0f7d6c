/*
 * Keeps export definitions in memory in two Hashtables keyed by export name, one for types and one
 * for data. AddExportType and RemoveExportType keep the two tables in step.
 */
using System;
using System.Collections;

namespace Zenleza.DataExport
{
    public class MemoryDataLoader : IDataLoader
    {
        public void Load(string name, out string type, out string data)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // An unknown name yields null for both type and data rather than an exception.
            type = (string)types[name];
            data = (string)this.data[name];
        }

        public void AddExportType(string name, string type, string data)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Adding an existing name overwrites its previous type and data.
            this.data[name] = data;
            types[name] = type;
        }

        public void RemoveExportType(string name)
        {
            data.Remove(name);
            types.Remove(name);
        }

        public int GetSize()
        {
            return types.Count;
        }

        /// <summary>
        /// The index follows Hashtable enumeration order, which is not insertion order. Index 0 is
        /// the first entry enumerated, and valid indexes run from 0 to GetSize() - 1.
        /// </summary>
        public string GetExportTypeName(int index)
        {
            IDictionaryEnumerator dictionaryEnumerator = types.GetEnumerator();
            dictionaryEnumerator.MoveNext();
            int i = 0;
            while (i < index)
            {
                i = i + 1;
                dictionaryEnumerator.MoveNext();
            }
            return dictionaryEnumerator.Key.ToString();
        }

        private Hashtable data = new Hashtable();
        private Hashtable types = new Hashtable();
    }
}
