/*
 * Writes schema form data back to XML under a SchemaExport root in the export namespace. The
 * attributes are written so the parser can read them back: a qualified name stored as tns and
 * Order prints as tns:Order and splits again at the colon.
 */
using System.IO;
using System.Xml;
using Zenleza.DataExport.Xml;

namespace Zenleza.DataExport.XmlSchema
{
    public class SchemaFormDataWriter : FormDataXmlWriterBase<SchemaFormData>
    {
        private const string ROOT_ELEMENT_NAME = "SchemaExport";
        private const string TARGET_NAMESPACE = "http://www.zenleza.com/Exports/SchemaExport";

        public SchemaFormDataWriter(Stream stream)
            : base(stream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
        {
        }

        public SchemaFormDataWriter(Stream stream, bool closeStream)
            : base(stream, closeStream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
        {
        }

        public SchemaFormDataWriter(XmlWriter writer)
            : base(writer, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
        {
        }

        protected override void WriteInputElement(SchemaFormData formData)
        {
            writer.WriteStartElement("fd", "Input", TargetNamespace);

            // Empty is not null, so an unset root element is still written, as an empty attribute,
            // and that empty value reads back as Empty.
            if (formData.RootElementName != null)
            {
                writer.WriteAttributeString("rootElementName", formData.RootElementName.ToString());
            }
            if (formData.CultureName != null)
            {
                writer.WriteAttributeString("cultureName", formData.CultureName);
            }
            // Written in lowercase, for example True becomes true; the parser reads either form
            // back with bool.TryParse.
            writer.WriteAttributeString("expectRootElementInProjectVariables", formData.ExpectRootElementInProjectVariables.ToString().ToLower());

            // The documents element is written inside Input before the element is closed.
            WriteDocumentsElement(formData);

            CloseElement();
        }
    }
}
