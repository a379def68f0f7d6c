/*
 * Turns a project XML tree into a workflow node model in two passes. In that tree, elements named
 * Node carry a type and an id and nest through Children elements. The first pass creates every
 * node through the factory, sets its id, attaches it under its parent and records which element
 * produced it. The second pass walks the finished tree in preorder, points _current at each node's
 * element and lets the node's Accept call back into this visitor, whose Visit overloads read
 * attributes and child elements into properties. Because the whole tree exists before any property
 * is read, predecessor, data collection and invitation references resolve by id wherever their
 * target sits in the document. Roles, categories and external resource locations are read when the
 * project node is visited, and that project is kept in _project for later lookups and returned as
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml;

using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.Conversion.Localization;
using Zenleza.OC.Design.Interview.Business.Conversion.Transformers;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Interface.Conversion.Xml
{
	/// <summary>
	/// Builds a workflow model from an xml representation
	/// </summary>
	public sealed class XmlWorkflowBuilder : WorkflowNodeVisitorBase
    {
        /// <summary>
        /// Element of the node currently being visited; Build sets it from _nodeMap right before
        /// each Accept, and every Visit overload reads attributes and children from it rather than
        /// taking the element as a parameter.
        /// </summary>
        private XmlElement _current;

        /// <summary>
        /// Kept only for Visit(IProject), which needs it to create roles; the tree-building pass
        /// receives the factory as a parameter instead.
        /// </summary>
        private INodeFactory _factory;
        /// <summary>
        /// Assigned only in Visit(IProject) and read by the role and node-by-id lookups of later
        /// visits; Build returns it, so it stays null if the visit pass never reaches an IProject.
        /// </summary>
        private IProject _project;

        /// <summary>
        /// Maps a resource name concatenated with its content type text to a location, compared
        /// case-insensitively; Visit(IProject) fills it from ExternalResources and CreateContentId
        /// reads it. A repeated key keeps the last location, because entries are written through
        /// the indexer.
        /// </summary>
        private readonly Dictionary<string, string> _locations = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Maps each created node to the XmlElement it came from; filled in the building pass and
        /// read in the visit pass, so both passes share one element per node. Hashtable.Add throws
        /// if the same node object is added twice.
        /// </summary>
        private readonly Hashtable _nodeMap = new Hashtable();

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlWorkflowBuilder"/> class. 
        /// </summary>
        private XmlWorkflowBuilder()
        {
        }

        /// <summary>
        /// Build a workflow model
        /// </summary>
        /// <param name="dom">The xml document to build model from</param>
        /// <param name="factory">The node factory to use for creating the nodes.</param>
        /// <returns>Constructed model</returns>
        public static IProject Build(XmlDocument dom, INodeFactory factory)
        {
            if (dom == null)
            {
                throw new ArgumentNullException("dom");
            }
            // A document with no root element is rejected here instead of reaching the element
            // overload with null.
            if (dom.DocumentElement == null)
            {
                throw new ArgumentException("The dom is empty");
            }
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            return Build(dom.DocumentElement, factory);
        }

        /// <summary>
        /// Build a workflow model
        /// </summary>
        /// <param name="projectXml">Xml element to build from</param>
        /// <param name="factory">The node factory to use for creating the nodes.</param>
        /// <returns>Constructed project</returns>
        public static IProject Build(XmlElement projectXml, INodeFactory factory)
        {
            if (projectXml == null)
            {
                throw new ArgumentNullException("projectXml");
            }
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            // A fresh builder per call, since _nodeMap, _locations and _project hold the state of
            // one build and are never cleared.
            var builder = new XmlWorkflowBuilder();
            builder._factory = factory;
            // The root is created with no parent, so it is not added anywhere; BuildTreeFromXml
            // then creates all descendants under it before any property is read.
            IWorkflowNode root = builder.BuildNodeFromXml(projectXml, factory, null);
            builder.BuildTreeFromXml(projectXml, factory, root);

            // Second pass: preorder visits a parent before its children, so when the root is the
            // project, its roles, categories and resource locations are loaded before any child
            // resolves a role or builds a ContentId.
            foreach (IWorkflowNode node in root.Preorder)
            {
                // Looks up the element recorded for this node in the first pass; the Visit
                // overloads have no other way to reach their XML.
                builder._current = (XmlElement)builder._nodeMap[node];
                // A node that was not created by BuildNodeFromXml has no mapped element and trips
                // this assertion.
                System.Diagnostics.Trace.Assert(builder._current != null);
                // Accept dispatches into this builder's Visit overloads, which all read _current,
                // so it must be set before this call.
                node.Accept(builder);
            }
            
            return builder._project;
        }

        /// <summary>
        /// Check to see if data source are supported.
        /// </summary>
        /// <param name="dom">The XmlDocument to check</param>
        /// <returns>True, if supported, otherwise false</returns>
        public static bool IsSupported(XmlDocument dom)
        {
            // Case-sensitive match on the root element name only; nothing else in the document is
            // inspected, so a true result does not mean Build will succeed.
            return dom.DocumentElement.Name == "Node";
        }

        /// <summary>
        /// Build a tree from the xml structure
        /// </summary>
        /// <param name="current">Current xml element</param>
        /// <param name="factory">Factory to use for creating nodes</param>
        /// <param name="parent">Parent of the nodes to create</param>
        private void BuildTreeFromXml(XmlNode current, INodeFactory factory, INode parent)
        {
            // Only the direct child named Children is taken. Every Node element, leaves included,
            // must carry one, even if empty, because this method recurses into each child it
            // creates.
            XmlNode children = current.SelectSingleNode("Children");
            if (children == null)
            {
                throw new InvalidProjectXmlException("Children element missing.");
            }

            // Only direct Node children are built, in document order, so siblings join the parent
            // in the order they appear; other child elements are left for the Visit overloads.
            foreach (XmlElement element in children.SelectNodes("Node"))
            {
                // Depth-first: each node is attached to its parent and its whole subtree is built
                // before the next sibling.
                IWorkflowNode node = this.BuildNodeFromXml(element, factory, parent);
                this.BuildTreeFromXml(element, factory, node);
            }
        }

        /// <summary>
        /// Create node from xml and create it in the factory
        /// </summary>
        /// <param name="xmlNode">Xml to create node from</param>
        /// <param name="factory">Factory to use for creating nodes.</param>
        /// <param name="parent">Parent of node to create, null to use factory default</param>
        /// <returns>Created node</returns>
        private IWorkflowNode BuildNodeFromXml(XmlElement xmlNode, INodeFactory factory, INode parent)
        {
            // GetAttribute returns an empty string for a missing attribute, so the factory is then
            // asked for an empty type, and a null result raises the not-supported error below.
            string type = xmlNode.GetAttribute("type");
            IWorkflowNode node = (IWorkflowNode)factory.CreateNode(type);

            if (node == null)
            {
                throw new InvalidProjectXmlException(string.Format("{0} not supported.", type));
            }
            // Records the element so the visit pass can find it, with the node object itself as
            // the key.
            this._nodeMap.Add(node, xmlNode);
            // Validation is switched off only while the id is written, and the earlier setting,
            // whatever it was, is put back afterwards.
            bool oldDisableValidation = node.DisableValidation;
            node.DisableValidation = true;
            // Ids are set in this first pass so that lookups by unique id during the visit pass
            // also find nodes that appear later in the document.
            node.Id = xmlNode.GetAttribute("id");
            node.DisableValidation = oldDisableValidation;

            if (parent != null)
            {
                // Attaching comes after the id is set, so the parent receives a node that already
                // carries its id.
                parent.Add(node);
            }
            
            return node;
        }

        /// <summary>
        /// Get the innerxml of an xmlnode, based on its name. If not found, string.Empty is returned.
        /// </summary>
        /// <param name="node">Parent node</param>
        /// <param name="childName">Name of the child node</param>
        /// <returns>Childs inner text or String.Empty if child does not exist.</returns>
        private static string GetXmlChildInnerText(XmlNode node, string childName)
        {
            // SelectSingleNode takes the first matching child; InnerText joins all text beneath
            // it, so nested markup is flattened to plain text.
            XmlNode child = node.SelectSingleNode(childName);
            if (child == null)
            {
                return string.Empty;
            }
            return child.InnerText;
        }

        /// <summary>
        /// Parse a boolean value from a string
        /// </summary>
        /// <param name="boolValue">String to parse from</param>
        /// <param name="defaultValue">Value to return if string could not be parsed.</param>
        /// <returns>Value of parsed string</returns>
        private static bool ParseBoolFromString(string boolValue, bool defaultValue)
        {
            // Null, empty or whitespace-only input falls back to the default; a missing attribute
            // arrives as an empty string and so yields defaultValue. Any other text goes to
            // bool.Parse, which accepts true or false in any case and throws FormatException for
            // values like 1 or yes.
            if (boolValue != null && boolValue.Trim() != string.Empty)
            {
                return bool.Parse(boolValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Parse an enum from a string
        /// </summary>
        /// <param name="enumValue">the enum value</param>
        /// <param name="type">type to create from</param>
        /// <returns>Enum value</returns>
        private static object ParseEnumFromString(string enumValue, Type type)
        {
            // Case-sensitive because ignoreCase is false; a numeric string is taken as the
            // underlying value, and an empty or unknown name throws ArgumentException.
            return Enum.Parse(type, enumValue, false);
        }

        /// <summary>
        /// Create ContentId typed string.
        /// </summary>
        /// <param name="resourceName">Name of content</param>
        /// <param name="resourceType">Type of content</param>
        /// <returns>Encoded resource string</returns>
        private ContentId CreateContentId(string resourceName, ContentTypeId resourceType)
        {
            // A null or empty name means no resource, so callers receive null.
            if (!string.IsNullOrEmpty(resourceName))
            {
                ContentId resource = new ContentId(resourceName, resourceType);

                // set the location of the resource, if there is one.
                string location;
                // The key joins name and content type name with no separator, the same way
                // Visit(IProject) stores it; example: name Intro and type name Script give the key
                // IntroScript, which matches regardless of case.
                if (_locations.TryGetValue(resourceName + resourceType.ContentTypeName, out location))
                {
                    // Location stays unset when the project listed no matching external resource.
                    resource.Location = location;
                }

                return resource;
            }
            return null;
        }

        protected override void Visit(INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // Reads the common text, description and id attributes of the current element.
            ParseNodeProperties(node, _current);
        }

        private static void ParseNodeProperties(INode node, XmlElement xmlNode)
        {
            // Missing attributes become empty strings, so text and description are always
            // overwritten.
            node.Text = xmlNode.GetAttribute("text");
            node.Description = xmlNode.GetAttribute("description");
            bool oldDisableValidation = node.DisableValidation;
            node.DisableValidation = true;
            // The id is written with validation off, the same way as in BuildNodeFromXml; this
            // method also serves role elements in Visit(IProject), which never pass through that
            // method.
            node.Id = xmlNode.GetAttribute("id");
            node.DisableValidation = oldDisableValidation;
        }

        /// <summary>
        /// Reads the data submission attributes of the node from the current xml element.
        /// </summary>
        /// <param name="node">The node to attach attributes to</param>
        protected override void Visit(IDataSubmittionWorkflowNode node)
        {
            string activityFormId = _current.GetAttribute("formid");
            string activityNamespace = _current.GetAttribute("namespace");
            string activityNameSpaceUri = _current.GetAttribute("nameSpaceUri");

            // uint.Parse throws FormatException for non-numeric text and OverflowException for
            // negative values or values above 4294967295.
            if (!string.IsNullOrEmpty(activityFormId))
            {
                node.FormId = uint.Parse(activityFormId);
            }

            if (!string.IsNullOrEmpty(activityNamespace))
            {
                node.Namespace = activityNamespace;
            }

            if (!string.IsNullOrEmpty(activityNameSpaceUri))
            {
                node.NameSpaceUri = activityNameSpaceUri;
            }

            // CreateOioXml defaults to true when the attribute is absent, while AutoGenerateOioXml
            // below keeps whatever value the node already had.
            String createOioXmlAttr = _current.GetAttribute("CreateOioXml");
            if(!String.IsNullOrEmpty(createOioXmlAttr)){
                node.CreateOioXml = bool.Parse(createOioXmlAttr);
            } else {
                node.CreateOioXml = true;
            }

            String autoGenerateOioXml = _current.GetAttribute("autoGenerateOioXml");
            if (!String.IsNullOrEmpty(autoGenerateOioXml))
            {
                node.AutoGenerateOioXml = bool.Parse(autoGenerateOioXml);
            }

            // Must follow the AutoGenerateOioXml read above: the export name is taken only when
            // generation is off, and the attribute is ignored otherwise.
            String oioXmlExportNameAttr = _current.GetAttribute("oioXmlExportName");
            if(!node.AutoGenerateOioXml) {
                node.OioXmlExportName = oioXmlExportNameAttr;
            }

            XmlNode oioXmlExportDataNode = _current.SelectSingleNode("OioXmlExportData");
            // Only the first child is read, and it is cast to a CDATA section, so the content must
            // be wrapped in CDATA; a plain text first child fails the cast.
            if (oioXmlExportDataNode != null && oioXmlExportDataNode.FirstChild != null)
            {
                //we want the inner xml of whatever is inside this tag
                XmlCDataSection oioXmlCData = (XmlCDataSection)oioXmlExportDataNode.FirstChild;

                node.OioXmlExportData = oioXmlCData.Value;
            }
        }

        protected override void Visit(IEmailResumeLinkActivity node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // The role name resolves against _project, so the project must have been visited
            // earlier in the preorder walk.
            string roleToInvite = _current.GetAttribute("roleToInvite");
            if (roleToInvite != null)
            {
                node.RoleToInvite = _project.FindRole(roleToInvite);
            }
            // Subject and export type are assigned even when absent, becoming empty strings.
            node.EmailSubject = _current.GetAttribute("subject");
            node.ExportType = _current.GetAttribute("exportType");
        }

        protected override void Visit(ISecurityResource node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // Each PermissionBinding names one role and holds one child element per permission;
            // the role must already exist in the project, or loading stops with an error.
            foreach (XmlElement environmentPermissionBinding in _current.SelectNodes("Security/PermissionBinding"))
            {
                string roleName = environmentPermissionBinding.GetAttribute("role");

                IRole role = _project.FindRole(roleName);
                if (role == null)
                {
                    throw new InvalidProjectXmlException(string.Format("Unknown role '{0}' on permission binding.", roleName));
                }

                // Every child node is treated as an element, so a binding may hold only elements;
                // each one adds a permission whose access and permission types must match enum
                // names with exact case.
                foreach (XmlElement permissionValue in environmentPermissionBinding.ChildNodes)
                {
                    string accessType = permissionValue.GetAttribute("accesstype");
                    string permissionType = permissionValue.GetAttribute("permissiontype");

                    node.AddPermission(
                        role,
                        (AccessType)ParseEnumFromString(accessType, typeof(AccessType)),
                        (PermissionType)ParseEnumFromString(permissionType, typeof(PermissionType)));
                }
            }
        }

        protected override void Visit(IWorkflowItem node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // A missing purposerule becomes an empty string.
            node.PurposeRule = _current.GetAttribute("purposerule");

            foreach (XmlElement predecessor in _current.SelectNodes("Predecessors/Predecessor"))
            {
                string predecessorId = predecessor.GetAttribute("predecessorid");

                // Predecessors are searched from the node's parent; because the whole tree was
                // built before this visit, a predecessor placed later in the document is found
                // too. A found node that is not an IWorkflowItem fails the cast.
                IWorkflowItem nodeReference = (IWorkflowItem)node.Parent.FindNodeByUniqueID(predecessorId);
                if (nodeReference == null)
                {
                    // When the id does not match, the text is tried through the name-based lookup
                    // before giving up.
                    nodeReference = BackwardsCompatibilityFacade.FindPredecessorBy6_0_5100_UniqueNameWhichIsNotReallyUnique(node.Parent, predecessorId);
                }

                if (nodeReference == null)
                {
                    throw new InvalidProjectXmlException(string.Format("Unknow predecessor reference. Predecessor: {0} could not be found in the tree.", predecessorId));
                }

                IPredecessor newPredecessor = node.AddPredecessor(nodeReference);
                // cascadedreset defaults to false when absent; any text other than true or false
                // throws.
                newPredecessor.CascadedReset = ParseBoolFromString(predecessor.GetAttribute("cascadedreset"), false);
            }
        }

        protected override void Visit(IWorkflowGroup group)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            // A group's form id and namespace are not set as group properties but go into
            // LegacyProperties, the form id stored as a uint, and only when the attributes are
            // present.
            string formId = _current.GetAttribute("formid");
            string namespaceValue = _current.GetAttribute("namespace");

            if (!string.IsNullOrEmpty(formId))
            {
                group.LegacyProperties.Add("FormId", uint.Parse(formId));
            }

            if (!string.IsNullOrEmpty(namespaceValue))
            {
                group.LegacyProperties.Add("Namespace", namespaceValue);
            }
        }

        protected override void Visit(IInfoPathActivity activity)
        {
            //most, but not all InfoPath Activities have this attribute
            activity.IncludeRootElementInProjectVariables = ParseBoolFromString(_current.GetAttribute("includeRootElementInProjectVariables"), true);

            // A fresh receipt info object replaces any existing one before its data and type are
            // read.
            activity.ReceiptExportDataInfo = new ReceiptExportDataInformation();

            XmlNode receiptExportDataInfoNode = _current.SelectSingleNode("ReceiptExportDataInfo");
            // Only the first child's value is taken, which works for a text or a CDATA child.
            if (receiptExportDataInfoNode != null && receiptExportDataInfoNode.FirstChild != null)
            {
                //we want the inner xml of whatever is inside this tag
                activity.ReceiptExportDataInfo.ReceipExportData = receiptExportDataInfoNode.FirstChild.Value;
            }

            // Here the export data type comes from an attribute of the activity element itself,
            // whereas ReadReceiptExportDataInformation reads it from the ReceiptExportDataInfo
            // element.
            String receiptExportDataTypeAttr = _current.GetAttribute("ReceiptExportDataType");
            if (!String.IsNullOrEmpty(receiptExportDataTypeAttr))
            {
                activity.ReceiptExportDataInfo.Type = ReceiptExportDataInformation.ParseReceiptExportType(receiptExportDataTypeAttr);
            }

            activity.AutoGenerateFormXmlSchema = ParseBoolFromString(_current.GetAttribute("autoGenerateFormXmlSchema"), true);

            String createReceipt = _current.GetAttribute("autoGenerateReceipt");
            // autoGenerateReceipt defaults to true: when it is absent or true, the ReceiptType
            // attribute decides, and when it is false the receipt option becomes Custom.
            bool isNewWay = ParseBoolFromString(createReceipt, true);

            if (isNewWay)
            {
                String receiptTypeAttr = _current.GetAttribute("ReceiptType");
                // If ReceiptType is absent, AutoGenerateReceipt keeps the value the activity
                // already had.
                if (!String.IsNullOrEmpty(receiptTypeAttr))
                {
                    try
                    {
                        activity.AutoGenerateReceipt = ReceiptExportDataInformation.ParseDataCollectionActivityGenerateReceiptOptions(receiptTypeAttr);

                    }
                    catch (Exception ex)
                    {
                        // ReceiptType text the parser rejects with ArgumentException or
                        // OverflowException falls back to Custom; any other exception is rethrown
                        // unchanged.
                        if (ex is ArgumentException || ex is OverflowException)
                        {
                            activity.AutoGenerateReceipt = DataCollectionActivityGenerateReceiptOptions.Custom;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

            }
            else
            {
                activity.AutoGenerateReceipt = DataCollectionActivityGenerateReceiptOptions.Custom;
            }

            // The export name is taken only when the receipt option ended up Custom; example:
            // autoGenerateReceipt=false sets Custom above, so receiptExportName is copied even if
            // empty.
            String receiptExportName = _current.GetAttribute("receiptExportName");
            // set receipt name
            if (activity.AutoGenerateReceipt == DataCollectionActivityGenerateReceiptOptions.Custom)
            {
                activity.ReceiptExportName = receiptExportName;
            }

            XmlNode formXmlSchemaNode = _current.SelectSingleNode("FormXmlSchema");
            // As with the receipt data, only the first child's value becomes the schema text.
            if (formXmlSchemaNode != null && formXmlSchemaNode.FirstChild != null)
            {
                //we want the inner xml of whatever is inside this tag
                activity.FormXmlSchema = formXmlSchemaNode.FirstChild.Value;
            }
        }

        protected override void Visit(ITransaction transaction)
        {
            // Both transaction attributes are applied only when present, so missing ones leave the
            // transaction's current values.
            String transactionFilename = _current.GetAttribute("TransactionXmlExportName");

            if (!String.IsNullOrEmpty(transactionFilename))
            {
                transaction.TransactionXmlExportName = transactionFilename;
            }

            String generateSingleSchema = _current.GetAttribute("GenerateSingleSchema");

            if (!String.IsNullOrEmpty(generateSingleSchema))
            {
                transaction.GenerateSingleSchema = Boolean.Parse(generateSingleSchema);
            }
        }

        protected override void Visit(IProject project)
        {
            // Stored first so that later visits, including those of this node's children, can
            // resolve roles and nodes through _project.
            _project = project;

            XmlNodeList roles = _current.SelectNodes("Roles/Role");
            if (roles != null)
            {
                foreach (XmlElement role in roles)
                {
                    // Roles are created by the stored factory and get text, description and id
                    // from their Role element before being added.
                    IRole newRole = _factory.CreateRole();
                    ParseNodeProperties(newRole, role);
                    project.AddRole(newRole);
                }
            }

            XmlNodeList categories = _current.SelectNodes("Categories/Category");
            if (categories != null)
            {
                // Categories are replaced by a new array sized to the matched count, so a project
                // with no Category elements gets an empty array instead of keeping earlier values.
                project.Categories = new string[categories.Count];
                for (int i = 0; i < categories.Count; i++)
                {
                    project.Categories[i] = categories[i].InnerText;
                }
            }

            XmlNodeList resources = _current.SelectNodes("ExternalResources/Resource");
            if (resources != null)
            {
                foreach (XmlElement external in resources)
                {
                    string name = external.GetAttribute("name");
                    string contenttype = external.GetAttribute("contenttype");
                    string location = external.GetAttribute("location");

                    // the key is nearly as unique as the location. 
                    // Note that the encoded resourcename could not be used, as we might
                    // not have visited the node using the external resource yet.
                    _locations[name + contenttype] = location;
                }
            }

            // Defaults when absent: phases shown, sign check on, super sensitive sign check on,
            // groups shown and hidden off.
            project.ShowPhases = ParseBoolFromString(_current.GetAttribute("showphases"), true);
            project.EnableSignCheck = ParseBoolFromString(_current.GetAttribute("enablesigncheck"), true);

            project.Culture = ResourceLocalizationFacade.ParseCulture(_current.GetAttribute("language"));

            project.EnableSuperSensitiveSignCheck = ParseBoolFromString(_current.GetAttribute("enablesupersensitivesigncheck"), true);
            project.Hidden = ParseBoolFromString(_current.GetAttribute("hidden"), false);
            
            // Version and default purposes are copied as raw text, empty when absent.
            project.OcmsVersion = _current.GetAttribute("ocmsversion");
            project.DefaultPurposes = _current.GetAttribute("defaultpurposes");
            // The showactivitysets attribute feeds ShowGroups; the XML name and the property name
            // differ.
            project.ShowGroups = ParseBoolFromString(_current.GetAttribute("showactivitysets"), true);
        }

        /// <summary>
        /// Reads nothing of its own for this type.
        /// </summary>
        protected override void Visit(IRootnode project)
        {
        }

        protected override void Visit(IActivity activity)
        {
            // InfoPath activities reference their interview as InfoPath content and all others as
            // questionnaire content; an empty interview attribute gives a null InterviewId.
            if (activity is IInfoPathActivity)
            {
                activity.InterviewId = CreateContentId(_current.GetAttribute("interview"), ContentTypeIds.InfoPath);
            }
            else
            {
                activity.InterviewId = CreateContentId(_current.GetAttribute("interview"), ContentTypeIds.Questionnaire);
            }
        }

        protected override void Visit(IDataCollectionActivity activity)
        {
            // Interview sessions are on unless the attribute says false.
            activity.EnableInterviewSession = ParseBoolFromString(_current.GetAttribute("enableinterviewsession"), true);
        }

        protected override void Visit(IDataSubmittionActivity activity)
        {
			if (activity == null)
            {
				throw new ArgumentNullException("activity");
			}

            //load all data collection activities
            foreach (XmlElement activitysetReference in _current.SelectNodes("DataCollectionActivities/DataCollectionActivity"))
            {
                // Each reference is the element text, tried first as a unique id and then through
                // the name-based lookup.
                string activitysetReferenceID = activitysetReference.InnerText;

                // Searching from _project rather than from the parent lets references point
                // anywhere in the tree; a match of another node type fails the cast.
                IDataCollectionActivity nodeReference = (IDataCollectionActivity)_project.FindNodeByUniqueID(activitysetReferenceID);
                if (nodeReference == null)
                {
                    nodeReference = BackwardsCompatibilityFacade.FindDataCollectionActivityBy6_0_5100_UniqueNameWhichIsNotReallyUnique(
                        _project, 
                        activitysetReferenceID);
                }

                // An unresolved reference stops the load, whereas unresolved invitation references
                // are simply assigned.
                if (nodeReference == null)
                {
                    throw new InvalidProjectXmlException(string.Format("The data collection activity reference '{0}' could not be resolved to an activity.", activitysetReferenceID));
                }

                activity.AddDataCollectionActivity(nodeReference);
            }

			// When absent, AutoGenerateAggregate keeps its current value; the aggregate export
			// name below is read only when generation is off, so this read must come first.
			string autoGenerateAggregate = _current.GetAttribute("autoGenerateAggregate");
            if(!string.IsNullOrEmpty(autoGenerateAggregate)){
                    // backwards compatibility for legacy aggregates, that don't have the autogeneratexml
                    // attribute.
                activity.AutoGenerateAggregate = bool.Parse(autoGenerateAggregate);
            }
            string aggregateExportName = _current.GetAttribute("aggregateExportName");
            if(!activity.AutoGenerateAggregate) {
                activity.AggregateExportName = aggregateExportName;
            }

            XmlNode aggregateExportDataNode = _current.SelectSingleNode("AggregateExportData");
            if (aggregateExportDataNode != null && aggregateExportDataNode.FirstChild != null)
            {
                //we want the inner xml of whatever is inside this tag
                activity.AggregateExportData = aggregateExportDataNode.FirstChild.Value;
            }

            // Unlike CreateReceipt below, CreateSignData has no default and stays unchanged when
            // absent.
            String createSignData = _current.GetAttribute("CreateSignData");
            if(!String.IsNullOrEmpty(createSignData)){
                activity.CreateSignData = bool.Parse(createSignData);
            }

			String autoGenerateSignData = _current.GetAttribute("autoGenerateSignData");
            if (!String.IsNullOrEmpty(autoGenerateSignData))
            {
                activity.AutoGenerateSignData = bool.Parse(autoGenerateSignData);
			}

            String signDataExportName = _current.GetAttribute("signDataExportName");
			if(!activity.AutoGenerateSignData) {
                activity.SignDataExportName = signDataExportName;
            }

            XmlNode signDataExportDataNode = _current.SelectSingleNode("SignDataExportData");
            if (signDataExportDataNode != null && signDataExportDataNode.FirstChild != null)
            {
                //we want the inner xml of whatever is inside this tag
                activity.SignDataExportData = signDataExportDataNode.FirstChild.Value;
            }

            // CreateReceipt defaults to true when absent.
            String createReceipt = _current.GetAttribute("CreateReceipt");
            if(!String.IsNullOrEmpty(createReceipt)){
                activity.CreateReceipt = bool.Parse(createReceipt);			
            } else {
                activity.CreateReceipt = true;
            }

            String autoGenerateReceipt = _current.GetAttribute("autoGenerateReceipt");
            if (!String.IsNullOrEmpty(autoGenerateReceipt))
            {
                //this could be a boolean if the document is using the old format, do the backwards compat thing
                try
                {
                    // The text is first parsed as a GenerateReceiptType. If that fails with
                    // ArgumentException or OverflowException, it is read as an older boolean: true
                    // maps to GeneratePdfMergeReceipt and false to Custom, while text such as yes
                    // throws FormatException from bool.Parse inside the catch.
                    activity.AutoGenerateReceipt = ReceiptExportDataInformation.ParseGenerateReceiptType(autoGenerateReceipt);
                    
                }
                catch (Exception ex)
                {
                    if (ex is ArgumentException || ex is OverflowException)
                    {
                        activity.AutoGenerateReceipt = bool.Parse(autoGenerateReceipt) ? GenerateReceiptType.GeneratePdfMergeReceipt : GenerateReceiptType.Custom;
                    } else {
                        throw;
                    }
                }
            }


            String receiptExportName = _current.GetAttribute("receiptExportName");
            // Only a Custom receipt takes the explicit export name.
            if(activity.AutoGenerateReceipt == GenerateReceiptType.Custom) {
                activity.ReceiptExportName = receiptExportName;
            }

            // Null when there is no ReceiptExportDataInfo element or the element is empty.
            activity.ReceiptExportData = ReadReceiptExportDataInformation();

            String transactionFilename = _current.GetAttribute("TransactionXmlExportName");
            if (!String.IsNullOrEmpty(transactionFilename))
            {
                activity.TransactionXmlExportName = transactionFilename;
            }

            String generateSingleSchema = _current.GetAttribute("GenerateSingleSchema");
            if (!String.IsNullOrEmpty(generateSingleSchema))
            {
                activity.GenerateSingleSchema = Boolean.Parse(generateSingleSchema);
            }

            String cssUrlSourceAttr = _current.GetAttribute("htmlReceiptCssUrlSource");
            if (!String.IsNullOrEmpty(cssUrlSourceAttr))
            {
                // Enum.Parse here is case-sensitive and throws for unknown names, unlike the
                // output format below, which falls back to Pdf.
                activity.CssUrlSource = (StringSource)Enum.Parse(typeof(StringSource), cssUrlSourceAttr);
            }


            String cssLiteralUrl = _current.GetAttribute("HtmlReceiptCssUrl");
            if (!String.IsNullOrEmpty(cssLiteralUrl))
            {
                activity.CssUrl = cssLiteralUrl;
            }

            String cssVariable = _current.GetAttribute("htmlReceiptCssUrlVariable");
            if (!String.IsNullOrEmpty(cssVariable))
            {
                activity.CssUrlVariable = cssVariable;
            }

            String logoVariableSourceAttr = _current.GetAttribute("htmlReceiptLogoUrlSource");
            if (!String.IsNullOrEmpty(logoVariableSourceAttr))
            {
                activity.LogoUrlSource = (StringSource)Enum.Parse(typeof(StringSource), logoVariableSourceAttr);
            }

            String logoVariableLiteralUrl = _current.GetAttribute("htmlReceiptLogoUrlLiteral");
            if (!String.IsNullOrEmpty(logoVariableLiteralUrl))
            {
                activity.LogoUrlLiteral = logoVariableLiteralUrl;
            } else {
                // Without a literal logo URL, a default path is built from the activity's current
                // Namespace; example: namespace Forms gives
                // /public/static/HtmlMerge/Logo/Forms_HtmlMerge_logo.png, and a null or empty
                // namespace leaves nothing before _HtmlMerge_logo.png.
                activity.LogoUrlLiteral = String.Format("/public/static/HtmlMerge/Logo/{0}_HtmlMerge_logo.png", activity.Namespace);
            }

            String logoVariable = _current.GetAttribute("htmlReceiptLogoUrlVariable");
            if (!String.IsNullOrEmpty(logoVariable))
            {
                activity.LogoUrlVariable = logoVariable;
            }

			string htmlReceiptOutputFormat = _current.GetAttribute("HtmlReceiptOutputFormat");
		    if (!String.IsNullOrEmpty(htmlReceiptOutputFormat))
		    {
                try
                {
                    // An unknown format name falls back to Pdf; other exceptions are rethrown.
                    activity.ReceiptOutputFormat = (ReceiptFormatType)Enum.Parse(typeof(ReceiptFormatType), htmlReceiptOutputFormat);

                }
                catch (Exception ex)
                {
                    if (ex is ArgumentException || ex is OverflowException)
                    {
                        //default..
                        activity.ReceiptOutputFormat = ReceiptFormatType.Pdf;
                    } else {
                        throw;
                    }
                }
		    }
		}

        private ReceiptExportDataInformation ReadReceiptExportDataInformation()
        {
            ReceiptExportDataInformation receiptExportDataInfo = null;
            // SelectSingleNode with a plain element name returns an element or null, so the cast
            // holds.
            XmlElement receiptExportDataInfoNode = (XmlElement)_current.SelectSingleNode("ReceiptExportDataInfo");
            if (receiptExportDataInfoNode != null && receiptExportDataInfoNode.FirstChild != null)
            {
                // An info object is created only when the element has content; otherwise null is
                // returned.
                receiptExportDataInfo = new ReceiptExportDataInformation();

                //we want the inner xml of whatever is inside this tag
                receiptExportDataInfo.ReceipExportData = receiptExportDataInfoNode.FirstChild.Value;
                // A type attribute on the ReceiptExportDataInfo element takes precedence and must
                // be an exact ReceiptExportType name, or Enum.Parse throws.
                String receiptExportDataTypeAttr = receiptExportDataInfoNode.GetAttribute("ReceiptExportDataType");
                if (!String.IsNullOrEmpty(receiptExportDataTypeAttr))
                {
                    receiptExportDataInfo.Type = (ReceiptExportDataInformation.ReceiptExportType)Enum.Parse(typeof(ReceiptExportDataInformation.ReceiptExportType), receiptExportDataTypeAttr);
                }
                else
                {
                    // Without it, the CustomFormdataType attribute on the activity element is
                    // converted instead; an unknown value gives HtmlMerge, and if neither
                    // attribute exists the type keeps its constructor value.
                    String customFormdataTypeAttr = _current.GetAttribute("CustomFormdataType");
                    if (!String.IsNullOrEmpty(customFormdataTypeAttr))
                    {

                        try
                        {
                            receiptExportDataInfo.Type = ReceiptExportDataInformation.ConvertFromCustomFormdataType((CustomFormdataType)Enum.Parse(typeof(CustomFormdataType), customFormdataTypeAttr));
                        }
                        catch (Exception ex)
                        {
                            if (ex is ArgumentException || ex is OverflowException)
                            {
                                receiptExportDataInfo.Type = ReceiptExportDataInformation.ReceiptExportType.HtmlMerge;
                            } else {
                                throw;
                            }
                        }
                    }
                }
            }
            return receiptExportDataInfo;
        }


        protected override void Visit(ICustomInterviewActivity activity)
        {
            //backwards compatibility for custom interview item (which didn't have a receipt data info whenever it outputted a receipt)

            activity.ReceiptExportDataInfo = new ReceiptExportDataInformation();
            // Same receipt option rules as the InfoPath visit: absent or true consults
            // ReceiptType, false forces Custom, and an unparseable ReceiptType also becomes
            // Custom.
            bool createReceipt = ParseBoolFromString(_current.GetAttribute("autoGenerateReceipt"), true);
            if (createReceipt)
            {
                String autoGenerateReceipt = _current.GetAttribute("ReceiptType");
                if (!String.IsNullOrEmpty(autoGenerateReceipt))
                {
                    try
                    {
                        activity.AutoGenerateReceipt = ReceiptExportDataInformation.ParseDataCollectionActivityGenerateReceiptOptions(autoGenerateReceipt);

                    }
                    catch (Exception ex)
                    {
                        if (ex is ArgumentException || ex is OverflowException)
                        {
                            activity.AutoGenerateReceipt = DataCollectionActivityGenerateReceiptOptions.Custom;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

            }
            else
            {
                activity.AutoGenerateReceipt = DataCollectionActivityGenerateReceiptOptions.Custom;

            }

            String receiptExportName = _current.GetAttribute("receiptExportName");
            // The export name is copied only for Custom receipts.
            if (activity.AutoGenerateReceipt == DataCollectionActivityGenerateReceiptOptions.Custom)
            { 
                activity.ReceiptExportName = receiptExportName;
            }
            XmlNode receiptExportDataInfoNode = _current.SelectSingleNode("ReceiptExportDataInfo");
            if (receiptExportDataInfoNode != null && receiptExportDataInfoNode.FirstChild != null)
            {
                //we want the inner xml of whatever is inside this tag
                activity.ReceiptExportDataInfo.ReceipExportData = receiptExportDataInfoNode.FirstChild.Value;
            }
            // The type is read from the activity element's attribute, as in the InfoPath visit.
            string receiptExportDataTypeAttr = _current.GetAttribute("ReceiptExportDataType");
            if (!string.IsNullOrEmpty(receiptExportDataTypeAttr))
            {
                activity.ReceiptExportDataInfo.Type =  ReceiptExportDataInformation.ParseReceiptExportType(receiptExportDataTypeAttr);
            }

            // Auto close is off unless set, and schema auto-generation below is on unless set.
            activity.AttemptAutoClose = ParseBoolFromString(_current.GetAttribute("autoclose"), false);

            activity.AutoGenerateFormXmlSchema = ParseBoolFromString(_current.GetAttribute("autoGenerateFormXmlSchema"), true);
            
            XmlNode formXmlSchemaNode = _current.SelectSingleNode("FormXmlSchema");
            if (formXmlSchemaNode != null && formXmlSchemaNode.FirstChild != null)
            {
                //we want the inner xml of whatever is inside this tag
                activity.FormXmlSchema = formXmlSchemaNode.FirstChild.Value;
            }

        }

        protected override void Visit(IEmailInvitationActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }

            // Invitee and commit activity come from child element text, not attributes; missing
            // children give empty strings and leave those properties untouched.
            string invitee = GetXmlChildInnerText(_current, "Invitee");
            string commitActivity = GetXmlChildInnerText(_current, "CommitActivity");
            
            activity.AttemptAutoClose = ParseBoolFromString(_current.GetAttribute("autoclose"), false);

            if (!string.IsNullOrEmpty(invitee))
            {
                // Whatever FindRole returns is assigned, with no check for a match.
                activity.InviteeRole = _project.FindRole(invitee);
            }

            // Tries the unique id across the project, then the name-based lookup; unlike
            // predecessor and data collection references, a miss does not stop the load, and the
            // result is assigned as is.
            if (!string.IsNullOrEmpty(commitActivity))
            {
                //handles older style trees, where we looked up things lineally instead of recursively
                var node = (IEmailInvitationCommitActivity)_project.FindNodeByUniqueID(commitActivity) ??
                            BackwardsCompatibilityFacade.FindCommitActivityBy6_0_5100_UniqueNameWhichIsNotReallyUnique(_project, commitActivity);    

                activity.CommitActivity = node;
            }
        }

        protected override void Visit(IEmailInvitationCommitActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            
            // The lowercase invitationactivity child holds the reference; it is looked up even
            // when empty, and the result is always assigned.
            string invited = GetXmlChildInnerText(_current, "invitationactivity");

            //handles older style trees, where we looked up things lineally instead of recursively
            var node = (IEmailInvitationActivity)_project.FindNodeByUniqueID(invited) ??
                        BackwardsCompatibilityFacade.FindInvitationActivityBy6_0_5100_UniqueNameWhichIsNotReallyUnique(_project, invited);

            activity.EmailInvitationActivity = node;

            string emailsubject = GetXmlChildInnerText(_current, "EmailSubject");
            string exportType = GetXmlChildInnerText(_current, "ExportType");

            // Subject and export type are overwritten only when the child has text, while
            // ReturnProjectList is always assigned and becomes empty when missing.
            if (emailsubject.Length > 0)
            {
                activity.EmailSubject = emailsubject;
            }

            if (exportType.Length > 0)
            {
                activity.ExportType = exportType;
            }

            activity.ReturnProjectList = GetXmlChildInnerText(_current, "ReturnProjectList");
        }

        /// <summary>
        /// Reads nothing for signing activities.
        /// </summary>
        protected override void Visit(ISigningActivity activity)
        {

        }

        /// <summary>
        /// Only checks for null; this type reads no XML here.
        /// </summary>
        protected override void Visit(IDataSubmitActivity activity)
        {
			if (activity == null)
            {
				throw new ArgumentNullException("activity");
			}
		}

        protected override void Visit(IWorkflowNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // A named element path selects only elements, so the cast holds.
            XmlElement scriptsNode = (XmlElement)_current.SelectSingleNode("Scripts");
            // The Scripts element takes precedence; the single script attribute is read only when
            // Scripts is absent.
            if (scriptsNode != null)
            {
                XmlNodeList scriptNodes = scriptsNode.SelectNodes("Script");
                if (scriptNodes == null)
                {
                    throw new InvalidProjectXmlException("Script elements could not be read.");
                }

                foreach (XmlElement scriptReference in scriptNodes)
                {
                    // Each Script gives a ContentId from its value and type attributes, with its
                    // location looked up in _locations.
                    ContentId resource= CreateContentId(scriptReference.GetAttribute("value"),                         
                        ContentTypeId.CreateContentTypeId(scriptReference.GetAttribute("type")));

                    bool propagateToChildren;
                    // TryParse leaves the flag untouched for a missing or invalid attribute,
                    // rather than forcing it to false.
                    if (bool.TryParse(scriptReference.GetAttribute("PropagateToChildren"), out propagateToChildren))
                    {
                        resource.PropagateToChildren = propagateToChildren;
                    }

                    node.Scripts.Add(resource);
                }

                // scriptBehaviour is read from the Scripts element and must match a
                // ScriptBehaviour name with exact case.
                string scriptBehaviour = scriptsNode.GetAttribute("scriptBehaviour");
                if (!string.IsNullOrEmpty(scriptBehaviour))
                {
                    node.ScriptBehaviour = (ScriptBehaviour)Enum.Parse(typeof(ScriptBehaviour), scriptBehaviour);
                }
            }
            else
            {
                // backwards compatble - custom scripts might not be there yet.
                var script = _current.GetAttribute("script");
                if (!string.IsNullOrEmpty(script))
                {
                    // A script given by the single attribute is assigned the Script content type.
                    node.Scripts.Add(CreateContentId(script, ContentTypeId.CreateContentTypeId("Script")));
                }
            }

            // Each CustomData element appends one key and value pair in document order; missing
            // key or value attributes become empty strings.
            XmlElement customDataElements = (XmlElement)_current.SelectSingleNode("CustomDatas");
            if (customDataElements != null)
            {
                XmlNodeList customDataNodes = customDataElements.SelectNodes("CustomData");
                if (customDataNodes != null)
                {
                    foreach (XmlElement dataNode in customDataNodes)
                    {
                        string key = dataNode.GetAttribute("key");
                        string customValue = dataNode.GetAttribute("value");

                        node.CustomData.Add(new KeyValuePair<string, string>(key, customValue));
                    }
                }
            }
        }

        /// <summary>
        /// Reads nothing for commit transaction activities.
        /// </summary>
        protected override void Visit(ICommitTransactionActivity activity)
        {

        }

    }
}
