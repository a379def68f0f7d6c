using System;
using System.Xml;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    /// <summary>
    /// Shared steps of the schema generators. Each namespace gets one schema in the set (file name
    /// "{prefix}.xsd"); every group and element is a global element of its namespace's schema, and
    /// its parent's sequence refers to it. The parent (at first the FormBody root) is created on
    /// first use.
    /// </summary>
    public abstract class SchemaGeneratorBase
    {
        private const string XmlSchemaNamespace = "http://www.w3.org/2001/XMLSchema";

        protected readonly SchemaGenerationData _generationData;

        protected SchemaGeneratorBase(SchemaGenerationData generationData)
        {
            if (generationData == null)
            {
                throw new ArgumentNullException("generationData");
            }
            _generationData = generationData;
        }

        /// <summary>
        /// Generates the schema object of one part of a project variable and returns its name.
        /// </summary>
        public virtual XmlQualifiedName GenerateSchema(ProjectVariablePartData partData, IElement inputElement)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The qualified name of a variable part, in the namespace of its prefix (or the default
        /// namespace), and the schema of that namespace.
        /// </summary>
        protected XmlQualifiedName GetQualifiedName(ProjectVariablePartData partData, out XmlSchema schema)
        {
            var namespaceMapping = string.IsNullOrEmpty(partData.NamePrefix)
                ? _generationData.NamespaceRepository.DefaultNamespaceMapping
                : _generationData.NamespaceRepository.GetNamespaceMappingByPrefix(partData.NamePrefix);
            schema = XmlSchemaSetUtilities.GetSchema(_generationData.SchemaSet, namespaceMapping.Namespace)
                ?? DefineSchemaWithDefaults(_generationData.SchemaSet, namespaceMapping);
            return new XmlQualifiedName(partData.Name, namespaceMapping.Namespace);
        }

        /// <summary>
        /// Adds an empty schema for the namespace mapping (prefix as name, URI as namespace).
        /// </summary>
        protected static XmlSchema DefineSchemaWithDefaults(XmlSchemaSet schemaSet, XmlQualifiedName namespaceMapping)
        {
            var schema = new XmlSchema
            {
                TargetNamespace = namespaceMapping.Namespace,
                ElementFormDefault = XmlSchemaForm.Qualified,
                AttributeFormDefault = XmlSchemaForm.Unqualified,
                SourceUri = namespaceMapping.Name + ".xsd"
            };
            schema.Namespaces.Add("xs", XmlSchemaNamespace);
            schema.Namespaces.Add(namespaceMapping.Name, namespaceMapping.Namespace);
            schemaSet.Add(schema);
            return schema;
        }

        /// <summary>
        /// Adds a global element of the given name to the schema.
        /// </summary>
        protected static XmlSchemaElement DefineSchemaElementWithDefaults(XmlSchema schema, XmlQualifiedName elementName)
        {
            var element = new XmlSchemaElement { Name = elementName.Name, Parent = schema };
            schema.Items.Add(element);
            return element;
        }

        /// <summary>
        /// Gives the element the type of a group: a sequence of the elements it holds.
        /// </summary>
        protected static void GroupTypeDefinitionForSchemaElement(XmlSchemaElement element)
        {
            element.SchemaTypeName = XmlQualifiedName.Empty;
            element.SchemaType = new XmlSchemaComplexType { Particle = new XmlSchemaSequence() };
        }

        /// <summary>
        /// Gives an element or attribute the built-in type of the input element's value. An element
        /// that already holds attributes keeps its type and gets the value type as its content.
        /// </summary>
        protected void CreateSchemaObjectType(IElement inputElement, ProjectVariablePartData partData, XmlSchemaAnnotated schemaObject)
        {
            var typeName = new XmlQualifiedName(InputElementUtilities.GetBaseXmlTypeAsString(GetTypeCode(inputElement)), XmlSchemaNamespace);

            var attribute = schemaObject as XmlSchemaAttribute;
            if (attribute != null)
            {
                attribute.SchemaTypeName = typeName;
                return;
            }

            var element = (XmlSchemaElement)schemaObject;
            if (element.SchemaTypeName.IsEmpty || element.SchemaTypeName.Namespace == XmlSchemaNamespace)
            {
                if (element.SchemaType == null)
                {
                    element.SchemaTypeName = typeName;
                }
                return;
            }
            var complexType = XmlSchemaSetUtilities.GetSchemaTypeFromElement(_generationData.SchemaSet, element) as XmlSchemaComplexType;
            var extension = complexType == null ? null : complexType.ContentModel == null ? null : complexType.ContentModel.Content as XmlSchemaSimpleContentExtension;
            if (extension != null)
            {
                extension.BaseTypeName = typeName;
            }
        }

        /// <summary>
        /// Refers to the element from the sequence of the parent element (ParentElementName) with
        /// the given occurrence bounds, importing the element's schema where the namespaces differ.
        /// A repeated reference keeps the larger upper bound.
        /// </summary>
        protected void LinkSchemaElements(XmlSchemaElement element, string minOccurs, string maxOccurs)
        {
            if (element == null)
            {
                return;
            }
            var elementSchema = XmlSchemaSetUtilities.GetParentSchemaFromSchemaObject(element);
            var elementName = new XmlQualifiedName(element.Name, elementSchema.TargetNamespace);

            var parentName = _generationData.ParentElementName;
            var parentElement = XmlSchemaSetUtilities.GetSchemaObjectFromSchemaSet(_generationData.SchemaSet, parentName) as XmlSchemaElement;
            if (parentElement == null)
            {
                var parentMapping = _generationData.NamespaceRepository.GetNamespaceMappingByNamespaceUri(parentName.Namespace);
                if (parentMapping.IsEmpty)
                {
                    parentMapping = _generationData.NamespaceRepository.DefaultNamespaceMapping;
                }
                var schema = XmlSchemaSetUtilities.GetSchema(_generationData.SchemaSet, parentName.Namespace)
                    ?? DefineSchemaWithDefaults(_generationData.SchemaSet, new XmlQualifiedName(parentMapping.Name, parentName.Namespace));
                parentElement = DefineSchemaElementWithDefaults(schema, parentName);
                GroupTypeDefinitionForSchemaElement(parentElement);
            }

            var parentType = XmlSchemaSetUtilities.GetSchemaTypeFromElement(_generationData.SchemaSet, parentElement) as XmlSchemaComplexType;
            if (parentType == null || parentType.ContentModel != null)
            {
                return;
            }
            var sequence = parentType.Particle as XmlSchemaSequence;
            if (sequence == null)
            {
                sequence = new XmlSchemaSequence();
                parentType.Particle = sequence;
            }

            var reference = SchemaUtilities.GetSchemaElementFromSchemaSequence(sequence, elementName);
            if (reference == null)
            {
                sequence.Items.Add(new XmlSchemaElement { RefName = elementName, MinOccursString = minOccurs, MaxOccursString = maxOccurs });
            }
            else if (reference.MaxOccurs < decimal.Parse(maxOccurs))
            {
                reference.MaxOccursString = maxOccurs;
            }

            var parentSchema = XmlSchemaSetUtilities.GetParentSchemaFromSchemaObject(parentElement);
            if (parentSchema != elementSchema)
            {
                var import = (System.Xml.Schema.XmlSchemaImport)SchemaUtilities.GenerateSchemaReference(parentSchema.TargetNamespace, elementSchema.TargetNamespace, elementSchema.SourceUri);
                if (!SchemaUtilities.ContainsExternal(parentSchema, import))
                {
                    parentSchema.Includes.Add(import);
                }
                _generationData.SchemaSet.Reprocess(elementSchema);
            }
            // The set took the schemas in when they were empty; reprocessing lets it see their
            // items, so the set compiles.
            _generationData.SchemaSet.Reprocess(parentSchema);
        }

        private static XmlTypeCode GetTypeCode(IElement inputElement)
        {
            var textBox = inputElement as TextBoxElement;
            if (textBox != null)
            {
                XmlTypeCode typeCode;
                int maxLength;
                InputElementUtilities.ParseTextBoxElement(textBox, out typeCode, out maxLength);
                return typeCode;
            }
            var variable = inputElement as IVariableElement;
            if (variable != null)
            {
                return InputElementUtilities.GetTypeCodeFromVariableElementType(variable.Type);
            }
            var symbolic = inputElement as SymbolicInputElementBase;
            if (symbolic != null && InputElementUtilities.ContainsBooleanType(symbolic))
            {
                return XmlTypeCode.Boolean;
            }
            return XmlTypeCode.String;
        }
    }
}
