/*
 * Serves icons stored as manifest resources of one assembly. The constructor picks the resource
 * names that start with the prefix (all names when the prefix is null) and hands them to the base
 * IconIds setter. That setter maps each name, shortened by ConvertIdToIconName, to its index.
 * GetImage later reopens the resource at an index and decodes it.
 */
namespace Zenleza.OC.Design.Common.Icons
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Serves the icons for nodes in tree structures. Uses resources embedded in a .NET
    /// assembly for storing the icons.
    /// </summary>
    public class EmbeddedResourceIconService : IconServiceBase
    {
        /// <summary>
        /// The assembly containing the resources.
        /// </summary>
        private readonly Assembly _assembly;

        /// <summary>
        /// The prefixFilter that the ressources have to match (in addition to possibly a postfixFilter).
        /// </summary>
        private readonly string _prefixFilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedResourceIconService"/> class. Initialize an IconService instance for icon resources embedded in a .NET
        /// assembly.
        /// </summary>
        /// <param name="assembly">
        /// that contains the icons as embedded resources.
        /// </param>
        /// <param name="prefixFilter">
        /// the names of all resources to consider (i.e. "Icons." )
        /// </param>
        public EmbeddedResourceIconService(Assembly assembly, string prefixFilter)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // _prefixFilter must be assigned before IconIds, because the IconIds setter calls
            // ConvertIdToIconName on this instance, and that method reads the prefix.
            this._assembly = assembly;
            this._prefixFilter = prefixFilter;
            var iconNames = new ArrayList();
            string[] resourceNames = assembly.GetManifestResourceNames();
            foreach (string resourceName in resourceNames)
            {
                // A null prefix keeps every resource in the assembly, including resources that are
                // not images, since no other filter is applied.
                if ((this._prefixFilter == null) || resourceName.StartsWith(this._prefixFilter))
                {
                    iconNames.Add(resourceName);
                }
            }

            this.IconIds = (string[])iconNames.ToArray(typeof(string));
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
        protected override Image GetImage(int imageIndex)
        {
            // Out-of-range indices, including the -1 that GetIconIndex returns for unknown names,
            // yield null instead of throwing.
            if ((imageIndex < 0) || (imageIndex >= this.IconIds.Length))
            {
                return null;
            }

            // The id comes from GetManifestResourceNames of the same assembly; Image.FromStream
            // decodes whatever image format the resource holds.
            Stream bitmapStream = this._assembly.GetManifestResourceStream(this.IconIds[imageIndex]);
            return Image.FromStream(bitmapStream);
        }

        /// <summary>
        /// Converts the Icon Id to the internal name.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// The internal name.
        /// </returns>
        protected override string ConvertIdToIconName(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            // Without a prefix, the full resource name, extension included, is used as the icon
            // name.
            if (this._prefixFilter == null)
            {
                return id;
            }

            // Strips the prefix by its length, then drops the last extension: with prefix "Icons."
            // the resource "Icons.Sub.Folder.gif" becomes "Sub.Folder". Every id that reaches this
            // point passed the prefix test in the constructor.
            return Path.GetFileNameWithoutExtension(id.Remove(0, this._prefixFilter.Length));
        }
    }
}
