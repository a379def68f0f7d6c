/*
 * Reads values from an XML instance document by XPath and converts them, by XSD type code, into
 * culture-formatted strings through ConvertFromXmlDataTypes. The constructor builds one namespace
 * manager from the root element's declarations, and every query uses it, so paths must use the
 * root's prefixes, or emptyNSPrefix for the default namespace. A null document is accepted: counts
 * then come back as -1 and values as empty strings. XPath failures are rewrapped with the query
 * text.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
	/// <summary>
	/// Class for converting Xml instance data values to output variable values.
	/// </summary>
	public class XmlInstanceDataProvider
	{
		#region Fields

		/// <summary>
		/// May be null; the public methods check it before any query.
		/// </summary>
		private readonly XmlDocument xmlInstanceDoc;
		/// <summary>
		/// Bound to the culture given to the constructor and used for every conversion.
		/// </summary>
		private readonly ConvertFromXmlDataTypes fromXmlDataTypes;
		/// <summary>
		/// Stays null when no document is given, and is then never used.
		/// </summary>
		private readonly XmlNamespaceManager namespaceManager;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlInstanceDataProvider"/> class.
		/// </summary>
		/// <param name="xmlInstance">The XML instance document.</param>
		/// <param name="cultureIfo">The culture ifo.</param>
		public XmlInstanceDataProvider(XmlDocument xmlInstance, CultureInfo cultureIfo)
        {
            // Only the culture is mandatory. A null document is allowed and switches the methods
            // to their empty results.
            if (cultureIfo == null)
            {
                throw new ArgumentNullException("cultureIfo");
            }
            xmlInstanceDoc = xmlInstance;
            fromXmlDataTypes = new ConvertFromXmlDataTypes(cultureIfo);
            if (xmlInstanceDoc != null)
            {
                namespaceManager = SchemaUtilities.ExtractNamespaceDefintions(xmlInstanceDoc);
            }
        }
		#endregion

		#region Public methods

		/// <summary>
		/// Gets the instance count.
		/// </summary>
		/// <param name="locationPath">The location path.</param>
		/// <returns></returns>
		public int GetInstanceCount(string locationPath)
        {
            // -1 means there is no document, which keeps it distinct from 0, a query that matched
            // nothing.
            if (xmlInstanceDoc == null)
            {
                return -1;
            }
            XmlNodeList nodes;
            try
            {
                // Every match of the path is counted, so a path to a repeating element gives its
                // number of occurrences.
                nodes = xmlInstanceDoc.SelectNodes(locationPath, namespaceManager);
                return nodes.Count;
            }
            catch (Exception ex)
            {
                string errMessage = string.Format("Failed to extract instance count from the Xml instance document. The xpath query used: {0} and error message: {1}", 
                    locationPath, ex.Message);
                throw new ApplicationException(errMessage, ex);
            }
            
        }

		/// <summary>
		/// Gets the value transformed to output value.
		/// </summary>
		/// <param name="xPathLocationQuery">The xpath Location query.</param>
		/// <param name="schemaTypeCode">The schema type code.</param>
		/// <returns>The transformed value of variable.</returns>
		public string GetValue(string xPathLocationQuery, XmlTypeCode schemaTypeCode)
        {
            // A missing document, an unmatched path and an empty text value all return an empty
            // string. The caller cannot tell them apart, and no type conversion runs for them.
            string variableValue = string.Empty;
            if (xmlInstanceDoc == null)
            {
                return variableValue;
            }
            var node = GetNode(xPathLocationQuery);
            if (node == null)
            {
                return variableValue;
            }
            if (node is XmlElement)
            {
                // InnerText gives the element's text value, with entities resolved. An element
                // with child elements (wildcard content) keeps its markup, which the instance
                // generator writes back as InnerXml.
                variableValue = node.SelectSingleNode("*") == null ? node.InnerText : node.InnerXml;
            }
            else if (node is XmlAttribute)
            {
                variableValue = node.Value;
            }
            // A node that is neither element nor attribute, such as a text() match, leaves the
            // value empty, so the result is an empty string.
            variableValue = TransformValue(variableValue, schemaTypeCode);
            return variableValue;
        }

		#endregion

		#region Private methods

		/// <summary>
		/// Gets the node.
		/// </summary>
		/// <param name="xPathQuery">The x path query.</param>
		/// <returns></returns>
		private XmlNode GetNode(string xPathQuery)
        {
            XmlNode node;
            try
            {
                // Only the first match in document order is returned; later matches are ignored.
                node = xmlInstanceDoc.SelectSingleNode(xPathQuery, namespaceManager);
            }
            catch(Exception ex)
            {
                string errMessage = string.Format("Failed to extract the Xml node from instance document. The xpath query used: {0} and error message: {1}", xPathQuery, ex.Message);
                throw new ApplicationException(errMessage, ex);
            }
            return node;
        }



		/// <summary>
		/// Converts Xml instance data item value to output value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="typeCode">The type code.</param>
		/// <returns>Formatted value of Xml instance data item.</returns>
		private string TransformValue(string value, XmlTypeCode typeCode)
        {
            // Empty input returns before the switch, so even an unsupported type code does not
            // throw for an empty value.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            string cValue = string.Empty;
            switch (typeCode)
            {
                case XmlTypeCode.String:
                    cValue = value;
                    break;
                case XmlTypeCode.Boolean:
                    cValue = fromXmlDataTypes.FormatBoolean(value);
                    break;
                case XmlTypeCode.Decimal:
                    cValue = fromXmlDataTypes.FormatDecimal(value);
                    break;
                case XmlTypeCode.Float:
                    cValue = fromXmlDataTypes.FormatDecimal(value);
                    break;
                case XmlTypeCode.Double:
                    cValue = fromXmlDataTypes.FormatDouble(value);
                    break;
                case XmlTypeCode.DateTime:
                    cValue = fromXmlDataTypes.FormatDateTime(value);
                    break;
                case XmlTypeCode.Time:
                    cValue = fromXmlDataTypes.FormatDateTime(value);
                    break;
                case XmlTypeCode.Date:
                    cValue = fromXmlDataTypes.FormatDateTime(value);
                    break;
                case XmlTypeCode.AnyUri:
                    cValue = value;
                    break;
                case XmlTypeCode.Name:
                    cValue = fromXmlDataTypes.FormatName(value);
                    break;
                case XmlTypeCode.NCName:
                    cValue = fromXmlDataTypes.FormatNCName(value);
                    break;
                case XmlTypeCode.Id:
                    cValue = fromXmlDataTypes.FormatNCName(value);
                    break;
                case XmlTypeCode.Idref:
                    cValue = fromXmlDataTypes.FormatNCName(value);
                    break;
                case XmlTypeCode.Entity:
                    cValue = fromXmlDataTypes.FormatNCName(value);
                    break;
                case XmlTypeCode.Integer:
                    cValue = fromXmlDataTypes.FormatInteger(value);
                    break;
                case XmlTypeCode.NonPositiveInteger:
                    cValue = fromXmlDataTypes.FormatNonPositiveInteger(value);
                    break;
                case XmlTypeCode.NegativeInteger:
                    cValue = fromXmlDataTypes.FormatNegativeInteger(value);
                    break;
                case XmlTypeCode.Long:
                    cValue = fromXmlDataTypes.FormatLong(value);
                    break;
                case XmlTypeCode.Int:
                    cValue = fromXmlDataTypes.FormatInteger(value);
                    break;
                case XmlTypeCode.Short:
                    cValue = fromXmlDataTypes.FormatShort(value);
                    break;
                case XmlTypeCode.Byte:
                    cValue = fromXmlDataTypes.FormatSignedByte(value);
                    break;
                case XmlTypeCode.NonNegativeInteger:
                    cValue = fromXmlDataTypes.FormatNonNegativeInteger(value);
                    break;
                case XmlTypeCode.UnsignedLong:
                    cValue = fromXmlDataTypes.FormatUnsignedLong(value);
                    break;
                case XmlTypeCode.UnsignedInt:
                    cValue = fromXmlDataTypes.FormatUnsignedInteger(value);
                    break;
                case XmlTypeCode.UnsignedShort:
                    cValue = fromXmlDataTypes.FormatUnsignedShort(value);
                    break;
                case XmlTypeCode.UnsignedByte:
                    cValue = fromXmlDataTypes.FormatUnSignedByte(value);
                    break;
                case XmlTypeCode.PositiveInteger:
                    cValue = fromXmlDataTypes.FormatPositiveInteger(value);
                    break;
                default:
                    // Codes not listed, such as Token or Duration, throw here, so the empty cValue
                    // is never returned for them.
                    ThrowUnSupportedSchemaTypeException(typeCode, value);
                    break;
            }
            return cValue;
        }

		/// <summary>
		/// Throws the un supported schema type exception.
		/// </summary>
		/// <param name="schemaTypeCode">The schema type.</param>
		/// <param name="value">The value.</param>
		private static void ThrowUnSupportedSchemaTypeException(XmlTypeCode schemaTypeCode, string value)
        {
            // The message carries both the type code and the raw value to identify the failing
            // item.
            string errMessage = string.Format("The schema Type:{0} is not supported in converting Xml instance data:{1} to project variable value.", schemaTypeCode, value);
            throw new ApplicationException(errMessage);
        }

		#endregion
	}
}
