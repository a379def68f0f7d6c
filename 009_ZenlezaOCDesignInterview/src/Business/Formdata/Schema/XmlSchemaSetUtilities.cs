/*
 * Looks up and builds objects in an XmlSchemaSet while schemas are being generated. Most lookups
 * keep only the schemas of the requested namespace. They check the compiled tables (Elements,
 * Attributes, SchemaTypes) first, which XmlSchema fills only on compilation, then scan Items by
 * local name so freshly added, uncompiled objects are still found. The type helpers map a
 * declaration to its inline type, a built-in XSD type or a named type in the set.
 * GenerateComplexTypeWithSimpleContent rewrites an element so it can carry attributes, using
 * GetParentSchemaFromSchemaObject to find its schema.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    public static class XmlSchemaSetUtilities
    {
        /// <summary>
        /// Returns the first element or attribute with a matching name, going through the schemas
        /// of the name's namespace in order. In each schema the compiled tables are checked before
        /// Items, and the Items scan compares local names only because the namespace was already
        /// filtered. Returns null when nothing matches.
        /// </summary>
        public static XmlSchemaObject GetSchemaObjectFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName elementName)
        {
            // A namespace with no schemas, or a collection that is not an ArrayList, leads
            // straight to null.
            ArrayList schemas = schemaSet.Schemas(elementName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {
                    //Fast solution
                    if (schema.Elements.Contains(elementName))
                    {
                        return schema.Elements[elementName] as XmlSchemaElement;
                    }

                    if (schema.Attributes.Contains(elementName))
                    {
                        return schema.Attributes[elementName] as XmlSchemaAttribute;
                    }

                    //Alternative(slower) solution
                    foreach (XmlSchemaObject item in schema.Items)
                    {
                        if (item is XmlSchemaElement)
                        {
                            XmlSchemaElement xsdElement = item as XmlSchemaElement;
                            if (xsdElement.Name.Equals(elementName.Name))
                            {
                                return xsdElement;
                            }
                        }

                        if (item is XmlSchemaAttribute)
                        {
                            XmlSchemaAttribute xsdAttribute = item as XmlSchemaAttribute;
                            if (xsdAttribute.Name.Equals(elementName.Name))
                            {
                                return xsdAttribute;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same two-step search as GetSchemaObjectFromSchemaSet, but for simple or complex types;
        /// returns null when no schema of the namespace holds the type.
        /// </summary>
        public static XmlSchemaType GetSchemaTypeFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName typeName)
        {
            ArrayList schemas = schemaSet.Schemas(typeName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {
                    //Fast solution
                    if (schema.SchemaTypes.Contains(typeName))
                    {
                        return schema.SchemaTypes[typeName] as XmlSchemaType;
                    }

                    //Alternative(slower) solution
                    foreach (XmlSchemaObject item in schema.Items)
                    {
                        if (item is XmlSchemaType)
                        {
                            XmlSchemaType xsdType = item as XmlSchemaType;
                            if (xsdType.Name.Equals(typeName.Name))
                            {
                                return xsdType;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the schema that owns a top-level element, not the element itself. It scans only
        /// Items, so it also works on uncompiled schemas.
        /// </summary>
        public static XmlSchema GetElementSchemaFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName elementQualifiedName)
        {
            ArrayList schemas = schemaSet.Schemas(elementQualifiedName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {
                    foreach (XmlSchemaObject item in schema.Items)
                    {
                        if (item is XmlSchemaElement)
                        {
                            XmlSchemaElement xsdElement = item as XmlSchemaElement;
                            if (xsdElement.Name.Equals(elementQualifiedName.Name))
                            {
                                return schema;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks only the compiled tables, in the order elements, types, attributes, groups, and
        /// returns the first schema holding the name in any of them; objects present only in Items
        /// are not found here.
        /// </summary>
        public static XmlSchema GetParentSchemaFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName schemaObjectName)
        {
            ArrayList schemas = schemaSet.Schemas(schemaObjectName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {
                    //Fast solution
                    if (schema.Elements.Contains(schemaObjectName))
                    {
                        return schema;
                    }

                    if (schema.SchemaTypes.Contains(schemaObjectName))
                    {
                        return schema;
                    }

                    if (schema.Attributes.Contains(schemaObjectName))
                    {
                        return schema;
                    }

                    if (schema.Groups.Contains(schemaObjectName))
                    {
                        return schema;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the other lookups, this walks every schema in the set regardless of namespace,
        /// and uses only the compiled AttributeGroups table.
        /// </summary>
        public static XmlSchemaAttributeGroup GetSchemaAttributeGroupFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName attributeGroupRefQualifiedName)
        {
            foreach (XmlSchema schema in schemaSet.Schemas())
            {
                //Fast solution
                if (schema.AttributeGroups.Contains(attributeGroupRefQualifiedName))
                {
                    return schema.AttributeGroups[attributeGroupRefQualifiedName] as XmlSchemaAttributeGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// An inline SchemaType wins. Otherwise a type name in the XSD namespace, such as xs:int,
        /// resolves to its built-in simple type, and any other name is searched for in the set.
        /// With neither, or with a name that is not found, the result is null.
        /// </summary>
        public static XmlSchemaType GetSchemaTypeFromElement(XmlSchemaSet schemaSet, XmlSchemaElement schemaElement)
        {
            XmlSchemaType schemaType = schemaElement.SchemaType;
            XmlQualifiedName schemaTypeName = schemaElement.SchemaTypeName;

            if (schemaType == null && !schemaElement.SchemaTypeName.IsEmpty)
            {
                schemaType = schemaTypeName.Namespace.Equals("http://www.w3.org/2001/XMLSchema") ?
                XmlSchemaType.GetBuiltInSimpleType(schemaTypeName) : GetSchemaTypeFromSchemaSet(schemaSet, schemaTypeName);
            }

            return schemaType;
        }

        /// <summary>
        /// Resolves the type the same way as GetSchemaTypeFromElement, for attribute declarations.
        /// </summary>
        public static XmlSchemaType GetSchemaTypeFromAttribute(XmlSchemaSet schemaSet, XmlSchemaAttribute schemaAttribute)
        {
            XmlSchemaType schemaType = schemaAttribute.SchemaType;
            XmlQualifiedName schemaTypeName = schemaAttribute.SchemaTypeName;

            if (schemaType == null && !schemaAttribute.SchemaTypeName.IsEmpty)
            {
                schemaType = schemaTypeName.Namespace.Equals("http://www.w3.org/2001/XMLSchema") ?
                XmlSchemaType.GetBuiltInSimpleType(schemaTypeName) : GetSchemaTypeFromSchemaSet(schemaSet, schemaTypeName);
            }

            return schemaType;
        }

        /// <summary>
        /// Returns the first schema the set lists for the namespace, or null when there is none.
        /// </summary>
        public static XmlSchema GetSchema(XmlSchemaSet schemaSet, string targetNamespaceUri)
        {
            ArrayList schemas = schemaSet.Schemas(targetNamespaceUri) as ArrayList;
            if (schemas != null && schemas.Count > 0)
            {
                return schemas[0] as XmlSchema;
            }
            return null;
        }

        /// <summary>
        /// Only top-level objects qualify, because their Parent must be the XmlSchema itself; a
        /// nested declaration throws ApplicationException. The message carries the name for
        /// elements and attributes and is blank for other kinds of object.
        /// </summary>
        public static XmlSchema GetParentSchemaFromSchemaObject(XmlSchemaObject schemaObject)
        {
            XmlSchema parentSchema = schemaObject.Parent as XmlSchema;
            string objectName = null;

            if (schemaObject is XmlSchemaElement)
            {
                objectName = (schemaObject as XmlSchemaElement).Name;
            }

            if (schemaObject is XmlSchemaAttribute)
            {
                objectName = (schemaObject as XmlSchemaAttribute).Name;
            }

            if (parentSchema == null)
            {
                string exceptionText = string.Format("parent reference on schemaObject: {0} is null.Link between Schema and Schema Object missing.", objectName);
                throw new ApplicationException(exceptionText);
            }

            return parentSchema;
        }

        /// <summary>
        /// Example: an element Age typed xs:int gets a new type AgeComplexType whose simple content
        /// extends xs:int. Age is then re-pointed to AgeComplexType in its schema's target
        /// namespace, so it keeps its text value and can now hold attributes.
        /// </summary>
        public static XmlSchemaComplexType GenerateComplexTypeWithSimpleContent(XmlSchemaElement schemaElement)
        {
            string newComplexTypeName = string.Format("{0}ComplexType", schemaElement.Name);
            XmlSchemaComplexType complexType = new XmlSchemaComplexType
                                                   {
                                                       Name = newComplexTypeName
                                                   };
            XmlSchemaSimpleContent simpleContent = new XmlSchemaSimpleContent();
            complexType.ContentModel = simpleContent;

            XmlSchemaSimpleContentExtension simpleContentExtension = new XmlSchemaSimpleContentExtension();
            simpleContent.Content = simpleContentExtension;

            // The old type name must be read here, before the element's SchemaTypeName is
            // overwritten below.
            simpleContentExtension.BaseTypeName = schemaElement.SchemaTypeName;

            // Throws when the element is not top-level, before the element or its schema has been
            // changed.
            XmlSchema parentSchema = GetParentSchemaFromSchemaObject(schemaElement);
            schemaElement.SchemaTypeName = new XmlQualifiedName(newComplexTypeName, parentSchema.TargetNamespace);

            // The type is added to Items without recompiling, so only the Items scans will find it
            // until the set is compiled again.
            parentSchema.Items.Add(complexType);

            return complexType;
        }
    }
}
