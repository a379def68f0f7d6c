/*
 * Builds the sign-data XML: a ProcessingData root with an XML declaration and a FieldList. The
 * FieldList is filled with Field elements gathered by walking every questionnaire node in preorder
 * through a SignDataVisitor. Generate wraps the resulting XML text in a FormdataDefinition, and
 * the second CreateXml adds an outputFile name taken from a submission activity. With no
 * questionnaires, a fixed three-line "No text to sign." header takes the place of the fields.
 */
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
    class SigndataGenerator
	{
	    /// <summary>
	    /// Serializes with InnerXml, so the stored text includes the declaration, and uses one
	    /// resolved name both as the definition's name and inside its ContentId.
	    /// </summary>
	    public FormdataDefinition Generate(IEnumerable<IQuestionnaire> questionnaires, FormdataGeneratorConfig config, string formid, string partName)
        {
            XmlDocument xDoc = CreateXml(questionnaires, config);

            var name = FormDataConstantResolver.GetSignDataFormDataName(formid, partName);
            return new FormdataDefinition(name, "SignData", xDoc.InnerXml, new ContentId(name, ContentTypeIds.Formdata));
        }

        internal static XmlDocument CreateXml(IEnumerable<IQuestionnaire> questionnaires, FormdataGeneratorConfig config)
        {
            var xDoc = new XmlDocument();

            XmlElement ProcessingDataEl = xDoc.CreateElement("ProcessingData");
            ProcessingDataEl.SetAttribute("includeEmpty", config.SignData.SignDataIncludeIfEmpty);

            // Only the exact lowercase text "true" enables hidden variables; "True" or "yes" leave
            // them off, because CompareTo here is case-sensitive.
            bool IncludeIfHidden = (config.SignData.IncludeIfHidden.CompareTo("true") == 0) ? true : false;
            string ShowIfEmpty = config.SignData.ShowIfEmpty;
            string ShowIfNotEmpty = config.SignData.ShowIfNotEmpty;

            // The declaration is inserted before the root, which is already appended, so InnerXml
            // begins with it.
            xDoc.AppendChild(ProcessingDataEl);
            XmlDeclaration xDec = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xDoc.InsertBefore(xDec, ProcessingDataEl);
            
            // FieldList is filled while still detached and only attached to the root afterwards,
            // as the root's only child.
            XmlElement FieldListEl = xDoc.CreateElement("FieldList");
            
            ReadSignDataChildren(questionnaires, xDoc, FieldListEl, ShowIfEmpty, ShowIfNotEmpty, IncludeIfHidden);
            

            if (xDoc.DocumentElement != null)
            {
                xDoc.DocumentElement.AppendChild(FieldListEl);
            }

            return xDoc;
        }

        /// <summary>
        /// An activity whose Text is "Order" gives outputFile="Order (Sign Input).txt".
        /// </summary>
        internal static XmlDocument CreateXml(IDataSubmittionActivity dataSubmittionActivity, IEnumerable<IQuestionnaire> questionnaires, FormdataGeneratorConfig config)
        {
            XmlDocument xDoc = CreateXml(questionnaires, config);

            var attr = xDoc.CreateAttribute("outputFile");
            attr.Value = ((Nodes.INode)dataSubmittionActivity).Text + " (Sign Input).txt";

            XmlElement docElement = xDoc.DocumentElement;
            if (docElement == null)
            {
                throw new System.InvalidOperationException("Cannot append the Outputfile attribute to document without document element.");
            }

            docElement.Attributes.Append(attr);

            return xDoc;
        }

        private static void ReadSignDataChildren(IEnumerable<IQuestionnaire> questionnaires, XmlDocument xDoc, XmlNode fieldListEl, string showIfEmpty, string showIfNotEmpty, bool includeIfHidden)
        {
            SignDataVisitor nodeVisitor = new SignDataVisitor(xDoc, showIfEmpty, showIfNotEmpty, includeIfHidden);
            // Any() only chooses between visiting and the placeholder; questionnaires that yield
            // no fields still produce an empty FieldList, not the placeholder.
            if (questionnaires.Any())
            {
                foreach (IQuestionnaire questionnaire in questionnaires)
                {
                    foreach (Nodes.INode Child in ((Nodes.INode)questionnaire).Preorder)
                    {
                        // A fresh Field is created for every node; when the visitor returns null
                        // or anything other than an ArrayList, that element is never attached.
                        var element = xDoc.CreateElement("Field");
                        var result = Child.Accept(nodeVisitor, element);
                        ArrayList xmlElementList = result as ArrayList;
                        if (xmlElementList != null)
                        {
                            foreach (XmlElement xmlElement in xmlElementList)
                            {
                                // AppendChild on an existing child would move it to the end, so
                                // this check keeps an element returned again for a repeated node
                                // at its first position.
                                if (xmlElement.ParentNode != fieldListEl)
                                {
                                    fieldListEl.AppendChild(xmlElement);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                AppendTextForNoDataToSign((XmlElement)fieldListEl);
            }
        }

        /// <summary>
        /// Uses the FieldList's own document so the placeholder elements can be appended to it;
        /// these carry only Name, IsHeader and Heading.
        /// </summary>
        private static void AppendTextForNoDataToSign(XmlElement fieldListElement)
        {
            XmlDocument document = fieldListElement.OwnerDocument;
            
            XmlElement Field = document.CreateElement("Field");
            Field.SetAttribute("Name", "");
            Field.SetAttribute("IsHeader", "1");
            Field.SetAttribute("Heading", "+++++++++++++++++++++++++++++");
            fieldListElement.AppendChild(Field);

            Field = document.CreateElement("Field");
            Field.SetAttribute("Name", "");
            Field.SetAttribute("IsHeader", "1");
            Field.SetAttribute("Heading", "No text to sign.");
            fieldListElement.AppendChild(Field);

            Field = document.CreateElement("Field");
            Field.SetAttribute("Name", "");
            Field.SetAttribute("IsHeader", "1");
            Field.SetAttribute("Heading", "==============================");
            fieldListElement.AppendChild(Field);
            
        }
    }
}
