/*
 * Reads and writes named configuration XML on a remote SOAP configuration service. The interface
 * method and the three-argument static overload both fill in a fixed resource path, HTTP and port
 * 80, then pass to the six-argument overload. That overload builds the endpoint address, applies
 * Windows credentials when asked, and calls the generated client. Writing goes through
 * PutConfigurationToServer, which builds its address from only the server name and the same path.
 * In all three network paths, web, URI-format and SOAP failures are rethrown as exceptions from
 * the friendly exception factory, and any other exception passes through unchanged.
 */
using System;
using System.Net;
using System.Xml;
using System.Web;
using Zenleza.OC.Design.Common.Exceptions;

namespace Zenleza.OC.Design.Common {

	/// <summary>
	/// Represents a service that can be accessed from a
	/// remote host to return a blob of XML.
	/// </summary>
	public class ServerConfigurationProvider: IServerConfigurationProvider {
		#region IServerConfigurationProvider Members

		/// <summary>
		/// Fetches the configuration XML for the specified server.
		/// </summary>
		XmlNode IServerConfigurationProvider.GetConfigurationFromServer( string server, string configName, Credentials credentials ) {
			// Note: this port is currently fixed boilerplate for the OC4 back end.
			const string resource = "/OC4/AccessConfiguration/AccessConfiguration.asmx";
			const string transport = "http";
			var port = 80;

			return GetConfigurationFromServer( configName, transport, server, port, resource, credentials );
		}

		#endregion

		#region Methods

		public static XmlNode GetConfigurationFromServer(
			string configName, string transport, string server, int port,
			string resource, Credentials credentials ) {

			XmlNode res;

			try {
				// The slash test puts a slash between the port and the path only when the resource
				// lacks one, so with resource a.asmx the second format inserts the slash that
				// would otherwise join the port and the file name.
				var ws = new ServerConfigurationService.AccessConfiguration {
					Url = resource.StartsWith( "/" ) ?
						String.Format( "{0}://{1}:{2}{3}" , transport , server , port , resource ) :
						String.Format( "{0}://{1}:{2}/{3}" , transport , server , port , resource )
				};

				// Credentials must not be null. Without Windows authentication neither credential
				// property is set here; otherwise the request uses either the current logged-on
				// user or an explicit user, password and domain.
				if( credentials.UseWindowsAuthentication ) {
					if( credentials.UseCurrentWindowsUser ) {
						ws.UseDefaultCredentials = true;
					} else {
						ws.Credentials = new NetworkCredential( credentials.UserName , credentials.Password , credentials.Domain );
					}
				}

				res = ws.GetConfiguration( configName );
			} catch( WebException ex ) {
				throw OcmsFriendlyExceptionFactory.CreateException( ex );
			} catch( UriFormatException ex ) {
				throw OcmsFriendlyExceptionFactory.CreateException( ex );
			} catch( System.Web.Services.Protocols.SoapException ex ) {
				throw OcmsFriendlyExceptionFactory.CreateException( ex );
			}
			return res;
		}

		public static XmlNode GetConfigurationFromServer( string server, string configName, Credentials credentials ) {
			// Note: this port is currently fixed boilerplate for the OC4 back end.
			const string resource = "/OC4/AccessConfiguration/AccessConfiguration.asmx";
			const string transport = "http";
			var port = 80;

			return GetConfigurationFromServer( configName, transport, server, port, resource, credentials );
		}

		public static void PutConfigurationToServer( string server, string configName, XmlNode config, Credentials credentials ) {
			try {
				var ws = new ServerConfigurationService.AccessConfiguration {
					Url = string.Format( "http://{0}{1}" , server , "/OC4/AccessConfiguration/AccessConfiguration.asmx" )
				};

				if( credentials.UseWindowsAuthentication ) {
					if( credentials.UseCurrentWindowsUser ) {
						ws.UseDefaultCredentials = true;
					} else {
						ws.Credentials = new NetworkCredential( credentials.UserName , credentials.Password , credentials.Domain );
					}
				}

				ws.SetConfiguration( configName, config );
			} catch( WebException ex ) {
				throw OcmsFriendlyExceptionFactory.CreateException( ex );
			} catch( UriFormatException ex ) {
				throw OcmsFriendlyExceptionFactory.CreateException( ex );
			} catch( System.Web.Services.Protocols.SoapException ex ) {
				throw OcmsFriendlyExceptionFactory.CreateException( ex );
			}
		}

		#endregion
	}

}
