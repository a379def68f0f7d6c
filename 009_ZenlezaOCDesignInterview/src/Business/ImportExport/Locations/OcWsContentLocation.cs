/*
 * Pairs two web-service endpoints on the same server: a login service and a transfer service. One
 * constructor builds both endpoints from a shared server name, each with its own transport,
 * resource and port. Another constructor takes two endpoints that are already built. The server
 * name is always read from the transfer endpoint.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport.Locations {
	using System;
	using System.Diagnostics.CodeAnalysis;

	public class OcWsContentLocation : ContentLocation {
		private readonly WsContentLocation _loginServiceLocation;
		private readonly WsContentLocation _transferServiceLocation;

		public OcWsContentLocation(string serverName, string loginTransport, string loginResource, int loginPort, string transferTransport, string transferResource, int transferPort) {
			if (serverName == null) {
				throw new ArgumentNullException("serverName");
			}
			if (loginTransport == null) {
				throw new ArgumentNullException("loginTransport");
			}
			if (loginResource == null) {
				throw new ArgumentNullException("loginResource");
			}
			if (transferTransport == null) {
				throw new ArgumentNullException("transferTransport");
			}
			if (transferResource == null) {
				throw new ArgumentNullException("transferResource");
			}
			// WsContentLocation takes its arguments as server, resource, port, transport, which is
			// not the order this constructor receives them in. Port values are not checked.
			_loginServiceLocation = new WsContentLocation(
				serverName,
				loginResource,
				loginPort,
				loginTransport);

			_transferServiceLocation = new WsContentLocation(
				serverName,
				transferResource,
				transferPort,
				transferTransport);
		}

		public OcWsContentLocation(WsContentLocation loginServiceLocation, WsContentLocation transferServiceLocation) {
			if (loginServiceLocation == null) {
				throw new ArgumentNullException("loginServiceLocation");
			}
			if (transferServiceLocation == null) {
				throw new ArgumentNullException("transferServiceLocation");
			}
			// Both locations are stored by reference, not copied.
			_loginServiceLocation = loginServiceLocation;
			_transferServiceLocation = transferServiceLocation;
		}

		/// <summary>
		/// Both readonly fields stay null here. GetServerName then throws NullReferenceException,
		/// and both getters return null.
		/// </summary>
		public OcWsContentLocation() {
		}

		public override string GetServerName() {
			return _transferServiceLocation.GetServerName();
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public WsContentLocation GetLoginServiceLocation() {
			return _loginServiceLocation;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public WsContentLocation GetTransferServiceLocation() {
			return _transferServiceLocation;
		}
	}
}
