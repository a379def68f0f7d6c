/*
 * Form input for the schema export, adding an optional root element, an optional culture and the
 * project-variable flag to the base form data.
 */
using System.Xml;

namespace Zenleza.DataExport.XmlSchema
{
    public class SchemaFormData : FormData
    {
        public XmlQualifiedName RootElementName { get; set; }

        public string CultureName { get; set; }

        public bool ExpectRootElementInProjectVariables { get; set; }
    }
}
