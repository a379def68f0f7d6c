using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Schema;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    /// <summary>
    /// Provides project variable values converted to xml instance values of a given schema type.
    /// </summary>
    public class ProjectDataProvider
    {

        #region Member variables

        private readonly IDictionary<string, string> _projVariablesDictionary;
        private readonly ProjectVariablesList _projVariablesList;        
        private readonly ConvertToXmlDataTypes _toXmlDataTypes;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes the project data provider.
        /// </summary>
        /// <param name="projVariablesDictionary">Dictionary for initialization of project variables.</param>
        /// <param name="cultureIfo">CultureInfo instance used to convert values in projVariablesDictionary.</param>
        public ProjectDataProvider(IDictionary<string, string> projVariablesDictionary, CultureInfo cultureIfo)
        {
            // Built from the original keys; if the source holds keys that differ only by case, the
            // dictionary copy on the next line throws ArgumentException.
            _projVariablesList = new ProjectVariablesList(projVariablesDictionary.Keys.ToArray(), StringComparison.InvariantCultureIgnoreCase);
            // Copies the entries so that later changes to the caller's dictionary are not seen;
            // lookups ignore case using invariant rules.
            _projVariablesDictionary = new Dictionary<string, string>(projVariablesDictionary, StringComparer.InvariantCultureIgnoreCase);
            _toXmlDataTypes = new ConvertToXmlDataTypes(cultureIfo);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Checks if the project variables list contains the given starting part.
        /// </summary>
        /// <param name="startingPart">A string that we want to know if it express project variable</param>
        /// <returns>True if string is project variable prefix, false if it is not a project variable prefix.</returns>
        public bool ContainsProjectVariablePrefix(string startingPart)
        {
            // Prefix matching is delegated to ProjectVariablesList, built with the same
            // ignore-case rule as the dictionary.
            return _projVariablesList.ContainsStartingPart(startingPart);
        }

        /// <summary>
        /// Returns value of project variable, converted to the xml format of the given schema type code.
        /// </summary>
        /// <param name="projectVariable">The name of project variable driven string.</param>
        /// <param name="schemaTypeCode">get appropriate converter from schema type code.</param>
        /// <returns>The formatted value, or an empty value if the project variable has no value.</returns>
        public string GetProjectVariableValue(string projectVariable, XmlTypeCode schemaTypeCode)
        {
            string formatedData = string.Empty;
            
            // An unknown variable is not an error: it falls through as empty and is returned
            // without conversion.
            if (_projVariablesDictionary.ContainsKey(projectVariable))
            {
                formatedData = _projVariablesDictionary[projectVariable];
            }
            // Empty or null values return before the switch, so no type check is applied and an
            // unsupported type does not throw for them.
            if (string.IsNullOrEmpty(formatedData))
            {
                return formatedData;
            }

            switch (schemaTypeCode)
            {
                case XmlTypeCode.Boolean:
                    formatedData = _toXmlDataTypes.FormatBoolean(formatedData);
                    break;
                case XmlTypeCode.Decimal:
                    formatedData = _toXmlDataTypes.FormatDecimal(formatedData);
                    break;
                case XmlTypeCode.Float:
                    formatedData = _toXmlDataTypes.FormatFloat(formatedData);
                    break;
                case XmlTypeCode.Double:
                    formatedData = _toXmlDataTypes.FormatDouble(formatedData);
                    break;
                case XmlTypeCode.DateTime:
                    formatedData = _toXmlDataTypes.FormatDateTime(formatedData);
                    break;
                case XmlTypeCode.Time:
                    formatedData = _toXmlDataTypes.FormatTime(formatedData);
                    break;
                case XmlTypeCode.Date:
                    formatedData = _toXmlDataTypes.FormatDate(formatedData);
                    break;
                case XmlTypeCode.Name:
                    formatedData = _toXmlDataTypes.FormatName(formatedData);
                    break;
                case XmlTypeCode.NCName:
                    formatedData = _toXmlDataTypes.FormatNCName(formatedData);
                    break;
                // Id, Idref and Entity share NCName's lexical rules, so the same check applies.
                case XmlTypeCode.Id: // String version of NCName. https://msdn.microsoft.com/en-us/library/system.xml.schema.xmltypecode(v=vs.110).aspx
                    formatedData = _toXmlDataTypes.FormatNCName(formatedData);
                    break;
                case XmlTypeCode.Idref: // String version of NCName. https://msdn.microsoft.com/en-us/library/system.xml.schema.xmltypecode(v=vs.110).aspx
                    formatedData = _toXmlDataTypes.FormatNCName(formatedData);
                    break;
                case XmlTypeCode.Entity: // String version of NCName. https://msdn.microsoft.com/en-us/library/system.xml.schema.xmltypecode(v=vs.110).aspx
                    formatedData = _toXmlDataTypes.FormatNCName(formatedData);
                    break;
                case XmlTypeCode.Integer:
                    formatedData = _toXmlDataTypes.FormatInteger(formatedData);
                    break;
                case XmlTypeCode.NonPositiveInteger:
                    formatedData = _toXmlDataTypes.FormatNonPositiveInteger(formatedData);
                    break;
                case XmlTypeCode.NegativeInteger:
                    formatedData = _toXmlDataTypes.FormatNegativeInteger(formatedData);
                    break;
                case XmlTypeCode.Long:
                    formatedData = _toXmlDataTypes.FormatLong(formatedData);
                    break;
                // Int and Integer share one converter, so Integer is limited to the Int32 range.
                case XmlTypeCode.Int:
                    formatedData = _toXmlDataTypes.FormatInteger(formatedData);
                    break;
                case XmlTypeCode.Short:
                    formatedData = _toXmlDataTypes.FormatShort(formatedData);
                    break;
                case XmlTypeCode.Byte:
                    formatedData = _toXmlDataTypes.FormatByte(formatedData);
                    break;
                case XmlTypeCode.NonNegativeInteger:
                    formatedData = _toXmlDataTypes.FormatNonNegativeInteger(formatedData);
                    break;
                case XmlTypeCode.UnsignedLong:
                    formatedData = _toXmlDataTypes.FormatUnSignedLong(formatedData);
                    break;
                case XmlTypeCode.UnsignedInt:
                    formatedData = _toXmlDataTypes.FormatUnSignedInteger(formatedData);
                    break;
                case XmlTypeCode.UnsignedShort:
                    formatedData = _toXmlDataTypes.FormatUnSignedShort(formatedData);
                    break;
                case XmlTypeCode.UnsignedByte:
                    formatedData = _toXmlDataTypes.FormatUnSignedByte(formatedData);
                    break;
                case XmlTypeCode.PositiveInteger:
                    formatedData = _toXmlDataTypes.FormatPositiveInteger(formatedData);
                    break;
                // String, Duration and AnyUri values are passed through unchanged and unchecked.
                case XmlTypeCode.String:
                    break; // no forventninger til format paa String.                    
                case XmlTypeCode.Duration:
                    break; // no forventninger til format af Duration.
                case XmlTypeCode.AnyUri:
                    break; // The format of Uri is taken as it is.
                default:
                    // Throws for any other type code, but only when the value is non-empty.
                    ThrowUnSupportedSchemaTypeException(schemaTypeCode, formatedData);
                    break;
            }
            return formatedData;
        }

        /// <summary>
        /// Raises ApplicationException rather than XmlDataConversionException, so callers catching
        /// only conversion errors will not catch this.
        /// </summary>
        private static void ThrowUnSupportedSchemaTypeException(XmlTypeCode schemaTypeCode, string value)
        {
            var exceptionMessage = string.Format("The schema Type:{0} is not supported converting project variable data:{1} to Xml instance value.", schemaTypeCode,
                                                 value);
            throw new ApplicationException(exceptionMessage);
        }

        #endregion
    }
}
