/*
 * Turns a workflow project tree into an XmlDocument: each node dispatches to the Visit overloads
 * below, and they all write into one shared document. Overloads for concrete node kinds start a
 * fresh "Node" element in _current. Overloads for shared interfaces only add attributes and
 * children to whatever _current already holds, so for any node the creating overload must run
 * before the others. Visit(INode) then records the element in _nodeMap and hangs it under its
 * parent's "Children" element, or makes it the document root for the project. References between
 * nodes are written as the target's UniqueID.
 */
using System;
using System.Collections;
using System.Xml;
using System.Diagnostics;

using Trace=System.Diagnostics.Trace;

using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Conversion.Localization;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;


using IWorkflowProject=Zenleza.OC.Design.Interview.Business.Nodes.Workflow.IProject;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Xml
{
    /// <summary>
    /// The constructor is private, so outside code can only get an instance through Convert, and
    /// each conversion starts with an empty document, empty maps and no _current element.
    /// </summary>
    public sealed class XmlWorkflowConverter : WorkflowNodeVisitorBase
    {
        private XmlWorkflowConverter()
        {
            _dom = new XmlDocument();
            _nodeMap = new Hashtable();
            _roleMap = new Hashtable();
        }

        /// <summary>
        /// Each parent must be visited before its children, because Visit(INode) looks up the
        /// parent's element in _nodeMap. The result has one root element, the project's Node. A
        /// second parentless project would make XmlDocument.AppendChild throw, since a document
        /// allows only one document element.
        /// </summary>
        public static XmlDocument Convert(IWorkflowProject project)
        {
            XmlWorkflowConverter converter = new XmlWorkflowConverter();

            foreach(IWorkflowNode node in project.Preorder)
            {
                node.Accept(converter);
            }

            return converter._dom;
        }

        private readonly System.Xml.XmlDocument _dom;
        /// <summary>
        /// Maps each visited workflow node to the XmlElement written for it, so a child can find
        /// its parent's Children element. Hashtable.Add throws ArgumentException if the same node
        /// is visited twice.
        /// </summary>
        private readonly Hashtable _nodeMap;
        /// <summary>
        /// Maps each project role to its Role element and is filled by ConvertRoles. A role listed
        /// twice by GetRoles makes Add throw ArgumentException.
        /// </summary>
        private readonly Hashtable _roleMap;
        /// <summary>
        /// The element of the node being visited. The overloads that create a Node element reassign
        /// it, and every other overload writes into it, so it stays valid only until the next
        /// node's creating overload runs.
        /// </summary>
        private XmlElement _current;

        /// <summary>
        /// Enum.ToString yields the member name, or the numeric text for a value that matches no
        /// member.
        /// </summary>
        private static string ConvertEnumToString(Enum enumeration)
        {
            return enumeration.ToString();
        }

        /// <summary>
        /// Boolean.ToString yields "True" or "False" with a capital letter, so every flag written
        /// through this helper uses that spelling.
        /// </summary>
        private static string ConvertBooleanToString(bool boolean)
        {
            return boolean.ToString();
        }

        /// <summary>
        /// Only the Name of the content id is kept; callers that need the content type write it
        /// separately, as the script loop does with TypeId.
        /// </summary>
        private static string ConvertContentIdToString(ContentId id)
        {
            return id.Name;
        }

        /// <summary>
        /// Appends a Roles element under _current, then one Role child per project role carrying
        /// id, text and description, in the order GetRoles returns them.
        /// </summary>
        private void ConvertRoles(IWorkflowProject project)
        {
            XmlElement current = _dom.CreateElement("Roles");
            _current.AppendChild(current);
            foreach (IRole role in project.GetRoles())
            {
                Trace.Assert(role != null);
                XmlElement roleElement = _dom.CreateElement("Role");
                FillElement(role, roleElement);
                current.AppendChild(roleElement);
                if (role != null)
                {
                    _roleMap.Add(role, roleElement);
                }
            }
        }

        /// <summary>
        /// A null Categories collection still yields an empty Categories element, so the element is
        /// written in every case. Each category string becomes the text of one Category child.
        /// </summary>
        private void ConvertCategories(IWorkflowProject project)
        {
            XmlElement current = _dom.CreateElement("Categories");
            _current.AppendChild(current);
            if (project.Categories != null)
            {
                foreach (string category in project.Categories)
                {
                    XmlElement xmlCategory = _dom.CreateElement("Category");
                    xmlCategory.InnerText = category;
                    current.AppendChild(xmlCategory);
                }
            }
        }

        /// <summary>
        /// Writes the three attributes that role and node elements share. Note that "id" comes from
        /// Id, while references elsewhere use UniqueID.
        /// </summary>
        private static void FillElement(INode node, XmlElement element)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetAttribute("id", node.Id);
            element.SetAttribute("text", node.Text);
            element.SetAttribute("description", node.Description);
        }

        /// <summary>
        /// References always carry the target's UniqueID. For example, useAttribute true with name
        /// "role" sets role="&lt;UniqueID&gt;" on the element, while false with name "Invitee"
        /// appends a child &lt;Invitee&gt; whose text is the UniqueID. Every caller checks that the
        /// target is non-null first.
        /// </summary>
        private void InsertReference(INode node, XmlElement element, string name, bool useAttribute)
        {
            if (useAttribute)
            {
                element.SetAttribute(name, node.UniqueID);
            }
            else
            {
                XmlElement reference = _dom.CreateElement(name);
                reference.InnerText = node.UniqueID;
                element.AppendChild(reference);
            }
        }

        /// <summary>
        /// Appends EmailSubject, ExportType and ReturnProjectList as child elements, in that order,
        /// each holding the property's text.
        /// </summary>
        private void InsertEmailProperties(IEmailInvitationCommitActivity node, XmlNode element)
        {
            XmlElement sub = _dom.CreateElement("EmailSubject");
            sub.InnerText = node.EmailSubject;
            element.AppendChild(sub);

            XmlElement exportType = _dom.CreateElement("ExportType");
            exportType.InnerText = node.ExportType;
            element.AppendChild(exportType);

            XmlElement returnProjectList = _dom.CreateElement("ReturnProjectList");
            returnProjectList.InnerText = node.ReturnProjectList;
            element.AppendChild(returnProjectList);
        }

        #region Visitor Members

        /// <summary>
        /// Builds the root element. Roles and Categories are added as children here, the project
        /// settings become attributes with flags spelled "True"/"False", and ExternalResources is
        /// appended last.
        /// </summary>
        protected override void Visit(IWorkflowProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            _current = _dom.CreateElement("Node");
            ConvertRoles(project);
            ConvertCategories(project);

            _current.SetAttribute("showphases", ConvertBooleanToString(project.ShowPhases));
            _current.SetAttribute("showactivitysets", ConvertBooleanToString(project.ShowGroups));
            _current.SetAttribute("enablesigncheck", ConvertBooleanToString(project.EnableSignCheck));
            _current.SetAttribute("enablesupersensitivesigncheck", ConvertBooleanToString(project.EnableSuperSensitiveSignCheck));
            _current.SetAttribute("language", ResourceLocalizationFacade.GetCultureString(project.Culture));
            _current.SetAttribute("hidden", ConvertBooleanToString(project.Hidden));
            _current.SetAttribute("ocmsversion", project.OcmsVersion);
            _current.SetAttribute("defaultpurposes", project.DefaultPurposes);


            // External resources...
            XmlNode resources = _current.AppendChild(_dom.CreateElement("ExternalResources"));
            // The cast requires the project to implement IRootnode as well; otherwise it throws
            // InvalidCastException. Each resource becomes a Resource element with name, content
            // type name and location attributes.
            foreach (ContentId externalResource in ((IRootnode) project).GetExternalResources(false))
            {
                XmlElement entry = ((XmlElement) resources.AppendChild(_dom.CreateElement("Resource")));
                entry.SetAttribute("name", externalResource.Name);
                entry.SetAttribute("contenttype", externalResource.TypeId.ContentTypeName);
                entry.SetAttribute("location", externalResource.Location);
            }
        }

        /// <summary>
        /// Requires _current to already hold this node's element, set by a creating overload. This
        /// is the only place a Children element is added, so each node element gets one, and its
        /// children later find it with SelectSingleNode.
        /// </summary>
        protected override void Visit(INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // Store current element as the XmlNode for this Node.
            _nodeMap.Add(node, _current);

            // Build the Children element for children...
            XmlElement children = _dom.CreateElement("Children");
            _current.AppendChild(children);

            // Only a parentless project becomes the document element. A parentless node of any
            // other kind falls to the else branch, where the Hashtable lookup with a null key
            // throws ArgumentNullException.
            if (node.Parent == null && node is IWorkflowProject)
            {
                // Add _current to outermost element...
                _dom.AppendChild(_current);
            }
            else
            {
                // Add _current to child's parent Children element...
                XmlElement parent = (XmlElement)_nodeMap[node.Parent];
                // If the parent was never mapped, the lookup yields null, Trace.Assert reports it
                // without stopping, and this node's element is built but never attached to the
                // document.
                Trace.Assert(parent != null);
                if (parent != null)
                {
                    parent.SelectSingleNode("Children").AppendChild(_current);
                }

            }
            
            // Runs last, but id, text and description are attributes, so it does not matter that
            // child elements were appended before them.
            FillElement(node, _current);
        }

        protected override void Visit(IWorkflowNode node)
        {
            // Every node kind uses the same element name "Node", so this type attribute is what
            // tells the kinds apart in the output.
            _current.SetAttribute("type", node.GetNodeTypeId());

            // scripts...
            XmlElement scripts = _current.OwnerDocument.CreateElement("Scripts");

            foreach (ContentId script in node.Scripts)
            {
                // Template script ids are skipped. The Scripts element, with its scriptBehaviour
                // attribute, is still appended when no script is left, giving an empty Scripts
                // element.
                if (!script.IsTemplateId)
                {
                    XmlElement scriptElement = _current.OwnerDocument.CreateElement("Script");
                    scriptElement.SetAttribute("type", script.TypeId.ContentTypeName);
                    scriptElement.SetAttribute("value", ConvertContentIdToString(script));
                    scriptElement.SetAttribute("PropagateToChildren", script.PropagateToChildren.ToString());
                    scripts.AppendChild(scriptElement);
                }
            }
            scripts.SetAttribute("scriptBehaviour",node.ScriptBehaviour.ToString());
            _current.AppendChild(scripts);

            // end scripts...

            // CustomData
            {
                XmlElement customDatas = _current.OwnerDocument.CreateElement("CustomDatas");
                // Each custom data item becomes a CustomData element with key and value
                // attributes. An empty collection leaves an empty CustomDatas element.
                foreach(CustomDataItem item in node.CustomData)
                {
                    XmlElement customData = _current.OwnerDocument.CreateElement("CustomData");
                    customData.SetAttribute("key", item.Key);
                    customData.SetAttribute("value", item.Value);
                    customDatas.AppendChild(customData);
                }
                _current.AppendChild(customDatas);

            }
            
        }

        /// <summary>
        /// Writes one PermissionBinding element per binding returned, including a null one, which
        /// stays empty. Trace.Assert reports failures to the trace listeners but does not stop the
        /// loop.
        /// </summary>
        protected override void Visit(ISecurityResource node)
        {            
            XmlElement security = _dom.CreateElement("Security");
            _current.AppendChild(security);

            foreach(IPermissionBinding permissionBinding in node.GetAllPermissionBindings())
            {
                Trace.Assert(permissionBinding != null);
                if (permissionBinding != null)
                {
                    Trace.Assert(permissionBinding.Role != null);
                    if (permissionBinding.Role != null)
                    {
                        Trace.Assert(!String.IsNullOrEmpty(permissionBinding.Role.Id));
                    }
                }

                XmlElement permissionBindingElement = _dom.CreateElement("PermissionBinding");
                if (permissionBinding != null && permissionBinding.Role != null)
                {
                    // A binding whose Role is null gets no "role" attribute, since InsertReference
                    // would dereference the null role.
                    InsertReference(permissionBinding.Role, permissionBindingElement, "role", true);
                }
                security.AppendChild(permissionBindingElement);

                if (permissionBinding != null)
                {
                    foreach (IPermission permission in permissionBinding.GetPermissions())
                    {
                        Trace.Assert(permission != null);
                        // A null permission still adds an empty Permission element, so the number
                        // of Permission children matches the number of permissions the binding
                        // returned.
                        XmlElement permissionElement = _dom.CreateElement("Permission");
                        if (permission != null)
                        {
                            permissionElement.SetAttribute("accesstype", ConvertEnumToString(permission.AccessType));
                            permissionElement.SetAttribute("permissiontype", ConvertEnumToString(permission.PermissionType));
                        }
                        permissionBindingElement.AppendChild(permissionElement);
                    }
                }
            }
        }

        protected override void Visit(IWorkflowItem node)
        {
            if(node == null)
            {
                throw new ArgumentNullException("node");
            }

            _current.SetAttribute("purposerule", node.PurposeRule);

            XmlElement prevContainer = _dom.CreateElement("Predecessors");
            _current.AppendChild(prevContainer);

            // Each predecessor link records the predecessor's UniqueID and its cascadedreset flag.
            // predecessor.Predecessor is read without a null check.
            foreach (IPredecessor predecessor in node.Predecessors)
            {
                XmlElement prevElement = _dom.CreateElement("Predecessor");
                prevElement.SetAttribute("cascadedreset", ConvertBooleanToString(predecessor.CascadedReset));
                prevElement.SetAttribute("predecessorid", predecessor.Predecessor.UniqueID);
                prevContainer.AppendChild(prevElement);
            }
        }

        protected override void Visit(IWorkflowGroup group)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }
            // Groups add no attributes of their own; the fresh element gets its content from the
            // shared-interface overloads.
            _current = _dom.CreateElement("Node");
        }

        /// <summary>
        /// The receipt option is split into two attributes. autoGenerateReceipt is "False" only
        /// when the option is Custom and "True" for any other option, while ReceiptType keeps the
        /// option's own name. Schema and receipt data go into CDATA sections, so any markup inside
        /// them stays as text.
        /// </summary>
        protected override void Visit(IInfoPathActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            _current = _dom.CreateElement("Node");

            _current.SetAttribute("includeRootElementInProjectVariables", activity.IncludeRootElementInProjectVariables.ToString());

            _current.SetAttribute("autoGenerateFormXmlSchema", ConvertBooleanToString(activity.AutoGenerateFormXmlSchema));
            if (!String.IsNullOrEmpty(activity.FormXmlSchema))
            {
                XmlNode generateFormXmlSchema = _current.AppendChild(_dom.CreateElement("FormXmlSchema"));
                generateFormXmlSchema.AppendChild(_dom.CreateCDataSection(activity.FormXmlSchema));
            }

            _current.SetAttribute("autoGenerateReceipt", ConvertBooleanToString(activity.AutoGenerateReceipt != DataCollectionActivityGenerateReceiptOptions.Custom));
            _current.SetAttribute("ReceiptType", activity.AutoGenerateReceipt.ToString());
            _current.SetAttribute("receiptExportName", activity.ReceiptExportName);
            // Here ReceiptExportDataType goes on the node element itself, not on the
            // ReceiptExportDataInfo child as in the data submission overload, and only when
            // receipt data is present.
            if (!String.IsNullOrEmpty(activity.ReceiptExportDataInfo.ReceipExportData))

            {
                XmlNode exportData = _current.AppendChild(_dom.CreateElement("ReceiptExportDataInfo"));
                exportData.AppendChild(_dom.CreateCDataSection(activity.ReceiptExportDataInfo.ReceipExportData));
                _current.SetAttribute("ReceiptExportDataType", activity.ReceiptExportDataInfo.Type.ToString());
            }



        }

        protected override void Visit(ITransaction transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
            // Starts a new element and records the transaction's export name and its single-schema
            // flag as attributes.
            _current = _dom.CreateElement("Node");
            _current.SetAttribute("TransactionXmlExportName", transaction.TransactionXmlExportName);
            _current.SetAttribute("GenerateSingleSchema", transaction.GenerateSingleSchema.ToString());         
        }

        protected override void Visit(IDataSubmittionWorkflowNode node)
        {           
            // Adds to an element that another overload has already started; it does not create
            // one.
            _current.SetAttribute("CreateOioXml", node.CreateOioXml.ToString());
            _current.SetAttribute("autoGenerateOioXml", node.AutoGenerateOioXml.ToString());
            _current.SetAttribute("oioXmlExportName", node.OioXmlExportName);

            // The OioXmlExportData child is written only when there is data, so an empty value
            // leaves no element at all.
            if (!String.IsNullOrEmpty(node.OioXmlExportData))
            {
                XmlNode exportData = _current.AppendChild(_dom.CreateElement("OioXmlExportData"));
                exportData.AppendChild(_dom.CreateCDataSection(node.OioXmlExportData));
            }

            _current.SetAttribute("formid", node.FormId.ToString());
            _current.SetAttribute("namespace", node.Namespace);
            _current.SetAttribute("nameSpaceUri", node.NameSpaceUri);
        }

        protected override void Visit(IEmailResumeLinkActivity node)
        {
            _current = _dom.CreateElement("Node");

            if (node.RoleToInvite != null)
            {
                // Unlike InsertReference, this writes the role's Id, not its UniqueID, and the
                // attribute is left out entirely when no role is set.
                _current.SetAttribute("roleToInvite", node.RoleToInvite.Id);
            }

            _current.SetAttribute("exportType", node.ExportType);
            _current.SetAttribute("subject", node.EmailSubject);
        }

        protected override void Visit(IDataCollectionActivity activity)
        {
            // Adds a single attribute to the element that is already current.
            _current.SetAttribute("enableinterviewsession", activity.EnableInterviewSession.ToString());
        }

        protected override void Visit(IDataSubmittionActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }

            // Each listed data collection activity becomes a DataCollectionActivity child whose
            // text is its UniqueID. Null entries are skipped, so the count of children can be
            // lower than the list's.
            XmlElement current = _dom.CreateElement("DataCollectionActivities");
            _current.AppendChild(current);

            foreach (IDataCollectionActivity dca in activity.DataCollectionActivities)
            {
                Trace.Assert(dca != null);

                if (dca != null)
                {
                    Trace.Assert(dca.UniqueID != null);
                    Trace.Assert(dca.Id != null);
                    Trace.Assert(dca.Id != String.Empty);
                    InsertReference(dca, current, "DataCollectionActivity", false);
                }
            }

            // AggregateExportData
            if (!String.IsNullOrEmpty(activity.AggregateExportData))
            {
                XmlNode exportData = _current.AppendChild(_dom.CreateElement("AggregateExportData"));
                exportData.AppendChild(_dom.CreateCDataSection(activity.AggregateExportData));
            }

            // Aggregate Export
            _current.SetAttribute("autoGenerateAggregate", activity.AutoGenerateAggregate.ToString());
            _current.SetAttribute("aggregateExportName", activity.AggregateExportName);

            // Sign Data Export
            _current.SetAttribute("CreateSignData", activity.CreateSignData.ToString());
            _current.SetAttribute("autoGenerateSignData", activity.AutoGenerateSignData.ToString());
            _current.SetAttribute("signDataExportName", activity.SignDataExportName);
            if (!String.IsNullOrEmpty(activity.SignDataExportData))
            {
                XmlNode exportData = _current.AppendChild(_dom.CreateElement("SignDataExportData"));
                exportData.AppendChild(_dom.CreateCDataSection(activity.SignDataExportData));
            }

            // Receipt Export
            if (activity.ReceiptExportData != null && !String.IsNullOrEmpty(activity.ReceiptExportData.ReceipExportData))
            {
                XmlElement recieExportData = (XmlElement)_current.AppendChild(_dom.CreateElement("ReceiptExportDataInfo"));
                recieExportData.AppendChild(_dom.CreateCDataSection(activity.ReceiptExportData.ReceipExportData));
                recieExportData.SetAttribute("ReceiptExportDataType", activity.ReceiptExportData.Type.ToString());
            }
            _current.SetAttribute("CreateReceipt", activity.CreateReceipt.ToString());
            _current.SetAttribute("autoGenerateReceipt", activity.AutoGenerateReceipt.ToString());
            _current.SetAttribute("receiptExportName", activity.ReceiptExportName);
            
            // Transaction Export
            _current.SetAttribute("TransactionXmlExportName", activity.TransactionXmlExportName);           
            _current.SetAttribute("GenerateSingleSchema", activity.GenerateSingleSchema.ToString());
            
            //HTML Receipt generation
            _current.SetAttribute("htmlReceiptCssUrlSource", activity.CssUrlSource.ToString());
            _current.SetAttribute("HtmlReceiptCssUrl", activity.CssUrl);
            _current.SetAttribute("htmlReceiptCssUrlVariable", activity.CssUrlVariable);
            _current.SetAttribute("htmlReceiptLogoUrlSource", activity.LogoUrlSource.ToString());
            _current.SetAttribute("htmlReceiptLogoUrlLiteral", activity.LogoUrlLiteral);
            _current.SetAttribute("htmlReceiptLogoUrlVariable", activity.LogoUrlVariable);
            _current.SetAttribute("HtmlReceiptOutputFormat", activity.ReceiptOutputFormat.ToString());
        }

        protected override void Visit(IEmailInvitationActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            _current = _dom.CreateElement("Node");
            _current.SetAttribute("autoclose", ConvertBooleanToString(activity.AttemptAutoClose));

            // Invitee and CommitActivity are written as child elements holding UniqueIDs, each
            // only when it is set.
            if (activity.InviteeRole != null)
            {
                InsertReference(activity.InviteeRole, _current, "Invitee", false);
            }

            if (activity.CommitActivity != null)
            {
               InsertReference(activity.CommitActivity, _current, "CommitActivity", false);
            }
        }

        protected override void Visit(IEmailInvitationCommitActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            _current = _dom.CreateElement("Node");

            if (activity.EmailInvitationActivity != null)
            {
                InsertReference(activity.EmailInvitationActivity, _current, "invitationactivity", false);
            }

            // The email properties follow the optional invitationactivity reference as child
            // elements.
            InsertEmailProperties(activity, _current);
        }

        /// <summary>
        /// Writes nothing; root-level content comes from Visit(IWorkflowProject).
        /// </summary>
        protected override void Visit(IRootnode project)
        {
        }

        protected override void Visit(IActivity activity)
        {
            // The interview attribute is left out when the id is null or is a template id.
            if (activity.InterviewId != null)
            {
                if (!activity.InterviewId.IsTemplateId)
                {
                    _current.SetAttribute("interview", ConvertContentIdToString(activity.InterviewId));
                }
            }
        }

        protected override void Visit(ICommitTransactionActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            // Only starts a new element; all content comes from the shared-interface overloads.
            _current = _dom.CreateElement("Node");
        }

        protected override void Visit(ISigningActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            _current = _dom.CreateElement("Node");
        }

        protected override void Visit(IDataSubmitActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            _current = _dom.CreateElement("Node");
        }

        protected override void Visit(ICustomInterviewActivity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            // Writes the same receipt pair as the InfoPath overload, with autoGenerateReceipt
            // "False" only for Custom. It also writes autoclose, and it writes no
            // includeRootElementInProjectVariables.
            _current = _dom.CreateElement("Node");

            _current.SetAttribute("autoclose", ConvertBooleanToString(activity.AttemptAutoClose));
            _current.SetAttribute("autoGenerateFormXmlSchema", ConvertBooleanToString(activity.AutoGenerateFormXmlSchema));
            _current.SetAttribute("autoGenerateReceipt", ConvertBooleanToString(activity.AutoGenerateReceipt != DataCollectionActivityGenerateReceiptOptions.Custom));
            _current.SetAttribute("ReceiptType", activity.AutoGenerateReceipt.ToString());
            _current.SetAttribute("receiptExportName", activity.ReceiptExportName);


            if (!String.IsNullOrEmpty(activity.FormXmlSchema))
            {
                XmlNode generateFormXmlSchema = _current.AppendChild(_dom.CreateElement("FormXmlSchema"));
                generateFormXmlSchema.AppendChild(_dom.CreateCDataSection(activity.FormXmlSchema));
            }

            // As in the InfoPath overload, ReceiptExportDataType is set on the node element, and
            // only when receipt data is present.
            if (!String.IsNullOrEmpty(activity.ReceiptExportDataInfo.ReceipExportData))

            {
                XmlNode exportData = _current.AppendChild(_dom.CreateElement("ReceiptExportDataInfo"));
                exportData.AppendChild(_dom.CreateCDataSection(activity.ReceiptExportDataInfo.ReceipExportData));
                _current.SetAttribute("ReceiptExportDataType", activity.ReceiptExportDataInfo.Type.ToString());
            }
        }
        #endregion
    }
}
