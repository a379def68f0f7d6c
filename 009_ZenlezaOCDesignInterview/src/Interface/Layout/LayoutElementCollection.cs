/*
 * Typed list of layout elements on top of CollectionBase. The indexer and methods cast to and from
 * ILayoutElement, so callers never handle plain objects. ToArray and the explicit conversion
 * produce typed array snapshots.
 */
using System.Collections;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// A list of layout elements.
    /// </summary>
    public class LayoutElementCollection : CollectionBase
    {
        public ILayoutElement this[int index]
        {
            get { return (ILayoutElement)List[index]; }
            set { List[index] = value; }
        }

        public int Add(ILayoutElement value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Elements are added one by one in array order; a null array throws when the foreach
        /// starts.
        /// </summary>
        public void AddRange(ILayoutElement[] values)
        {
            foreach (ILayoutElement value in values)
            {
                Add(value);
            }
        }

        public bool Contains(ILayoutElement value)
        {
            return List.Contains(value);
        }

        public void Remove(ILayoutElement value)
        {
            List.Remove(value);
        }

        public ILayoutElement[] ToArray()
        {
            // Copies into a new ILayoutElement[], so later changes to the collection do not reach
            // the array.
            return (ILayoutElement[])InnerList.ToArray(typeof(ILayoutElement));
        }

        /// <summary>
        /// Maps a null collection to a null array instead of throwing.
        /// </summary>
        public static explicit operator ILayoutElement[](LayoutElementCollection collection)
        {
            return collection == null ? null : collection.ToArray();
        }
    }
}
