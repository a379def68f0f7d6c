/*
 * Writes LegacyFormData as XML through the shared form-data writer base, and every constructor
 * passes the same root element name and target namespace. The output element gets the base
 * attributes, the root-element flag and, when one is set, the start element's name and namespace.
 * The input element wraps the documents in an fd-prefixed Input element.
 */
using System;
using System.IO;
using System.Xml;
using Zenleza.DataExport.Xml;

namespace Zenleza.DataExport.LegacyFormdata
{
    public class LegacyFormDataWriter : FormDataXmlWriterBase<LegacyFormData>
    {
		private const string ROOT_ELEMENT_NAME = "LegacyFormData";
		private const string TARGET_NAMESPACE = "http://www.zenleza.example/Exports/LegacyFormData";

        public LegacyFormDataWriter(Stream stream) : base(stream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE){}
        public LegacyFormDataWriter(Stream stream, bool closeStream) : base(stream, closeStream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE){}
        public LegacyFormDataWriter(XmlWriter writer) : base(writer, ROOT_ELEMENT_NAME, TARGET_NAMESPACE) { }

        protected override void WriteOutputElement(LegacyFormData formData)
        {
            base.WriteOutputElement(formData);
        
            // ToLower turns "True"/"False" into "true"/"false", the lowercase form xs:boolean
            // accepts.
            writer.WriteAttributeString("includeRootElement", formData.IncludeRootElement.ToString().ToLower());
            // When no start element is set, both the name and namespace attributes are left out
            // together.
            if (formData.StartSchemaElementName != null)
            {
				writer.WriteAttributeString("startSchemaElementName", formData.StartSchemaElementName.Name);
				writer.WriteAttributeString("startSchemaElementNamespace", formData.StartSchemaElementName.Namespace);
            }
        }

        protected override void WriteInputElement(LegacyFormData formData)
        {
            writer.WriteStartElement("fd", "Input", TargetNamespace);
            WriteDocumentsElement(formData);
            CloseElement();
        }
    }
}
