/*
 * Builds the XML configuration for an XSLT receipt and wraps it in a form data definition.
 * Generate derives the receipt and afterburner names from the id and part name, and
 * CreateXsltReceiptXml assembles the document. GenerateExtensionProperties walks every
 * questionnaire in preorder and turns each node into a Question, Header, Group or Label element
 * through the recursive ReadXsltReceiptChildren. A per-questionnaire collection of nodes already
 * placed inside a group keeps those nodes from appearing again at the top level of the layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
    class XsltReceiptGenerator
    {
        /// <summary>
        /// Returns a definition of type "XsltReceipt" whose content is the serialized document,
        /// including its XML declaration, and whose content id pairs the receipt name with the form
        /// data content type. The afterburner name is written into the document and is not the
        /// definition's own name.
        /// </summary>
        public FormdataDefinition Generate(
            IDictionary<IQuestionnaire, string> defaultNamespacesByQuestionnaire,
            bool exportToPdf,
            string authorityName,
            string formTitle,
            string xsltStylesheet,
            string xsltStylesheetName,
            String id,
            String partName)
        {
            var formDataName = FormDataConstantResolver.GetXsltReceiptFormDataName(id, partName);
            var afterburnerFormDataName = FormDataConstantResolver.GetAfterburnerFormDataName(id, partName);

            var doc = CreateXsltReceiptXml(
                defaultNamespacesByQuestionnaire, 
                exportToPdf, 
                afterburnerFormDataName ,
                authorityName,
                formTitle,
                xsltStylesheet,
                xsltStylesheetName);
            return new FormdataDefinition(formDataName, "XsltReceipt", doc.InnerXml, new ContentId(formDataName, ContentTypeIds.Formdata));
        }

        /// <summary>
        /// Resulting layout: FormdataRoot, preceded by a utf-8 declaration, holds
        /// FormdataConfiguration. That holds CustomData (stylesheet or stylesheet name,
        /// AfterburnerExportName, ExtensionProperties), followed by a FormdataHeaderSection with a
        /// single ExportToPDF item.
        /// </summary>
        private static XmlDocument CreateXsltReceiptXml(
            IDictionary<IQuestionnaire, string> defaultNamespacesByQuestionnaire,
            bool exportToPdf,
            string afterburnerExportName,
            string authorityName,
            string formTitle,
            string xsltStylesheet,
            string xsltStylesheetName)
        {
            XmlDocument dom = new XmlDocument();

            XmlElement ELEM_FormDataRoot = dom.CreateElement("FormdataRoot");
            dom.AppendChild(ELEM_FormDataRoot);

            // The declaration is inserted before the root after the root has been appended, so it
            // ends up as the document's first node.
            XmlDeclaration xmldecl = dom.CreateXmlDeclaration("1.0", "utf-8", null);
            dom.InsertBefore(xmldecl, ELEM_FormDataRoot);

            XmlElement ELEM_FormdataConfiguration = dom.CreateElement("FormdataConfiguration");

            XmlElement ELEM_CustomData = dom.CreateElement("CustomData");

            var headerNode = dom.CreateElement("FormdataHeaderSection");
            var formdataItemNode = dom.CreateElement("Item");
            var itemNameAttribute = dom.CreateAttribute("name");
            itemNameAttribute.Value = "ExportToPDF";
            formdataItemNode.Attributes.Append(itemNameAttribute);
            // bool.ToString gives "True" or "False", so this item holds capitalized values.
            formdataItemNode.InnerText = exportToPdf.ToString();
            headerNode.AppendChild(formdataItemNode);

            // An inline stylesheet takes precedence over a name. It is parsed as markup through
            // InnerXml, so it must be well-formed XML or an XmlException is thrown. Only when it
            // is null is the name written, as plain text.
            if (xsltStylesheet != null)
            {
                XmlElement ELEM_XsltStylesheet = dom.CreateElement("XsltStylesheet");
                ELEM_XsltStylesheet.InnerXml = xsltStylesheet;
                ELEM_CustomData.AppendChild(ELEM_XsltStylesheet);
            }
            else
            {
                XmlElement ELEM_XsltStylesheetName = dom.CreateElement("XsltStylesheetName");
                ELEM_XsltStylesheetName.InnerText = xsltStylesheetName;
                ELEM_CustomData.AppendChild(ELEM_XsltStylesheetName);
            }

            var ELEM_AfterburnerExportName = dom.CreateElement("AfterburnerExportName");
            ELEM_AfterburnerExportName.InnerText = afterburnerExportName;
            ELEM_CustomData.AppendChild(ELEM_AfterburnerExportName);

            var extensionPropertyElement = CreateExtensionPropertiesElement(dom, formTitle, authorityName, defaultNamespacesByQuestionnaire);
            ELEM_CustomData.AppendChild(extensionPropertyElement);

            ELEM_FormdataConfiguration.AppendChild(ELEM_CustomData);
            ELEM_FormdataConfiguration.AppendChild(headerNode);

            if (dom.DocumentElement != null)
            {
                dom.DocumentElement.AppendChild(ELEM_FormdataConfiguration);
            }
            return dom;
        }

        /// <summary>
        /// Internal wrapper so other code in this assembly can build the same ExtensionProperties
        /// block inside its own document.
        /// </summary>
        internal static XmlElement CreateExtensionPropertiesElement(XmlDocument dom, string formTitle, string authorityName,
            IDictionary<IQuestionnaire, string> defaultNamespacesByQuestionnaire)
        {
            return GenerateExtensionProperties(dom, formTitle, authorityName, defaultNamespacesByQuestionnaire);
        }

        /// <summary>
        /// FormTitle and AuthorityName are written as text. One ReceiptLayoutStructure then
        /// collects the layout of every questionnaire in dictionary enumeration order, each using
        /// its own default namespace.
        /// </summary>
        private static XmlElement GenerateExtensionProperties(XmlDocument dom, string formTitle, string formAuthorityName,
            IDictionary<IQuestionnaire, string> defaultNamespacesByQuestionnaire)
        {
            XmlElement result = dom.CreateElement("ExtensionProperties");

            XmlElement formTitleElement = dom.CreateElement("FormTitle");
            formTitleElement.InnerText = formTitle;
            result.AppendChild(formTitleElement);

            XmlElement authorityNameElement = dom.CreateElement("AuthorityName");
            authorityNameElement.InnerText = formAuthorityName;
            result.AppendChild(authorityNameElement);

            var receiptLayoutStructureNode = dom.CreateElement("ReceiptLayoutStructure");

            foreach (var entry in defaultNamespacesByQuestionnaire)
            {
                // Reset for each questionnaire. Group visits add their children here, and the
                // preorder walk then skips those nodes because they were already emitted inside
                // the group. Example: preorder G, Q1, Q2, where G is a group containing Q1 and Q2,
                // yields one Group element holding both questions, and Q1 and Q2 are not repeated
                // at top level.
                var alreadyAddedNodes = new NodeCollection();
                foreach (var node in entry.Key.Preorder)
                {
                    if (!alreadyAddedNodes.Contains(node))
                    {
                        var receiptNode = ReadXsltReceiptChildren(node, entry.Value, dom, ref alreadyAddedNodes);
                        // Nodes whose display type yields nothing return null and are left out.
                        if (receiptNode != null)
                        {
                            receiptLayoutStructureNode.AppendChild(receiptNode);
                        }
                    }
                }
            }
            result.AppendChild(receiptLayoutStructureNode);

            return result;
        }

        /// <summary>
        /// The node's receipt display type chooses the element: inputs become Question, headers
        /// Header, groups a recursively filled Group, and labels Label. Any other type, or a node
        /// that does not match the expected interface, returns null.
        /// </summary>
        private static XmlElement ReadXsltReceiptChildren(INode contentNode, string defaultNamespaceForNode,
            XmlDocument xsltFormdata, ref NodeCollection alreadyAddedNodes)
        {
            var displayType = contentNode.GetXsltReceiptDisplayType();
            switch (displayType)
            {
                case XsltReceiptDisplayType.Question:
                    var node = contentNode as IInputElement;
                    if (node != null)
                    {
                        var ELEM_Question = xsltFormdata.CreateElement("Question");

                        var ELEM_ProjectVariable = xsltFormdata.CreateElement("ProjectVariable");
                        var ELEM_Text = xsltFormdata.CreateElement("Text");

                        var projectVariableName = node.VariableName;

                        // Attributes on ProjectVariable carry the formatting metadata: the data
                        // type name, the questionnaire's default namespace, the number of decimal
                        // places and whether to show a thousand separator, the last two as their
                        // ToString text.
                        var ELEM_ProjectVariableDataType = xsltFormdata.CreateAttribute("DataType");
                        ELEM_ProjectVariableDataType.Value = node.GetInputElementDataTypeName();
                        ELEM_ProjectVariable.Attributes.Append(ELEM_ProjectVariableDataType);
                        var ELEM_ProjectVariableDefaultNameSpace = xsltFormdata.CreateAttribute("DefaultNamespace");
                        ELEM_ProjectVariableDefaultNameSpace.Value = defaultNamespaceForNode;
                        ELEM_ProjectVariable.Attributes.Append(ELEM_ProjectVariableDefaultNameSpace);
                        var ELEM_ProjectVariableDecimalPlaces = xsltFormdata.CreateAttribute("NumberOfDecimalPlaces");
                        ELEM_ProjectVariableDecimalPlaces.Value = node.GetInputElementNumberOfDecimalDigits().ToString();
                        ELEM_ProjectVariable.Attributes.Append(ELEM_ProjectVariableDecimalPlaces);
                        var ELEM_ProjectVariableThousandSeparator = xsltFormdata.CreateAttribute("ShowThousandSeperator");
                        ELEM_ProjectVariableThousandSeparator.Value = node.ShowThousandSeperator().ToString();
                        ELEM_ProjectVariable.Attributes.Append(ELEM_ProjectVariableThousandSeparator);

                        ELEM_ProjectVariable.InnerText = projectVariableName;
                        ELEM_Question.AppendChild(ELEM_ProjectVariable);
                        
                        ELEM_Text.InnerText = contentNode.Text;
                        ELEM_Question.AppendChild(ELEM_Text);

                        // Each child becomes an Option with Id and Text. Reusing ELEM_Text here
                        // does not change the question's Text element, which is already appended.
                        if (node.Children.Count != 0)
                        {
                            var ELEM_Options = xsltFormdata.CreateElement("Options");
                            foreach (var child in node.Children)
                            {
                                var ELEM_OptionNode = xsltFormdata.CreateElement("Option");
                                var ELEM_OptionValue = xsltFormdata.CreateElement("Id");
                                ELEM_Text = xsltFormdata.CreateElement("Text");
                                ELEM_OptionValue.InnerText = child.Id;
                                ELEM_Text.InnerText = child.Text;
                                ELEM_OptionNode.AppendChild(ELEM_OptionValue);
                                ELEM_OptionNode.AppendChild(ELEM_Text);
                                ELEM_Options.AppendChild(ELEM_OptionNode);
                            }
                            ELEM_Question.AppendChild(ELEM_Options);
                        }
                        return ELEM_Question;
                    }
                    return null;
                case XsltReceiptDisplayType.Header:
                    var ELEM_Header = xsltFormdata.CreateElement("Header");
                    var ELEM_HeaderValue = xsltFormdata.CreateElement("Text");
                    ELEM_HeaderValue.InnerText = contentNode.Text;
                    ELEM_Header.AppendChild(ELEM_HeaderValue);
                    return ELEM_Header;
                case XsltReceiptDisplayType.Group:
                    var ELEM_Group = xsltFormdata.CreateElement("Group");
                    var ELEM_GroupAttribute = xsltFormdata.CreateAttribute("Text");
                    ELEM_GroupAttribute.Value = contentNode.Text;
                    ELEM_Group.Attributes.Append(ELEM_GroupAttribute);
                    // Children are rendered through the same switch, so nested groups nest in the
                    // output, and children that yield null are dropped.
                    foreach (var child in contentNode.Children)
                    {
                        var childNode = ReadXsltReceiptChildren(child, defaultNamespaceForNode, xsltFormdata, ref alreadyAddedNodes);
                        if (childNode != null)
                        {
                            ELEM_Group.AppendChild(childNode);
                        }
                    }
                    // Marking happens after the recursion and covers the direct children. Nested
                    // groups mark their own children during the recursion, so children of nested
                    // groups are skipped by the outer preorder walk as well.
                    alreadyAddedNodes.AddRange(contentNode.Children);
                    return ELEM_Group;
                case XsltReceiptDisplayType.Label:
                    var nodeLabel = contentNode as ILabelElement;
                    // Labels without a variable name produce nothing. The Label element holds only
                    // the variable name, not the label text.
                    if (nodeLabel == null || string.IsNullOrEmpty(nodeLabel.VariableName))
                    {
                        return null;
                    }
                    var ELEM_LabelNode = xsltFormdata.CreateElement("Label");
                    var ELEM_LabelProjectVariable = xsltFormdata.CreateElement("ProjectVariable");
                    ELEM_LabelProjectVariable.InnerText = nodeLabel.VariableName;
                    ELEM_LabelNode.AppendChild(ELEM_LabelProjectVariable);
                    return ELEM_LabelNode;
                default:
                    return null;
            }
        }
    }
}
