/*
 * Reports that a server was named for which no matching server configuration exists. The
 * constructor formats both names into the resource description for OcmsFriendlyException, then
 * rejects null arguments and keeps the names for the ConfigurationName and ServerName getters.
 */
namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// The exception that is thrown if an server without matching server configuration has been specified.
    /// </summary>
    public class ServerConfigurationNotFoundException : OcmsFriendlyException
    {
        /// <summary>
        /// The name of the non-existing server configuration.
        /// </summary>
        private readonly string _configurationName;

        /// <summary>
        /// The name of the configured server.
        /// </summary>
        private readonly string _serverName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerConfigurationNotFoundException"/> class.
        /// </summary>
        public ServerConfigurationNotFoundException(string configurationName, string serverName) : base(Resources.ServerConfigurationNotFoundTitle, string.Format(Resources.ServerConfigurationNotFoundDescription, configurationName, serverName))
        {
            // These checks run only after the base constructor has formatted the message, where a
            // null argument shows up as empty text; throwing here then replaces the whole
            // exception with an ArgumentNullException.
            if (configurationName == null)
            {
                throw new ArgumentNullException("configurationName");
            }

            if (serverName == null)
            {
                throw new ArgumentNullException("serverName");
            }

            // Both fields are set only after the checks, so neither getter ever returns null.
            this._configurationName = configurationName;
            this._serverName = serverName;
        }

        /// <summary>
        /// Gets the name of configuration, that was not found.
        /// </summary>
        public string ConfigurationName
        {
            get
            {
                return this._configurationName;
            }
        }

        /// <summary>
        /// Gets the name of the configured server.
        /// </summary>
        public string ServerName
        {
            get
            {
                return this._serverName;
            }
        }
    }
}
