using System;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Icons;

namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Serves icons by file name without the extension and keeps them in an internal ImageList.
	/// The indexes returned by GetIconIndex refer to that list. GetIconName returns null for
	/// objects whose icon was never loaded through this service.
	/// </summary>
	public interface IIconService {
		/// <summary>
		/// Get an icon by specifying its full name.
		/// </summary>
		/// <param name="iconName">Icon name, without file extension.</param>
		/// <returns>An Image object that can be assigned to an ImageList or used for rendering.</returns>
		Image GetIcon( string iconName );

		/// <summary>
		/// Get an icon by specifying the object that uses it.
		/// </summary>
		/// <param name="node">An object that has an IconName property, which is used to fetch the icon.</param>
		/// <returns>An Image object that can be assigned to an ImageList or used for rendering.</returns>
		Image GetIcon( IIconable node );

        /// <summary>
        /// These are per-type fallbacks for objects without an icon of their own. For one type, the
        /// image, name and index overloads are meant to describe the same icon.
        /// </summary>
        Image GetDefaultIcon( Type type );
        string GetDefaultIconName( Type type );
        int GetDefaultIconIndex( Type type );

		/// <summary>
		/// Get the index of an icon in the internal ImageList by specifying
		/// the object that uses it.
		/// </summary>
		/// <param name="node">An object that has an IconName property, which is used to fetch the icon.</param>
		/// <returns>The integer index of the icon in the ImageList.</returns>
		int GetIconIndex( IIconable node );

		/// <summary>
		/// Get the index of an icon in the internal ImageList by specifying
		/// its full name.
		/// </summary>
		/// <param name="iconName">The full name of the icon, without file extension.</param>
		/// <returns>The integer index of the icon in the ImageList.</returns>
		int GetIconIndex( string iconName );

		/// <summary>
		/// Get the icon name for an object whose icon was previously
		/// created from a resource file through either the GetIcon( string ),
		/// GetIcon( IIconable ), GetIconIndex( string ), or GetIconIndex( IIconable ).
		/// </summary>
		/// <param name="node">The object whose IconName property we want to find.</param>
		/// <returns>The IconName, if it previously loaded the object, or NULL.</returns>
		string GetIconName( IIconable node );

		///<summary>
		/// Fill out the an ImageList with all available images
		/// managed by this service.
		///</summary>
		///<param name="imageList">The ImageList to fill.</param>
		void FillImageList( ImageList imageList );
	}
}
