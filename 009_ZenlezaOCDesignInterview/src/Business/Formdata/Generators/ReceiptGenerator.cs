/*
 * Produces the "Receipt" formdata: a ProcessingData XML document holding receipt settings from the
 * config, a Templates block with form and authority details, and a FieldList of Field entries.
 * StartReceiptGeneration builds the header parts and hands the FieldList to ReadReceiptChildren.
 * That method walks every node of every questionnaire in preorder through one ReceiptVisitor and
 * appends the elements the visitor returns. Generate then serializes the document into a
 * FormdataDefinition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
    /// <summary>
    /// This is the class used to generate custom export output
    /// </summary>
    internal class ReceiptGenerator
    {
        private static XmlDocument StartReceiptGeneration(IEnumerable<IQuestionnaire> questionnaires, FormdataGeneratorConfig config, NamespaceInfo namespac, string formid, string formTitle)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlElement root = xDoc.CreateElement("ProcessingData");
            // includeEmpty and exportToPDF are copied unchanged from the receipt config. The two
            // show flags are not written to the root; they are passed on to the visitor for
            // individual fields.
            root.SetAttribute("includeEmpty", config.Receipt.ReceiptIncludeIfEmpty);
            root.SetAttribute("exportToPDF", config.Receipt.ExportToPDF);
            string showIfEmpty = config.Receipt.ShowIfEmpty;
            string showIfNotEmpty = config.Receipt.ShowIfNotEmpty;
            xDoc.AppendChild(root);
            XmlDeclaration decl = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xDoc.InsertBefore(decl, root);
            XmlElement templates = xDoc.CreateElement("Templates");
            templates.SetAttribute("FormId", formid);
            templates.SetAttribute("AuthorityName", namespac.AuthorityName);
            templates.SetAttribute("FormTitle", formTitle);
            templates.SetAttribute("AuthorityLogo", namespac.AuthorityLogo);
            XmlElement htmlTemplates = xDoc.CreateElement("HTMLTemplates");
            XmlElement receiptStyles = xDoc.CreateElement("ReceiptStyles");
            XmlElement topHeaderStyles = xDoc.CreateElement("TopHeaderStyles");
            XmlElement receiptTemplate = xDoc.CreateElement("ReceiptTemplate");
            htmlTemplates.SetAttribute("src", "Default/HTMLTemplates.xml");
            receiptStyles.SetAttribute("src", "Default/ReceiptStyles.xml");
            topHeaderStyles.SetAttribute("src", "Default/TopHeaderStyles.xml");
            receiptTemplate.SetAttribute("src", "Default/ReceiptTemplate.xml");
            templates.AppendChild(htmlTemplates);
            templates.AppendChild(receiptStyles);
            templates.AppendChild(topHeaderStyles);
            if (xDoc.DocumentElement != null)
            {
                xDoc.DocumentElement.AppendChild(templates);
            }

            XmlElement fieldList = xDoc.CreateElement("FieldList");
            // includeIfHidden is passed as false here, so the visitor is never asked to include
            // hidden elements.
            ReadReceiptChildren(questionnaires, xDoc, fieldList, showIfEmpty, showIfNotEmpty, false);
            if (xDoc.DocumentElement != null)
            {
                xDoc.DocumentElement.AppendChild(fieldList);
            }

            return xDoc;
        }

        private static void ReadReceiptChildren(IEnumerable<IQuestionnaire> parents, XmlDocument xDoc, XmlNode fieldListEl, string showIfEmpty, string showIfNotEmpty, bool includeIfHidden)
        {
            XmlElement fieldEl;

            // One visitor instance serves all questionnaires, so any state it keeps persists
            // across the whole traversal.
            ReceiptVisitor receiptVisitor = new ReceiptVisitor(xDoc, showIfEmpty, showIfNotEmpty, includeIfHidden);

            foreach (INode parent in parents)
            {
                foreach (INode node in parent.Preorder)
                {
                    fieldEl = xDoc.CreateElement("Field");
                    //Do not remove fieldEl from visiting because some element(s) may need the pre-created element.
                    ArrayList fieldEls = node.Accept(receiptVisitor, fieldEl) as ArrayList;
                    if (fieldEls != null)
                    {
                        foreach (XmlElement newEl in fieldEls)
                        {
                            // XmlNode.AppendChild moves a node that is already in the tree to the
                            // end. Skipping elements whose parent is already the FieldList keeps
                            // them at their first position instead of reordering them.
                            if (!ReferenceEquals(newEl.ParentNode, fieldListEl)) // If xml doesn't already exists
                            {
                                fieldListEl.AppendChild(newEl);
                            }
                        }
                    }
                }
            }

            // When the list ends with an element carrying an IsHeader attribute, an all-empty
            // Field with both show flags set to false is appended, so the FieldList never ends on
            // a header. An empty list is left unchanged.
            if (fieldListEl.LastChild != null && fieldListEl.LastChild.Attributes["IsHeader"] != null)
            {
                fieldEl = xDoc.CreateElement("Field");
                fieldEl.SetAttribute("Name", "");
                fieldEl.SetAttribute("Heading", "");
                fieldEl.SetAttribute("UserVariable", "");
                fieldEl.SetAttribute("ProjectVariable", "");
                fieldEl.SetAttribute("ParseExpression", "");
                fieldEl.SetAttribute("WinnerVariable", "");
                fieldEl.SetAttribute("EPValue", "");
                fieldEl.SetAttribute("showIfEmpty", "false");
                fieldEl.SetAttribute("showIfNotEmpty", "false");
                fieldListEl.AppendChild(fieldEl);
            }
        }

        public FormdataDefinition Generate(IEnumerable<IQuestionnaire> questionnaires, FormdataGeneratorConfig config, NamespaceInfo namspace, string id, string title, string partName)
        {
            XmlDocument xDoc = StartReceiptGeneration(questionnaires,config, namspace, id, title);
            // This is the same resolver call that the aggregate and aggregate receipt exports use
            // for their receipt entry.
            var formDataName = FormDataConstantResolver.GetReceiptFormDataName(id, partName);
            return new FormdataDefinition(
                formDataName,
                "Receipt",
                xDoc.InnerXml,
                new ContentId(formDataName, ContentTypeIds.Formdata));
        }

    }
}
