namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Interface for the configuration provider.
	/// </summary>
	public interface IConfigurationProvider
	{
		/// <summary>
		/// Updates the configuration source with the values from the configuration provider.
		/// </summary>
		void Commit();
		
		/// <summary>
		/// Loads and reload configuration provider.
		/// </summary>
		void loadReload();
		
		/// <summary>
		/// Loads the configuration from the source provider.
		/// </summary>
		/// <param name="provider">The configuration source provider.</param>
		void LoadFrom(IConfigurationProvider provider);
		
		/// <summary>
		/// Gets the configuration section that the provider manages.
		/// </summary>
		ConfigurationSectionCollection Sections { get;}
	}
}
