namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Defines the interface for plug-in adapter.
	/// <para>Plug-in adapter instance knows how to load plug-in of different forms.</para>
	/// </summary>
	public interface IPluginAdapter
	{
		/// <summary>
		/// Loads the plugin.
		/// </summary>
		/// <returns>The plug-ins loaded by the adapter.</returns>
		PlugInInfoCollection GetPlugIns();
	}
}
