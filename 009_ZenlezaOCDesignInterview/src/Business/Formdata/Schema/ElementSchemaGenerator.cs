/*
 * Defines or reuses the schema element for one interview element. It resolves the qualified name
 * and target schema for the part, builds the element's type from the input element, and links the
 * element by passing "0" and the part's instance index as text.
 */
using System.Xml;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    public class ElementSchemaGenerator : SchemaGeneratorBase
    {
        public ElementSchemaGenerator(SchemaGenerationData generationData) : base(generationData) {}

        public override XmlQualifiedName GenerateSchema(ProjectVariablePartData partData, IElement inputElement)
        {
            if (inputElement == null)
            {
                throw new System.ArgumentNullException("inputElement");
            }

            XmlSchema schema;
            XmlQualifiedName referenceToElement = GetQualifiedName(partData, out schema);

            // An existing object of that name that is not an XmlSchemaElement is treated as
            // absent. Unlike the group generator, this one rebuilds the type even for an element
            // that already exists.
            var currentSchemaElement = 
                XmlSchemaSetUtilities.GetSchemaObjectFromSchemaSet(_generationData.SchemaSet, referenceToElement) as XmlSchemaElement ??
                DefineSchemaElementWithDefaults(schema, referenceToElement);

            CreateSchemaObjectType(inputElement, partData, currentSchemaElement);

            LinkSchemaElements(currentSchemaElement, "0", partData.InstanceIndex.ToString());

            return referenceToElement;
        }
    }
}
