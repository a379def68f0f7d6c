namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
	/// <summary>
	/// Represents a service that provides access to the designer's
	/// Properties Window.
	/// </summary>
	public interface IPropertyViewerService {
		/// <summary>
		/// Gets the designer's PropertyWindow instance.
		/// </summary>
		PropertyViewerControl PropertyViewer { get; }
	}
}
