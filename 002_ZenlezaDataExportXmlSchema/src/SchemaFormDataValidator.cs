/*
 * Form validator that always checks forms against the embedded SchemaExport.xsd for the export
 * namespace. It is built with this assembly and the resource scope below, and its setters discard
 * assigned values, so the schema and namespace cannot be changed.
 */
namespace Zenleza.DataExport.XmlSchema
{
    public class SchemaFormDataValidator : FormDataValidator
    {
        private const string NAMESPACE_SCOPE = "Zenleza.DataExport.XmlSchema.Schemas";

        public SchemaFormDataValidator()
            : base(new EmbeddedXmlResolver(NAMESPACE_SCOPE, typeof(SchemaFormDataValidator).Assembly))
        {
        }

        public override string SchemaUri 
        { 
            get
            {
                return "SchemaExport.xsd";
            }
            set
            {
                // Ignore value
            }
        }

        public override string TargetNamespace 
        { 
            get
            {
                return "http://www.zenleza.com/Exports/SchemaExport";
            }
            set
            {
                // Ignore value
            }
        }
    }
}
