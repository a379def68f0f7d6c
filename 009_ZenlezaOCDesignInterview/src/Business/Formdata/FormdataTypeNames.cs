/*
 * String constants naming kinds of formdata; the two builders pass SchemaExport and SignData as
 * the type name of each FormdataDefinition they create.
 */
namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    internal class FormdataTypeNames
    {
        public const string SchemaExport = "SchemaExport";
        public const string PdfMerge = "PdfMerge";
        public const string HtmlMerge = "HtmlMerge";
        public const string SignData = "SignData";
        public const string XsltReceipt = "XsltReceipt";
        public const string Aggregate = "Aggregate";
        public const string Xslt = "Xslt";
        public const string PDF = "PDF";
        public const string LegacyFormData = "LegacyFormData";
    }
}
