/*
 * Builds the "AggregateReceipt" formdata. It is an Exports document with a single Receipt export
 * whose text is the receipt formdata name for the given form id and part, plus empty contentType,
 * connectorPrefix and fileName attributes.
 */
using System.Xml;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Services;


namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
    /// <summary>
    /// This is the class used to generate custom export output
    /// </summary>
    internal class AggregateReceiptGenerator
    {
        private static XmlDocument StartAggregateReceiptGeneration(string receiptFormDataName)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlElement root = xDoc.CreateElement("Exports");
            xDoc.AppendChild(root);
            XmlDeclaration decl = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xDoc.InsertBefore(decl, root);
            XmlElement export = xDoc.CreateElement("Export");

            // The three extra attributes are always written as empty strings, so the inner text
            // carries the only data.
            export.SetAttribute("heading", "Receipt");
            export.SetAttribute("contentType", string.Empty);
            export.SetAttribute("connectorPrefix", string.Empty);
            export.SetAttribute("fileName", string.Empty);
            export.InnerText = receiptFormDataName;
            if (xDoc.DocumentElement != null)
            {
                xDoc.DocumentElement.AppendChild(export);
            }

            return xDoc;
        }

        public FormdataDefinition Generate(string formId, string partName)
        {
            var rcptName = FormDataConstantResolver.GetReceiptFormDataName(formId, partName);
            XmlDocument xDoc = StartAggregateReceiptGeneration(rcptName);

            // The definition's own name is resolved from the form id alone, while the receipt name
            // it points to also takes the part name.
            string formDataName = FormDataConstantResolver.GetAggReceiptFormDataName(formId);

            return new FormdataDefinition(
                formDataName,
                "AggregateReceipt",
                xDoc.InnerXml,
                new ContentId(formDataName, ContentTypeIds.Formdata));
        }


    }
}
