/*
 * Builds the "Aggregate" formdata for one form part. The result is an XML document whose Exports
 * root lists, in order, the afterburner, sign data and receipt formdata names for the same form id
 * and part. StartAggregateGeneration assembles that document, and Generate serializes it through
 * InnerXml into a FormdataDefinition named by the aggregate resolver.
 */
using System.Xml;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
    /// <summary>
    /// This is the class used to generate custom export output
    /// </summary>
    internal class AggregateGenerator
    {
        private static XmlDocument StartAggregateGeneration(string formId, string partName, bool fragment)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlElement root = xDoc.CreateElement("Exports");
            xDoc.AppendChild(root);
            // The declaration is created after the root has been appended and is then inserted
            // before it, so it becomes the document's first node.
            XmlDeclaration decl = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xDoc.InsertBefore(decl, root);
            XmlElement export = xDoc.CreateElement("Export");

            // Fragment and full output differ only in this heading; the inner text comes from the
            // same afterburner name lookup in both cases.
            if (fragment)
            {
                export.SetAttribute("heading", "AfterburnerFragment");
            }
            else
            {
                export.SetAttribute("heading", "Afterburner");
            }
            
            export.InnerText = FormDataConstantResolver.GetAfterburnerFormDataName(formId, partName);
            if (xDoc.DocumentElement != null)
            {
                xDoc.DocumentElement.AppendChild(export);
            }

            // The variable is reused for a new element, and the one already appended stays in the
            // document.
            export = xDoc.CreateElement("Export");
            export.SetAttribute("heading", "Signdata");
            export.InnerText = FormDataConstantResolver.GetSignDataFormDataName(formId, partName);
            if (xDoc.DocumentElement != null)
            {
                xDoc.DocumentElement.AppendChild(export);
            }

            export = xDoc.CreateElement("Export");
            export.SetAttribute("heading", "Receipt");
            export.InnerText = FormDataConstantResolver.GetReceiptFormDataName(formId, partName);
            if (xDoc.DocumentElement != null)
            {
                xDoc.DocumentElement.AppendChild(export);
            }

            return xDoc;
        }

        public FormdataDefinition Generate(string id, string partName, bool fragment)
        {
            string formDataName = FormDataConstantResolver.GetAggregateFormDataName(id, partName);

            XmlDocument xDoc = StartAggregateGeneration(id, partName, fragment);

            // The serialized markup becomes the content, and the ContentId marks it as formdata
            // under the same name as the definition.
            return new FormdataDefinition(
                formDataName,
                "Aggregate",
                xDoc.InnerXml,
                new ContentId(formDataName, ContentTypeIds.Formdata));
        }

    }
}
