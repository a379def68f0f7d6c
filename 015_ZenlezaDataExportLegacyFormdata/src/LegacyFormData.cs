/*
 * Extends the XSLT transform form data with a root-element flag, an optional qualified start
 * element name and one FormdataElement.
 */
using System.Xml;
using System.Xml.Serialization;
using Zenleza.DataExport.XsltTransform;

namespace Zenleza.DataExport.LegacyFormdata
{
    public class LegacyFormData : XsltTransformFormData
    {
		public bool IncludeRootElement { get; set; }
		public XmlQualifiedName StartSchemaElementName { get; set; }
		public FormdataElement PdfMappingFormdata { get; set; }
    }
}
