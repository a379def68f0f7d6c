using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.LegacyFramework {

	/// <summary>
	/// Defines behavior for a plugin that has a UI that configures its
	/// operation.
	/// </summary>
	public interface IConfigurablePlugin {
		/// <summary>
		/// Get the UI for configuring this plugin.
		/// </summary>
		/// <returns>The UI to configure and control this plugin.</returns>
		Control GetConfigurationEditor();
	}
}
