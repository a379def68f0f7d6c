/*
 * Static helpers over System.Xml.Schema objects. They resolve element references to names and
 * types, read enumeration and maxLength facets, and find which schema in a set declares a given
 * element, type, attribute or group. They also read root attributes from a schema file loaded as
 * plain XML. Several lookups read XmlSchemaSet and XmlSchema tables (GlobalElements, Elements,
 * SchemaTypes) that are filled by compilation, so the sets passed in are expected to be compiled.
 * No state is kept between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;

using Zenleza.XmlFactory.CommonTypes.Serialization;

namespace Zenleza.OC.Design.Interview.Business.XmlSchemaImport
{
	public class SchemaUtilities
	{
		#region XmlSchema Utilities

		/// <summary>
		/// Follows ref chains: an element with a RefName is replaced by the global element it
		/// names, and the lookup repeats. Without a ref, a named type wins; otherwise the inline
		/// type's QualifiedName is used, which is empty for an anonymous type; with neither, the
		/// result is Empty. Example: &lt;element ref="a:Order"/&gt;, where the global Order has
		/// type="a:OrderType", returns {a}OrderType.
		/// </summary>
		public static	XmlQualifiedName	ExtractSchemaTypeNameFromElement(XmlSchemaElement schemaElement, XmlSchemaSet schemaSet)
		{
			XmlQualifiedName schemaTypeName = XmlQualifiedName.Empty;
			if	(schemaElement.RefName == XmlQualifiedName.Empty)
			{
				schemaTypeName = (schemaElement.SchemaTypeName != XmlQualifiedName.Empty) ? schemaElement.SchemaTypeName :
					((schemaElement.SchemaType != null) ? schemaElement.SchemaType.QualifiedName : XmlQualifiedName.Empty);
			}
			else
			{
				XmlSchemaElement	refElement	= schemaSet.GlobalElements[schemaElement.RefName] as XmlSchemaElement;
				schemaTypeName = ExtractSchemaTypeNameFromElement(refElement, schemaSet);
			}

			return schemaTypeName;
		}

		/// <summary>
		/// Does the same ref-following walk but returns the name of the declaration reached. A
		/// local &lt;element ref="a:Item"/&gt; yields {a}Item.
		/// </summary>
		public static	XmlQualifiedName	ExtractSchemaElementQualifiedName(XmlSchemaElement schemaElement, XmlSchemaSet schemaSet)
		{
			XmlQualifiedName schemaElementQualifiedName = XmlQualifiedName.Empty;
			if	(schemaElement.RefName == XmlQualifiedName.Empty)
			{
				schemaElementQualifiedName = schemaElement.QualifiedName;
			}
			else
			{
				XmlSchemaElement	refElement	= schemaSet.GlobalElements[schemaElement.RefName] as XmlSchemaElement;
				schemaElementQualifiedName		= ExtractSchemaElementQualifiedName(refElement, schemaSet);
			}

			return schemaElementQualifiedName;
		}


		/// <summary>
		/// Only restriction content is inspected, so a list or union type returns false. The scan
		/// stops at the first enumeration facet.
		/// </summary>
		public static	bool	ContainsEnumerationFacet(XmlSchemaSimpleType simpleType)
		{
			if	(simpleType.Content is XmlSchemaSimpleTypeRestriction)
			{
				XmlSchemaSimpleTypeRestriction restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
				foreach	(XmlSchemaObject schemaObject in restriction.Facets)
				{
					if	(schemaObject is XmlSchemaEnumerationFacet)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Keeps the declaration order of the facets. Returns an empty list, not null, when the
		/// type is not a restriction or has no enumerations.
		/// </summary>
		public static	List<XmlSchemaEnumerationFacet>	GetEnumerationFacetList(XmlSchemaSimpleType simpleType)
		{
			List<XmlSchemaEnumerationFacet>	enumFacetList = new	List<XmlSchemaEnumerationFacet>();
			if	(simpleType.Content is XmlSchemaSimpleTypeRestriction)
			{
				XmlSchemaSimpleTypeRestriction restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
				foreach	(XmlSchemaObject schemaObject in restriction.Facets)
				{
					if	(schemaObject is XmlSchemaEnumerationFacet)
						enumFacetList.Add(schemaObject as XmlSchemaEnumerationFacet);
				}
			}

			return enumFacetList;
		}

		public static	bool	ContainsMaxLengthFacet(XmlSchemaSimpleType simpleType)
		{
			if	(simpleType.Content is XmlSchemaSimpleTypeRestriction)
			{
				XmlSchemaSimpleTypeRestriction restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
				foreach	(XmlSchemaObject schemaObject in restriction.Facets)
				{
					if	(schemaObject is XmlSchemaMaxLengthFacet)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Reads only the first maxLength facet. A value that int.Parse rejects leaves null, as
		/// does a type with no restriction or no maxLength. Example: "50" gives 50.
		/// </summary>
		public static	int? GetMaxLengthFacetValue(XmlSchemaSimpleType simpleType)
		{
			int? maxLength = null;
			if	(simpleType.Content is XmlSchemaSimpleTypeRestriction)
			{
				XmlSchemaSimpleTypeRestriction restriction = (simpleType.Content as XmlSchemaSimpleTypeRestriction);
				foreach	(XmlSchemaObject schemaObject in restriction.Facets)
				{
					if	(schemaObject is XmlSchemaMaxLengthFacet)
					{
						XmlSchemaMaxLengthFacet maxLengthFacet = (schemaObject as XmlSchemaMaxLengthFacet);
						string value = maxLengthFacet.Value;
						try
						{
							maxLength	= int.Parse(value);
						}
						catch	{ /* SWALLOW! */ }
						return maxLength;
					}
				}
			}
			return maxLength;
		}


		#endregion

		#region Schema Extraction Methods

		/// <summary>
		/// For every global element, type, attribute and group of each schema in the set, adds the
		/// file that object came from (its SourceUri) under the owning schema's target namespace.
		/// This brings declarations from other files into the set.
		/// </summary>
		public static	void	UpdateSchemaSetWithDependiences(ref XmlSchemaSet schemaSet)
		{
			// Add Global Types, Elements, Attributes and Groups (depedencieas)
			//	 to the XmlSchemaSet, this is to resolve external xml dependencies
			XmlSchema[]	depSchemaArray = new XmlSchema[schemaSet.Schemas().Count];
			// Takes a snapshot of the schemas first, because the Add calls inside the loop change
			// the set being walked.
			schemaSet.Schemas().CopyTo(depSchemaArray, 0);
			foreach	(XmlSchema depSchema in depSchemaArray)
			{
				foreach(DictionaryEntry entry in depSchema.Elements)
				{
					XmlSchemaElement	schemaElement = entry.Value as XmlSchemaElement;
					schemaSet.Add(depSchema.TargetNamespace, schemaElement.SourceUri);
				}

				foreach(DictionaryEntry entry in depSchema.SchemaTypes)
				{
					XmlSchemaType		schemaType = entry.Value as XmlSchemaType;
					schemaSet.Add(depSchema.TargetNamespace, schemaType.SourceUri);
				}
				
				foreach(DictionaryEntry entry in depSchema.Attributes)
				{
					XmlSchemaAttribute	schemaAttribute = entry.Value as XmlSchemaAttribute;
					schemaSet.Add(depSchema.TargetNamespace, schemaAttribute.SourceUri);
				}

				foreach(DictionaryEntry entry in depSchema.Groups)
				{
					XmlSchemaGroup		schemaGroup = entry.Value as XmlSchemaGroup;
					schemaSet.Add(depSchema.TargetNamespace, schemaGroup.SourceUri);
				}
			}
		}

		public	static	XmlQualifiedName	ExtractMainSchemaElement(string schemaUri)
		{
			XmlDocument	doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(schemaUri);

			string	targetNamespace = string.Empty;
			XmlNamespaceManager schemaNameSpaceManager = new XmlNamespaceManager(new	NameTable());
			// A default namespace declaration (xmlns="...") is registered under this prefix
			// because XPath needs a prefix to match namespaced nodes. If the XML Schema vocabulary
			// is the default namespace, LookupPrefix below returns it.
			string						emptyNSPrefix = "emptyNSPrefix";
			
			// One pass over the root attributes collects targetNamespace and the xmlns
			// declarations. An empty Prefix marks the default namespace; xmlns:p has LocalName p,
			// and the first binding of each prefix is kept.
			foreach	(XmlAttribute attribute in doc.DocumentElement.Attributes)
			{
				if	(attribute.LocalName == "targetNamespace")
				{
					targetNamespace = attribute.Value;
				}
				
				if	(attribute.NamespaceURI == "http://www.w3.org/2000/xmlns/")
				{
					if	(string.IsNullOrEmpty(attribute.Prefix))
						schemaNameSpaceManager.AddNamespace(emptyNSPrefix, attribute.Value);
					else if	(!schemaNameSpaceManager.HasNamespace(attribute.LocalName))
						schemaNameSpaceManager.AddNamespace(attribute.LocalName, attribute.Value);
				}
			}

			string prefix	= string.Empty;

			// Now get the xsd prefix for the schema language (www.w3.org/2001/XMLSchema)
			prefix = schemaNameSpaceManager.LookupPrefix("http://www.w3.org/2001/XMLSchema");

			// Now Xpath to first element declaration
			string xpath = string.Format("//{0}:schema/{0}:element[1]/@name", prefix);
			XmlNode node = doc.SelectSingleNode(xpath, schemaNameSpaceManager);
			if	(node == null)
				throw new ApplicationException(string.Format("Failed to extract main schema Element from schema: {0}", schemaUri));

			XmlAttribute name	= node as XmlAttribute;
			return new XmlQualifiedName(name.Value, targetNamespace);
		}

		/// <summary>
		/// Removes only direct top-level annotations; annotations nested in elements or types stay.
		/// Matches are gathered first and removed afterwards, since removing while enumerating
		/// Items would break the enumeration.
		/// </summary>
		public static	void	StripSchemaAnnotation(XmlSchema schema)
		{
			List<XmlSchemaObject>	removeList = new List<XmlSchemaObject>();

			foreach	(XmlSchemaObject schemaObject in schema.Items)
			{
				if (schemaObject is XmlSchemaAnnotation)
				{
					removeList.Add(schemaObject);
				}
			}

			foreach	(XmlSchemaObject schemaObject in removeList)
			{
				schema.Items.Remove(schemaObject);
			}
		}

		public	static	void	StripSchemaAnnotation(XmlSchemaSet schemaSet)
		{
			foreach (XmlSchema schema in schemaSet.Schemas())
			{
				StripSchemaAnnotation(schema);
			}
		}


		/// <summary>
		/// Searches only schemas of the name's namespace and returns the first whose Elements table
		/// holds the name, or null.
		/// </summary>
		public static XmlSchemaElement ExtractSchemaElementFromSchemaList(XmlSchemaSet schemaSet, XmlQualifiedName elementName)
		{
			ArrayList schemaList = schemaSet.Schemas(elementName.Namespace) as ArrayList;
			foreach (XmlSchema schema in schemaList)
			{
				if (schema.Elements.Contains(elementName))
				{
					return schema.Elements[elementName] as XmlSchemaElement;
				}
			}
			return null;
		}

		public static XmlSchemaType ExtractSchemaTypeFromSchemaList(XmlSchemaSet schemaSet, XmlQualifiedName typeName)
		{
			ArrayList schemaList = schemaSet.Schemas(typeName.Namespace) as ArrayList;
			if	(schemaList != null)
			{
				foreach (XmlSchema schema in schemaList)
				{
					if	(schema.SchemaTypes.Contains(typeName))
					{
						return schema.SchemaTypes[typeName] as XmlSchemaType;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Scans each schema's own top-level Items rather than compiled tables. It returns the
		/// schema document whose items declare the element, or null.
		/// </summary>
		public static XmlSchema ExtractElementSchemaFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName elementQualifiedName)
		{
			ArrayList schemaList = schemaSet.Schemas(elementQualifiedName.Namespace) as ArrayList;
			foreach (XmlSchema schema in schemaList)
			{
				foreach (XmlSchemaObject schemaObject in schema.Items)
				{
					if	(schemaObject is XmlSchemaElement)
					{
						XmlSchemaElement element	= schemaObject as XmlSchemaElement;
						if(element.QualifiedName == elementQualifiedName)
						{
							return schema;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Checks elements, then types, then attributes, then groups in each schema of the
		/// namespace. The first schema with any match wins.
		/// </summary>
		public static XmlSchema ExtractParentSchemaFromSchemaSet(XmlSchemaSet schemaSet, XmlQualifiedName schemaObjectName)
		{
			ArrayList	schemaList = schemaSet.Schemas(schemaObjectName.Namespace) as ArrayList;
			foreach(XmlSchema schema in schemaList)
			{
				if	(schema.Elements.Contains(schemaObjectName))
					return schema;

				if	(schema.SchemaTypes.Contains(schemaObjectName))
					return schema;

				if	(schema.Attributes.Contains(schemaObjectName))
					return schema;

				if	(schema.Groups.Contains(schemaObjectName))
					return schema;
			}

			return null;
		}

		/// <summary>
		/// Returns the root's targetNamespace attribute, or string.Empty when the root has none.
		/// </summary>
		public static	string	ExtractTargetNamespace(string schemaUri)
		{
			XmlDocument	doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(schemaUri);

			string	targetNamespace = string.Empty;
			
			foreach	(XmlAttribute attribute in doc.DocumentElement.Attributes)
			{
				if	(attribute.LocalName == "targetNamespace")
				{
					targetNamespace = attribute.Value;
					return targetNamespace;
				}
			}

			return string.Empty;
		}


		// The following method will create a dictionay containing the prefix to be used by the XmlSerializer
		//	for each namespace declared in the schemas; a prefix already in use is made unique
		//	by appending a counter
		public	static	Dictionary<string, string>		ExtractSerializerNamespaces(XmlSchemaSet schemaSet)
		{
			// Keys are namespace URIs and values are prefixes. A URI keeps the first prefix seen
			// across all schemas. Example: schema A binds xs to the XML Schema namespace and
			// schema B binds xs to urn:b, so urn:b gets xs1, or xs2 if xs1 is already taken.
			Dictionary<string, string>	schemaNamespaces = new Dictionary<string, string>();

			foreach	(XmlSchema schema in schemaSet.Schemas())
			{
				XmlQualifiedName[] nsArray = schema.Namespaces.ToArray();
				foreach	(XmlQualifiedName nsPrefix in nsArray)
				{
					if	(!schemaNamespaces.ContainsKey(nsPrefix.Namespace))
					{
						if	(!(schemaNamespaces.ContainsValue(nsPrefix.Name)))
						{
							schemaNamespaces.Add(nsPrefix.Namespace, nsPrefix.Name);
						}
						else	// Handle the task of making this prefix unique
						{
							int	prefixCounter = 1;
							string	newprefix = string.Format("{0}{1}", nsPrefix.Name, prefixCounter);
							while	(schemaNamespaces.ContainsValue(newprefix))
							{
								++prefixCounter;
								newprefix = string.Format("{0}{1}", nsPrefix.Name, prefixCounter);
							}
							schemaNamespaces.Add(nsPrefix.Namespace, newprefix);
						}
					}
				}
				
			}

			return schemaNamespaces;
		}

		#endregion
		
		/// <summary>
		/// Scans top-level annotations for appinfo whose Source matches the expected string; when
		/// several match, the last one wins because xml is overwritten. Its first markup node is
		/// deserialized as SchemaDocumentInfo. No match, or XML the serializer rejects, returns
		/// null. Any other exception raised here becomes an ApplicationException naming the
		/// SourceUri.
		/// </summary>
		public static SchemaDocumentInfo GetSchemaDocumentInfo(XmlSchema schema)
		{
			try
			{
				string xml = string.Empty;
				foreach(XmlSchemaObject schemaObject in schema.Items)
				{
					if	(schemaObject is XmlSchemaAnnotation)
					{
						XmlSchemaAnnotation	annotation	= schemaObject as XmlSchemaAnnotation;
						foreach	(XmlSchemaObject	annotObject in annotation.Items)
						{
							if	(annotObject is XmlSchemaAppInfo)
							{
								XmlSchemaAppInfo	appInfo = annotObject as XmlSchemaAppInfo;
								// Matching is case-insensitive on the source attribute; an appinfo
								// without a source has a null Source and does not match.
								if	(string.Equals(appInfo.Source, "Zenleza XmlFactory", StringComparison.CurrentCultureIgnoreCase))
								{
									XmlNode[]	nodes = appInfo.Markup;
									xml	= nodes[0].OuterXml;
								}
							}
						}
					}
				}

				if	(string.IsNullOrEmpty(xml))
				{
					return null;
				}

				StringReader reader = new StringReader(xml);
				XmlSerializer serializer = new XmlSerializer(typeof(SchemaDocumentInfo));
				SchemaDocumentInfo docInfo;
				try
				{
					docInfo = serializer.Deserialize(reader) as SchemaDocumentInfo;
				}
				catch
				{
					// Document info that cannot be deserialized is treated as missing
					return null;
				}
				return docInfo;
			}
			catch(Exception ex)
			{
				string	message = string.Format("Failed to extract Schema Document Info from Schema with Uri: {0}. Error message: {1}", schema.SourceUri, ex.Message);
				throw new ApplicationException(message);
			}
		}
		
		/// <summary>
		/// Reads the document info of the schema that declares the named element at top level.
		/// Returns null if no such schema exists or it has no document info.
		/// </summary>
		public static SchemaDocumentInfo GetSchemaDocumentInfo(XmlSchemaSet schemaSet, XmlQualifiedName schemaObjectName)
		{
			XmlSchema schema = ExtractElementSchemaFromSchemaSet(schemaSet, schemaObjectName);
			if	(schema == null)
				return null;

			return GetSchemaDocumentInfo(schema);
		}

		/// <summary>
		/// Both counts default to 1 when the attribute is absent, matching the XML Schema default.
		/// An unbounded maximum becomes defaultInstanceCount. Example: minOccurs="0" and
		/// maxOccurs="unbounded" with a default of 5 give 0 and 5. uint.Parse throws on non-numeric
		/// or negative text.
		/// </summary>
		public	static	void	GetInstanceCount(XmlSchemaElement schemaElement, uint defaultInstanceCount, out uint minInstanceCount, out uint maxInstanceCount)
		{
			minInstanceCount	= 1;
			maxInstanceCount	= 1;
			if	(!string.IsNullOrEmpty(schemaElement.MinOccursString))
			{
				minInstanceCount = uint.Parse(schemaElement.MinOccursString);
			}
			if	(!string.IsNullOrEmpty(schemaElement.MaxOccursString))
			{
				if	(schemaElement.MaxOccursString.Equals("unbounded"))
				{
					maxInstanceCount = defaultInstanceCount;
				}
				else
				{
					maxInstanceCount = uint.Parse(schemaElement.MaxOccursString);
				}
			}
		}


	}
}
