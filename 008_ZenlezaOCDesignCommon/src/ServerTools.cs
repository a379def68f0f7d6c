using System;
using System.Linq;

namespace Zenleza.OC.Design.Common
{
	/// <summary>
	/// Server paths take the form "server[:port]/instance".
	/// </summary>
	public static class ServerTools
	{
		private const char Seporator = '/';
		private const char PortSeporator = ':';
		/// <summary>
		///   Returns last part of server path - actually CM instance
		/// </summary>
		/// <param name="serverPath"></param>
		/// <returns></returns>
		public static string GetInstanceFromServerPath(string serverPath)
		{
			// "host:8080/inst" gives "inst", "a/b/c" gives "c", and "host/" gives an empty string.
			// A path with no slash has no instance.
			if (!serverPath.Contains(Seporator)) return string.Empty;

			var serverParts = serverPath.Split(Seporator);
			return serverParts.Last().Trim();
		}

		/// <summary>
		///   Returns first part of server path - actually server name
		/// </summary>
		/// <param name="serverPath"></param>
		/// <returns></returns>
		public static string GetServerNameFromServerPath(string serverPath)
		{
			// A plain name is returned untrimmed. Otherwise the text is parsed as an http URI to
			// drop port and instance: "host:8080/inst" gives "host". Text that cannot be parsed
			// throws UriFormatException.
			if (!serverPath.Contains(Seporator) && !serverPath.Contains(PortSeporator)) return serverPath;

			var host = new Uri("http://" + serverPath);
			return host.Host;
		}

		/// <summary>
		///   Sets server path - actually server name and CM instance
		/// </summary>
		public static string SetServerPath(string serverName, string instance)
		{
			// " srv " with " inst " gives "srv/inst". A null or blank instance gives just "srv".
			if (!string.IsNullOrWhiteSpace(instance))
				return string.Format("{0}{1}{2}", serverName.Trim(), Seporator, instance.Trim());
			return serverName.Trim();
		}

		public static string GetInstanceUrlPart(string instance)
		{
			// The trailing slash makes a following path resolve beneath the instance: "inst" gives
			// "inst/".
			if (!string.IsNullOrWhiteSpace(instance)) return instance.Trim() + Seporator;
			return string.Empty;
		}

		/// <summary>
		/// Return absolute URI ensuring all params (scheme, host name, port, instance and path) are included
		/// </summary>
		/// <exception cref="UriFormatException">In .Net 4.0 and 4.5 exception is thrown when path is an absolute path.
		/// Supposedly this is resolved in .Net 4.5.1
		/// Work around is: in these versions just call new Uri(baseUri, path).AbsolutePath and add the instance manually in between the two.
		/// </exception>
		/// <param name="path">Relative path to combine with provided base</param>
		/// <param name="baseUri">base URI with which to combine the path. Should at least contain protocol and host name.</param>
		/// <param name="instance">CM instance name</param>
        public static string CombineRelativeUri(string path, string baseUri, string instance)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            var absoluteUri = new Uri(new Uri(baseUri), GetInstanceUrlPart(instance) + path);

			return absoluteUri.AbsoluteUri;
        }
	}
}
