using System;
using System.Collections.Generic;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    public static class InputElementUtilities
    {
        /// <summary>
        /// Parses the in information about a Textboxelement
        /// </summary>
        /// <param name="textBoxElement">The textboxelement being parsed.</param>
        /// <param name="typeCode">The XmlTypecode based on the textelementtype and validation.</param>
        /// <param name="maxLength">The max length.</param>
        public static void ParseTextBoxElement(TextBoxElement textBoxElement, out XmlTypeCode typeCode, out int maxLength)
        {
            if (textBoxElement == null)
            {
                throw new ArgumentNullException("textBoxElement");
            }

            // Any element type not listed in the mapping falls back to string.
            typeCode = GetTypeCodeFromTextElementType(textBoxElement.ElementType, textBoxElement.Validation);

            // Both int.MaxValue and negative values mean the length is unbounded, and are reported
            // as -1.
            if (textBoxElement.MaxLength == int.MaxValue || textBoxElement.MaxLength < 0)
            {
                maxLength = -1;
            }
            else
            {
                maxLength = textBoxElement.MaxLength;
            }
        }

        ///<summary>
        /// Gets the xmltypecode from a variablelement type.
        ///</summary>
        ///<param name="variableTypeChoices">VariableElement type</param>
        ///<returns>The Xmltypecode from a variable element type</returns>
        public static XmlTypeCode GetTypeCodeFromVariableElementType(VariableTypeChoices variableTypeChoices)
        {
            // Decimal-like variable types map to Double here, while text boxes map them to
            // Decimal. Changing either mapping changes the schema types that are produced.
            switch (variableTypeChoices)
            {
                case VariableTypeChoices.Text:
                    return XmlTypeCode.String;
                case VariableTypeChoices.Integer:
                    return XmlTypeCode.Integer;
                case VariableTypeChoices.Decimal:
                case VariableTypeChoices.Percentage:
                case VariableTypeChoices.Currency:
                case VariableTypeChoices.PerMille:
                case VariableTypeChoices.DeprecatedNumeric: // numeric is deprecated. Use decimal instead.
                    return XmlTypeCode.Double;
                case VariableTypeChoices.Date:
                    return XmlTypeCode.Date;
                default:
                    return XmlTypeCode.String;
            }
        }



        /// <summary>
        /// Gets the type of the XML type code from text element based on the validation and elementType.
        /// </summary>
        /// <param name="elementTypeChoices">The elementtype.</param>
        /// <param name="validationDescriptor">The validation identity.</param>
        /// <returns>The XML type code from text element type.</returns>
        public static XmlTypeCode GetTypeCodeFromTextElementType(TextBoxElementTypeChoices elementTypeChoices, IValidationDescriptor validationDescriptor)
        {
            switch (elementTypeChoices)
            {
                case TextBoxElementTypeChoices.Text:
                    return XmlTypeCode.String;
                case TextBoxElementTypeChoices.Integer:
                    return XmlTypeCode.Int;
                case TextBoxElementTypeChoices.DeprecatedNumber:
                    return XmlTypeCode.Decimal;
                case TextBoxElementTypeChoices.Decimal:
                    return XmlTypeCode.Decimal;
                case TextBoxElementTypeChoices.Percentage:
                    return XmlTypeCode.Decimal;
                case TextBoxElementTypeChoices.Currency:
                    return XmlTypeCode.Decimal;
                case TextBoxElementTypeChoices.PerMille:
                    return XmlTypeCode.Decimal;
                case TextBoxElementTypeChoices.Date:
                    return XmlTypeCode.Date;
                default:
                    return XmlTypeCode.String;
            }
        }

        /// <summary>
        /// Returns the lowercase enum name, for example Decimal becomes "decimal". DateTime is
        /// special-cased because lowercasing it would give "datetime", which is not the XSD name
        /// "dateTime".
        /// </summary>
        public static string GetBaseXmlTypeAsString(XmlTypeCode typeCode)
        {
            switch (typeCode)
            {
                case XmlTypeCode.DateTime:
                    return "dateTime";
                default:
                    return typeCode.ToString().ToLower();
            }
        }

        /// <summary>
        /// Checks if an input element should be represented as a boolean type in the Xml Schema.
        /// </summary>
        /// <param name="symbolicInputElement">A InputElement that might contain bolean children.</param>
        /// <returns>True if the input element should be represented as a bolean in the Xml Schema.</returns>
        public static bool ContainsBooleanType(SymbolicInputElementBase symbolicInputElement)
        {
            if (symbolicInputElement == null)
            {
                throw new ArgumentNullException("symbolicInputElement");
            }

            // Only elements with exactly two children can qualify, so empty and three-option lists
            // are never treated as boolean.
            if (symbolicInputElement.Children.Count != 2)
            {
                return false;
            }

            foreach (INode node in symbolicInputElement.Children)
            {
                if (!(node is Option))
                {
                    return false;
                }
                if (!IsBooleanOptionElement(node as Option))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the option values.
        /// </summary>
        /// <param name="symbolicInputElement">The symbolic Element being parsed.</param>
        /// <returns>The values of the options.</returns>
        public static List<string> GetOptionValues(SymbolicInputElementBase symbolicInputElement)
        {
            if (symbolicInputElement == null)
            {
                throw new ArgumentNullException("symbolicInputElement");
            }

            var enumerationRestrictions = new List<string>();

            // Children that are not options are skipped. The order of the returned ids follows the
            // order of the children, and duplicate ids are kept.
            foreach (INode option in symbolicInputElement.Children)
            {
                if (option is Option)
                {
                    enumerationRestrictions.Add(option.Id);
                }
            }
            return enumerationRestrictions;
        } 

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "True" does not count as boolean.
        /// </summary>
        static bool IsBooleanOptionElement(INode option)
        {
            return option.Id.Equals("true") || option.Id.Equals("false");
        }
    }
}
