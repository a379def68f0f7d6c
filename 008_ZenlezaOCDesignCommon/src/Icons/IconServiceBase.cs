/*
 * Base for icon providers that maps icon names to positions in a list of ids. A subclass fills
 * IconIds once, and the setter builds a name-to-index table by calling the subclass's
 * ConvertIdToIconName. Every lookup then turns a name into an index and asks the subclass's
 * GetImage for the picture; the name can be given directly, taken from an IIconable node, or taken
 * from a type's Name. Because FillImageList adds images in id order, the indices returned here
 * also work as ImageList indices.
 */
namespace Zenleza.OC.Design.Common.Icons
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Serves the icons for nodes in tree structures. Allows for different implementations to
    /// fetch the icons from persistent storage, i.e. embedded resources or database.
    /// </summary>
    public abstract class IconServiceBase : IIconService
    {
        /// <summary>
        /// The _icon ids.
        /// </summary>
        private string[] _iconIds;

        /// <summary>
        /// The image map.
        /// </summary>
        private IDictionary imageMap;

        /// <summary>
        /// Gets or sets the icon ids of the icons in this IconService Instance.
        /// </summary>
        protected string[] IconIds
        {
            get
            {
                return this._iconIds;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this._iconIds = value;
                // The table is rebuilt from scratch on each assignment, so indices always match
                // the current array; until IconIds is first set, the table is null and every
                // lookup throws.
                this.imageMap = new Hashtable(this._iconIds.Length);
                for (int i = 0; i < this._iconIds.Length; i++)
                {
                    string id = this._iconIds[i];
                    // Add throws ArgumentException when two ids convert to the same name, so
                    // converted names must be unique; each name maps to its boxed array index.
                    this.imageMap.Add(this.ConvertIdToIconName(id), i);
                }
            }
        }

        /// <summary>
        /// Returns an icon for the IIconable node.
        /// </summary>
        /// <param name="iconName">
        /// The icon Name.
        /// </param>
        /// <returns>
        /// The icon.
        /// </returns>
        public Image GetIcon(string iconName)
        {
            // Unknown names give index -1, which GetImage receives unchanged; both subclasses in
            // this code return null for it.
            return this.GetImage(this.GetIconIndex(iconName));
        }

        /// <summary>
        /// Gets the icon using IIconable interface.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <returns>
        /// The icon.
        /// </returns>
        public Image GetIcon(IIconable node)
        {
            return this.GetImage(this.GetIconIndex(node));
        }

        /// <summary>
        /// Gets the default icon.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The default icon.
        /// </returns>
        public Image GetDefaultIcon(Type type)
        {
            return this.GetImage(this.GetDefaultIconIndex(type));
        }

        /// <summary>
        /// Fills the image list with the icons managed by this IconService Instance.
        /// </summary>
        /// <param name="imageList">
        /// The image list.
        /// </param>
        public void FillImageList(ImageList imageList)
        {
            imageList.Images.Clear();
            // Adding in index order keeps ImageList position i equal to icon index i.
            for (int i = 0; i < this._iconIds.Length; i++)
            {
                Image img = this.GetImage(i);
                imageList.Images.Add(img);
            }
        }

        /// <summary>
        /// Gets the default name of the icon for a given type.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The name of the icon.
        /// </returns>
        public string GetDefaultIconName(Type type)
        {
            // Type.Name carries no namespace, so a class Foo.Bar looks for an icon named Bar, and
            // types with the same short name in different namespaces share one icon.
            return type.Name;
        }

        /// <summary>
        /// Gets the default index of an icon for a given type.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The index of an icon.
        /// </returns>
        public int GetDefaultIconIndex(Type type)
        {
            // There is no -1 fallback here: when the type's Name has no icon, the lookup yields
            // null and unboxing it to int throws NullReferenceException.
            return (int)this.imageMap[this.GetDefaultIconName(type)];
        }

        /// <summary>
        /// Gets the index of an icon for a given interviewObject.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <returns>
        /// The index of an icon.
        /// </returns>
        public int GetIconIndex(IIconable node)
        {
            return this.GetIconIndex(this.GetIconName(node));
        }

        /// <summary>
        /// Gets the index of an icon.
        /// </summary>
        /// <param name="iconName">
        /// The name of the icon.
        /// </param>
        /// <returns>
        /// The index of the icon.
        /// </returns>
        public int GetIconIndex(string iconName)
        {
            // Hashtable returns null for a missing key, which keeps unknown names apart from index
            // 0; a null iconName makes the indexer throw ArgumentNullException.
            if (this.imageMap[iconName] != null)
            {
                return (int)this.imageMap[iconName];
            }

            return -1; // unknown icon
        }

        /// <summary>
        /// Gets the icon name for a given node using the IIconable interface.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <returns>
        /// The icon name.
        /// </returns>
        public string GetIconName(IIconable node)
        {
            // node must not be null; the icon name comes entirely from the node's IconName.
            return node.IconName;
        }

        /// <summary>
        /// Gets the image at the given index.
        /// </summary>
        /// <param name="imageIndex">
        /// The image index.
        /// </param>
        /// <returns>
        /// The image.
        /// </returns>
        protected abstract Image GetImage(int imageIndex);

        /// <summary>
        /// Converts the Icon Id to the internal name.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// The internal name.
        /// </returns>
        protected abstract string ConvertIdToIconName(string id);
    }
}
