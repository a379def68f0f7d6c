using System.Configuration;

namespace Zenleza.DataExport.Configuration
{
    /// <summary>
    /// The Export Server configuration handed to plug-ins.
    /// </summary>
    public interface IExportServerConfiguration
    {
        /// <summary>
        /// Gets the configuration for the Export Server.
        /// </summary>
        ServerSection Server { get; }

        /// <summary>
        /// Gets a configuration section of the Export Server by name, or null.
        /// </summary>
        ConfigurationSection GetSection(string sectionName);
    }
}
