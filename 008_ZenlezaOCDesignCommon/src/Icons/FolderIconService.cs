/*
 * Serves icons from the files of one directory. The constructor lists the folder's files into
 * IconIds, and the base setter keys each file by its name without extension. GetImage loads the
 * file at a given index from disk on every call.
 */
namespace Zenleza.OC.Design.Common.Icons
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// A class for providing icons for the designer.
    /// </summary>
    public class FolderIconService : IconServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderIconService"/> class.
        /// </summary>
        /// <param name="iconFolder">
        /// The icon folder.
        /// </param>
        /// <exception cref="DirectoryNotFoundException">
        /// </exception>
        public FolderIconService(string iconFolder)
        {
            if (iconFolder == null)
            {
                throw new ArgumentNullException("iconFolder");
            }

            if (!Directory.Exists(iconFolder))
            {
                throw new DirectoryNotFoundException("Cannot find directory \"" + iconFolder + "\"");
            }

            // Only top-level files are taken, whatever their extension. Two files such as Node.gif
            // and Node.png share the name Node, so the base setter's Hashtable.Add throws
            // ArgumentException.
            this.IconIds = Directory.GetFiles(iconFolder);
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
            // -1 is the index GetIconIndex returns for an unknown name; all other indices are
            // passed to Image.FromFile as given.
            if (imageIndex == -1)
            {
                return null;
            }

            return Image.FromFile(this.IconIds[imageIndex]);
        }

        /// <summary>
        /// Converts the given Icon Id the the name of the icon (i.e. remove .gif extension).
        /// </summary>
        /// <param name="id">
        /// the Id for the Icon (filename).
        /// </param>
        /// <returns>
        /// The icon name.
        /// </returns>
        protected override string ConvertIdToIconName(string id)
        {
            return Path.GetFileNameWithoutExtension(id);
        }
    }
}
