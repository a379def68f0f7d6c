/*
 * Defines or reuses the schema element for a group part. It creates the namespace's schema in the
 * schema set when that schema does not exist yet, then links the element by passing "0" and the
 * part's instance index as text.
 */
using System.Xml;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    public class GroupSchemaGenerator : SchemaGeneratorBase
    {
        public GroupSchemaGenerator(SchemaGenerationData generationData) : base(generationData) {}

        public override XmlQualifiedName GenerateSchema(ProjectVariablePartData partData, IElement inputElement)
        {
            // A null or empty prefix selects the repository's default mapping; any other prefix is
            // looked up by name.
            var namespaceMapping =
                string.IsNullOrEmpty(partData.NamePrefix) ?
                _generationData.NamespaceRepository.DefaultNamespaceMapping :
                _generationData.NamespaceRepository.GetNamespaceMappingByPrefix(partData.NamePrefix);

            var schema = XmlSchemaSetUtilities.GetSchema(
                _generationData.SchemaSet, namespaceMapping.Namespace) ??
                DefineSchemaWithDefaults(_generationData.SchemaSet, namespaceMapping);

            var referenceToElement = new XmlQualifiedName(partData.Name, namespaceMapping.Namespace);

            XmlSchemaObject currentSchemaElement =
                XmlSchemaSetUtilities.GetSchemaObjectFromSchemaSet(_generationData.SchemaSet, referenceToElement);

            // Only a newly defined element gets the group type. Later parts with the same name and
            // namespace, such as instance 1 after instance 0, reuse the first definition and are
            // only linked.
            if (currentSchemaElement == null)
            {
                currentSchemaElement = DefineSchemaElementWithDefaults(schema, referenceToElement);
                GroupTypeDefinitionForSchemaElement(currentSchemaElement as XmlSchemaElement);
            }

            LinkSchemaElements(currentSchemaElement as XmlSchemaElement, "0", partData.InstanceIndex.ToString());

            return referenceToElement;
        }
    }
}
