/*
 * Validates HtmlMerge form data against the HtmlMerge.xsd schema, which is resolved from resources
 * embedded in this assembly under the given namespace scope. Both property setters ignore the
 * value assigned.
 */
namespace Zenleza.DataExport.HtmlMerge
{
    public class HtmlMergeFormDataValidator : FormDataValidator
    {
        private const string NAMESPACE_SCOPE = "Zenleza.DataExport.HtmlMerge.Schemas";

        public HtmlMergeFormDataValidator() : base(
            new EmbeddedXmlResolver(
                NAMESPACE_SCOPE, typeof(HtmlMergeFormDataValidator).Assembly))
        {
        }

        public override string SchemaUri
        {
            get { return "HtmlMerge.xsd"; }
            set { }
        }

        public override string TargetNamespace
        {
            get { return "http://www.zenleza.com/Exports/HtmlMerge"; }
            set { }
        }
    }
}
