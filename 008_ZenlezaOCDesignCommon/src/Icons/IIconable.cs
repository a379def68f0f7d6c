using System;

namespace Zenleza.OC.Design.Common.Icons {
	/// <summary>
	/// An object that is displayed with an icon.
	/// </summary>
	public interface IIconable {
		/// <summary>
		/// The name of the icon, without file extension.
		/// </summary>
		string IconName { get; }

		/// <summary>
		/// Raised when IconName changes, so cached images or ImageList indexes can be refreshed.
		/// </summary>
		event EventHandler IconNameChanged;
	}
}
