using System.Configuration;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Configuration of project data todatabase synchronization
	/// </summary>
	public class DbReaderFactoryConfigurationSection : ConfigurationSection
	{
		/// <summary>
		/// Synchronization rules for the project data to database process.
		/// </summary>
		/// <value>The synchronization rules.</value>
		[ConfigurationProperty("synchronizationRules", IsRequired = true, DefaultValue = SynchronizationRules.None)]
		public SynchronizationRules SynchronizationRules
		{
			// Setting is required, yet defaults to None when the section exists without it.
			get { return (SynchronizationRules)this["synchronizationRules"]; }
		}
	}
}
