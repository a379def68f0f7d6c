using System.Collections;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag
{
    /// <summary>
    /// The ordered specs of a PropertyBag.
    /// </summary>
    public class PropertySpecCollection : CollectionBase
    {
        public PropertySpec this[int index]
        {
            get { return (PropertySpec)List[index]; }
        }

        public int Add(PropertySpec value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Returns the spec shown under the given name, or null.
        /// </summary>
        public PropertySpec Find(string name)
        {
            foreach (PropertySpec spec in List)
            {
                if (spec.Name == name)
                {
                    return spec;
                }
            }
            return null;
        }
    }
}
