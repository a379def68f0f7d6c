/*
 * Gives FormDataValidator a resolver built from a resource namespace scope and this assembly,
 * together with a fixed schema URI and target namespace.
 */
namespace Zenleza.DataExport
{
    /// <summary>
    /// Validates XSLT transform form data against the embedded XsltTransform.xsd.
    /// </summary>
    public class XsltTransformFormDataValidator : FormDataValidator
    {
        private const string NAMESPACE_SCOPE = "Zenleza.DataExport.XsltTransform.Schemas";

        public XsltTransformFormDataValidator()
            : base(new EmbeddedXmlResolver(NAMESPACE_SCOPE, typeof(XsltTransformFormDataValidator).Assembly))
        {
        }

        public override string SchemaUri
        {
            get { return "XsltTransform.xsd"; }
            // The setters ignore any value assigned, so the schema URI and target namespace always
            // stay fixed.
            set { }
        }

        public override string TargetNamespace
        {
            get { return "http://www.zenleza.com/Exports/XsltTransform"; }
            set { }
        }
    }
}
