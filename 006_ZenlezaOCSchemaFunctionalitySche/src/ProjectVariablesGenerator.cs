/*
 * Walks an XML schema set from one or more start elements, builds an XPath-like location path for
 * every element, attribute and wildcard it reaches, reads the matching value from an XML instance
 * document, and stores it in a dictionary under a dotted name derived from that path. Each public
 * GenerateProjectVariables call checks its input, creates a new instance data provider in a field,
 * and then hands a seeded data object to the base class's ParseSchemaSet. The base parser calls
 * back into the overrides below. Element and attribute overrides extend the path. Sequence, all
 * and choice overrides ask the provider how many instances exist and parse the element once per
 * instance. Simple-type and wildcard overrides read a value and write it to the dictionary. The
 * include-root setting is held in a static property of the data type, so the constructor's
 * argument applies to every generator.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
	/// <summary>
	/// This class implements the generation of project variables based on the instance document
    /// and the schema set.
	/// </summary>
	public class ProjectVariablesGenerator : SchemaParser2<ProjectVariablesGenerationData>
	{
		/// <summary>
		/// Holds the instance document and culture for the current run. The sequence, all and
		/// choice overrides call it without a null check, so it must be assigned before
		/// ParseSchemaSet starts; both public methods do this first.
		/// </summary>
		private XmlInstanceDataProvider instanceDataProvider;
        public ProjectVariablesGenerator(XmlSchemaSet schemaSet, bool includeRootElementInProjectVariables) : base(schemaSet)
        {
            // The property is static, so constructing another generator with a different flag
            // changes the behaviour of every existing generator too.
            ProjectVariablesGenerationData.IncludeRootElementInProjectVariable = includeRootElementInProjectVariables;
        }

		#region GenerateProjectVariables

		/// <summary>
		/// Generates project variables.
		/// </summary>
		/// <param name="xmlInstance">The xml instance.</param>
		/// <param name="startSchemaElementNameList">The start schema element name list.</param>
		/// <param name="localCulture">The local culture.</param>
		/// <returns>Returns generated project variables.</returns>
		public Dictionary<string, string> GenerateProjectVariables(XmlDocument xmlInstance, List<XmlQualifiedName> startSchemaElementNameList, CultureInfo localCulture)
		{
			if (xmlInstance == null)
			{
				throw new ArgumentNullException("xmlInstance");
			}

			if (startSchemaElementNameList == null)
			{
				throw new ArgumentNullException("startSchemaElementNameList");
			}

			// An empty list is treated as an error instead of producing an empty dictionary.
			if (startSchemaElementNameList.Count == 0)
			{
				throw new ApplicationException("Parameter startSchemaElementNameList is empty.");
			}

			if (localCulture == null)
			{
				throw new ArgumentNullException("localCulture");
			}

			#region Initialize instance data proxy

			// The provider is replaced on every call, so values always come from the document
			// passed to this call and not from an earlier one.
			this.instanceDataProvider = new XmlInstanceDataProvider(xmlInstance, localCulture);

			#endregion

			#region Generate project variables

			// One dictionary is shared by all start elements, so a name produced by a later start
			// element overwrites the value stored by an earlier one.
			Dictionary<string, string> projectVariablesDictionary = new Dictionary<string, string>();
			foreach (XmlQualifiedName startSchemaElementName in startSchemaElementNameList)
			{
				this.CollectProjectVariables(startSchemaElementName, projectVariablesDictionary);
			}

			#endregion

			return projectVariablesDictionary;
		}

		/// <summary>
		/// Generates project variables.
		/// </summary>
		/// <param name="xmlInstance">The XML instance.</param>
		/// <param name="startSchemaElementName">The start schema element name.</param>
		/// <param name="localCulture">The local culture.</param>
		/// <returns>Returns generated project variables.</returns>
		public Dictionary<string, string> GenerateProjectVariables(XmlDocument xmlInstance, XmlQualifiedName startSchemaElementName, CultureInfo localCulture)
		{
            if (xmlInstance == null)
			{
				throw new ArgumentNullException("xmlInstance");
			}

			if (startSchemaElementName == null)
			{
				throw new ArgumentNullException("startSchemaElementName");
			}

			// XmlQualifiedName equality compares both name and namespace, so only a name whose
			// name and namespace are both empty is rejected here.
			if (startSchemaElementName == XmlQualifiedName.Empty)
			{
				throw new ApplicationException("Parameter startSchemaElementName is empty.");
			}

			if (localCulture == null)
			{
				throw new ArgumentNullException("localCulture");
			}

			#region Initialize instance data proxy

			this.instanceDataProvider = new XmlInstanceDataProvider(xmlInstance, localCulture);
			
            #endregion			

            #region Generate project variables

            Dictionary<string, string> projectVariablesDictionary = new Dictionary<string, string>();
            this.CollectProjectVariables(startSchemaElementName, projectVariablesDictionary);

			#endregion

			return projectVariablesDictionary;
		}

        /// <summary>
        /// Collects project variables.
        /// </summary>
        /// <param name="startSchemaElementName">Name of the start schema element.</param>
        /// <param name="projectVarsDictionary">The project vars dictionary.</param>
        private void CollectProjectVariables(XmlQualifiedName startSchemaElementName, Dictionary<string, string> projectVarsDictionary)
        {
            // Parsing starts from "//" with instance index 1. When the root is not to be included,
            // ExcludeElementInLocationPath keeps the start element's name out of the path. The
            // flag is not copied into the data built for child elements, so only the start element
            // is affected.
            ProjectVariablesGenerationData data = new ProjectVariablesGenerationData()
            {
                ProjectVariablesDictionary = projectVarsDictionary,
                XPathLocationPath = "//",
                InstanceIndex = 1,
                ExcludeElementInLocationPath = !ProjectVariablesGenerationData.IncludeRootElementInProjectVariable
            };
            // The data is passed by reference, so the overrides share the dictionary set here
            // while each element level works on its own path.
            base.ParseSchemaSet(startSchemaElementName, ref data);
        }
		#endregion

		#region Protected methods

        protected override void ParseXmlSchemaElement(XmlSchemaElement schemaElement, ref ProjectVariablesGenerationData data)
        {            
            // The type is looked up from the schema set rather than read from the element, so
            // named and referenced types both resolve to the type actually used.
            XmlSchemaType schemaType = SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, schemaElement);
            
            if (schemaType == null)
            {
                SchemaParser2<ProjectVariablesGenerationData>.ThrowNullTypeException(schemaElement, data);
            }

            string prefix = this.GetNamespacePrefix(schemaElement.QualifiedName.Namespace);
            // A fresh data object carries the shared dictionary but gets its own path and index.
            // This lets children extend the path without changing the caller's path, which the
            // caller still needs for the next sibling.
            ProjectVariablesGenerationData clonedData = new ProjectVariablesGenerationData()
            {
                ProjectVariablesDictionary = data.ProjectVariablesDictionary,
            };

            if (schemaType != null)
            {
                // Simple types and built-in XML Schema types are single values, so the element
                // step gets no index and its content is parsed with index -1. For example, path
                // "//ns:Order[2]" with prefix "ns" and name "Id" gives "//ns:Order[2]/ns:Id".
                if ((schemaType is XmlSchemaSimpleType) || schemaType.QualifiedName.Namespace.Equals("http://www.w3.org/2001/XMLSchema"))
                {
                    // When the element is excluded, the path stays unchanged, for example "//", so
                    // children attach directly to the starting point.
                    clonedData.XPathLocationPath = (data.ExcludeElementInLocationPath) ? data.XPathLocationPath : BuildLocationPath(data.XPathLocationPath, prefix, schemaElement.Name, -1);                    
                    clonedData.InstanceIndex = -1;
                }
                else if (schemaType is XmlSchemaComplexType)
                {
                    XmlSchemaComplexType complexType = schemaType as XmlSchemaComplexType;
                    // Simple content is text with attributes. The element step is indexed with the
                    // caller's instance index, but its attributes and text take no further index.
                    if (complexType.ContentModel is XmlSchemaSimpleContent)
                    {
                        clonedData.XPathLocationPath = (data.ExcludeElementInLocationPath) ? data.XPathLocationPath : BuildLocationPath(data.XPathLocationPath, this.GetNamespacePrefix(schemaElement.QualifiedName.Namespace), schemaElement.Name, data.InstanceIndex);
                        clonedData.InstanceIndex = -1;
                    }
                    else
                    {                        
                        // An element with complex content keeps the caller's index in its own step
                        // and passes that index on to its content.
                        clonedData.XPathLocationPath = (data.ExcludeElementInLocationPath) ? data.XPathLocationPath : BuildLocationPath(data.XPathLocationPath, this.GetNamespacePrefix(schemaElement.QualifiedName.Namespace), schemaElement.Name, data.InstanceIndex);
                        clonedData.InstanceIndex = data.InstanceIndex;
                    }
                }
            }

            base.ParseXmlSchemaElement(schemaElement, ref clonedData);
        }

        protected override void ParseXmlSchemaAttribute(XmlSchemaAttribute schemaAttribute, ref ProjectVariablesGenerationData data)
		{            
			string prefix = this.GetNamespacePrefix(schemaAttribute.QualifiedName.Namespace);
			// Attributes are never indexed. Path "//ns:Order[1]" with no prefix and name "Id"
			// gives "//ns:Order[1]/@Id"; with prefix "x" it gives "//ns:Order[1]/@x:Id".
			string xpathLocationPath = BuildLocationPathForAttribute(data.XPathLocationPath, prefix, schemaAttribute.QualifiedName.Name);

            // Index -1 marks the attribute's type as a single value, so nothing below it adds an
            // index.
            ProjectVariablesGenerationData clonedData = new ProjectVariablesGenerationData()
            {
                ProjectVariablesDictionary = data.ProjectVariablesDictionary,
                XPathLocationPath = xpathLocationPath,
                InstanceIndex = -1,
            };
            base.ParseXmlSchemaAttribute(schemaAttribute, ref clonedData);
        }

        protected override void ParseXmlSchemaSimpleType(XmlSchemaSimpleType simpleType, ref ProjectVariablesGenerationData data)
        {
			#region Read instance data

			// If no provider is set, the variable is still recorded, with an empty value.
			string projectVariableValue = string.Empty;
			if (this.instanceDataProvider != null)
			{
                // The type code is passed so the provider can read the value according to its
                // schema type, using the culture it was given.
                XmlTypeCode xmlTypeCode = SchemaUtilities.GetTypeCodeFromSimpleType(simpleType);

                projectVariableValue = this.instanceDataProvider.GetValue(data.XPathLocationPath, xmlTypeCode);
			}


			#endregion
            
            // The name is derived from the full path. For example, "//ns:Order[1]/ns:Id" becomes
            // "ns:Order[1].ns:Id", so each instance gets its own name.
            string projectVariable = GenerateProjectVariable(data.XPathLocationPath);
            UpdateProjectVariablesDictionary(ref data, projectVariable, projectVariableValue);

            base.ParseXmlSchemaSimpleType(simpleType, ref data);
        }

        protected override void ParseSchemaChoice(XmlSchemaChoice xmlSchemaChoice, ref ProjectVariablesGenerationData data)
		{
			// Only the first item of the choice is followed, whatever the instance actually
			// contains. A choice with no items produces no variables.
			if (xmlSchemaChoice.Items.Count > 0)
			{                
                XmlSchemaObject firstPossibility = xmlSchemaChoice.Items[0];
                if (firstPossibility is XmlSchemaElement)
				{
					#region Schema element
					
                    
					XmlSchemaElement schemaElement = firstPossibility as XmlSchemaElement;
                    // A reference is replaced by the global element it names, so its real name,
                    // namespace and type are used.
                    schemaElement = (schemaElement.RefName != XmlQualifiedName.Empty) ? SchemaUtilities.GetSchemaElementFromSchemaSet(this.schemaSet, schemaElement.RefName) : schemaElement;
                    string prefix = this.GetNamespacePrefix(schemaElement.QualifiedName.Namespace);

                    // The path for counting has no index, so the provider counts every instance of
                    // this element under the current parent path.
                    string xpath = BuildLocationPath(data.XPathLocationPath, prefix, schemaElement.Name, -1);
                    int elementCount;
                    if (SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, schemaElement) is XmlSchemaComplexType)
                    {                        
                        // A result of -1 is replaced by the DeafultUnboundedValue constant, so the
                        // loop runs that many times instead of running zero times.
                        elementCount = this.instanceDataProvider.GetInstanceCount(xpath);
                        elementCount = elementCount == -1 ? ProjectVariablesGenerationData.DeafultUnboundedValue : elementCount;
                    }
                    else
                    {
                        // Non-complex elements are parsed exactly once. Their value is read from
                        // the unindexed path.
                        elementCount = 1;
                    }
					// A count of 0 skips the element entirely. Each pass writes the 1-based
					// position into the caller's data, matching XPath positions, which
					// ParseXmlSchemaElement then puts into the path. After the loop, the caller's
					// InstanceIndex keeps the last value written.
					for (int i = 0; i < elementCount; i++)
					{
						data.InstanceIndex = i + 1;
						this.ParseXmlSchemaElement(schemaElement, ref data);
					}
					#endregion
				}
				else if (firstPossibility is XmlSchemaGroupRef)
				{
					#region Schema Group Ref

					this.ParseSchemaGroupRef(firstPossibility as XmlSchemaGroupRef, ref data);

					#endregion
				}
				else if (firstPossibility is XmlSchemaChoice)
				{
					#region Schema choice

					this.ParseSchemaChoice(firstPossibility as XmlSchemaChoice, ref data);

					#endregion
				}
                else if (firstPossibility is XmlSchemaSequence)
                {
                    #region Schema sequence

                    this.ParseSchemaSequence(firstPossibility as XmlSchemaSequence, ref data);

                    #endregion
                }
			}
		}


        protected override void ParseSchemaSequence(XmlSchemaSequence sequence, ref ProjectVariablesGenerationData data)
		{
			// Items are handled in schema order. Because later writes to the same name overwrite
			// earlier ones, the last item that yields a given path decides its value.
			foreach (XmlSchemaObject xmlSchemaObject in sequence.Items)
			{                
				if (xmlSchemaObject is XmlSchemaElement)
				{
                    #region Parse element instance

					#region Read ref. element
					XmlSchemaElement schemaElement = xmlSchemaObject as XmlSchemaElement;
                    // The resolved element is used for path, type and count, while the original
                    // local declaration is used only to detect the reference.
                    XmlSchemaElement refSchemaElement = (schemaElement.RefName != XmlQualifiedName.Empty) ? SchemaUtilities.GetSchemaElementFromSchemaSet(this.schemaSet, schemaElement.RefName) : schemaElement;                                                            
                    #endregion
					                    
                    string prefix = this.GetNamespacePrefix(refSchemaElement.QualifiedName.Namespace);
                    string refSchemaElementXPath = BuildLocationPath(data.XPathLocationPath, prefix, refSchemaElement.Name, -1);
                    XmlSchemaType currentSchemaElementType  = SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, refSchemaElement);
                    
                    if (currentSchemaElementType == null)
                    {
                        // The type check uses the resolved element, so the error identifies the
                        // global element that has no type.
                        SchemaParser2<ProjectVariablesGenerationData>.ThrowNullTypeException(refSchemaElement, data);
                    }
                    
                    int elementCount;
					if (currentSchemaElementType is XmlSchemaComplexType)
					{
                        // For example, if the provider finds three "ns:Line" elements under
                        // "//ns:Order[1]", the loop below parses them as instances 1, 2 and 3.
                        elementCount = this.instanceDataProvider.GetInstanceCount(refSchemaElementXPath);
                        elementCount = elementCount == -1 ? ProjectVariablesGenerationData.DeafultUnboundedValue : elementCount;
					}
                    else
                    {
                        elementCount = 1;
                    }

					for (int i = 0; i < elementCount; i++)
					{
						data.InstanceIndex = i + 1;
						this.ParseXmlSchemaElement(refSchemaElement, ref data);
					}
                    #endregion 
				}
				else if (xmlSchemaObject is XmlSchemaGroupRef)
				{
                    #region Parse Schema Group Ref
                    
					this.ParseSchemaGroupRef(xmlSchemaObject as XmlSchemaGroupRef, ref data);					
                    #endregion 
				}
				else if (xmlSchemaObject is XmlSchemaChoice)
				{
                    #region Schema choice
                    
					this.ParseSchemaChoice(xmlSchemaObject as XmlSchemaChoice, ref data);
                    #endregion
				}
                else if (xmlSchemaObject is XmlSchemaSequence)
                {
                    #region Schema sequence
                    
                    this.ParseSchemaSequence(xmlSchemaObject as XmlSchemaSequence, ref data);
                    #endregion
                }
                else if (xmlSchemaObject is XmlSchemaAny)
                {
                    #region Schema any
                    
                    this.ParseXmlSchemaAny(xmlSchemaObject as XmlSchemaAny, ref data);
                    #endregion
                }
                else
                {
                    // Any other item kind is only written to the console and produces no
                    // variables.
                    Console.WriteLine(xmlSchemaObject.ToString());
                    // this should not be possible - validated in the schema
                }
			}
		}

        protected override void ParseXmlSchemaAll(XmlSchemaAll xmlSchemaAll, ref ProjectVariablesGenerationData data)
        {            
            // Only element items are handled here. Other item kinds in an all group are skipped
            // without notice.
            foreach (XmlSchemaObject xmlSchemaObject in xmlSchemaAll.Items)
            {
                if (xmlSchemaObject is XmlSchemaElement)
                {
                    #region Parse element instance

                    #region Read ref. element

                    // As in a sequence, a reference is resolved first so that the path, type and
                    // count use the referenced element's own name and namespace.
                    XmlSchemaElement refSchemaElement = xmlSchemaObject as XmlSchemaElement;
                    refSchemaElement = (refSchemaElement.RefName != XmlQualifiedName.Empty) ? SchemaUtilities.GetSchemaElementFromSchemaSet(this.schemaSet, refSchemaElement.RefName) : refSchemaElement;
                    #endregion
                    
                    XmlSchemaType refSchemaElementType = SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, refSchemaElement);
                    
                    if (refSchemaElementType == null)
                    {
                        SchemaParser2<ProjectVariablesGenerationData>.ThrowNullTypeException(refSchemaElement, data);
                    }
                    
                    string prefix = this.GetNamespacePrefix(refSchemaElement.QualifiedName.Namespace);
                    string refSchemaElementXPath = BuildLocationPath(data.XPathLocationPath, prefix, refSchemaElement.Name, -1);
                    

                    int elementCount;
                    if (refSchemaElementType is XmlSchemaComplexType)
                    {
                        // Same counting rule as in a sequence: -1 becomes DeafultUnboundedValue,
                        // and 0 skips the element.
                        elementCount = this.instanceDataProvider.GetInstanceCount(refSchemaElementXPath);
                        elementCount = elementCount == -1 ? ProjectVariablesGenerationData.DeafultUnboundedValue : elementCount;
                    }
                    else
                    {
                        elementCount = 1;
                    }

                    for (int i = 0; i < elementCount; i++)
                    {
                        data.InstanceIndex = i + 1;
                        this.ParseXmlSchemaElement(refSchemaElement, ref data);
                    }
                    #endregion
                }                
            }            
        }

		protected override void ParseXmlSchemaAny(XmlSchemaAny anyElement, ref ProjectVariablesGenerationData data)
		{
            string xpath;
            // A wildcard is read from its parent's path with the last index removed. For example,
            // "//ns:Order[1]/ns:Ext[2]" becomes "//ns:Order[1]/ns:Ext", because the last '['
            // starts the trailing "[2]".
            if (data.XPathLocationPath.EndsWith("]"))
            {
                int indexOfBracket = data.XPathLocationPath.LastIndexOf('[');
                // If the path ends with "]" but contains no "[", it is used unchanged.
                xpath = (indexOfBracket != -1) ? data.XPathLocationPath.Remove(indexOfBracket, data.XPathLocationPath.Length - indexOfBracket) : data.XPathLocationPath;
            }
            else
            {
                xpath = data.XPathLocationPath;
            }

            string projectVariable = GenerateProjectVariable(xpath);
                        
			#region Read instance data

			string projectVariableValue = string.Empty;
			if (this.instanceDataProvider != null)
			{
                // Wildcard content has no schema type, so it is read as a string.
                projectVariableValue = this.instanceDataProvider.GetValue(xpath, XmlTypeCode.String);
			}            
			#endregion
            
            // The base wildcard handling is not called, so nothing below the wildcard is parsed.
            UpdateProjectVariablesDictionary(ref data, projectVariable, projectVariableValue);

        }

        #endregion
        #region Private methods
        /// <summary>
        /// Joins one element step onto a path. The starting "//" gets no extra slash, so "//" plus
        /// prefix "ns" and name "Order" with index 1 gives "//ns:Order[1]". A longer path such as
        /// "//ns:Order[1]" gets "/" before the next step. Index -1 means no index is added.
        /// </summary>
        private static string BuildLocationPath(string cumelativePrefixLocation, string prefix, string elementName, int instanceIndex)
        {
            string instance = String.Empty;

            if (!cumelativePrefixLocation.Equals("//"))
            {
                cumelativePrefixLocation = String.Format("{0}/", cumelativePrefixLocation);
            }

            // An empty prefix is left out, so elements in a namespace without a prefix appear by
            // name only.
            if (!String.IsNullOrEmpty(prefix))
            {
                prefix = String.Format("{0}:", prefix);
            }

            if (instanceIndex != -1)
            {
                instance = String.Format("[{0}]", instanceIndex);
            }

            return String.Format("{0}{1}{2}{3}", cumelativePrefixLocation, prefix, elementName, instance);
        }

        private static string BuildLocationPathForAttribute(string cumelativePrefixLocation, string prefix, string elementName)
        {
            // Allways without instance index
            if (!cumelativePrefixLocation.Equals("//"))
            {
                cumelativePrefixLocation = String.Format("{0}/", cumelativePrefixLocation);
            }

            // The "@" goes at the front of the prefix when there is one, or at the front of the
            // name otherwise, so it always appears exactly once before the attribute step.
            if (!String.IsNullOrEmpty(prefix))
            {
                prefix = String.Format("@{0}:", prefix);
            }
            else
            {
                elementName = String.Format("@{0}", elementName);
            }

            return String.Format("{0}{1}{2}", cumelativePrefixLocation, prefix, elementName);
        }

        private static string GenerateProjectVariable(string locationPath)
        {
            string projectVariable = locationPath.Replace("//", String.Empty);
            projectVariable = projectVariable.Replace("/", ".");
            return projectVariable;
        }

        private static void UpdateProjectVariablesDictionary(ref ProjectVariablesGenerationData data, string projectVariable, string projectVariableValue)
        {
            // Last write wins. The dictionary was created without a comparer, so names are
            // compared ordinally and case-sensitively, and names differing only in case are stored
            // as separate entries.
            if (data.ProjectVariablesDictionary.ContainsKey(projectVariable) == true)
            {
				data.ProjectVariablesDictionary[projectVariable] = projectVariableValue;
            }
			else
			{
				data.ProjectVariablesDictionary.Add(projectVariable, projectVariableValue);
			}
        }
	

		#endregion
	}
}
