using System.Collections;
using System.ComponentModel.Design;

namespace Zenleza.OC.OCMS.InterviewEditor.LayoutEditor
{
    /// <summary>
    /// A designer service that provides a hash table instance.
    /// </summary>
    public class DictionaryService : IDictionaryService
    {
        /// <summary>
        /// Keys and values are held in a Hashtable, so a null key throws, and looking up a missing
        /// key returns null.
        /// </summary>
        private IDictionary _table;

        /// <summary>
        /// Constructor for this service.
        /// </summary>
        public DictionaryService()
        {
            // Instantiate the table.
            _table = new Hashtable();
        }

        /// <summary>
        /// Retrieves the value in the dictionary for given key.
        /// </summary>
        /// <param name="key">The object to retrieve the value for.</param>
        /// <returns>Returns the value for the given key.</returns>
        public object GetValue(object key)
        {
            // A missing key and a key stored with a null value both give null.
            return _table[key];
        }

        /// <summary>
        /// Used to stroe a new value in the dictionary with given key.
        /// </summary>
        /// <param name="key">The object to store the value with.</param>
        /// <param name="value">The value to be stored.</param>
        public void SetValue(object key, object value)
        {
            // Setting an existing key replaces its value instead of adding a second entry.
            _table[key] = value;
        }

        /// <summary>
        /// Retrieves the key from the given value.
        /// </summary>
        /// <param name="value">The value to retrieve the key from.</param>
        /// <returns>The key object or null if value can't be found.</returns>
        public object GetKey(object value)
        {
            // Default return value will be null.
            object retKey = null;
            // Used for iteration
            IDictionaryEnumerator iter = _table.GetEnumerator();
            // Iterate the contents of the dictionary, looking for a value match.
            while (iter.MoveNext())
            {
                // Compares by reference, since both operands are typed object, so an equal but
                // separate value instance does not match. With duplicate values, which key is
                // found depends on Hashtable order.
                if (iter.Value == value)
                {
                    // Match found, set the key and get out.
                    retKey = iter.Key;
                    break;
                }
            }
            return retKey;
        }
    }
}
