/*
 * Base type for places that content moves to or from. A resource starting with "http" in any case,
 * which includes "https", becomes a web-service location. Every other resource becomes a database
 * location.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport.Locations {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1012:AbstractTypesShouldNotHaveConstructors", Justification = "Needs to be known by XmlSerializer")]
	public abstract class ContentLocation {
		public abstract string GetServerName();

		public static ContentLocation CreateContentLocation(string resource) {
			// A null resource throws NullReferenceException here.
			if (resource.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)) {
				return new WsContentLocation(resource);
			}
			return new DbContentLocation(resource);
		}

		internal static IEnumerable<Type> GetContentLocationTypes() {
			yield return typeof(WsContentLocation);
			yield return typeof(DbContentLocation);
		}
	}
}
