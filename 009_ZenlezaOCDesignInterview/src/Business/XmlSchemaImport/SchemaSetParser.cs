/*
 * Turns a compiled XML schema set into a tree of questionnaire layout nodes, starting from one
 * root element. ParseSchemaMainElement hands the root to ParseXmlSchemaElement, which resolves
 * each element's type. Simple types become a single input control: a check box, drop-down, radio
 * button or text box. Complex types open a group node and recurse through their sequence, choice,
 * all and group-reference particles, then the group control is grown to fit its contents. A dotted
 * path prefix is threaded down the recursion, and a per-instance list of complex types being
 * expanded stops endless recursion on types that contain themselves.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.XmlFactory.CommonTypes.Serialization;

namespace Zenleza.OC.Design.Interview.Business.XmlSchemaImport
{
    /// <summary>
    /// Each parser holds the schema set, the settings and the in-progress list, and every recursive
    /// call of one walk shares that list, so one instance serves one walk at a time.
    /// </summary>
    public class SchemaSetParser
    {
        /// <summary>
        /// Never null after construction: a null settings argument is replaced by a default
        /// QuestionnaireGenerationSettings, whose boolean layout and default instance count steer
        /// every generated control.
        /// </summary>
        private readonly QuestionnaireGenerationSettings generationSettings;
        private readonly LayoutElementGenerator layoutElementGenerator;
        private readonly XmlSchemaSet schemaSet;
        private readonly SchemaSetBuilder schemaSetBuilder;
        /// <summary>
        /// Holds the complex types whose groups are currently open on the recursion stack. An
        /// element whose type is already here produces nothing, so a type that nests itself is
        /// expanded only once per branch. Entries are removed in a finally block, so later sibling
        /// uses of the same type still expand, even after an exception.
        /// </summary>
        private readonly List<XmlSchemaComplexType> complexTypesInProgress = new List<XmlSchemaComplexType>();

        /// <summary>
        /// A null builder or element generator throws ArgumentNullException, but a null settings
        /// object is accepted and defaulted. The schema set is compiled here when the builder has
        /// not done so yet.
        /// </summary>
        public SchemaSetParser(SchemaSetBuilder schemaSetBuilder, LayoutElementGenerator elementGenerator, QuestionnaireGenerationSettings settings)
        {

            if (schemaSetBuilder == null)
            {
                throw new ArgumentNullException("schemaSetBuilder");
            }
            if (elementGenerator == null)
            {
                throw new ArgumentNullException("elementGenerator");
            }
            if (settings == null)
            {
                generationSettings = new QuestionnaireGenerationSettings();
            }
            else
            {
                generationSettings = settings;
            }

            this.schemaSetBuilder = schemaSetBuilder;
            // Compilation must happen before parsing, because GlobalTypes and post-compilation
            // properties such as XmlSchemaComplexType.ContentType are filled in only on a compiled
            // XmlSchemaSet.
            if (!this.schemaSetBuilder.IsSchemaSetCompiled)
                this.schemaSet = this.schemaSetBuilder.CompileSchemaSet();
            else
                this.schemaSet = this.schemaSetBuilder.SchemaSet;

            layoutElementGenerator = elementGenerator;
        }

        /// <summary>
        /// The root is parsed with an empty path prefix as instance 1 and marked Required.
        /// </summary>
        public void ParseSchemaMainElement(XmlSchemaElement schemaElement, INode containerNode)
        {
            ParseXmlSchemaElement(schemaElement, containerNode, "", 1, RequiredChoices.Required);
        }

        #region BASIC ELEMENT GENERATION Private Methods
        /// <summary>
        /// Builds the tag, path and display text for one element instance, then picks the control
        /// kind from the simple type and the settings, and adds the control under containerNode.
        /// </summary>
        private void GenerateSimpleTypeLayoutElement(XmlSchemaElement schemaElement, XmlSchemaSimpleType simpleType, INode containerNode, string cumelativePrefix, int instanceIndex, RequiredChoices requiredchoice)
        {
            XmlQualifiedName schemaElementName = SchemaUtilities.ExtractSchemaElementQualifiedName(schemaElement, schemaSet);

            SchemaDocumentInfo elementSchemaDocInfo = SchemaUtilities.GetSchemaDocumentInfo(schemaSet, schemaElementName);
            string xmlElementName = GetElementName(schemaElement);

            string displayElementName = string.Empty;
            string displayElementdescription = string.Empty;
            // The tag joins the element name and the 1-based instance number, for example "Age"
            // and instance 2 give "Age2".
            string elementXmlTag = string.Format("{0}{1}", xmlElementName, instanceIndex);

            string cumlefiedPrefix;
            // Joins the element onto the path with a dot unless the prefix is empty or already
            // ends with one. For example "Person[1]" plus "Age" gives "Person[1].Age", and an
            // empty prefix gives "Age". Unlike groups, simple elements add no [index] to the path.
            if (!string.IsNullOrEmpty(cumelativePrefix) && !cumelativePrefix.EndsWith("."))
            {
                cumlefiedPrefix = string.Format("{0}.{1}", cumelativePrefix, xmlElementName);
            }
            else
            {
                cumlefiedPrefix = string.Format("{0}{1}", cumelativePrefix, xmlElementName);
            }

            // Without schema documentation the XML name is shown and the description stays empty.
            // With documentation, an empty ElementText still falls back to the XML name.
            if (elementSchemaDocInfo == null)
            {
                displayElementName = xmlElementName;
                displayElementdescription = string.Empty;
            }
            else
            {
                displayElementName = string.IsNullOrEmpty(elementSchemaDocInfo.ElementText) ? xmlElementName : elementSchemaDocInfo.ElementText;
                displayElementdescription = elementSchemaDocInfo.ElementDescription;
            }


            
            // A boolean type's control follows BooleanTypeLayout. If the setting matches none of
            // the three options checked here, no control is generated for the element.
            if (simpleType.TypeCode == XmlTypeCode.Boolean)
            {
                if (generationSettings.BooleanTypeLayout == BooleanLayoutOption.CheckBox)
                {
                    layoutElementGenerator.GenerateCheckBoxElement(schemaElement ,simpleType, elementXmlTag, displayElementName, displayElementdescription, cumlefiedPrefix, containerNode, requiredchoice);
                }
                else if(generationSettings.BooleanTypeLayout == BooleanLayoutOption.DropDown)
                {
                    layoutElementGenerator.GenerateDropdownElement(schemaElement, simpleType, elementXmlTag, displayElementName, displayElementdescription, cumlefiedPrefix, containerNode, requiredchoice);
                }
                else if (generationSettings.BooleanTypeLayout == BooleanLayoutOption.RadioButton)
                {
                    layoutElementGenerator.GenerateRadioButtonElement(schemaElement,simpleType, elementXmlTag, displayElementName, displayElementdescription, cumlefiedPrefix, containerNode, requiredchoice);
                }
            }
            else
            {
                // A non-boolean type with enumeration facets gets a drop-down of its values. Any
                // other type falls back to a free text box.
                if (SchemaUtilities.ContainsEnumerationFacet(simpleType))
                {
                    layoutElementGenerator.GenerateDropdownElement(schemaElement, simpleType, elementXmlTag, displayElementName, displayElementdescription, cumlefiedPrefix, containerNode, requiredchoice);
                }
                else
                {
                    layoutElementGenerator.GenerateTextBoxElement(schemaElement,simpleType, elementXmlTag, displayElementName, displayElementdescription, cumlefiedPrefix, containerNode, requiredchoice);
                }
            }
        }

        /// <summary>
        /// Both ref parameters are overwritten: on return the caller's containerNode is the new
        /// group and its prefix carries the group with its instance number. Everything the caller
        /// parses afterwards therefore nests under the group. For example, prefix "" and "Address"
        /// instance 1 give "Address[1]", and a child then gets "Address[1].Street".
        /// </summary>
        private void GenerateGroupLayoutElement(XmlSchemaElement schemaElement, int instanceIndex, ref INode containerNode, ref string cumelativePrefix)
        {
            XmlQualifiedName schemaElementName = SchemaUtilities.ExtractSchemaElementQualifiedName(schemaElement, schemaSet);

            SchemaDocumentInfo elementSchemaDocInfo = SchemaUtilities.GetSchemaDocumentInfo(schemaSet, schemaElementName);
            string xmlElementName = GetElementName(schemaElement);

            string displayElementName;
            string elementXmlTag = string.Format("{0}{1}", xmlElementName, instanceIndex);

            if (!string.IsNullOrEmpty(cumelativePrefix) && !cumelativePrefix.EndsWith("."))
            {
                cumelativePrefix = string.Format("{0}.{1}[{2}]", cumelativePrefix, xmlElementName, instanceIndex);
            }
            else
            {
                cumelativePrefix = string.Format("{0}{1}[{2}]", cumelativePrefix, xmlElementName, instanceIndex);
            }

            if (elementSchemaDocInfo == null)
            {
                displayElementName = xmlElementName;
            }
            else
            {
                displayElementName = string.IsNullOrEmpty(elementSchemaDocInfo.ElementText) ? xmlElementName : elementSchemaDocInfo.ElementText;
            }
            
            // The new group is created under the old container before the caller's variable is
            // switched to it.
            INode newcontainerNode = layoutElementGenerator.GenerateGroupElement(elementXmlTag,displayElementName,containerNode);
            containerNode = newcontainerNode;
        }

        #endregion

        #region COMPLEX TYPE PARSING Private Methods

        /// <summary>
        /// Dispatches on the type's top-level particle. When there is none, it dispatches on the
        /// content model instead. A particle of any kind not tested here is ignored.
        /// </summary>
        public void ParseComplexType(XmlSchemaComplexType complexType, INode containerNode, string cumelativePrefix)
        {
            XmlSchemaParticle complexTypeParticle = complexType.Particle;
            if (complexTypeParticle != null)//must be sequence,choice,all
            {
                if (complexTypeParticle is XmlSchemaSequence)
                {
                    ParseXmlSchemaSequence(complexTypeParticle as XmlSchemaSequence, containerNode, cumelativePrefix);
                }
                else if(complexTypeParticle is XmlSchemaChoice)
                {
                    ParseXmlSchemaChoice(complexTypeParticle as XmlSchemaChoice, containerNode, cumelativePrefix);
                }
                else if (complexTypeParticle is XmlSchemaAll)
                {
                    ParseXmlSchemaAll(complexTypeParticle as XmlSchemaAll, containerNode, cumelativePrefix);
                }
                else if (complexTypeParticle is XmlSchemaGroupRef)
                {
                    ParseXmlSchemaGroupRef(complexTypeParticle as XmlSchemaGroupRef, containerNode, cumelativePrefix);
                }
            }
            else//either simple or complex content
            {
                XmlSchemaContentModel complexTypeContentModel = complexType.ContentModel;
                if (complexTypeContentModel is XmlSchemaSimpleContent)
                {
                    // Simple content adds no children here. ParseXmlSchemaElement sends text-only
                    // types to ParseXmlSchemaSimpleContent before this method could be reached for
                    // them.
                    return;
                }
                else if (complexTypeContentModel is XmlSchemaComplexContent)
                {
                    ParseXmlSchemaComplexContent(complexTypeContentModel as XmlSchemaComplexContent, containerNode, cumelativePrefix);
                }
            }
        }

        /// <summary>
        /// Takes the particle declared inside the extension or restriction and walks it with the
        /// same dispatch as ParseComplexType. Only that particle is visited here, not the particle
        /// of the base type. Null content or a null particle adds nothing.
        /// </summary>
        private void ParseXmlSchemaComplexContent(XmlSchemaComplexContent xmlSchemaComplexContent, INode containerNode, string cumelativePrefix)
        {
            XmlSchemaParticle complexTypeContentParticle = null;
            if (xmlSchemaComplexContent.Content != null)
            {
                if (xmlSchemaComplexContent.Content is XmlSchemaComplexContentExtension)//extension
                {
                    complexTypeContentParticle = (xmlSchemaComplexContent.Content as XmlSchemaComplexContentExtension).Particle;
                    
                }
                else //restriction
                {
                    // Any content that is not an extension is cast as a restriction.
                    complexTypeContentParticle = (xmlSchemaComplexContent.Content as XmlSchemaComplexContentRestriction).Particle;
                    
                }

                if (complexTypeContentParticle != null)//must be sequence,choice,all
                {
                    if (complexTypeContentParticle is XmlSchemaSequence)
                    {
                        ParseXmlSchemaSequence(complexTypeContentParticle as XmlSchemaSequence, containerNode, cumelativePrefix);
                    }
                    else if (complexTypeContentParticle is XmlSchemaChoice)
                    {
                        ParseXmlSchemaChoice(complexTypeContentParticle as XmlSchemaChoice, containerNode, cumelativePrefix);
                    }
                    else if (complexTypeContentParticle is XmlSchemaAll)
                    {
                        ParseXmlSchemaAll(complexTypeContentParticle as XmlSchemaAll, containerNode, cumelativePrefix);
                    }
                    else if (complexTypeContentParticle is XmlSchemaGroupRef)
                    {
                        ParseXmlSchemaGroupRef(complexTypeContentParticle as XmlSchemaGroupRef, containerNode, cumelativePrefix);
                    }
                }
            }
        }

        /// <summary>
        /// Emits one simple control for an element whose complex type has simple content, using the
        /// base type of its extension or restriction. Base names in the XSD namespace resolve to
        /// built-in types, and others are looked up in the compiled GlobalTypes. If the lookup
        /// yields nothing or a non-simple type, no control is made.
        /// </summary>
        private void ParseXmlSchemaSimpleContent(XmlSchemaElement schemaElement, XmlSchemaSimpleContent schemaSimpleContent, INode containerNode, string cumelativePrefix, int instanceIndex, RequiredChoices requiredOption)
        {
            if (schemaSimpleContent.Content != null)
            {
                XmlQualifiedName typeName;
                if (schemaSimpleContent.Content is XmlSchemaSimpleContentExtension)//extension
                {
                    typeName = (schemaSimpleContent.Content as XmlSchemaSimpleContentExtension).BaseTypeName;
                }
                else//restriction
                {
                    typeName = (schemaSimpleContent.Content as XmlSchemaSimpleContentRestriction).BaseTypeName;
                }

                XmlSchemaSimpleType baseType;
                if (typeName.Namespace == "http://www.w3.org/2001/XMLSchema")//check if inbuilt type
                {
                    baseType = XmlSchemaType.GetBuiltInSimpleType(typeName);
                }
                else//else find the type in SchemaSet
                {
                    baseType = schemaSet.GlobalTypes[typeName] as XmlSchemaSimpleType;
                }

                if (baseType != null)
                    GenerateSimpleTypeLayoutElement(schemaElement,baseType,containerNode, cumelativePrefix,instanceIndex,requiredOption);
            }
        }

        /// <summary>
        /// A named group reference is resolved by searching every schema registered under the
        /// reference's namespace. An unresolved name throws ApplicationException. Without a name,
        /// the particle held on the reference itself is walked.
        /// </summary>
        private void ParseXmlSchemaGroupRef(XmlSchemaGroupRef groupRef, INode containerNode, string cumelativePrefix)
        {
            XmlSchemaGroupBase groupBase;
            if (groupRef.RefName != XmlQualifiedName.Empty)
            {
                XmlQualifiedName refName = groupRef.RefName;
                XmlSchemaGroup group = null;

                // The first schema that contains the group name wins, and the search stops there.
                foreach (XmlSchema schema in this.schemaSet.Schemas(refName.Namespace))
                {
                    if (schema.Groups.Contains(refName))
                    {
                        group = schema.Groups[refName] as XmlSchemaGroup;
                        break;
                    }
                }
                if (group == null)
                {
                    throw new ApplicationException(string.Format("The group with Name:{0} not found.", refName));
                }
                groupBase = group.Particle;
            }
            else//embedded group base
            {
                groupBase = groupRef.Particle;
            }

            if (groupBase is XmlSchemaSequence)
            {
                ParseXmlSchemaSequence(groupBase as XmlSchemaSequence, containerNode, cumelativePrefix);
            }
            else if (groupBase is XmlSchemaAll)
            {
                ParseXmlSchemaAll(groupBase as XmlSchemaAll, containerNode, cumelativePrefix);
            }
            else if (groupBase is XmlSchemaChoice)
            {
                ParseXmlSchemaChoice(groupBase as XmlSchemaChoice, containerNode, cumelativePrefix);
            }
        }

        /// <summary>
        /// Each element inside an all group is emitted once per allowed instance, up to maxOccurs.
        /// The first minOccurs instances are Required and the rest NotRequired, so minOccurs 1 and
        /// maxOccurs 3 give instance 1 Required and instances 2 and 3 NotRequired. Items other than
        /// elements are skipped.
        /// </summary>
        private void ParseXmlSchemaAll(XmlSchemaAll xmlSchemaAll, INode containerNode, string cumelativePrefix)
        {
            foreach (XmlSchemaObject item in xmlSchemaAll.Items)
            {
                if (item is XmlSchemaElement)
                {
                    XmlSchemaElement xmlSchemaElement = item as XmlSchemaElement;
                    XmlSchemaElement element;

                    if (xmlSchemaElement.RefName != XmlQualifiedName.Empty)
                    {
                        // A reference is replaced by the global element it names so that its type
                        // can be resolved. The occurrence bounds are still read from the local
                        // declaration, which is where they are written for references.
                        element = SchemaUtilities.ExtractSchemaElementFromSchemaList(schemaSet, xmlSchemaElement.RefName);
                    }
                    else
                    {
                        element = xmlSchemaElement;
                    }

                    uint minOccurs;
                    uint maxOccurs;

                    // GetInstanceCount supplies the occurrence bounds, given the configured
                    // default instance count. A maxOccurs of 0 produces no instances.
                    SchemaUtilities.GetInstanceCount(xmlSchemaElement, generationSettings.DefaultInstanceCount, out minOccurs, out maxOccurs);
                    
                    for (int index = 0; index < maxOccurs; index++)
                    {
                        int instanceIndex = index + 1;
                        RequiredChoices requiredChoice;
                        if (index < minOccurs)
                        {
                            requiredChoice = RequiredChoices.Required;
                        }
                        else
                        {
                            requiredChoice = RequiredChoices.NotRequired;
                        }
                        ParseXmlSchemaElement(element, containerNode, cumelativePrefix, instanceIndex, requiredChoice);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first option of a choice is generated, and an empty choice produces nothing.
        /// Element instances from a choice are NotRequired whatever their minOccurs, because a
        /// choice branch may go unused.
        /// </summary>
        private void ParseXmlSchemaChoice(XmlSchemaChoice choice, INode containerNode, string cumelativePrefix)
        {
            if (choice.Items.Count > 0)//options exists
            {
                XmlSchemaObject firstOption = choice.Items[0];
                if(firstOption is XmlSchemaElement)
                {
                    XmlSchemaElement xmlSchemaElement = firstOption as XmlSchemaElement;
                    XmlSchemaElement element;

                    if (xmlSchemaElement.RefName != XmlQualifiedName.Empty)
                    {
                        element = SchemaUtilities.ExtractSchemaElementFromSchemaList(schemaSet, xmlSchemaElement.RefName);
                    }
                    else
                    {
                        element = xmlSchemaElement;
                    }

                    uint minOccurs;
                    uint maxOccurs;

                    SchemaUtilities.GetInstanceCount(xmlSchemaElement, generationSettings.DefaultInstanceCount, out minOccurs, out maxOccurs);

                    for (int index = 0; index < maxOccurs; index++)
                    {
                        int instanceIndex = index + 1;

                        ParseXmlSchemaElement(element, containerNode, cumelativePrefix, instanceIndex, RequiredChoices.NotRequired);
                    }
                }
                else if (firstOption is XmlSchemaGroupRef)
                {
                    ParseXmlSchemaGroupRef(firstOption as XmlSchemaGroupRef, containerNode, cumelativePrefix);
                }
                else if (firstOption is XmlSchemaChoice)
                {
                    ParseXmlSchemaChoice(firstOption as XmlSchemaChoice, containerNode, cumelativePrefix);
                }
                else if (firstOption is XmlSchemaSequence)
                {
                    ParseXmlSchemaSequence(firstOption as XmlSchemaSequence, containerNode, cumelativePrefix);
                }
            }
        }

        /// <summary>
        /// Walks sequence items in schema order, so the layout keeps the schema's element order.
        /// Elements get the same Required and NotRequired split by minOccurs as in an all group,
        /// and nested group references, choices and sequences recurse with the same container and
        /// prefix. Other item kinds are ignored.
        /// </summary>
        private void ParseXmlSchemaSequence(XmlSchemaSequence xmlSchemaSequence, INode containerNode, string cumelativePrefix)
        {
            foreach (XmlSchemaObject item in xmlSchemaSequence.Items)
            {
                if (item is XmlSchemaElement)
                {
                    XmlSchemaElement xmlSchemaElement = item as XmlSchemaElement;
                    XmlSchemaElement element;

                    if (xmlSchemaElement.RefName != XmlQualifiedName.Empty)
                    {
                        element = SchemaUtilities.ExtractSchemaElementFromSchemaList(schemaSet, xmlSchemaElement.RefName);
                    }
                    else
                    {
                        element = xmlSchemaElement;
                    }

                    uint minOccurs;
                    uint maxOccurs;

                    SchemaUtilities.GetInstanceCount(xmlSchemaElement, generationSettings.DefaultInstanceCount, out minOccurs, out maxOccurs);
                    
                    for (int index = 0; index < maxOccurs; index++)
                    {
                        int instanceIndex = index + 1;
                        RequiredChoices requiredChoice;
                        if (index < minOccurs)
                        {
                            requiredChoice = RequiredChoices.Required;
                        }
                        else
                        {
                            requiredChoice = RequiredChoices.NotRequired;
                        }
                        ParseXmlSchemaElement(element, containerNode, cumelativePrefix, instanceIndex, requiredChoice);
                    }
                }
                else if (item is XmlSchemaGroupRef)
                {
                    ParseXmlSchemaGroupRef(item as XmlSchemaGroupRef, containerNode, cumelativePrefix);
                }
                else if (item is XmlSchemaChoice)
                {
                    ParseXmlSchemaChoice(item as XmlSchemaChoice, containerNode, cumelativePrefix);
                }
                else if (item is XmlSchemaSequence)
                {
                    ParseXmlSchemaSequence(item as XmlSchemaSequence, containerNode, cumelativePrefix);
                }  
            }
        }

        /// <summary>
        /// Central dispatch for one element instance. Built-in types and simple types become a
        /// single control. Text-only complex types become a control or a group. Other complex types
        /// become a group with recursively parsed children, unless that type is already being
        /// expanded higher up.
        /// </summary>
        private void ParseXmlSchemaElement(XmlSchemaElement schemaElement, INode containerNode, string cumelativePrefix, int instanceIndex, RequiredChoices requiredOption)
        {
            XmlQualifiedName typeName = SchemaUtilities.ExtractSchemaTypeNameFromElement(schemaElement, schemaSet);
            // Types in the XSD namespace are resolved as built-in simple types without searching
            // the schema set.
            if (typeName.Namespace == "http://www.w3.org/2001/XMLSchema")//check if inbuilt type
            {
                XmlSchemaSimpleType simpleType = XmlSchemaType.GetBuiltInSimpleType(typeName);
                GenerateSimpleTypeLayoutElement(schemaElement, simpleType, containerNode, cumelativePrefix, instanceIndex, requiredOption);
            }
            else
            {
                XmlSchemaType elementSchemaType = schemaElement.SchemaType;

                // An anonymous inline type takes precedence. A type is looked up by its name only
                // when no inline type is present.
                if (elementSchemaType == null && !schemaElement.SchemaTypeName.IsEmpty)
                {
                    XmlQualifiedName schemaTypeName = schemaElement.SchemaTypeName;
                    elementSchemaType = SchemaUtilities.ExtractSchemaTypeFromSchemaList(schemaSet, schemaTypeName);
                }
                if (elementSchemaType is XmlSchemaSimpleType)
                {
                    GenerateSimpleTypeLayoutElement(schemaElement, elementSchemaType as XmlSchemaSimpleType, containerNode, cumelativePrefix, instanceIndex, requiredOption);
                }
                else if (elementSchemaType is XmlSchemaComplexType)
                {
                    XmlSchemaComplexType complexType = elementSchemaType as XmlSchemaComplexType;

                    // Text-only complex content usually comes from simple content, which yields
                    // one control rather than a group.
                    if (complexType.ContentType == XmlSchemaContentType.TextOnly)//handle simple content
                    {
                        if (complexType.ContentModel is XmlSchemaSimpleContent)
                        {
                            ParseXmlSchemaSimpleContent(schemaElement, complexType.ContentModel as XmlSchemaSimpleContent, containerNode, cumelativePrefix, instanceIndex, requiredOption);
                        }
                        else
                        {
                            // Any other text-only model still opens a group. A complex-content
                            // model is walked into it, and the group is then resized.
                            GenerateGroupLayoutElement(schemaElement, instanceIndex, ref  containerNode, ref cumelativePrefix);
                            if (complexType.ContentModel is XmlSchemaComplexContent)
                                ParseXmlSchemaComplexContent(complexType.ContentModel as XmlSchemaComplexContent, containerNode, cumelativePrefix);
                            AdjustGroupHeight(containerNode);
                        }
                    }
                    else if (!complexTypesInProgress.Contains(complexType))
                    {
                        complexTypesInProgress.Add(complexType);
                        try
                        {
                            GenerateGroupLayoutElement(schemaElement, instanceIndex, ref containerNode, ref cumelativePrefix);
                            ParseComplexType(elementSchemaType as XmlSchemaComplexType, containerNode, cumelativePrefix);
                            // Resizing runs after all children have been added, so their heights
                            // are known.
                            AdjustGroupHeight(containerNode);
                        }
                        finally
                        {
                            complexTypesInProgress.Remove(complexType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prefixes the local name with the serialized prefix registered for its namespace, for
        /// example "ns:Order". When no prefix or an empty prefix is registered, the plain local
        /// name "Order" is returned.
        /// </summary>
        private string GetElementName(XmlSchemaElement schemaElement)
        {
            XmlQualifiedName elementQualifiedName = SchemaUtilities.ExtractSchemaElementQualifiedName(schemaElement, schemaSet);

            string xmlTagElementName = schemaSetBuilder.SerializedNamespaces.ContainsKey(elementQualifiedName.Namespace) ? schemaSetBuilder.SerializedNamespaces[elementQualifiedName.Namespace] : string.Empty;

            if (string.IsNullOrEmpty(xmlTagElementName))
            {
                return elementQualifiedName.Name;
            }
            else
            {
                return string.Format("{0}:{1}", xmlTagElementName, elementQualifiedName.Name);
            }
        }
        #endregion

        /// <summary>
        /// Sums the heights of each ILayoutable node from GetDescendants and grows the group
        /// control to that total, but never shrinks it. For example, children of 20, 30 and 25 give
        /// 75, so a group 60 high becomes 75 while one 100 high stays 100. Both the nodes' and the
        /// group's CoreLayoutElement must be a Windows Forms Control for the casts to succeed.
        /// </summary>
        private void AdjustGroupHeight(INode groupNode)
        {
            int summedHeight = 0;

            foreach (INode node in groupNode.GetDescendants())
            {
                if (node is ILayoutable)
                {
                    System.Windows.Forms.Control control = (System.Windows.Forms.Control)(node as ILayoutable).CoreLayoutElement;
                    summedHeight += control.Height;
                }
            }

            System.Windows.Forms.Control groupControl = (System.Windows.Forms.Control)(groupNode as ILayoutable).CoreLayoutElement;
            groupControl.Height = (summedHeight > groupControl.Height) ? summedHeight : groupControl.Height;
        }
    }
}
