using System.Configuration;

namespace Zenleza.DataExport.Configuration
{
	/// <summary>
	/// Class that represents the Export Server section group.</summary>
	/// <remarks>
	/// The section group contains all Export Server related configuration.</remarks>
	public class ExportSectionGroup : ConfigurationSectionGroup, IExportServerConfiguration
	{
		/// <summary>
		/// Marked as required, but the indexer returns null when the section is missing.
		/// </summary>
		private const string SERVER_SECTION_NAME = "server";


		/// <summary>
		/// Gets the configuration for the Export Server.</summary>
		[ConfigurationProperty(SERVER_SECTION_NAME, IsRequired = true)]
		public ServerSection Server
		{
			get { return (ServerSection)Sections[SERVER_SECTION_NAME]; }
		}

		ConfigurationSection IExportServerConfiguration.GetSection(string sectionName)
		{
			// Explicit implementation so that configuration consumers can look up any section in
			// the group by name.
			return Sections[sectionName];
		}
	}


    
}
