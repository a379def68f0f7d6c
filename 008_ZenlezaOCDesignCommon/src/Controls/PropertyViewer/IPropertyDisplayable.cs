using System;
using System.Windows.Forms;
using System.Collections;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
	/// <summary>
	/// Represents a property in the property viewer.
	/// </summary>
	public interface IPropertyDisplayable: IDisposable {
		/// <summary>
		/// The object that drives the display of this property in the
        /// Property browser grid.
		/// </summary>
		/// <remarks>
		/// If this object implements the interface <see cref="IPropertyDisplayableObject"/>,
		/// then its methods to render its visible appearance in the grid control will be used.
		/// </remarks>
		object PropertyObject { get; }

		/// <summary>
		/// The actual object, which may be deeper nested as a subproperty of
		/// another <see cref="IPropertyDisplayable"/>.
		/// </summary>
		object InnerObject { get; }

		/// <summary>
		/// A collection of objects that contains this object; this collection is the one
		/// to which new objects are added when they are created or copied into the UI.
		/// </summary>
		ICollection SelectableObjectsContainer { get; }

		/// <summary>
		/// Event raised when the object referred to by this IPropertyDisplayable has
		/// changed in such a way that the property-grid should be re-rendered. 
		/// </summary>
		event EventHandler Changed;

		/// <summary>
		/// Draw the visible representation of this object in the PropertyViewerControl
		/// [property viewer grid].
		/// </summary>
		/// <param name="e">The data regarding the location in which to draw the image.</param>
		/// <param name="font">The default font to use.</param>
		void DrawItem( DrawItemEventArgs e , System.Drawing.Font font );
	}
}
