using System;

using System.Windows.Forms;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Used on elements to signify the index that the element should be placed on
    /// the Element menu. A negative value results in insertion at the start of the 
    /// menu. No value or a value larger than the number of existing elments results
    /// in an insertion at the end of the element menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class ElementMetadataAttribute : System.Attribute
    {
        public ElementMetadataAttribute()
        {
        }

        public ElementMetadataAttribute(int mergeIndex)
        {
            // Negative values place the element first; values past the end place it last.
            MergeIndex = mergeIndex;
        }

        public ElementMetadataAttribute(Shortcut shortcut)
        {
            Shortcut = shortcut;
        }

        public ElementMetadataAttribute(int mergeIndex, Shortcut shortcut)
        {
            MergeIndex = mergeIndex;
            Shortcut = shortcut;
        }

        public int MergeIndex { get; set; }

        public Shortcut Shortcut { get; set; }
    }
}
