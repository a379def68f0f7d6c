namespace Zenleza.OC.Design.Common.Configuration {
	/// <summary>
	/// Used to persist the last size and position of
	/// a window in the designer configuration.
	/// </summary>
	public interface IWindowsSizeAndPositionConfigurationSection {
		/// <summary>
		/// Width of the window.
		/// </summary>
		int Width { get; set; }

		/// <summary>
		/// Height of the window.
		/// </summary>
		int Height { get; set; }

		/// <summary>
		/// Horizontal coordinate of the top-left corner of the window.
		/// </summary>
		int XPos { get; set; }

		/// <summary>
		/// Vertical coordinate of the top-left corner of the window.
		/// </summary>
		int YPos { get; set; }

		/// <summary>
		/// Whether the window should be diplayed upon startup.
		/// </summary>
		bool OpenOnStart { get; set; }
	}
}
