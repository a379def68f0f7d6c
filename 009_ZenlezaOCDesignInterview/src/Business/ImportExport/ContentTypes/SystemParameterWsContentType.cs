/*
 * Reads and writes one named server parameter as a content item at a web-service location. Export
 * and Import first get a connection string from CreateOcFacade, then call a new ServerParameters
 * instance to get or set the parameter by name. Contains is built on Export: a "not found" SOAP
 * fault turns into null, and so into false. Listing and creating items from a root node are not
 * supported.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes {
	using System;
	using System.Collections.Generic;
	using System.Web.Services.Protocols;

	using Zenleza.OC.Design.Common;
	using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
	using Zenleza.OC.Design.Interview.Business.ServerParameters; //OCServerParameter
	using Zenleza.OC.Design.Interview.Interface.Nodes;

	internal class SystemParameterWsContentType : OcWsContentTypeBase {
		public override ContentTypeId TypeId {
			get { return ContentTypeIds.SystemParameter; }
		}

		public override IContentItem CreateItem() {
			return new SystemParameterContentItem();
		}

		public override IContentItem CreateItem(IRootnode rootnode) {
			throw new NotSupportedException();
		}

		public override Format[] FileFormats {
			get { return ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.SystemParameter); }
		}

		public override IContentItem Export(ContentId contentId, OcWsContentLocation location, Credentials credentials) {
			string connection;
			// Only the connection string filled in by this call is used in the lines below.
			CreateOcFacade(location, credentials, out connection);
			var serverParameters = new ServerParameters();
			try {
				OCServerParameter parameter = serverParameters.GetParameter(connection, contentId.Name);
				return new SystemParameterContentItem(parameter.Name, parameter.Value, parameter.Description);
			} catch (SoapException ex) {
				// The missing case is found by matching message text. For the name "Rate", the
				// fault message must contain "The parameter 'Rate' was not found". Any other SOAP
				// fault is rethrown unchanged.
				if (ex.Message.IndexOf("The parameter '" + contentId.Name + "' was not found") > -1) {
					return null;
				}
				throw;
			}
		}

		public override IEnumerable<ContentId> Import(IContentItem contentItem, OcWsContentLocation location, Credentials credentials) {
			string connection;
			CreateOcFacade(location, credentials, out connection);
			var serverParameters = new ServerParameters();
			// If the item is any other content item type, this cast throws InvalidCastException.
			var item = (SystemParameterContentItem)contentItem;
			serverParameters.SetParameterWithDescription(connection, item.Name, item.Value, item.Description);
			// Writing a parameter produces no content ids, so an empty sequence is returned.
			return new ContentId[] {};
		}

		/// <summary>
		/// System parameters are read by name only.
		/// </summary>
		public override IEnumerable<ContentId> GetList(OcWsContentLocation location, string searchString, Credentials credentials) {
			throw new NotSupportedException();
		}

		public override bool Contains(ContentId contentId, OcWsContentLocation location, Credentials credentials) {
			return Export(contentId, location, credentials) != null;
		}
	}
}
