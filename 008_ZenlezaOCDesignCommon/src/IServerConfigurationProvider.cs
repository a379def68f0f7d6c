using System.Xml;

namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Provides configuration XML fetched from a remote host.
	/// </summary>
	public interface IServerConfigurationProvider {
		/// <summary>
		/// Fetches the named configuration as XML from the given host, using the supplied
		/// credentials.
		/// </summary>
		XmlNode GetConfigurationFromServer( string server, string configName, Credentials credentials );
	}
}
