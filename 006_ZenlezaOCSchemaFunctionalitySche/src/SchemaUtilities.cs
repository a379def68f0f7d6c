/*
 * Static helpers that work on System.Xml.Schema objects and on raw XSD text. They resolve element
 * references to the declared name and type, read enumeration and maxLength facets, and find
 * elements, types, groups and attribute groups across the schemas of a set. They also pull the
 * target namespace, its prefix and the first top-level element out of a schema loaded as an
 * XmlDocument, strip annotations, and build prefix maps. The Elements, SchemaTypes, GlobalElements
 * and similar tables are filled by schema compilation, so the set-based lookups expect a compiled
 * set. ExtractNamespaceDefintions(XmlDocument) also builds the XPath namespace manager that
 * XmlInstanceDataProvider uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
	/// <summary>
	/// Helper class for handling schema functionality.
	/// </summary>
	public class SchemaUtilities
	{
		/// <summary>
		/// Extracts the schema type name of the schema element.
		/// </summary>
		/// <param name="schemaElement">The schema element.</param>
		/// <param name="schemaSet">The schema set.</param>
		/// <returns></returns>
		public static XmlQualifiedName ExtractSchemaTypeNameFromElement(XmlSchemaElement schemaElement, XmlSchemaSet schemaSet)
        {
            // A ref declaration is replaced by the global element it names, and the call recurses
            // until it reaches a declaration without a ref. For example, ref="tns:Order" returns
            // the type name declared on the global tns:Order. The ref must be present in
            // GlobalElements, which compilation fills.
            XmlQualifiedName result;
            if (schemaElement.RefName == XmlQualifiedName.Empty)
            {
                // A named type wins; otherwise the element has an anonymous inline type, whose
                // QualifiedName is empty, or no type at all, which also gives an empty name.
                result = schemaElement.SchemaTypeName != XmlQualifiedName.Empty
							 ? schemaElement.SchemaTypeName
							 : schemaElement.SchemaType != null
								 ? schemaElement.SchemaType.QualifiedName
								 : XmlQualifiedName.Empty;
            }
            else
            {
                // The as-cast yields null when the name is missing from GlobalElements, and the
                // recursive call then dereferences that value.
                var xmlSchemaElement = schemaSet.GlobalElements[schemaElement.RefName] as XmlSchemaElement;
                result = ExtractSchemaTypeNameFromElement(xmlSchemaElement, schemaSet);
            }
            return result;
        }

        /// <summary>
        /// Extracts the name of the schema element.
        /// </summary>
        /// <param name="schemaElement">The schema element.</param>
        /// <param name="schemaSet">The schema set.</param>
        /// <returns></returns>
        public static XmlQualifiedName ExtractSchemaElementQualifiedName(XmlSchemaElement schemaElement, XmlSchemaSet schemaSet)
        {
            XmlQualifiedName result;
            if (schemaElement.RefName == XmlQualifiedName.Empty)
            {
                // A non-ref declaration gives its own qualified name. A ref is followed below, so
                // the name returned is the referenced global element's name rather than the ref's
                // own empty name.
                result = schemaElement.QualifiedName;
            }
            else
            {
                var xmlSchemaElement = schemaSet.GlobalElements[schemaElement.RefName] as XmlSchemaElement;
                result = ExtractSchemaElementQualifiedName(xmlSchemaElement, schemaSet);
            }
            return result;
        }

        /// <summary>
        /// Checks if a XmlSchemaType contains the Enumeration Facet.
        /// </summary>
        /// <param name="simpleType">The schema type.</param>
        /// <returns>True, if contains Enumeration Facet</returns>
        public static bool ContainsEnumerationFacet(XmlSchemaSimpleType simpleType)
        {
            // Only restriction content is examined. List and union simple types always return
            // false, even if their item or member types carry enumerations.
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = simpleType.Content as XmlSchemaSimpleTypeRestriction;
                if (restriction != null)
                {
                	foreach (XmlSchemaObject facet in restriction.Facets)
                    {
                        if (facet is XmlSchemaEnumerationFacet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// Gets the Enumeration Facet list.
		/// </summary>
		/// <param name="simpleType">The schema type.</param>
		/// <returns>The Enumeration Facet list</returns>
		public static List<XmlSchemaEnumerationFacet> GetEnumerationFacetList(XmlSchemaSimpleType simpleType)
        {
            var facets = new List<XmlSchemaEnumerationFacet>();
            // Never returns null: a type without a restriction or without enumerations gives an
            // empty list. Facets keep the order in which they appear in the restriction.
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = simpleType.Content as XmlSchemaSimpleTypeRestriction;
                if (restriction != null)
                {
                	foreach (XmlSchemaObject facet in restriction.Facets)
                    {
                        if (facet is XmlSchemaEnumerationFacet)
                        {
                            facets.Add(facet as XmlSchemaEnumerationFacet);
                        }
                    }
                }
            }
            return facets;
        }

		/// <summary>
		/// Checks if XmlSchemaType contains MaxLength Facet.
		/// </summary>
		/// <param name="simpleType">The schema type.</param>
		/// <returns>True, if contains MaxLength Facet</returns>
		public static bool ContainsMaxLengthFacet(XmlSchemaSimpleType simpleType)
        {
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = simpleType.Content as XmlSchemaSimpleTypeRestriction;
                if (restriction != null)
                {
                	foreach (XmlSchemaObject facet in restriction.Facets)
                    {
                        if (facet is XmlSchemaMaxLengthFacet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// Gets the MaxLength Facet value.
		/// </summary>
		/// <param name="simpleType">The schema type.</param>
		/// <returns>The MaxLength Facet value</returns>
		public static int? GetMaxLengthFacetValue(XmlSchemaSimpleType simpleType)
        {
            // Only the first maxLength facet is read, because of the break below. A value such as
            // "50" gives 50. An unparsable value such as "abc" is reported on the console and
            // leaves the result null, the same result as having no facet at all.
            int? maxLength = null;
            if (simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                var restriction = simpleType.Content as XmlSchemaSimpleTypeRestriction;
                if (restriction != null)
                {
                	foreach (XmlSchemaObject facet in restriction.Facets)
                    {
                        if (facet is XmlSchemaMaxLengthFacet)
                        {
                            var maxLengthFacet = facet as XmlSchemaMaxLengthFacet;
                            string strValue = maxLengthFacet.Value;
                            try
                            {
                                maxLength = int.Parse(strValue);
                            }
                            catch (Exception ex)
                            {
								Console.WriteLine(ex.Message);
                            }
                            break;
                        }
                    }
                }
            }
            return maxLength;
        }

		/// <summary>
		/// Updates the schema set with dependiences.
		/// </summary>
		/// <param name="schemaSet">The schema set.</param>
		public static void UpdateSchemaSetWithDependiences(ref XmlSchemaSet schemaSet)
        {
            // The schemas are copied into an array first, so the loops walk a fixed snapshot while
            // schemaSet.Add grows the set. Schemas added here are not scanned in turn, which is
            // why only one level of dependencies is handled.
            var schemas = new XmlSchema[schemaSet.Schemas().Count];
            schemaSet.Schemas().CopyTo(schemas, 0);

            //  Check element one level dependencies
            foreach (XmlSchema schema in schemas)
            {
                // Each global declaration records the SourceUri of the document it came from,
                // which for an included file differs from the including schema's URI. Any such
                // document not yet in the set under this schema's target namespace is loaded by
                // URI and added.
                foreach (DictionaryEntry dicItem in schema.Elements)
                {
                    var xmlSchemaElement = dicItem.Value as XmlSchemaElement;
                    if (xmlSchemaElement != null)
                    {
                        //  Compare elements
                        if (!CheckSchemsWithUriExists(schemaSet, xmlSchemaElement.SourceUri, schema.TargetNamespace))
                        {
                            // Add loads the document from the URI and registers it under the
                            // including schema's target namespace.
                            schemaSet.Add(schema.TargetNamespace, xmlSchemaElement.SourceUri);
                        }
                    }
                }
                foreach (DictionaryEntry dicItem in schema.SchemaTypes)
                {
                    var xmlSchemaObject = dicItem.Value as XmlSchemaType;
                    if (xmlSchemaObject != null)
                    {
                        //  Compare elements
                        if (!CheckSchemsWithUriExists(schemaSet, xmlSchemaObject.SourceUri, schema.TargetNamespace))
                        {
                            schemaSet.Add(schema.TargetNamespace, xmlSchemaObject.SourceUri);
                        }
                    }
                }
                foreach (DictionaryEntry dicItem in schema.Attributes)
                {
                    var xmlSchemaAttribute = dicItem.Value as XmlSchemaAttribute;
                    if (xmlSchemaAttribute != null)
                    {
                        //  Compare elements
                        if (!CheckSchemsWithUriExists(schemaSet, xmlSchemaAttribute.SourceUri, schema.TargetNamespace))
                        {
                            schemaSet.Add(schema.TargetNamespace, xmlSchemaAttribute.SourceUri);
                        }
                    }
                }
                foreach (DictionaryEntry dicItem in schema.Groups)
                {
                    var xmlSchemaGroup = dicItem.Value as XmlSchemaGroup;
                    if (xmlSchemaGroup != null)
                    {
                        //  Compare groups
                        if (!CheckSchemsWithUriExists(schemaSet, xmlSchemaGroup.SourceUri, schema.TargetNamespace))
                        {
                            schemaSet.Add(schema.TargetNamespace, xmlSchemaGroup.SourceUri);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the reference name of the main schema element.
        /// </summary>
        /// <param name="schemaStream">The schema stream.</param>
        /// <returns>The name of the schema element</returns>
        /// <remarks>
        /// Main schema element is the first element defined in schema's top level.
        /// </remarks>
        public static XmlQualifiedName ExtractMainSchemaElement(Stream schemaStream)
        {
            // Works on the raw document rather than a compiled schema, so the "main" element is
            // simply the first xs:element child of the schema root. For example,
            // targetNamespace="urn:a" with a first element name="Order" gives {urn:a}Order. Load
            // failures are rewrapped as ApplicationException with the original as the inner
            // exception.
            if (schemaStream == null)
            {
                throw new ArgumentNullException("schemaStream");
            }
            var doc = new XmlDocument();
            // A null resolver stops Load from fetching a DTD or other external resources the
            // schema text may point to.
            doc.XmlResolver = null;
            try
            {
                doc.Load(schemaStream);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(
                    "Failed to load schema stram into XmlDocument to find out main schema Element. Error message: " +
                    ex.Message, ex);
            }
            string targetNamepaceStr = string.Empty;
            var nsManager = new XmlNamespaceManager(new NameTable());
            var noPrefix = "emptyNSPrefix";
            // Only the root element's attributes are read, so namespace declarations made deeper
            // in the document are not registered.
            foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
            {
                if (attr.LocalName == "targetNamespace")
                {
                    targetNamepaceStr = attr.Value;
                }
                if (attr.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                {
                    // For xmlns="..." the attribute prefix is empty, so the default namespace is
                    // stored under a placeholder prefix that XPath can use. For prefixed
                    // declarations the first one seen for a prefix is kept.
                    if (string.IsNullOrEmpty(attr.Prefix))
                    {
                        nsManager.AddNamespace(noPrefix, attr.Value);
                    }
                    else if (!nsManager.HasNamespace(attr.LocalName))
                    {
                        nsManager.AddNamespace(attr.LocalName, attr.Value);
                    }
                }
            }
            // This finds whichever prefix the document uses for the XSD namespace, so the query
            // works with xs:, xsd: or a default XSD namespace. In the last case the placeholder
            // prefix is returned, giving //emptyNSPrefix:schema/emptyNSPrefix:element[1]/@name.
            string xsiPrefix = nsManager.LookupPrefix("http://www.w3.org/2001/XMLSchema");
            string nodePath = string.Format("//{0}:schema/{0}:element[1]/@name", xsiPrefix);
            var mainElement = doc.SelectSingleNode(nodePath, nsManager);
            if (mainElement == null)
            {
                throw new ApplicationException("Failed to extract main schema Element from schema");
            }
            // The query ends in @name, so a match is an attribute. The null return covers a match
            // of any other node type.
            var attrNode = mainElement as XmlAttribute;
            if (attrNode != null)
                return new XmlQualifiedName(attrNode.Value, targetNamepaceStr);
            return null;
        }

        /// <summary>
        /// Extracts the reference name of the main schema element.
        /// </summary>
        /// <param name="schemaUri">The schema URI.</param>
        /// <returns>The name of the schema element</returns>
        /// <remarks>
        /// Main schema element is the first element defined in schema's top level.
        /// </remarks>
        public static XmlQualifiedName ExtractMainSchemaElement(string schemaUri)
        {
            // Same algorithm as the stream overload, but the document is loaded from a URI or
            // path. A load failure is not rewrapped and reaches the caller as thrown by
            // XmlDocument.Load.
            if (schemaUri == null)
            {
                throw new ArgumentNullException("schemaUri");
            }
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(schemaUri);
            string targetNamepaceStr = string.Empty;
            var nsManager = new XmlNamespaceManager(new NameTable());
            var noPrefix = "emptyNSPrefix";
            foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
            {
                if (attr.LocalName == "targetNamespace")
                {
                    targetNamepaceStr = attr.Value;
                }
                if (attr.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                {
                    if (string.IsNullOrEmpty(attr.Prefix))
                    {
                        nsManager.AddNamespace(noPrefix, attr.Value);
                    }
                    else if (!nsManager.HasNamespace(attr.LocalName))
                    {
                        nsManager.AddNamespace(attr.LocalName, attr.Value);
                    }
                }
            }
            string xsiPrefix = nsManager.LookupPrefix("http://www.w3.org/2001/XMLSchema");
            string nodePath = string.Format("//{0}:schema/{0}:element[1]/@name", xsiPrefix);
            var mainElement = doc.SelectSingleNode(nodePath, nsManager);
            if (mainElement == null)
            {
                throw new ApplicationException(string.Format("Failed to extract main schema Element from schema: {0}",
                                                             schemaUri));
            }
            var attrNode = mainElement as XmlAttribute;
            if (attrNode != null)
                return new XmlQualifiedName(attrNode.Value, targetNamepaceStr);
            return null;
        }

		/// <summary>
		/// Strips the schema annotations.
		/// </summary>
		/// <param name="schema">The schema.</param>
		public static void StripSchemaAnnotation(XmlSchema schema)
        {
            // Matches are collected first and removed afterwards, because removing from Items
            // inside the foreach would change the collection being enumerated. Only top-level
            // annotations are removed; annotations nested inside declarations stay.
            var removalList = new List<XmlSchemaObject>();
			foreach (XmlSchemaObject obj in schema.Items)
            {
                if (obj is XmlSchemaAnnotation)
                {
                    removalList.Add(obj);
                }
            }
            foreach (XmlSchemaObject obj in removalList)
            {
                schema.Items.Remove(obj);
            }
        }

		/// <summary>
		/// Strips the schema annotations.
		/// </summary>
		/// <param name="schemaSet">The schema set.</param>
		public static void StripSchemaAnnotation(XmlSchemaSet schemaSet)
        {
            // Each schema in the set is changed in place through the single-schema overload.
            foreach (XmlSchema schema in schemaSet.Schemas())
            {
                StripSchemaAnnotation(schema);
            }
        }

		/// <summary>
		/// Extracts the target namespace.
		/// </summary>
		/// <param name="schemaUri">The schema URI.</param>
		/// <returns></returns>
		public static string ExtractTargetNamespace(string schemaUri)
        {
            // Returns an empty string when the root has no targetNamespace attribute, which is the
            // case for a no-namespace schema. The attribute is matched by local name only.
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(schemaUri);
        	string targetNamepaceStr = string.Empty;
        	foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
            {
                if (attr.LocalName == "targetNamespace")
                {
                    targetNamepaceStr = attr.Value;
                    return targetNamepaceStr;
                }
            }
            return targetNamepaceStr;
        }

        /// <summary>
        /// Extracts the namespace prefix of target namespace.
        /// </summary>
        /// <param name="schemaStream">The schema stream.</param>
        /// <returns></returns>
        public static string ExtractTargetNamespacePrefix(Stream schemaStream)
        {
            // Returns the prefix bound to the target namespace. For example, xmlns:tns="urn:a"
            // with targetNamespace="urn:a" gives "tns". A default declaration xmlns="urn:a" has an
            // empty Prefix and is not matched, so the result is then an empty string, as it is
            // when no declaration matches.
            if (schemaStream == null)
            {
                throw new ArgumentNullException("schemaStream");
            }
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(schemaStream);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(
                    "Failed to load schema stram into XmlDocument to find out main schema Element. Error message: " +
                    ex.Message, ex);
            }
            string targetNamepacePrefix = string.Empty;
            if (doc.DocumentElement != null)
            {
                // Without a targetNamespace attribute the comparison value is an empty string.
                string targetNamespace = doc.DocumentElement.Attributes.GetNamedItem("targetNamespace") != null
                                             ? doc.DocumentElement.Attributes.GetNamedItem("targetNamespace").Value
                                             : string.Empty;

                foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
                {
                    if ((attr.Value == targetNamespace) && (attr.Prefix.Equals("xmlns")))
                    {
                        targetNamepacePrefix = attr.LocalName;
                        return targetNamepacePrefix;
                    }
                }
            }

            return targetNamepacePrefix;
        }

        /// <summary>
        /// Extracts the serializer namespaces.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <returns></returns>
        public static Dictionary<string, string> ExtractSerializerNamespaces(XmlSchemaSet schemaSet)
        {
            // Builds a map from namespace URI to prefix over every schema in the set. The first
            // prefix seen for a URI wins. If a prefix is already taken by another URI, a numeric
            // suffix is added. For example, tns→urn:a, then tns→urn:b, gives urn:b→tns1, or tns2
            // if tns1 is also taken. The key/value order is the reverse of prefix→namespace, which
            // the dictionary overload of UpdateSchemaNamespacesDeclarations swaps back.
            var namespaces = new Dictionary<string, string>();
            foreach (XmlSchema schema in schemaSet.Schemas())
            {
                var sNamespaces = schema.Namespaces.ToArray();
                foreach (var ns in sNamespaces)
                {
                    if (!namespaces.ContainsKey(ns.Namespace))
                    {
                        if (!namespaces.ContainsValue(ns.Name))
                        {
                            namespaces.Add(ns.Namespace, ns.Name);
                        }
                        else
                        {
                            int numAmendments = 1;
                            string alternateName = string.Format("{0}{1}", ns.Name, numAmendments);
                            while (namespaces.ContainsValue(alternateName))
                            {
                                numAmendments++;
                                alternateName = string.Format("{0}{1}", ns.Name, numAmendments);
                            }
                            namespaces.Add(ns.Namespace, alternateName);
                        }
                    }
                }
            }
            return namespaces;
        }
        /// <summary>
        /// Gets the instance count of schema element.
        /// </summary>
        /// <param name="schemaElement">The schema element.</param>
        /// <param name="defaultInstanceCount">The default instance count.</param>
        /// <param name="minInstanceCount">The min instance count.</param>
        /// <param name="maxInstanceCount">The max instance count.</param>
        public static void GetInstanceCount(XmlSchemaElement schemaElement, uint defaultInstanceCount, out uint minInstanceCount, out uint maxInstanceCount)
        {
            // Both counts start at 1, the XSD default when minOccurs or maxOccurs is absent. For
            // example, minOccurs="0" and maxOccurs="unbounded" with defaultInstanceCount 3 give 0
            // and 3. uint.Parse throws on a value that is not a non-negative integer.
            minInstanceCount = 1;
            maxInstanceCount = 1;
            if (!string.IsNullOrEmpty(schemaElement.MinOccursString))
            {
                minInstanceCount = uint.Parse(schemaElement.MinOccursString);
            }
            if (!string.IsNullOrEmpty(schemaElement.MaxOccursString))
            {
                // "unbounded" has no numeric value, so the caller's default stands in for it. The
                // minimum has already been set before this early return.
                if (schemaElement.MaxOccursString.Equals("unbounded"))
                {
                    maxInstanceCount = defaultInstanceCount;
                    return;
                }
                maxInstanceCount = uint.Parse(schemaElement.MaxOccursString);
            }
        }
        /// <summary>
        /// Updates the schema namespaces declarations.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="namespaceUri">The namespace URI.</param>
        public static void UpdateSchemaNamespacesDeclarations(ref XmlSchema schema, string prefix, string namespaceUri)
        {
            // Adding an empty prefix makes the XSD namespace the default, so XSD names serialize
            // without a prefix. The given prefix is then bound to its namespace.
            schema.Namespaces.Add(string.Empty, "http://www.w3.org/2001/XMLSchema");
            schema.Namespaces.Add(prefix, namespaceUri);
        }

        /// <summary>
        /// Updates the schema namespaces declarations.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="namespaceDictionary">The namespace dictionary.</param>
        public static void UpdateSchemaNamespacesDeclarations(ref XmlSchema schema, Dictionary<string, string> namespaceDictionary)
        {
            schema.Namespaces.Add(string.Empty, "http://www.w3.org/2001/XMLSchema");
            foreach (var entry in namespaceDictionary)
            {
                // Entries are namespace→prefix, as built by ExtractSerializerNamespaces, so Value
                // is passed as the prefix and Key as the namespace.
                schema.Namespaces.Add(entry.Value, entry.Key);
            }
        }

        /// <summary>
        /// Get the schema type from XmlSchemaSimpleType
        /// </summary>
        /// <param name="simpleType">The XmlSchemaSimpleType object.</param>
        /// <returns></returns>
        public static XmlTypeCode GetTypeCodeFromSimpleType(XmlSchemaSimpleType simpleType)
        {
            // Uses the type's own code first. When that is None and the content is a restriction,
            // it falls back to the base type object's code, or else to a built-in base named by
            // BaseTypeName. For example, an uncompiled restriction with base="xs:string" gives
            // String. Only one level is followed.
            var tTypeCode = simpleType.TypeCode;
            if (tTypeCode == XmlTypeCode.None && simpleType.Content is XmlSchemaSimpleTypeRestriction)
            {
                if (((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseType != null)
                {
                    tTypeCode = ((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseType.TypeCode;
                }
                else
                {
                    if (!((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseTypeName.IsEmpty)
                    {
                        // Only a built-in XSD base type is resolved here; GetBuiltInSimpleType
                        // returns null for a user type, and the type code then stays None.
                        var baseSchemaType =
                            XmlSchemaSimpleType.GetBuiltInSimpleType(
                                ((XmlSchemaSimpleTypeRestriction)simpleType.Content).BaseTypeName);
                        if (baseSchemaType != null)
                        {
                            tTypeCode = baseSchemaType.TypeCode;
                        }
                    }
                }
            }
            return tTypeCode;
        }
        /// <summary>
        /// Extracts the namespace defintions.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public static XmlNamespaceManager ExtractNamespaceDefintions(XmlNode node)
        {
            // Delegates to the owning document's root declarations, so the node's position does
            // not matter. For an XmlDocument passed as an XmlNode, OwnerDocument is null and the
            // other overload throws ArgumentNullException.
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            return ExtractNamespaceDefintions(node.OwnerDocument);
        }

        /// <summary>
        /// Extracts the namespace defintions.
        /// </summary>
        /// <param name="xmlDoc">The XML doc.</param>
        /// <returns></returns>
        public static XmlNamespaceManager ExtractNamespaceDefintions(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }
            // Only namespace declarations on the root element are registered. Where a prefix is
            // declared twice, the first declaration is kept.
            var nsManager = new XmlNamespaceManager(new NameTable());
            var noPrefix = "emptyNSPrefix";
            foreach (XmlAttribute attr in xmlDoc.DocumentElement.Attributes)
            {
                if (attr.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                {
                    if (string.IsNullOrEmpty(attr.Prefix))
                    {
                        // XPath 1.0 matches an unprefixed name only in no namespace, even with an
                        // empty-prefix mapping. Location paths for elements in the default
                        // namespace must therefore use the emptyNSPrefix prefix.
                        nsManager.AddNamespace(noPrefix, attr.Value);
                        nsManager.AddNamespace(string.Empty, attr.Value);

                    }
                    else if (!nsManager.HasNamespace(attr.LocalName))
                    {
                        nsManager.AddNamespace(attr.LocalName, attr.Value);
                    }
                }
            }
            return nsManager;
        }

        /// <summary>
        /// Gets the schema element from schema set.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <returns></returns>
        public static XmlSchemaElement GetSchemaElementFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName elementName)
        {
            // Only schemas registered for the name's namespace are searched, and the first schema
            // whose compiled Elements table holds the name supplies the result. Null means no such
            // element, or that the collection returned is not an ArrayList.
            var schemas = schemaSet.Schemas(elementName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {

                    if (schema.Elements.Contains(elementName))
                    {
                        return schema.Elements[elementName] as XmlSchemaElement;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the schema type from schema set.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <returns></returns>
        public static XmlSchemaType GetSchemaTypeFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName typeName)
        {
            // Built-in XSD types are not held in SchemaTypes, so they give null here.
            // GetSchemaTypeFromElement resolves those separately.
            var schemas = schemaSet.Schemas(typeName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {

                    if (schema.SchemaTypes.Contains(typeName))
                    {
                        return schema.SchemaTypes[typeName] as XmlSchemaType;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Gets the element schema from schema set.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="elementQualifiedName">Name of the element qualified.</param>
        /// <returns></returns>
        public static XmlSchema GetElementSchemaFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName elementQualifiedName)
        {
            // Scans each schema's Items, its top-level declarations as written, so it returns the
            // document that physically declares the element. For an element that comes from an
            // include, that is the included document.
            var schemas = schemaSet.Schemas(elementQualifiedName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {
					foreach (XmlSchemaObject item in schema.Items)
                    {
                        if (item is XmlSchemaElement)
                        {
                            var schemaElement = item as XmlSchemaElement;
                            if (schemaElement.QualifiedName == elementQualifiedName)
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
        /// Gets the parent schema from schema set.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="schemaObjectName">Name of the schema object.</param>
        /// <returns></returns>
        public static XmlSchema GetParentSchemaFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName schemaObjectName)
        {
            // Checks the element, type, attribute and group tables in that order. The first schema
            // holding the name in any of them is returned, even if the name belongs to a different
            // kind of declaration than the caller expects.
            var schemas = schemaSet.Schemas(schemaObjectName.Namespace) as ArrayList;
            if (schemas != null)
            {
                foreach (XmlSchema schema in schemas)
                {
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
        /// Gets the schema attribute group from schema set.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="attributeGroupRefQualifiedName">Name of the attribute group ref qualified.</param>
        /// <returns></returns>
        public static XmlSchemaAttributeGroup GetSchemaAttributeGroupFromSchemaSet(XmlSchemaSet schemaSet,
                                                                                   XmlQualifiedName attributeGroupRefQualifiedName)
        {
        	// Unlike the other lookups, this searches every schema in the set regardless of the
        	// name's namespace.
        	foreach (XmlSchema schema in schemaSet.Schemas())
            {
                if (schema.AttributeGroups.Contains(attributeGroupRefQualifiedName))
                {
                    return schema.AttributeGroups[attributeGroupRefQualifiedName] as XmlSchemaAttributeGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the type of the schema from element.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="schemaElement">The schema element.</param>
        /// <returns></returns>
        public static XmlSchemaType GetSchemaTypeFromElement(XmlSchemaSet schemaSet, XmlSchemaElement schemaElement)
        {
            // An inline anonymous type wins. Otherwise a named XSD type becomes the built-in
            // simple type, and any other name is looked up in the set. For example, type="xs:int"
            // gives the built-in int type. A ref declaration has neither, so the result is null.
            var schemaType = schemaElement.SchemaType;
            var schemaTypeName = schemaElement.SchemaTypeName;
            if (schemaType == null && !schemaElement.SchemaTypeName.IsEmpty)
            {
                if (schemaTypeName.Namespace.Equals("http://www.w3.org/2001/XMLSchema"))
                {
                    schemaType = XmlSchemaType.GetBuiltInSimpleType(schemaTypeName);
                }
                else
                {
                    schemaType = GetSchemaTypeFromSchemaSet(schemaSet, schemaTypeName);
                }
            }
            return schemaType;
        }
        /// <summary>
        /// Gets the type of the schema from attribute.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="schemaAttribute">The schema attribute.</param>
        /// <returns></returns>
        public static XmlSchemaType GetSchemaTypeFromAttribute(XmlSchemaSet schemaSet, XmlSchemaAttribute schemaAttribute)
        {
            // Same resolution order as GetSchemaTypeFromElement, applied to an attribute
            // declaration.
            XmlSchemaType schemaType = schemaAttribute.SchemaType;
            var schemaTypeName = schemaAttribute.SchemaTypeName;
            if (schemaType == null && !schemaAttribute.SchemaTypeName.IsEmpty)
            {
                if (schemaTypeName.Namespace.Equals("http://www.w3.org/2001/XMLSchema"))
                {
                    schemaType = XmlSchemaType.GetBuiltInSimpleType(schemaTypeName);
                }
                else
                {
                    schemaType = GetSchemaTypeFromSchemaSet(schemaSet, schemaTypeName);
                }
            }
            return schemaType;
        }

        /// <summary>
        /// Checks if schems withe given targetNamespace and URI exists in schema set.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="schemaUri">The schema URI.</param>
        /// <param name="targetNamespace">The target namespace.</param>
        /// <returns>True-if exists with same URI false otherwise.</returns>
        private static bool CheckSchemsWithUriExists(XmlSchemaSet schemaSet, string schemaUri, string targetNamespace)
        {
            // Compares SourceUri strings exactly, among schemas registered under the same target
            // namespace only.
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
