namespace Zenleza.OC.Interview.Runtime
{
	/// <summary>
	/// Determines where, from the end users perspective, the templates are stored. An implementer of this interface
	/// could e.g. read information from a web.config and return the appropriate information. It must be possible 
	/// to create template URLs from this information
	/// </summary>
	public interface IInfoPathTemplateServerLocation
	{
		/// <summary>
		/// ServerName, Port and Transport together must be enough to build template URLs.
		/// </summary>
		string ServerName { get;}
		int Port { get; }
		string Transport { get; }
	}
}
