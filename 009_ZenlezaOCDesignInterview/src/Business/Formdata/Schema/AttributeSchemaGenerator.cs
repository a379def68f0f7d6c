/*
 * Adds an attribute declaration to an XML schema for an interview input element and has its type
 * built. GenerateSchema gets the attribute's qualified name and owning schema from the base class.
 * It then reuses an attribute already in the shared schema set, or declares a new one on the
 * parent element's complex type, and passes it to CreateSchemaObjectType. The parent element is
 * read from the shared generation data, so it must already exist in the set with a complex type.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    internal class AttributeSchemaGenerator : SchemaGeneratorBase
    {
        public AttributeSchemaGenerator(SchemaGenerationData generationData)
            : base(generationData)
        {

        }
        public XmlQualifiedName GenerateSchema(ProjectVariablePartData partData, ProjectVariablePartData parentPartData, IElement inputElement)
        {
            if (inputElement == null)
            {
                throw new ArgumentNullException("inputElement");
            }

            XmlSchema parentElementSchema;
            XmlQualifiedName attributeQualifiedName = GetQualifiedName(partData, out parentElementSchema);

            // An attribute with this name already in the set is reused, so calling this again for
            // the same part adds no second declaration.
            XmlSchemaAttribute attributeSchemaAttribute = XmlSchemaSetUtilities.GetSchemaObjectFromSchemaSet(_generationData.SchemaSet, attributeQualifiedName) as XmlSchemaAttribute ?? DefineSchemaAttributeWithDefaults(parentElementSchema, attributeQualifiedName);
            CreateSchemaObjectType(inputElement, partData, attributeSchemaAttribute);

            return attributeQualifiedName;
        }

        private XmlSchemaAttribute DefineSchemaAttributeWithDefaults(XmlSchemaObject elementSchema, XmlQualifiedName elementQualifiedName)
        {
            XmlSchemaElement schemaElement = (XmlSchemaElement)XmlSchemaSetUtilities.GetSchemaObjectFromSchemaSet(_generationData.SchemaSet, _generationData.ParentElementName);
            XmlSchemaComplexType schemaComplexType = (XmlSchemaComplexType)XmlSchemaSetUtilities.GetSchemaTypeFromElement(_generationData.SchemaSet, schemaElement);
            XmlSchemaAttribute attributeSchemaAttribute = new XmlSchemaAttribute {Name = elementQualifiedName.Name, Parent = elementSchema};
            // A complex type without a content model takes the attribute directly. Otherwise the
            // cast needs simple content with an extension, which is the shape
            // GenerateComplexTypeWithSimpleContent builds; any other content model throws
            // InvalidCastException.
            if (schemaComplexType.ContentModel == null)
            {
                schemaComplexType.Attributes.Add(attributeSchemaAttribute);
            }
            else
            {
                XmlSchemaSimpleContentExtension xmlSchemaSimpleContentExtension = (XmlSchemaSimpleContentExtension)schemaComplexType.ContentModel.Content;
                xmlSchemaSimpleContentExtension.Attributes.Add(attributeSchemaAttribute);
            }
            return attributeSchemaAttribute;
        }
    }
}
