/*
 * Describes designer configuration: icon and frontend paths, the property window's saved
 * placement, a form-data file path, named sections, and inherited server fetching.
 */
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Configuration {
	public interface IConfigurationService: IServerConfigurationProvider {

		string IconFolder { get; }
		string OcFrontendPath { get; }

		IWindowsSizeAndPositionConfigurationSection PropertyWindow { get; }
		string FormDataConfigurationFilePath { get; }

		IConfigurationSection GetConfigurationSection( string sectionName , bool create );
		bool HasConfigurationSection( string sectionName );
	}
}
