/*
 * Writes the Output element of HtmlMerge form data as the XML that HtmlMergeFormDataParser reads
 * back. WriteOutputElement puts the format, stylesheet, title and fixed margins on Output as
 * attributes, then nests three child elements. The first is a header repeated on all pages,
 * holding a table with the activity description, a logo image and the activity text. The second is
 * a footer table with the project text, workflow name and transaction id. The third is
 * right-aligned page numbers. Stylesheet and logo addresses can be written as project-variable
 * placeholders that are filled at export time. Element nesting depends on one CloseElement call
 * for each WriteStartElement, so adding an element means adding its close.
 */
using System;
using System.IO;
using System.Xml;
using Zenleza.DataExport.Xml;

namespace Zenleza.DataExport.HtmlMerge
{
    public class HtmlMergeFormDataWriter : FormDataXmlWriterBase<Formdata.HtmlMergeFormData>
    {
        private const string ROOT_ELEMENT_NAME = "HtmlMerge";
        private const string TARGET_NAMESPACE = "http://www.zenleza.com/Exports/HtmlMerge";

        public HtmlMergeFormDataWriter(Stream stream)
            : base(stream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
        {
        }

        public HtmlMergeFormDataWriter(Stream stream, bool closeStream)
            : base(stream, closeStream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
        {
        }

        public HtmlMergeFormDataWriter(XmlWriter writer)
            : base(writer, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
        {
        }

        protected override void WriteOutputElement(Formdata.HtmlMergeFormData formData)
        {
            // The check runs before anything is written, so a rejected call leaves no partial
            // Output element in the stream.
            if (string.IsNullOrEmpty(formData.LogoUrl))
                throw new ArgumentException("Formdata must have a non-empty logo url property.", "formData");

            // The attributes below attach to the start tag that the base call leaves open, which
            // the parser reads as Output.
            base.WriteOutputElement(formData);

            writer.WriteAttributeString("format", formData.OutputFormat);
            // The doubled braces in the format string emit literal braces. Example: CssUrl
            // "Theme.Css" with the flag set becomes {ProjectVariables[Theme.Css]}.
            writer.WriteAttributeString("CssUrl", formData.InterpretCssUrlAsVariable ? string.Format("{{ProjectVariables[{0}]}}", formData.CssUrl) : formData.CssUrl);
            writer.WriteAttributeString("title", formData.ActivityText);
            // The margins are fixed. For PDF the plug-in adds the section heights written below:
            // top 20 + header 45 = 65, and bottom 15 + page numbers 10 + footer 20 = 45.
            writer.WriteAttributeString("BottomMargin", "15");
            writer.WriteAttributeString("LeftMargin", "15");
            writer.WriteAttributeString("TopMargin", "20");
            writer.WriteAttributeString("RightMargin", "15");

            writer.WriteStartElement("fd", "HeaderHtml", TargetNamespace);
            writer.WriteAttributeString("Enable", "true");
            writer.WriteAttributeString("RepeatOnAllPages", "true");

            writer.WriteStartElement("fd", "HeaderSetting", TargetNamespace);
            writer.WriteAttributeString("Height", "45");
            CloseElement();
            // The inner XML of HeaderContent becomes the header HTML. For PDF, ReplaceImageSrc
            // parses it as XML, with the outer table as its single root.
            writer.WriteStartElement("fd", "HeaderContent", TargetNamespace);

            writer.WriteStartElement("table");
            writer.WriteAttributeString("class", "FormHead");
            writer.WriteStartElement("tr");
            writer.WriteStartElement("td");
            writer.WriteAttributeString("class", "TopHeaderRow");
            writer.WriteStartElement("table");
            writer.WriteAttributeString("class", "FormHead");
            writer.WriteStartElement("tr");
            writer.WriteStartElement("td");
            writer.WriteAttributeString("class", "AuthorityName");
            writer.WriteString(formData.ActivityDescription);
            CloseElement();
            writer.WriteStartElement("td");
            // The logo cell spans both rows, the description row and the activity-text row written
            // below.
            writer.WriteAttributeString("rowspan", "2");
            writer.WriteAttributeString("class", "AuthorityLogo");
            writer.WriteStartElement("img");
            writer.WriteAttributeString("id", "authorityLogo");
            // For PDF, a placeholder src first gets the host prefix and then the variable's value,
            // so the value should be a path on that host.
            writer.WriteAttributeString("src", formData.InterpretLogoUrlAsVariable ? string.Format("{{ProjectVariables[{0}]}}", formData.LogoUrl) : formData.LogoUrl);
            CloseElement();
            CloseElement();
            CloseElement();
            writer.WriteStartElement("tr");
            writer.WriteElementString("td", formData.ActivityText);
            CloseElement();
            // Closes the inner table, the outer cell, the outer row and the outer table, then
            // HeaderContent and HeaderHtml.
            CloseElement();
            CloseElement();
            CloseElement();
            CloseElement();
            CloseElement();
            CloseElement();

            writer.WriteStartElement("fd","FooterHtml", TargetNamespace);
            writer.WriteAttributeString("Enable","true");
            writer.WriteStartElement("fd", "FooterSetting", TargetNamespace);
            writer.WriteAttributeString("Height","20");
            CloseElement();
            writer.WriteStartElement("fd", "FooterContent", TargetNamespace);
            writer.WriteStartElement("table");
            writer.WriteAttributeString("class", "FooterTable");
            writer.WriteStartElement("tr");
            // These placeholders are filled by ConstructFooterHtml. A name missing from the
            // project variables leaves an empty cell.
            writer.WriteElementString("td", "{ProjectVariables[Project.Text]}");
            writer.WriteElementString("td", string.Format("Type: {0}", formData.WorkflowName));
            // Example: a TransactionFormId of 7 gives "Transaction Id:
            // {ProjectVariables[Transactions[7].TransactionId]}".
            writer.WriteElementString("td", string.Format("Transaction Id: {{ProjectVariables[Transactions[{0}].TransactionId]}}", formData.TransactionFormId));
            CloseElement();
            CloseElement();
            CloseElement();
            CloseElement();

            writer.WriteStartElement("fd", "PageNumber", TargetNamespace);
            writer.WriteAttributeString("Enable", "true");
            writer.WriteAttributeString("FontType", "Verdana");
            writer.WriteAttributeString("FontSize", "6");

            writer.WriteStartElement("fd", "PageNumberFooterSetting", TargetNamespace);
            // Must match a FooterAlignment member name exactly, because PageNumberInfo parses it
            // case-sensitively.
            writer.WriteAttributeString("FooterAlignment", "Right");
            writer.WriteAttributeString("Height", "10");
            CloseElement();
            CloseElement();
        }
    }
}
