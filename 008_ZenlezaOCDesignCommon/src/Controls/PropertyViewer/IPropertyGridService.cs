using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
	/// <summary>
	/// Represents a service that provides access to get and set the list
	/// of objects that are being displayed in the Properties Window's
	/// PropertyGrid control.
	/// </summary>
	public interface IPropertyGridService {
		/// <summary>
		/// Sets the list of objects that are being
		/// displayed in the Properties Window's
		/// PropertyGrid control.
		/// </summary>
		/// <param name="list">The list of objects.</param>
		/// <param name="menuList">A collection of menus.</param>
		void SetDisplayedObjects( ICollection list , IList<MultipleItemContainer<string,ToolStripItem[]>> menuList );

		/// <summary>
		/// Retrieves the list of objects that are being
		/// displayed in the Properties Window's
		/// PropertyGrid control.
		/// </summary>
		/// <returns>The list of objects.</returns>
		ICollection GetDisplayedObjects();
	}
}
