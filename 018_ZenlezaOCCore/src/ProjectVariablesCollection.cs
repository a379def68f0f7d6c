using System.Collections.Generic;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// The variables of one project instance, by name. A name that is not held reads as null.
    /// </summary>
    internal class ProjectVariablesCollection : Dictionary<string, string>, IDictionary<string, string>
    {
        /// <summary>
        /// Copies the given pairs; null gives an empty collection.
        /// </summary>
        public ProjectVariablesCollection(IEnumerable<KeyValuePair<string, string>> variables)
        {
            if (variables == null)
                return;
            foreach (KeyValuePair<string, string> variable in variables)
                this[variable.Key] = variable.Value;
        }

        public new string this[string name]
        {
            get
            {
                string value;
                return TryGetValue(name, out value) ? value : null;
            }
            set { base[name] = value; }
        }
    }
}
