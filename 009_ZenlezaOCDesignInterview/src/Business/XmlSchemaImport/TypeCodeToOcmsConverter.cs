/*
 * Maps an XmlTypeCode to a TextBoxElementTypeChoices value in a single switch. Date and time codes
 * give Date, floating and decimal codes give Decimal, and integer-family codes give Integer.
 * Everything else gives Text, including codes not listed. The class keeps no state, and each call
 * depends only on its argument.
 */
using System;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.XmlSchemaImport
{
	public static class TypeCodeToOcmsConverter
	{
		/// <summary>
		/// Date, DateTime and Time give Date, and Decimal, Double and Float give Decimal. Int,
		/// Integer, Long, Short, the four sign-restricted integer codes, the four unsigned codes
		/// and UntypedAtomic give Integer. Every other listed case returns Text, the same as
		/// default, so the explicit Text cases change no result.
		/// </summary>
		public static	TextBoxElementTypeChoices GetType(XmlTypeCode schemaTypecode)
		{
			XmlTypeCode	typeCode = schemaTypecode;
			switch (typeCode)
			{
				case XmlTypeCode.AnyAtomicType:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.AnyUri:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Attribute:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Base64Binary:
					return TextBoxElementTypeChoices.Text;
				// Boolean, Byte, the duration codes and the partial-date codes such as GDay,
				// GMonth and GYear get no specialised choice and map to Text.
				case XmlTypeCode.Boolean:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Byte:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Comment:
					return TextBoxElementTypeChoices.Text;
				// Time shares the Date choice with Date and DateTime.
				case XmlTypeCode.Date:
					return TextBoxElementTypeChoices.Date;
				case XmlTypeCode.DateTime:
					return TextBoxElementTypeChoices.Date;
				case XmlTypeCode.DayTimeDuration:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Decimal:
					return TextBoxElementTypeChoices.Decimal;
				case XmlTypeCode.Document:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Double:
					return TextBoxElementTypeChoices.Decimal;
				case XmlTypeCode.Duration:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Element:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Entity:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Float:
					return TextBoxElementTypeChoices.Decimal;
				case XmlTypeCode.GDay:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.GMonth:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.GMonthDay:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.GYear:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.GYearMonth:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.HexBinary:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Id:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Idref:
					return TextBoxElementTypeChoices.Text;
				// Byte returns Text while UnsignedByte returns Integer, so the two byte codes map
				// differently.
				case XmlTypeCode.Int:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.Integer:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.Item:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Language:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Long:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.NCName:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Name:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Namespace:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.NegativeInteger:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.NmToken:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Node:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.NonNegativeInteger:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.NonPositiveInteger:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.None:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.NormalizedString:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Notation:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.PositiveInteger:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.ProcessingInstruction:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.QName:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Short:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.String:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Text:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.Time:
					return TextBoxElementTypeChoices.Date;
				case XmlTypeCode.Token:
					return TextBoxElementTypeChoices.Text;
				case XmlTypeCode.UnsignedByte:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.UnsignedInt:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.UnsignedLong:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.UnsignedShort:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.UntypedAtomic:
					return TextBoxElementTypeChoices.Integer;
				case XmlTypeCode.YearMonthDuration:
					return TextBoxElementTypeChoices.Text;
				// Any XmlTypeCode value not named above, including an integer cast to the enum
				// outside its defined members, returns Text, so the method never throws.
				default:
					return TextBoxElementTypeChoices.Text;
			}
		}



	}
}
