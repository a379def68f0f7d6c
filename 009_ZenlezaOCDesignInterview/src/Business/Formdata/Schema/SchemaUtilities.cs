/*
 * Static helpers for XML Schema handling, working both on the compiled System.Xml.Schema object
 * model and on raw XSD text loaded into an XmlDocument. On the object model they follow element
 * references through a schema set's global elements, read enumeration and maxLength facets and
 * built-in type codes of simple types, pull in the files that declared global items, and remove
 * top-level annotations. On raw text they read the targetNamespace and the first top-level element
 * name, with external resolution turned off. Further helpers build prefix maps, namespace
 * declarations, and include or import references for generated schemas. The class keeps no state,
 * and each method works only on its arguments.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System;
using System.Xml;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    using XmlSchemaImport = System.Xml.Schema.XmlSchemaImport;
    /// <summary>
    /// Stateless container of static helpers. Several of them read post-compilation members such as
    /// GlobalElements, QualifiedName, Elements, SchemaTypes and TypeCode, so they need a schema set
    /// that has already been compiled.
    /// </summary>
    public class SchemaUtilities
    {

        /// <summary>
        /// Resolves the type name of an element by recursion. A ref element is replaced by the
        /// global element it names, and the lookup repeats until it reaches an element without a
        /// ref. That element's named type, inline type name or xs:anyType is then returned.
        /// </summary>
        public static XmlQualifiedName ExtractSchemaTypeNameFromElement(XmlSchemaElement schemaElement, XmlSchemaSet schemaSet)
        {
            if (schemaElement.RefName == XmlQualifiedName.Empty)
            {
                // When no named type is set, the inline type's QualifiedName is returned, or anyType
                // when there is no inline type either. For an anonymous type this is empty.
                return schemaElement.SchemaTypeName != XmlQualifiedName.Empty ? schemaElement.SchemaTypeName : schemaElement.SchemaType != null ? schemaElement.SchemaType.QualifiedName : new XmlQualifiedName("anyType", XmlSchema.Namespace);
            }
            else
            {
                // For example, ref="tns:Order" looks up the global Order declaration in the
                // compiled set, and the type name of that declaration is what the recursion
                // returns.
                XmlSchemaElement referddedSchemaElement = (schemaSet.GlobalElements[schemaElement.RefName]) as XmlSchemaElement;
                return ExtractSchemaTypeNameFromElement(referddedSchemaElement, schemaSet);
            }
        }

        /// <summary>
        /// Follows the same ref chain as the type-name lookup but returns the element's qualified
        /// name. That name is filled in by schema compilation, so an uncompiled element gives an
        /// empty name.
        /// </summary>
        public static XmlQualifiedName ExtractSchemaElementQualifiedName(XmlSchemaElement schemaElement, XmlSchemaSet schemaSet)
        {
            if (schemaElement.RefName == XmlQualifiedName.Empty)
            {
                return schemaElement.QualifiedName;
            }
            else
            {
                XmlSchemaElement referredSchemaElement = (schemaSet.GlobalElements[schemaElement.RefName]) as XmlSchemaElement;
                return ExtractSchemaElementQualifiedName(referredSchemaElement, schemaSet);
            }
        }

        /// <summary>
        /// Returns true at the first enumeration facet it finds. List types, union types and
        /// restrictions without an enumeration facet give false.
        /// </summary>
        public static bool ContainsEnumerationFacet(XmlSchemaSimpleType simpleType)
        {
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
                if (restriction != null)
                {
                    foreach (var restrictionFacet in restriction.Facets)
                    {
                        if (restrictionFacet is XmlSchemaEnumerationFacet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects every enumeration facet in declaration order. The result is an empty list,
        /// never null, when the content is not a restriction or has no enumeration facets.
        /// </summary>
        public static List<XmlSchemaEnumerationFacet> GetEnumerationFacetList(XmlSchemaSimpleType simpleType)
        {
            List<XmlSchemaEnumerationFacet> resultList = new List<XmlSchemaEnumerationFacet>();
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
                if (restriction != null)
                {
                    foreach (var restrictionFacet in restriction.Facets)
                    {
                        if (restrictionFacet is XmlSchemaEnumerationFacet)
                        {
                            resultList.Add(restrictionFacet as XmlSchemaEnumerationFacet);
                        }
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Same scan as the enumeration check, but it looks for an xs:maxLength facet.
        /// </summary>
        public static bool ContainsMaxLengthFacet(XmlSchemaSimpleType simpleType)
        {
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
                if (restriction != null)
                {
                    foreach (var restrictionFacet in restriction.Facets)
                    {
                        if (restrictionFacet is XmlSchemaMaxLengthFacet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <returns>
        /// If the maxLength facet is present and it's value is a numeric it will return that value otherwise NULL
        /// </returns>
        public static int? GetMaxLengthFacetValue(XmlSchemaSimpleType simpleType)
        {
            // Only the first maxLength facet of a restriction is read. Non-restriction content
            // returns null without any scan.
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
                if (restriction != null)
                {
                    foreach (var restrictionFacet in restriction.Facets)
                    {
                        if (restrictionFacet is XmlSchemaMaxLengthFacet)
                        {
                            XmlSchemaMaxLengthFacet maxLengthFacet = (restrictionFacet as XmlSchemaMaxLengthFacet);
                            string sMaxLengthValue = maxLengthFacet.Value;
                            int? iValue = null;
                            // Parse failures are written to the console and turn into null, not an
                            // exception. For example, "50" gives 50, while "abc" or a value beyond
                            // the int range gives null.
                            try
                            {
                                iValue = int.Parse(sMaxLengthValue);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }
                            return iValue;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Loads into the set every file that declared a global element, type, attribute or group
        /// of an existing schema but is not yet present as its own schema. This adds included files
        /// as separate entries in the set. The set must be compiled first, because the Elements,
        /// SchemaTypes, Attributes and Groups tables are empty before compilation.
        /// </summary>
        public static void UpdateSchemaSetWithDependiences(ref XmlSchemaSet schemaSet)
        {
            // The schemas are copied into an array first, so the loop walks a fixed snapshot while
            // schemaSet.Add grows the set.
            XmlSchema[] existingSchemas = new XmlSchema[schemaSet.Schemas().Count];
            schemaSet.Schemas().CopyTo(existingSchemas, 0);
            foreach (XmlSchema existingSchema in existingSchemas)
            {
                //Add all external elements
                foreach (System.Collections.DictionaryEntry elementEntry in existingSchema.Elements)
                {
                    XmlSchemaElement element = elementEntry.Value as XmlSchemaElement;
                    // The check runs again before each Add, so a file that declares several items
                    // is added only once. After the first Add, its SourceUri is found among the
                    // schemas of that namespace.
                    if (element != null && !CheckSchemsWithUriExists(schemaSet, element.SourceUri, existingSchema.TargetNamespace))
                    {
                        schemaSet.Add(existingSchema.TargetNamespace, element.SourceUri);
                    }
                }
                //Add all external types
                foreach (System.Collections.DictionaryEntry typeEntry in existingSchema.SchemaTypes)
                {
                    XmlSchemaType type = typeEntry.Value as XmlSchemaType;
                    if (type != null && !CheckSchemsWithUriExists(schemaSet, type.SourceUri, existingSchema.TargetNamespace))
                    {
                        schemaSet.Add(existingSchema.TargetNamespace, type.SourceUri);
                    }
                }
                //Add all external attributes
                foreach (System.Collections.DictionaryEntry attributeEntry in existingSchema.Attributes)
                {
                    XmlSchemaAttribute attribute = attributeEntry.Value as XmlSchemaAttribute;
                    if (attribute != null && !CheckSchemsWithUriExists(schemaSet, attribute.SourceUri, existingSchema.TargetNamespace))
                    {
                        schemaSet.Add(existingSchema.TargetNamespace, attribute.SourceUri);
                    }
                }
                //Add all external Groups
                foreach (System.Collections.DictionaryEntry groupEntry in existingSchema.Groups)
                {
                    XmlSchemaGroup group = groupEntry.Value as XmlSchemaGroup;
                    if (group != null && !CheckSchemsWithUriExists(schemaSet, group.SourceUri, existingSchema.TargetNamespace))
                    {
                        schemaSet.Add(existingSchema.TargetNamespace, group.SourceUri);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the name of the first top-level xs:element, paired with the root's
        /// targetNamespace. The XmlResolver is set to null so that loading does not fetch external
        /// resources. A load error is rethrown as an ApplicationException that keeps the original
        /// as its inner exception.
        /// </summary>
        public static XmlQualifiedName ExtractMainSchemaElement(System.IO.Stream schemaStream)
        {
            if (schemaStream == null)
            {
                throw new ArgumentNullException("schemaStream");
            }
            XmlDocument schemaDocument = new XmlDocument();
            schemaDocument.XmlResolver = null;
            try
            {
                schemaDocument.Load(schemaStream);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to load schema stram into XmlDocument to find out main schema Element. Error message: " + ex.Message, ex);
            }
            string targetNamespace = string.Empty;
            XmlNamespaceManager nsManager = new XmlNamespaceManager(new NameTable());

            if (schemaDocument.DocumentElement != null)
                foreach (XmlAttribute attribute in schemaDocument.DocumentElement.Attributes)
                {
                    if (attribute.LocalName == "targetNamespace")
                    {
                        targetNamespace = attribute.Value;
                    }
                    if (attribute.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                    {
                        if (string.IsNullOrEmpty(attribute.Prefix))
                        {
                            nsManager.AddNamespace("emptyNSPrefix", attribute.Value);
                        }
                        else
                        {
                            // A prefix that is already registered keeps its first URI. For
                            // xmlns:xs, LocalName is "xs", so "xs" becomes the prefix.
                            if (!nsManager.HasNamespace(attribute.LocalName))
                            {
                                nsManager.AddNamespace(attribute.LocalName, attribute.Value);
                            }
                        }
                    }
                }
            string xsPrefix = nsManager.LookupPrefix("http://www.w3.org/2001/XMLSchema");
            // element[1] picks the first element child of xs:schema in document order. With
            // top-level Order and Item declared in that order, the result is Order.
            string xsElementXPath = "//" + xsPrefix + ":schema/" + xsPrefix + ":element[1]/@name";

            XmlNode mainSchemaElementNode = schemaDocument.SelectSingleNode(xsElementXPath, nsManager);
            if (mainSchemaElementNode == null)
            {
                throw new ApplicationException("Failed to extract main schema Element from schema");
            }
            else
            {

                var mainSchemaElementAttribute = mainSchemaElementNode as XmlAttribute;
                if (mainSchemaElementAttribute != null)
                {

                    return new XmlQualifiedName(mainSchemaElementAttribute.Value, targetNamespace);
                }
            }
            return null;
        }

        /// <summary>
        /// Same logic as the stream overload, but the document is loaded from a URI. Load errors
        /// pass through unwrapped, and the failure message includes the URI.
        /// </summary>
        public static XmlQualifiedName ExtractMainSchemaElement(string schemaUri)
        {
            if (schemaUri == null)
            {
                throw new ArgumentNullException("schemaUri");
            }
            XmlDocument schemaDocument = new XmlDocument();
            schemaDocument.XmlResolver = null;
            schemaDocument.Load(schemaUri);
            string targetNamespace = string.Empty;
            XmlNamespaceManager nsManager = new XmlNamespaceManager(new NameTable());

            if (schemaDocument.DocumentElement != null)
                foreach (XmlAttribute attribute in schemaDocument.DocumentElement.Attributes)
                {
                    if (attribute.LocalName == "targetNamespace")
                    {
                        targetNamespace = attribute.Value;
                    }
                    if (attribute.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                    {
                        if (string.IsNullOrEmpty(attribute.Prefix))
                        {
                            nsManager.AddNamespace("emptyNSPrefix", attribute.Value);
                        }
                        else
                        {
                            if (!nsManager.HasNamespace(attribute.LocalName))
                            {
                                nsManager.AddNamespace(attribute.LocalName, attribute.Value);
                            }
                        }
                    }
                }
            string xsPrefix = nsManager.LookupPrefix("http://www.w3.org/2001/XMLSchema");
            string xsElementXPath = "//" + xsPrefix + ":schema/" + xsPrefix + ":element[1]/@name";

            XmlNode mainSchemaElementNode = schemaDocument.SelectSingleNode(xsElementXPath, nsManager);
            if (mainSchemaElementNode == null)
            {
                throw new ApplicationException("Failed to extract main schema Element from schema: " + schemaUri);
            }
            else
            {

                var mainSchemaElementAttribute = mainSchemaElementNode as XmlAttribute;

                if (mainSchemaElementAttribute != null)
                {
                    return new XmlQualifiedName(mainSchemaElementAttribute.Value, targetNamespace);
                }
            }
            return null;
        }

        /// <summary>
        /// Annotations are collected first and removed afterwards, so the Items collection is not
        /// changed while it is being enumerated. Only annotations that are direct children of the
        /// schema are removed; those nested inside elements or types stay.
        /// </summary>
        public static void StripSchemaAnnotation(XmlSchema schema)
        {
            List<XmlSchemaObject> annotationObjectList = new List<XmlSchemaObject>();

            foreach (XmlSchemaObject schemaObject in schema.Items)
            {
                if (schemaObject is XmlSchemaAnnotation)
                {
                    annotationObjectList.Add(schemaObject);
                }
            }
            foreach (XmlSchemaObject annotationObject in annotationObjectList)
            {
                schema.Items.Remove(annotationObject);
            }
        }

        /// <summary>
        /// Applies the top-level annotation removal to every schema currently in the set.
        /// </summary>
        public static void StripSchemaAnnotation(XmlSchemaSet schemaSet)
        {
            foreach (XmlSchema schema in schemaSet.Schemas())
            {
                StripSchemaAnnotation(schema);
            }
        }

        /// <summary>
        /// Returns the root's targetNamespace attribute, or an empty string when there is no such
        /// attribute or no root element. The attribute is matched by local name only.
        /// </summary>
        public static string ExtractTargetNamespace(string schemaUri)
        {
            XmlDocument schemaDocument = new XmlDocument();
            schemaDocument.XmlResolver = null;
            schemaDocument.Load(schemaUri);
            string targetNamespace = string.Empty;

            if (schemaDocument.DocumentElement != null)
                foreach (XmlAttribute attribute in schemaDocument.DocumentElement.Attributes)
                {
                    if (attribute.LocalName == "targetNamespace")
                    {
                        targetNamespace = attribute.Value;
                        return targetNamespace;
                    }
                }
            return targetNamespace;

        }

        /// <summary>
        /// Builds a map from namespace URI to prefix across all schemas. The first prefix seen for
        /// a URI wins. A prefix that is already used for another URI gets the lowest free numeric
        /// suffix.
        /// </summary>
        public static Dictionary<string, string> ExtractSerializerNamespaces(XmlSchemaSet schemaSet)
        {
            Dictionary<string, string> nsDictionary = new Dictionary<string, string>();
            foreach (XmlSchema schema in schemaSet.Schemas())
            {
                XmlQualifiedName[] schemaNameSpaces = schema.Namespaces.ToArray();
                foreach (XmlQualifiedName xmlNamespace in schemaNameSpaces)
                {
                    if (!nsDictionary.ContainsKey(xmlNamespace.Namespace))
                    {
                        if (!nsDictionary.ContainsValue(xmlNamespace.Name))
                        {
                            nsDictionary.Add(xmlNamespace.Namespace, xmlNamespace.Name);
                        }
                        else
                        {
                            // For example, if schema A declares tns for urn:a and schema B
                            // declares tns for urn:b, then urn:a maps to "tns" and urn:b maps to
                            // "tns1". A third "tns" for another URI would map to "tns2". Two
                            // default declarations give "" and "1".
                            int instance = 1;
                            string candidateNamespace = string.Format("{0}{1}", xmlNamespace.Name, instance);
                            while (nsDictionary.ContainsValue(candidateNamespace))
                            {
                                instance++;
                                candidateNamespace = string.Format("{0}{1}", xmlNamespace.Name, instance);
                            }
                            nsDictionary.Add(xmlNamespace.Namespace, candidateNamespace);
                        }
                    }
                }
            }
            return nsDictionary;
        }

        /// <summary>
        /// Both counts default to 1 when the attribute is absent. "unbounded" is replaced by the
        /// caller's defaultInstanceCount. uint.Parse throws on text that is not a non-negative
        /// whole number.
        /// </summary>
        public static void GetInstanceCount(XmlSchemaElement schemaElement, uint defaultInstanceCount, out uint minInstanceCount, out uint maxInstanceCount)
        {
            minInstanceCount = 1;
            maxInstanceCount = 1;
            if (!string.IsNullOrEmpty(schemaElement.MinOccursString))
            {
                minInstanceCount = uint.Parse(schemaElement.MinOccursString);
            }
            if (!string.IsNullOrEmpty(schemaElement.MaxOccursString))
            {
                maxInstanceCount = schemaElement.MaxOccursString.Equals("unbounded") ? defaultInstanceCount : uint.Parse(schemaElement.MaxOccursString);
            }
        }

        /// <summary>
        /// Declares the XML Schema namespace as the default, with an empty prefix, and then adds
        /// the single given prefix-to-URI mapping.
        /// </summary>
        public static void UpdateSchemaNamespacesDeclarations(ref XmlSchema schema, string prefix, string namespaceUri)
        {
            schema.Namespaces.Add(string.Empty, "http://www.w3.org/2001/XMLSchema");
            schema.Namespaces.Add(prefix, namespaceUri);

        }

        /// <summary>
        /// The dictionary is keyed by namespace URI with the prefix as its value, the same shape
        /// ExtractSerializerNamespaces returns. That is why Value is passed as the prefix and Key
        /// as the URI.
        /// </summary>
        public static void UpdateSchemaNamespacesDeclarations(ref XmlSchema schema, Dictionary<string, string> namespaceDictionary)
        {
            schema.Namespaces.Add(string.Empty, "http://www.w3.org/2001/XMLSchema");
            foreach (var xmlNamespace in namespaceDictionary)
            {
                schema.Namespaces.Add(xmlNamespace.Value, xmlNamespace.Key);
            }
        }

        /// <summary>
        /// TypeCode is None for user-derived types, for example before compilation. In that case it
        /// falls back to the restriction's compiled BaseType, or else looks up the base type name
        /// among the built-in types. So base="xs:string" gives String. A base that is itself a user
        /// type is not built in, and the result stays None.
        /// </summary>
        public static XmlTypeCode GetTypeCodeFromSimpleType(XmlSchemaSimpleType simpleType)
        {
            XmlTypeCode typeCode = simpleType.TypeCode;
            if (typeCode == XmlTypeCode.None && simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                if (((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseType != null)
                {
                    typeCode = ((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseType.TypeCode;
                }
                else
                {
                    if (!((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseTypeName.IsEmpty)
                    {
                        var otherSimpleType =  XmlSchemaSimpleType.GetBuiltInSimpleType(((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseTypeName);
                        if (otherSimpleType != null)
                        {
                            typeCode = otherSimpleType.TypeCode;
                        }
                    }
                }
                 
            }
            return typeCode;
        }

        /// <summary>
        /// Reads declarations from the root of the node's owning document, not from the node
        /// itself. An XmlDocument passed here has a null OwnerDocument, so the other overload
        /// throws ArgumentNullException.
        /// </summary>
        public static XmlNamespaceManager ExtractNamespaceDefintions(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            return ExtractNamespaceDefintions(node.OwnerDocument);
        }

        /// <summary>
        /// Extracts schema namespace declarations from supplied document
        /// </summary>
        /// <param name="xmlDoc">document to extract namespace declarations from.</param>
        /// <returns><see cref="XmlNamespaceManager"/> with defined namespace declarations for supplied document.</returns>
        public static XmlNamespaceManager ExtractNamespaceDefintions(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }
            // Unlike the main-element lookup, a default declaration is registered both under
            // emptyNSPrefix and under the empty prefix. Only declarations on the root element are
            // collected.
            XmlNamespaceManager nsManager = new XmlNamespaceManager(new NameTable());

            if (xmlDoc.DocumentElement != null)
                foreach (XmlAttribute attribute in xmlDoc.DocumentElement.Attributes)
                {
                    if (attribute.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                    {
                        if (string.IsNullOrEmpty(attribute.Prefix))
                        {
                            nsManager.AddNamespace("emptyNSPrefix", attribute.Value);
                            nsManager.AddNamespace(string.Empty, attribute.Value);
                        }
                        else
                        {
                            if (!nsManager.HasNamespace(attribute.LocalName))
                            {
                                nsManager.AddNamespace(attribute.LocalName, attribute.Value);
                            }
                        }
                    }
                }
            return nsManager;
        }

        /// <summary>
        /// The qualified name is used as a plain pair: Name carries the prefix and Namespace
        /// carries the URI, both added next to the default XML Schema namespace.
        /// </summary>
        public static void UpdateSchemaNamespaces(ref XmlSchema schema, XmlQualifiedName targetNamespaceInfo)
        {
            schema.Namespaces.Add(string.Empty, "http://www.w3.org/2001/XMLSchema");
            schema.Namespaces.Add(targetNamespaceInfo.Name, targetNamespaceInfo.Namespace);
        }

        /// <summary>
        /// A referenced namespace equal to the target namespace gives xs:include, which carries
        /// only a location. A different namespace gives xs:import with both namespace and location.
        /// For example, target urn:a and referenced urn:b gives an import of urn:b.
        /// </summary>
        public static XmlSchemaExternal GenerateSchemaReference(string targetNamespaceUri, string refferedNamespaceUri, string schemaRelativeUri)
        {
            XmlSchemaExternal reference;
            if (refferedNamespaceUri == targetNamespaceUri)
            {

                reference = new XmlSchemaInclude
                            {
                                SchemaLocation = schemaRelativeUri
                            };
            }
            else
            {
                reference = new XmlSchemaImport();
                (reference as XmlSchemaImport).Namespace = refferedNamespaceUri;
                reference.SchemaLocation = schemaRelativeUri;
            }
            return reference;
        }

        /// <summary>
        /// Searches only direct element children of the sequence; nested choices or sequences are
        /// not searched. A ref match is checked before the qualified name, and null is returned
        /// when neither matches.
        /// </summary>
        public static XmlSchemaElement GetSchemaElementFromSchemaSequence(XmlSchemaSequence sequence, XmlQualifiedName elementQualifiedName)
        {
            foreach (XmlSchemaObject schemaObject in sequence.Items)
            {
                if (schemaObject is XmlSchemaElement)
                {
                    var schemaElement = schemaObject as XmlSchemaElement;
                    if (schemaElement.RefName == elementQualifiedName)
                    {
                        return schemaElement;
                    }
                    if (schemaElement.QualifiedName == elementQualifiedName)
                    {
                        return schemaElement;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only xs:import entries are compared, so includes are not considered. Both namespace and
        /// schemaLocation must match by ordinal string comparison, and two nulls count as equal.
        /// </summary>
        public static bool ContainsExternal(XmlSchema schema, XmlSchemaImport schemaImport)
        {
            foreach (XmlSchemaObject exist in schema.Includes)
            {
                if (exist is XmlSchemaImport)
                {
                    var presentImport = exist as XmlSchemaImport;
                    if (string.Equals(presentImport.Namespace, schemaImport.Namespace) && string.Equals(presentImport.SchemaLocation, schemaImport.SchemaLocation))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Limits the search to schemas with the given target namespace and compares SourceUri by
        /// exact string equality.
        /// </summary>
        private static bool CheckSchemsWithUriExists(XmlSchemaSet schemaSet, string schemaUri, string targetNamespace)
        {
            foreach (XmlSchema schema in schemaSet.Schemas(targetNamespace))
            {
                if (schema.SourceUri == schemaUri)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
