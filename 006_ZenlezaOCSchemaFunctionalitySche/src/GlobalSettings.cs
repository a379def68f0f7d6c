namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    /// <summary>
    /// Namespace URIs and prefixes shared across schema processing. The XSD instance URI is bound
    /// to "xsi" on generated roots and used for xsi:nil. The xmlns URI is required when namespace
    /// declarations are created as attributes.
    /// </summary>
    public static class GlobalSettings
    {
        /// <summary>
        /// This is an official URI http://www.w3.org/2001/XMLSchema
        /// </summary>
        public const string XMLSCHEMA_NAMESPACE_URI = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// This is an official http://www.w3.org/2001/XMLSchema-instance
        /// </summary>
        public const string XMLSCHEMA_INSTANE_NAMESPACE_URI = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// This is official name space http://www.w3.org/2000/xmlns/
        /// </summary>
        public const string XMLNS_NAMESPACE_URI = "http://www.w3.org/2000/xmlns/";

        /// <summary>
        /// Namespace prefix for the business register schemas.
        /// </summary>
        public const string VIRK_NS_PREFIX = "virk";

        /// <summary>
        /// Xml factory uri
        /// </summary>
        public const string XMLNS_XMLFACTORY_URI = "http://schemas.example/Products/Applications/XmlFactory";
    }
}
