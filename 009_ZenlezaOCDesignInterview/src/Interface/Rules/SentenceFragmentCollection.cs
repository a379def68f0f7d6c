/*
 * Gives CollectionBase's untyped list typed access, so fragments go in and come out as
 * ISentenceFragment.
 */
using System.Collections;

namespace Zenleza.OC.Design.Interview.Interface.Rules
{
    /// <summary>
    /// The child fragments of a sentence fragment.
    /// </summary>
    public class SentenceFragmentCollection : CollectionBase
    {
        public ISentenceFragment this[int index]
        {
            get { return (ISentenceFragment)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ISentenceFragment value)
        {
            // Returns the index of the new fragment. A null fragment is refused by CollectionBase
            // with ArgumentNullException.
            return List.Add(value);
        }

        public void Remove(ISentenceFragment value)
        {
            // Throws ArgumentException when the fragment is not in the collection.
            List.Remove(value);
        }
    }
}
