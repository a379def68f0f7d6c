/*
 * Name-keyed store of plugins backed by a Hashtable. Reading an unknown name returns null, and
 * assigning to an existing name replaces its plugin.
 */
using System.Collections;

namespace Zenleza.OC.Core.Extensibility
{
    public class PlugInCollection : IEnumerable
    {
        private readonly Hashtable _plugIns;

        public PlugInCollection()
        {
            _plugIns = new Hashtable();
        }

        public PlugIn this[string name]
        {
            get { return (PlugIn) _plugIns[name]; }
            set { _plugIns[name] = value; }
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Enumerates a copy of the values in Hashtable order, so the collection may change
            // during a loop without invalidating it.
            ArrayList plugins = new ArrayList();
            foreach (DictionaryEntry de in _plugIns)
            {
                plugins.Add(de.Value);
            }

            return plugins.GetEnumerator();
        }

        #endregion
    }
}
