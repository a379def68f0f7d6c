using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;


namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    /// <summary>
    /// Making recursive navigation persists session state, which is then transfered between methods 
    /// </summary>
    public class XmlInstanceGenerationData
    {
        /// <summary>
        /// project ParentNode that is XmlElement or XmlAttribute
        /// </summary>
        public XmlNode ParentNode;

        /// <summary>
        /// CumulativePrefix is a string containing all project variable previx path from first schema to current depth recursive call.
        /// </summary>
        public string CumelativePrefix = string.Empty;

        /// <summary>
        /// The default index of parsed schema. The default should be '1', because XPath indexes start with '1'. Value '1' means first occurence of the element ex. element[1], element
        /// </summary>
        public int InstanceIndex;

        /// <summary>
        /// Copied from the schema element so that an element whose simple content ends up empty can
        /// be marked xsi:nil="true".
        /// </summary>
        public bool IsElementNillable;

        /// <summary>
        /// Exclude CumulativePrefix in current recursive depth level.
        /// </summary>
        public bool ExcludeCurrentElementInCumelativePath;

        /// <summary>
        /// Project variables root element, if it exists.
        /// </summary>
        public static bool ProjectVariablesContainRootElement;

        /// <summary>
        /// Lists currecnt recursive parse summary data.
        /// </summary>
        public override string ToString()
        {
            // Shows "null reference" when no parent node is set, so this method never throws on a
            // fresh instance.
            var parentNodeName = null != this.ParentNode ? string.Format("{0}:{1}", this.ParentNode.NamespaceURI, this.ParentNode.Name) : "null reference";
            return string.Format("The instance of: {0} has the data, parent node:{1}, cumelative prefix: {2}, instance Index: {3}.", GetType().Name, parentNodeName, this.CumelativePrefix, this.InstanceIndex);
        }
    }

    /// <summary>
    /// http://www.w3.org/2001/XMLSchema-instance
    /// </summary>
    public class XmlInstanceGenerator : SchemaParser2<XmlInstanceGenerationData>
    {
        #region Fields

        private ProjectDataProvider dataProvider;

        private bool projectVariablesContainRootElement;

        #endregion Fields
        #region CTORS

        public XmlInstanceGenerator(XmlSchemaSet schemaSet, bool projectVariableContainsRootElementName)
            : base(schemaSet)
        {
            this.dataProvider = null;
            // This flag is static, so it is shared by every generator in the process, and each new
            // generator overwrites it. Each generator keeps its own copy, which decides whether the
            // first element is written into the data key paths.
            XmlInstanceGenerationData.ProjectVariablesContainRootElement = projectVariableContainsRootElementName;
            this.projectVariablesContainRootElement = projectVariableContainsRootElementName;
        }

        #endregion CTORS

        #region Public Methods

        /// <summary>
        /// Generates XmDocument xml instance with project data variables.
        /// </summary>
        /// <param name="projectDataDictionary">Prefilled project data</param>
        /// <param name="cultureInfo">Culture</param>
        /// <param name="startSchemaElementName">XmlQualifiedName Name and Namespace if element name</param>
        /// <param name="rootXmlElementName">XmlQualifiedName Name and Namespace for root element name</param>
        /// <returns>XmlDocument of Prefilled Xml Instance</returns>
        public XmlDocument GeneratePrefilledXmlInstance(IDictionary<string, string> projectDataDictionary, CultureInfo cultureInfo, XmlQualifiedName startSchemaElementName, XmlQualifiedName rootXmlElementName)
        {
            if (projectDataDictionary == null)
            {
                throw new ArgumentNullException("projectDataDictionary");
            }

            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            if (rootXmlElementName == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            if (startSchemaElementName == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("startSchemaElementName");
            }

            XmlDocument xInstance = this.CreateXmlDocumetWithDefaults(rootXmlElementName, null);
            var projectRootNode = xInstance.DocumentElement;
            // The provider stays on this generator after the call returns, until a later generate
            // call on the same object replaces or clears it.
            this.dataProvider = new ProjectDataProvider(projectDataDictionary, cultureInfo);
            this.GenerateXmlInstance(startSchemaElementName, projectRootNode);
            return xInstance;
        }

        /// <summary>
        /// Generates XmDocument xml instance with project data variables.
        /// </summary>
        /// <param name="projectDataDictionary">Prefilled project data</param>
        /// <param name="cultureInfo">Culture</param>
        /// <param name="startSchemaElementName">XmlQualifiedName Name and Namespace if element name</param>
        /// <returns>XmlDocument of Prefilled Xml Instance</returns>
        public XmlDocument GeneratePrefilledXmlInstance(IDictionary<string, string> projectDataDictionary, CultureInfo cultureInfo, XmlQualifiedName startSchemaElementName)
        {
            if (projectDataDictionary == null)
            {
                throw new ArgumentNullException("projectDataDictionary");
            }

            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            if (startSchemaElementName == null)
            {
                throw new ArgumentNullException("startSchemaElementName");
            }

            // The root equals the start element, so the first element is merged into the root
            // instead of being nested under a copy of itself.
            return this.GeneratePrefilledXmlInstance(projectDataDictionary, cultureInfo, startSchemaElementName, startSchemaElementName);
        }

        /// <summary>
        /// Generates XmDocument xml instance with project data variables.
        /// </summary>
        /// <param name="projectDataDictionary">Prefilled project data</param>
        /// <param name="cultureInfo">Culture</param>
        /// <param name="startSchemaElementName">XmlQualifiedName Name and Namespace if element name</param>
        /// <param name="rootXmlElementName">XmlQualifiedName Name and Namespace for root element name</param>
        /// <param name="processingInstructions">XML Instance processing instructions</param>
        /// <returns>XmlDocument of Prefilled Xml Instance</returns>
        public XmlDocument GeneratePrefilledXmlInstance(IDictionary<string, string> projectDataDictionary, CultureInfo cultureInfo, XmlQualifiedName startSchemaElementName, XmlQualifiedName rootXmlElementName, List<XmlProcessingInstruction> processingInstructions)
        {
            if (projectDataDictionary == null)
            {
                throw new ArgumentNullException("projectDataDictionary");
            }

            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            if (rootXmlElementName == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            if (startSchemaElementName == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("startSchemaElementName");
            }

            XmlDocument xInstance = this.CreateXmlDocumetWithDefaults(rootXmlElementName, processingInstructions);
            var projectRootNode = xInstance.DocumentElement;
            this.dataProvider = new ProjectDataProvider(projectDataDictionary, cultureInfo);
            this.GenerateXmlInstance(startSchemaElementName, projectRootNode);
            return xInstance;
        }

        /// <summary>
        /// Generates XmDocument xml instance with project data variables from XmlSchemaSet.
        /// </summary>
        /// <param name="projectDataDictionary">Prefilled project data</param>
        /// <param name="cultureInfo">Culture</param>
        /// <param name="startSchemaElementNameList">XmlQualifiedName Name and Namespace if element name</param>
        /// <param name="rootXmlElementName">XmlQualifiedName Name and Namespace for root element name</param>
        /// <returns>XmlDocument Generated Xml Instance</returns>
        public XmlDocument GeneratePrefilledXmlInstance(IDictionary<string, string> projectDataDictionary, CultureInfo cultureInfo, List<XmlQualifiedName> startSchemaElementNameList, XmlQualifiedName rootXmlElementName)
        {
            if (projectDataDictionary == null)
            {
                throw new ArgumentNullException("projectDataDictionary");
            }

            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            if (rootXmlElementName == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            if (startSchemaElementNameList == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("startSchemaElementNameList");
            }

            return this.GeneratePrefilledXmlInstance(projectDataDictionary, cultureInfo, startSchemaElementNameList, rootXmlElementName, null);
        }

        /// <summary>
        /// Generates XmDocument xml instance with project data variables.
        /// </summary>
        /// <param name="projectDataDictionary">Prefilled project data</param>
        /// <param name="cultureInfo">Culture</param>
        /// <param name="startSchemaElementNamesList">XmlQualifiedName Name and Namespace if element name</param>
        /// <param name="rootXmlElementName">XmlQualifiedName Name and Namespace for root element name</param>
        /// <param name="processingInstructions">XML Instance processing instructions</param>
        /// <returns>XmlDocument of Prefilled Xml Instance</returns>
        public XmlDocument GeneratePrefilledXmlInstance(IDictionary<string, string> projectDataDictionary, CultureInfo cultureInfo, List<XmlQualifiedName> startSchemaElementNamesList, XmlQualifiedName rootXmlElementName, List<XmlProcessingInstruction> processingInstructions)
        {
            if (projectDataDictionary == null)
            {
                throw new ArgumentNullException("projectDataDictionary");
            }

            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            if (rootXmlElementName == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            if (startSchemaElementNamesList == null || rootXmlElementName == XmlQualifiedName.Empty)
            {
                throw new ArgumentNullException("startSchemaElementNamesList");
            }

            var xInstance = this.CreateXmlDocumetWithDefaults(rootXmlElementName, processingInstructions);
            var projectRootNode = xInstance.DocumentElement;
            this.dataProvider = new ProjectDataProvider(projectDataDictionary, cultureInfo);
            // Every start element is appended under the one shared root, in list order.
            foreach (var elementName in startSchemaElementNamesList)
            {
                this.GenerateXmlInstance(elementName, projectRootNode);
            }

            return xInstance;
        }

        /// <summary>
        /// Generates Prefilled Xml Instance form parsed startSchemaElementName Element Defintion, without data for the project.
        /// </summary>
        /// <param name="startSchemaElementName">XmlQualifiedName for start searching</param>
        /// <param name="rootXmlElementName">XmlQualifiedName root xml element</param>
        /// <param name="processingInstructions">XML Instance processing instructions</param>
        /// <returns>XmlDocument Xml instance</returns>
        public XmlDocument GenerateEmptyXmlInstance(XmlQualifiedName startSchemaElementName, XmlQualifiedName rootXmlElementName, List<XmlProcessingInstruction> processingInstructions)
        {
            if (startSchemaElementName == null)
            {
                throw new ArgumentNullException("startSchemaElementName");
            }

            if (rootXmlElementName == null)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            var xInstance = this.CreateXmlDocumetWithDefaults(rootXmlElementName, processingInstructions);
            var projectRootNode = xInstance.DocumentElement;
            this.dataProvider = null;
            this.GenerateXmlInstance(startSchemaElementName, projectRootNode);
            return xInstance;
        }

        /// <summary>
        /// Generates Prefilled Xml Instance form parsed startSchemaElementName Element Defintion, without data for the project.
        /// </summary>
        /// <param name="startSchemaElementName">XmlQualifiedName for start searching</param>
        /// <returns>XmlDocument Xml instance</returns>
        public XmlDocument GenerateEmptyXmlInstance(XmlQualifiedName startSchemaElementName)
        {
            if (startSchemaElementName == null)
            {
                throw new ArgumentNullException("startSchemaElementName");
            }

            return this.GenerateEmptyXmlInstance(startSchemaElementName, startSchemaElementName, null);
        }

        /// <summary>
        /// Generates Prefilled Xml Instance form parsed startSchemaElementName Element Defintion, without data for the project.
        /// </summary>
        /// <param name="startSchemaElementName">XmlQualifiedName for start searching</param>
        /// <param name="rootXmlElementName">XmlQualifiedName root xml element</param>
        /// <returns>XmlDocument Xml instance</returns>
        public XmlDocument GenerateEmptyXmlInstance(XmlQualifiedName startSchemaElementName, XmlQualifiedName rootXmlElementName)
        {
            if (startSchemaElementName == null)
            {
                throw new ArgumentNullException("startSchemaElementName");
            }

            if (rootXmlElementName == null)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            return this.GenerateEmptyXmlInstance(startSchemaElementName, rootXmlElementName, null);
        }

        /// <summary>
        /// Generates Prefilled Xml Instance form parsed startSchemaElementName Element Defintion, without data for the project.
        /// </summary>
        /// <param name="startSchemaElementNameList">XmlQualifiedName for start searching</param>
        /// <param name="rootXmlElementName">XmlQualifiedName root xml element</param>
        /// <param name="processingInstructions">XML Instance processing instructions</param>
        /// <returns>XmlDocument Xml instance</returns>
        public XmlDocument GenerateEmptyXmlInstance(List<XmlQualifiedName> startSchemaElementNameList, XmlQualifiedName rootXmlElementName, List<XmlProcessingInstruction> processingInstructions)
        {
            if (startSchemaElementNameList == null)
            {
                throw new ArgumentNullException("startSchemaElementNameList");
            }

            if (rootXmlElementName == null)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            var xInstance = this.CreateXmlDocumetWithDefaults(rootXmlElementName, processingInstructions);
            var projectRootNode = xInstance.DocumentElement;
            // With no data provider, only the structure is built: simple values stay empty and
            // nillable elements are marked nil.
            this.dataProvider = null;
            foreach (var schemaElement in startSchemaElementNameList)
            {
                this.GenerateXmlInstance(schemaElement, projectRootNode);
            }

            return xInstance;
        }

        /// <summary>
        /// Generates Prefilled Xml Instance form parsed startSchemaElementName Element Defintion, without data for the project.
        /// </summary>
        /// <param name="startSchemaElementNameList">XmlQualifiedName for start searching</param>
        /// <param name="rootXmlElementName">XmlQualifiedName root xml element</param>
        /// <returns>XmlDocument Xml instance</returns>
        public XmlDocument GenerateEmptyXmlInstance(List<XmlQualifiedName> startSchemaElementNameList, XmlQualifiedName rootXmlElementName)
        {
            if (startSchemaElementNameList == null)
            {
                throw new ArgumentNullException("startSchemaElementNameList");
            }

            if (rootXmlElementName == null)
            {
                throw new ArgumentNullException("rootXmlElementName");
            }

            return this.GenerateEmptyXmlInstance(startSchemaElementNameList, rootXmlElementName, null);
        }

        #endregion Public Methods

        protected override void ParseXmlSchemaElement(XmlSchemaElement schemaElement, ref XmlInstanceGenerationData data)
        {
            string namespacePrefix = this.GetNamespacePrefix(schemaElement.QualifiedName.Namespace);
            XmlNode childNode = data.ParentNode.OwnerDocument.CreateElement(namespacePrefix, schemaElement.QualifiedName.Name, schemaElement.QualifiedName.Namespace);
            // A child with the same prefixed name as its parent reuses the parent node. This stops
            // the start element from being nested inside a root of the same name.
            if (childNode.Name != data.ParentNode.Name)
            {
                data.ParentNode.AppendChild(childNode);
            }
            else
            {
                // root node may be inserted twice.
                childNode = data.ParentNode;
            }

            // A new state object is made for each element, so InstanceIndex starts at 0 and the
            // exclude flag is false below this level. Only the first level can be left out of the
            // path.
            var xmlInstanceData = new XmlInstanceGenerationData() { ParentNode = childNode, IsElementNillable = schemaElement.IsNillable };

            //We must find Complex or Simple type, because anonymous element does not exist!
            var type = SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, schemaElement);
            if (null == type)
            {
                ThrowNullTypeException(schemaElement, data);
            }

            if (type is XmlSchemaComplexType)
            {
                // Complex elements carry their instance index in the path, while simple ones do
                // not. For example, an a:Order at index 2 holding a:Qty gives "a:Order[2]" and
                // then "a:Order[2].a:Qty".
                xmlInstanceData.CumelativePrefix = ((data.ExcludeCurrentElementInCumelativePath) ? data.CumelativePrefix : XmlInstanceGenerator.BuildCumelativeString(data.CumelativePrefix, namespacePrefix, schemaElement.QualifiedName.Name, data.InstanceIndex));
            }
            else if (type is XmlSchemaSimpleType)
            {
                xmlInstanceData.CumelativePrefix = ((data.ExcludeCurrentElementInCumelativePath) ? data.CumelativePrefix : XmlInstanceGenerator.BuildCumelativeString(data.CumelativePrefix, namespacePrefix, schemaElement.QualifiedName.Name, -1));
            }
            else
            {
                // Special case for Any
                if (schemaElement.SchemaTypeName.Namespace == "http://www.w3.org/2001/XMLSchema")
                {
                    // Elements whose type is a built-in XSD type get an unindexed path, like
                    // simple types. Any other unresolved type leaves the path empty.
                    xmlInstanceData.CumelativePrefix = ((data.ExcludeCurrentElementInCumelativePath) ? data.CumelativePrefix : XmlInstanceGenerator.BuildCumelativeString(data.CumelativePrefix, namespacePrefix, schemaElement.QualifiedName.Name, -1));
                }
            }
            // The base walk continues with the child's state, not the caller's, so the caller's
            // path and index are left unchanged.
            base.ParseXmlSchemaElement(schemaElement, ref xmlInstanceData);
        }

        protected override void ParseSchemaChoice(XmlSchemaChoice xmlSchemaChoice, ref XmlInstanceGenerationData data)
        {
            // Only the first item of a choice is generated; the other branches never appear in the
            // output.
            if (xmlSchemaChoice.Items.Count > 0)
            {
                var schemaObject = xmlSchemaChoice.Items[0];
                if (schemaObject is XmlSchemaElement)
                {
                    var schemaElement = schemaObject as XmlSchemaElement;
                    var element = schemaElement.RefName != XmlQualifiedName.Empty ? SchemaUtilities.GetSchemaElementFromSchemaSet(this.schemaSet, schemaElement.RefName) : schemaElement;

                    // on choice sequences use first element only! all other will be ignored.
                    uint maxInstances;
                    // Both inline and named complex types may repeat; simple elements are
                    // generated once.
                    if (SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, element) is XmlSchemaComplexType)
                    {
                        maxInstances = this.GetMaxInstanceCount(schemaElement, data.CumelativePrefix);
                    }
                    else
                    {
                        maxInstances = 1;
                    }

                    for (int i = 0; i < maxInstances; i++)
                    {
                        // InstanceIndex is written into the caller's shared state, which the
                        // nested element call then reads, so the instances are numbered 1, 2 and
                        // so on.
                        data.InstanceIndex = i + 1;
                        this.ParseXmlSchemaElement(element, ref data);
                    }

                    return;
                }
                else if (schemaObject is XmlSchemaGroupRef)
                {
                    this.ParseSchemaGroupRef(schemaObject as XmlSchemaGroupRef, ref data);
                    return;
                }
                else if (schemaObject is XmlSchemaChoice)
                {
                    this.ParseSchemaChoice(schemaObject as XmlSchemaChoice, ref data);
                    return;
                }
                else if (schemaObject is XmlSchemaSequence)
                {
                    this.ParseSchemaSequence(schemaObject as XmlSchemaSequence, ref data);
                    return;
                }
            }
        }

        protected override void ParseSchemaSequence(XmlSchemaSequence sequence, ref XmlInstanceGenerationData data)
        {
            foreach (var item in sequence.Items)
            {
                if (item is XmlSchemaElement)
                {
                    var ele = item as XmlSchemaElement;
                    // A reference is resolved to its global declaration to find the type, but the
                    // occurrence count is read from the referencing particle, which carries
                    // minOccurs and maxOccurs.
                    var element = ele.RefName != XmlQualifiedName.Empty ? SchemaUtilities.GetSchemaElementFromSchemaSet(this.schemaSet, ele.RefName) : ele;
                    var type = SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, element);
                    if (null == type)
                    {
                        ThrowNullTypeException(element, data);
                    }

                    uint maxInstances;
                    if (type is XmlSchemaComplexType)
                    {
                        maxInstances = this.GetMaxInstanceCount(ele, data.CumelativePrefix);
                    }
                    else
                    {
                        maxInstances = 1;
                    }

                    // The count is unsigned and is widened to long so the comparison with the int
                    // counter stays correct.
                    for (int i = 0; i < (long)maxInstances; i++)
                    {
                        data.InstanceIndex = i + 1;
                        this.ParseXmlSchemaElement(element, ref data);
                    }
                }
                else if (item is XmlSchemaGroupRef)
                {
                    this.ParseSchemaGroupRef(item as XmlSchemaGroupRef, ref data);
                }
                else if (item is XmlSchemaChoice)
                {
                    this.ParseSchemaChoice(item as XmlSchemaChoice, ref data);
                }
                else if (item is XmlSchemaSequence)
                {
                    this.ParseSchemaSequence(item as XmlSchemaSequence, ref data);
                }
                else if (item is XmlSchemaAny)
                {
                    this.ParseXmlSchemaAny(item as XmlSchemaAny, ref data);
                }
                else
                {
                    Console.WriteLine(item.ToString());
                }
            }
        }

        protected override void ParseXmlSchemaAny(XmlSchemaAny anyElement, ref XmlInstanceGenerationData data)
        {
            string cumelativePath;
            // The trailing instance index is removed so that wildcard content is looked up under
            // the bare path. For example, "a:Order[2]" becomes "a:Order".
            if (data.CumelativePrefix.EndsWith("]"))
            {
                int index = data.CumelativePrefix.LastIndexOf('[');
                cumelativePath = (index != -1) ? data.CumelativePrefix.Remove(index, data.CumelativePrefix.Length - index) : data.CumelativePrefix;
            }
            else
            {
                cumelativePath = data.CumelativePrefix;
            }

            if (null != this.dataProvider)
            {
                var anyVariableValue = this.dataProvider.GetProjectVariableValue(cumelativePath, System.Xml.Schema.XmlTypeCode.String);
                // The value is assigned as InnerXml, so it must be a well-formed XML fragment. It
                // replaces any content the parent node already has.
                data.ParentNode.InnerXml = anyVariableValue;
            }
        }

        protected override void ParseXmlSchemaAll(XmlSchemaAll xmlSchemaAll, ref XmlInstanceGenerationData data)
        {
            foreach (var item in xmlSchemaAll.Items)
            {
                if (item is XmlSchemaElement)
                {
                    var ele = item as XmlSchemaElement;
                    var element = ele.RefName != XmlQualifiedName.Empty ? SchemaUtilities.GetSchemaElementFromSchemaSet(this.schemaSet, ele.RefName) : ele;
                    var type = SchemaUtilities.GetSchemaTypeFromElement(this.schemaSet, element);
                    if (null == type)
                    {
                        ThrowNullTypeException(element, data);
                    }

                    uint maxInstances;
                    if (type is XmlSchemaComplexType)
                    {
                        maxInstances = this.GetMaxInstanceCount(ele, data.CumelativePrefix);
                    }
                    else
                    {
                        maxInstances = 1;
                    }

                    for (int i = 0; i < (long)maxInstances; i++)
                    {
                        data.InstanceIndex = i + 1;
                        this.ParseXmlSchemaElement(element, ref data);
                    }
                }
            }
        }

        protected override void ParseXmlSchemaAttribute(XmlSchemaAttribute attribute, ref XmlInstanceGenerationData data)
        {
            string namespacePrefix = this.GetNamespacePrefix(attribute.QualifiedName.Namespace);
            XmlNode xAttr = data.ParentNode.OwnerDocument.CreateAttribute(namespacePrefix, attribute.QualifiedName.Name, attribute.QualifiedName.Namespace);
            // The attribute is attached empty at first; its value is set later, when the simple
            // type is parsed.
            data.ParentNode.Attributes.Append(xAttr as XmlAttribute);

            var generationData = new XmlInstanceGenerationData()
            {
                ParentNode = xAttr,
                CumelativePrefix = XmlInstanceGenerator.BuildLocationPathForAttribute(data.CumelativePrefix, namespacePrefix, attribute.Name)
            };

            base.ParseXmlSchemaAttribute(attribute, ref generationData);
        }

        /// <summary>
        /// Sets element InnerXml or Attribute Value with inter data if simpleType has dataVariable and returns null.
        /// </summary>
        /// <param name="simpleType">XmlSchemaSimpleType from parsed elemenet.</param>
        /// <param name="data">XmlInstanceGenerationData</param>
        protected override void ParseXmlSchemaSimpleType(XmlSchemaSimpleType simpleType, ref XmlInstanceGenerationData data)
        {
            var projectVariableValue = string.Empty;
            if (null != this.dataProvider)
            {
                var projectVariableValueType = SchemaUtilities.GetTypeCodeFromSimpleType(simpleType);
                projectVariableValue = this.dataProvider.GetProjectVariableValue(data.CumelativePrefix, projectVariableValueType);

                if (data.ParentNode is XmlElement)
                {
                    Console.WriteLine(data.ParentNode.Name);
                    var stringbuilder = new StringBuilder();

                    // WriteString escapes markup, so a value such as "a<b" is stored as text
                    // rather than parsed as XML.
                    using (XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(stringbuilder)))
                    {
                        xmlWriter.WriteString(projectVariableValue);
                    }

                    data.ParentNode.InnerXml = stringbuilder.ToString();
                }
                else if (data.ParentNode is XmlAttribute)
                {
                    data.ParentNode.Value = projectVariableValue;
                }
            }

            // An empty value on a nillable element, including every one in an empty instance, gets
            // xsi:nil="true". Attributes are never marked nil.
            if (data.ParentNode is XmlElement && string.IsNullOrEmpty(projectVariableValue) && data.IsElementNillable)
            {
                // This relies on the "xsi" prefix that is declared on the root when the document
                // is created.
                var attribute = data.ParentNode.OwnerDocument.CreateAttribute("xsi", "nil", GlobalSettings.XMLSCHEMA_INSTANE_NAMESPACE_URI);
                attribute.Value = "true";
                data.ParentNode.Attributes.Append(attribute);
            }

            base.ParseXmlSchemaSimpleType(simpleType, ref data);
        }

        /// <summary>
        /// Complex content is skipped; no data is assigned to it.
        /// </summary>
        /// <param name="content">XmlSchemaComplexContent content</param>
        /// <param name="data">XmlInstanceGenerationData data</param>
        protected override void ParseSchemaComplexContent(XmlSchemaComplexContent content, ref XmlInstanceGenerationData data)
        {
            
        }

        private void GenerateXmlInstance(XmlQualifiedName startSchemaElementName, XmlNode parentElement)
        {
            // When the data keys leave out the root element, the first element is kept out of the
            // path so that keys begin at its children.
            var instanceGenData = new XmlInstanceGenerationData() { ParentNode = parentElement, CumelativePrefix = string.Empty, InstanceIndex = 1, ExcludeCurrentElementInCumelativePath = !this.projectVariablesContainRootElement };
            base.ParseSchemaSet(startSchemaElementName, ref instanceGenData);
        }

        private XmlDocument CreateXmlDocumetWithDefaults(XmlQualifiedName rootElementName, IEnumerable<XmlProcessingInstruction> processingInstructionsList)
        {
            //Namespace prefix cannot be null or empty, http://www.w3.org/TR/xml-names11/#NSDefaulting
            string prefix = this.namespaceDictionary.ContainsKey(rootElementName.Namespace) ? this.namespaceDictionary[rootElementName.Namespace] : string.Empty;

            var xDoc = new XmlDocument();
            XmlElement xmlRootElement = xDoc.CreateElement(prefix, rootElementName.Name, rootElementName.Namespace);
            xDoc.AppendChild(xmlRootElement);

            // The timestamp comment makes each generated document differ from the last one, even
            // when the input is the same.
            string stringItem = string.Format("Xml instance is Generated by Zenleza {0}", DateTime.UtcNow.ToString("yyyy:MM:ddTHH:mm:ss"));
            XmlNode node = xDoc.CreateComment(stringItem);
            xDoc.InsertBefore(node, xDoc.DocumentElement);

            // add xsi, it is not declared explicitly in projectNamespaces
            if (!this.namespaceDictionary.ContainsKey(GlobalSettings.XMLSCHEMA_INSTANE_NAMESPACE_URI))
            {
                // This adds xsi to the generator's shared dictionary, so it stays there for every
                // later document built by this generator.
                this.namespaceDictionary.Add(GlobalSettings.XMLSCHEMA_INSTANE_NAMESPACE_URI, "xsi");
            }

            // add namepaces to root element.
            foreach (var item in this.namespaceDictionary)
            {
                // Skip ns with empty prefix
                if (string.IsNullOrEmpty(item.Value))
                {
                    continue;
                }

                var instanceAttribute = xDoc.CreateAttribute("xmlns", item.Value, GlobalSettings.XMLNS_NAMESPACE_URI);
                instanceAttribute.Value = item.Key;
                xDoc.DocumentElement.Attributes.Append(instanceAttribute);
            }

            // add processing instructions
            if (null != processingInstructionsList)
            {
                foreach (var pin in processingInstructionsList)
                {
                    // Skip processing isntruction creation, if it is null reference.
                    if (null == pin)
                    {
                        continue;
                    }

                    // Nodes from another document must be imported before they can be inserted
                    // here. Each one is placed before the root, in list order.
                    var importedPin = xDoc.ImportNode(pin, true) as XmlProcessingInstruction;
                    if (importedPin != null)
                    {
                        xDoc.InsertBefore(importedPin, xDoc.DocumentElement);
                    }
                }
            }
            else
            {
                // With no list given, an XML declaration is placed first, ahead of the generation
                // comment. When a list is given, no declaration is added.
                XmlProcessingInstruction processingInstruction = xDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                xDoc.InsertBefore(processingInstruction, xDoc.FirstChild);
            }

            return xDoc;
        }

        /// <summary>
        /// Returns how many times to emit an element, and never less than 1. For "unbounded", the
        /// result is the larger of minOccurs and the highest index found in the data. For example,
        /// minOccurs 0 with keys [1] through [3] gives 3, with no keys gives 1, and minOccurs 2
        /// with no keys gives 2. A fixed maxOccurs such as "5" gives 5 whatever the data holds.
        /// Non-numeric occurrence strings make uint.Parse throw.
        /// </summary>
        public uint GetMaxInstanceCount(XmlSchemaElement schemaElement, string cumelativePrefix)
        {
            uint maxOccurence = 1;
            uint minOccurence = 1;

            if (!string.IsNullOrEmpty(schemaElement.MinOccursString))
            {
                minOccurence = uint.Parse(schemaElement.MinOccursString);
            }

            if (!string.IsNullOrEmpty(schemaElement.MaxOccursString))
            {
                if (schemaElement.MaxOccursString.Equals("unbounded"))
                {
                    var projectVariableIndex = this.GetMaxProjectVariableIndex(schemaElement, cumelativePrefix);
                    maxOccurence = (projectVariableIndex <= minOccurence) ? minOccurence : projectVariableIndex;
                }
                else
                {
                    maxOccurence = uint.Parse(schemaElement.MaxOccursString);
                }
            }

            // this must be large then zerro, if element is mandatory and xml instance data is required.
            if (maxOccurence <= 0)
            {
                return 1;
            }

            return maxOccurence;
        }

        /// <summary>
        /// Probes index 1, 2 and so on until a key prefix is missing, then returns the last index
        /// that was found. Gaps end the count: keys [1] and [3] give 1. Without a provider the
        /// result is 0.
        /// </summary>
        private uint GetMaxProjectVariableIndex(XmlSchemaElement schemaElement, string cumelativePrefix)
        {
            if (null == this.dataProvider)
            {
                return 0;
            }

            string prefix = GetNamespacePrefix(schemaElement.QualifiedName.Namespace);
            string tempVariableName;
            uint index = 0;
            do
            {
                index++;
                tempVariableName = XmlInstanceGenerator.BuildCumelativeString(cumelativePrefix, prefix, schemaElement.QualifiedName.Name, (int)index);
            }
            while (this.dataProvider.ContainsProjectVariablePrefix(tempVariableName));

            // The loop always runs at least once, so index is at least 1 here and the subtraction
            // cannot wrap.
            return (index - 1);
        }

        /// <summary>
        /// Joins path segments with "." and adds the prefix and index. For example, ("a:Order[1]",
        /// "b", "Line", 2) gives "a:Order[1].b:Line[2]". An index of -1 leaves the index out, and
        /// an empty prefix leaves out "prefix:".
        /// </summary>
        private static string BuildCumelativeString(string cumelativePrefix, string prefix, string elementName, int instanceIndex)
        {
            var instanceString = string.Empty;

            if (!string.IsNullOrEmpty(cumelativePrefix))
            {
                cumelativePrefix = string.Format("{0}.", cumelativePrefix);
            }

            if (!string.IsNullOrEmpty(prefix))
            {
                prefix = string.Format("{0}:", prefix);
            }

            if (instanceIndex != -1)
            {
                instanceString = string.Format("[{0}]", instanceIndex);
            }

            return string.Format("{0}{1}{2}{3}", cumelativePrefix, prefix, elementName, instanceString);
        }

        /// <summary>
        /// For example, ("a:Order[1]", "b", "id") gives "a:Order[1].@b:id", and an empty prefix
        /// gives "a:Order[1].@id".
        /// </summary>
        private static string BuildLocationPathForAttribute(string cumelativePrefix, string prefix, string elementName)
        {
            if (!string.IsNullOrEmpty(cumelativePrefix))
            {
                cumelativePrefix = string.Format("{0}.", cumelativePrefix);
            }

            if (!string.IsNullOrEmpty(prefix))
            {
                prefix = string.Format("@{0}:", prefix);
            }
            else
            {
                elementName = string.Format("@{0}", elementName);
            }

            return string.Format("{0}{1}{2}", cumelativePrefix, prefix, elementName);
        }
    }
}
