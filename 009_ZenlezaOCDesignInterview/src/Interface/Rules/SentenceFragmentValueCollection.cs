using System;
using System.Collections;

namespace Zenleza.OC.Design.Interview.Interface.Rules
{
    /// <summary>
    /// The child values of a sentence fragment value, for example the rules of a page.
    /// </summary>
    [Serializable]
    public class SentenceFragmentValueCollection : CollectionBase
    {
        public ISentenceFragmentValue this[int index]
        {
            get { return (ISentenceFragmentValue)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ISentenceFragmentValue value)
        {
            return List.Add(value);
        }

        public void Remove(ISentenceFragmentValue value)
        {
            List.Remove(value);
        }
    }
}
