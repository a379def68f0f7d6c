/*
 * Validates PdfMerge form data against the PdfMerge.xsd schema embedded in this assembly under the
 * given resource scope. SchemaUri and TargetNamespace are fixed, because their setters discard any
 * value assigned to them.
 */
namespace Zenleza.DataExport.PdfMerge
{
    public class PdfMergeFormDataValidator : FormDataValidator
    {
        const string NAMESPACE_SCOPE = "Zenleza.DataExport.PdfMerge.Schemas";

        public PdfMergeFormDataValidator():base(new EmbeddedXmlResolver(NAMESPACE_SCOPE, typeof(PdfMergeFormDataValidator).Assembly))
        {}
        
        public override string SchemaUri
        {
            get { return "PdfMerge.xsd"; }
            set { }
        }

        public override string TargetNamespace
        {
            get { return "http://www.zenleza.com/Exports/PdfMerge"; }
            set { }
        }
    }
}
