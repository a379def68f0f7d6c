/*
 * Holds a namespace prefix and the namespace URIs used when building form data schemas.
 */
namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
	public static class GlobalSettings
	{
		public const string VIRK_NS_PREFIX = "virk";
		/// <summary>
		/// The W3C URI reserved for xmlns declaration attributes.
		/// </summary>
		public const string XMLNS_NAMESPACE_URI = "http://www.w3.org/2000/xmlns/";
		public const string XMLNS_XMLFACTORY_URI = "http://schemas.example/Products/Applications/XmlFactory";
		public const string XMLSCHEMA_INSTANE_NAMESPACE_URI = "http://www.w3.org/2001/XMLSchema-instance";
		public const string XMLSCHEMA_NAMESPACE_URI = "http://www.w3.org/2001/XMLSchema";
		
	}
}
