using System;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.InterviewEditor.LayoutEditor
{
    /// <summary>
    /// Utility class for adding and retriving meta data to a <see cref="Control" />.
    /// </summary>
    public sealed class ControlMetaData
    {
        /// <summary>
        /// Hidden constructor to prevent instances.
        /// </summary>
        private ControlMetaData()
        {
        }

        /// <summary>
        /// Removes the data associated with the passed key.
        /// </summary>
        /// <param name="element">
        /// The <see cref="Control" /> to remove the meta data from.
        /// </param>
        /// <param name="key">
        /// The key the meta data is associated with, typically a <see cref="Type" />.
        /// </param>
        public static void RemoveData(Control element, object key)
        {
            // The key is checked for null but plays no other part; every key shares the control's
            // single Tag.
            if (element == null)
            {
                throw new ArgumentNullException("element", "Element cannot be null.");
            }
            if (key == null)
            {
                throw new ArgumentNullException("key", "Key cannot be null.");
            }
                
            // Clears the Tag whatever key is given, so data stored under any other key is removed
            // too.
            element.Tag = null;
        }

        /// <summary>
        /// Returns the data associated with the passed key.
        /// </summary>
        /// <param name="element">
        /// The <see cref="Control" /> to retrieve the meta data from.
        /// </param>
        /// <param name="key">
        /// The key the meta data is associated with, typically a <see cref="Type" />.
        /// </param>
        /// <returns>
        /// The data associted with the key, it could be null or undefined if no data has
        /// been previously assigned.
        /// </returns>
        public static object GetData(Control element, object key)
        {           
            if (element == null)
            {
                throw new ArgumentNullException("element", "Element cannot be null.");
            }
            if (key == null)
            {
                throw new ArgumentNullException("key", "Key cannot be null.");
            }

            // Returns the Tag for any key, including data stored under a different key or set
            // through Tag directly.
            return element.Tag;
        }

        /// <summary>
        /// Associates the data with the passed key.
        /// </summary>
        /// <param name="element">
        /// The <see cref="Control" /> to add the meta data to.
        /// </param>
        /// <param name="key">The key to associate the data with, typically a <see cref="Type" />.</param>
        /// <param name="value">The data to associate with the key.</param>
        public static void SetData(Control element, object key, object value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element", "Element cannot be null.");
            }
            if (key == null)
            {
                throw new ArgumentNullException("key", "Key cannot be null.");
            }

            // Overwrites the Tag, replacing whatever was there under any key.
            element.Tag = value;
        }
    }    
}
