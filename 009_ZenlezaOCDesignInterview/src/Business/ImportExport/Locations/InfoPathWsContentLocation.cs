/*
 * A web-service location made of a base URI and a list of site paths. Its server name is the host
 * part of BaseUri.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport.Locations {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	public class InfoPathWsContentLocation : ContentLocation {
		public InfoPathWsContentLocation(string baseUri, List<string> sites) {
			if (baseUri == null) {
				throw new ArgumentNullException("baseUri");
			}
			if (sites == null) {
				throw new ArgumentNullException("sites");
			}
			BaseUri = baseUri;
			// The caller's list is stored as given, so later changes the caller makes to it show
			// up here.
			Sites = sites;
		}

		/// <summary>
		/// Unlike the two-argument constructor, this one accepts a null baseUri. Sites starts with
		/// the single root path "/".
		/// </summary>
		public InfoPathWsContentLocation(string baseUri): this() {
			BaseUri = baseUri;
			Sites.Add("/");
		}

		public InfoPathWsContentLocation() {
			Sites = new List<string>();
		}

		public override string GetServerName() {
			// Throws if BaseUri is null or is not an absolute URI.
			return new Uri(BaseUri).Host;
		}

        public string BaseUri { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "False positive")]
        public List<string> Sites { get; private set; }
    }
}
