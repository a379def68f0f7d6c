/*
 * Builds a Core.Project from a workflow design tree by acting as a visitor over its nodes. Convert
 * walks the tree in preorder and calls Accept on each node. The type-specific Visit overloads
 * create the matching Core item (Project, Phase, ActivitySet or Activity) in _itemBase. The shared
 * overloads then fill that same item and record it in _nodeMap, so for each node the creating
 * overload must run before the filling ones. After every node is mapped, a second preorder pass
 * links predecessor references, and ConvertPermissions writes ACL entries for each role.
 */
#region Using directives

using Core = Zenleza.OC.Core;
using OcShared = Zenleza.OC.Shared;
using System;
using System.Collections.Generic;
using WFNode = Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using ActivityNode = Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using WFIFace = Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using ActivityIFace = Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using System.Diagnostics;
using System.Text;
using Security = Zenleza.OC.Design.Interview.Business.Nodes.Security;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using System.Linq;

#endregion

namespace Zenleza.OC.Design.Interview.Business.Conversion.OC
{
    /// <summary>
    /// Converts a workflow to a OC.Core project
    /// </summary>
    public class OcCoreWorkflowConverter : WorkflowNodeVisitorBase
    {
        /// <summary>
        /// The project being built; it is set once by the project visit and returned by Convert.
        /// </summary>
        private Core.Project _ocProject = null;

        /// <summary>
        /// The Core item for the node currently being visited. The type-specific visits replace it,
        /// and the shared visits write into it.
        /// </summary>
        private Core.ItemBase _itemBase = null;

        /// <summary>
        /// Maps each visited source node to its converted item. InitItemBase uses it to find
        /// parents, and the predecessor and permission passes use it to find items.
        /// </summary>
        private readonly Dictionary<Nodes.INode, Core.ItemBase> _nodeMap = new Dictionary<Nodes.INode, Core.ItemBase>();
        /// <summary>
        /// Matching is case-insensitive, so "Review" and "review" share one Purpose. That Purpose
        /// keeps the spelling that was seen first as its Name and Text.
        /// </summary>
        private readonly Dictionary<string, Core.Purpose> _purposes = new Dictionary<string, Core.Purpose>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Filled while the project is visited; ConvertPermissions uses it to turn design roles
        /// into project roles for ACL entries.
        /// </summary>
        private readonly Dictionary<Interface.Nodes.IRole, Core.ProjectRole> _roleMap = new Dictionary<Interface.Nodes.IRole, Core.ProjectRole>();

        /// <summary>
        /// Private, so instances only come from Convert, which starts each conversion with empty
        /// maps and a null project.
        /// </summary>
        private OcCoreWorkflowConverter() { }

        protected override void Visit(Nodes.INode node)
        {
            // Dictionary.Add throws if the same node is visited twice, so each node may be mapped
            // only once.
            _nodeMap.Add(node, _itemBase);
        }

        protected override void Visit(WFNode.IWorkflowNode node)
        {
            _itemBase.Name = node.Id;
            _itemBase.Text = node.Text;
            _itemBase.Description = node.Description;

            // Each item gets a fresh ACL bound to the project; ConvertPermissions later adds
            // entries to it.
            _itemBase.Acl = new Core.Acl();
            _itemBase.Acl.InitNew(_ocProject);

            foreach (WFNode.CustomDataItem item in node.CustomData)
            {
                _itemBase.CustomData.Add(item.Key, item.Value);
            }

            if (node.Scripts != null)
            {
                foreach (ContentId script in node.Scripts)
                {
                    OcShared.ScriptReference scriptReference;
                    // Only plain script content can be referenced. Any other content type stops
                    // the conversion with NotSupportedException.
                    if (script.TypeId == ContentTypeIds.Script)
                    {
                        scriptReference = new Core.ScriptReferenceUncompiled(script.Name, script.PropagateToChildren);
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                    _itemBase.Scripts.Add(scriptReference);
                }
            }


            // Script arguments become the item's static data, keyed by argument name.
            foreach(KeyValuePair<string, string> de in node.GetScriptArguments())
            {
                _itemBase.StaticData.Add(de.Key, de.Value);
            }
        }

        protected override void Visit(WFNode.IWorkflowItem node)
        {
            // The rule text is kept as is, and it is also parsed into purpose names so that each
            // named purpose is attached as a shared Purpose object.
            _itemBase.PurposeRule = node.PurposeRule;

            List<string> list = Services.PurposeServices.GetPurposeNames(node.PurposeRule);

            foreach (string purposeName in list)
            {
                Core.Purpose purpose = GetAndAddPurpose(purposeName);

                _itemBase.AddPurpose(purpose);
            }
        }

        private Core.Purpose GetAndAddPurpose(string purposeName)
        {
            Core.Purpose purpose;
            // Returns the existing Purpose for a name, or creates one and registers it, so each
            // name yields one instance per project.
            if (!_purposes.ContainsKey(purposeName))
            {
                purpose = new Core.Purpose();
                purpose.InitNew(_ocProject);
                purpose.Name = purposeName;
                purpose.Text = purposeName;

                _purposes.Add(purposeName, purpose);
            }
            else
                purpose = _purposes[purposeName];
            return purpose;
        }

        /// <summary>
        /// Find the item base of the parent and initialize _itemBase using it
        /// </summary>
        private void InitItemBase(Nodes.INode node)
        {
            // Every converted item except the project needs its parent already in _nodeMap.
            // Preorder traversal visits parents before children, which meets this.
            Trace.Assert(!(node.Parent == null));
            _itemBase.InitNew(_ocProject, _nodeMap[node.Parent]);
        }

        /// <summary>
        /// Visit node of type WFNode.Group
        /// </summary>
        protected override void Visit(WFNode.IWorkflowGroup group)
        {
            _itemBase = new Core.ActivitySet(null);
            group.OnFlushCache();
            InitItemBase(group);
        }

        /// <summary>
        /// Visit node of type WFNode.Transaction
        /// </summary>
        protected override void Visit(WFIFace.ITransaction transaction)
        {
            _itemBase = new Core.Phase(null);
            transaction.OnFlushCache();
            InitItemBase(transaction);
            // Only phases are added directly to the project's children; activity sets and
            // activities are only initialized under their parents.
            _ocProject.Children.Add(_itemBase);
        }

        /// <summary>
        /// Visit node of type WFNode.Project
        /// </summary>
        protected override void Visit(WFNode.IProject project)
        {
            if (project == null)
                throw new ArgumentNullException("project");

            // One converter builds exactly one project; a second project visit would trip this
            // assertion.
            Trace.Assert(_ocProject == null);
            _itemBase = _ocProject = new Core.Project(null);
            _ocProject.InitNew();

            _ocProject.PublicProject = !project.Hidden;
            Core.CustomProperties.ProjectCustomProperties projectCP = new Core.CustomProperties.ProjectCustomProperties();
            // Starts from the custom properties XML that InitNew produced, then overwrites the
            // listed settings and stores the result back as a string.
            projectCP.LoadXml(_ocProject.CustomProperties);
            projectCP.ShowPhases = project.ShowPhases;
            projectCP.ShowActivitySets = project.ShowGroups;
            projectCP.SignCheckEnabled = project.EnableSignCheck;
            projectCP.SuperSensitiveSignCheckEnabled = project.EnableSuperSensitiveSignCheck;
            // Defaults to an empty array, so ProjectTypes is never left null when the project has
            // no categories.
            projectCP.ProjectTypes = new string[0];
            if (project.Categories != null) projectCP.ProjectTypes = project.Categories;
            _ocProject.CustomProperties = projectCP.ToString();

            if (!string.IsNullOrEmpty(project.DefaultPurposes))
            {
                StringBuilder defaultPurposes = new StringBuilder();
                // Commas, semicolons and spaces all separate names, and empty pieces are dropped.
                // For example, "A; B,,C" becomes A, B and C, is stored as "A,B,C", and each name
                // is registered as a purpose.
                string[] defaultPurposesArray = project.DefaultPurposes.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string purposeName in defaultPurposesArray)
                {
                    GetAndAddPurpose(purposeName);
                    defaultPurposes.Append(purposeName);
                    defaultPurposes.Append(',');
                }
                // Drops the trailing comma. If the input held only separators, nothing was
                // appended and DefaultPurposes ends up as an empty string.
                if (defaultPurposes.Length > 0) defaultPurposes.Remove(defaultPurposes.Length - 1, 1);

                _ocProject.DefaultPurposes = defaultPurposes.ToString();
            }

            // Each design role becomes a project role, and the starter role is marked as the
            // project owner.
            foreach (Interface.Nodes.IRole role in project.GetRoles())
            {
                Core.ProjectRole projectRole = new Core.ProjectRole();
                projectRole.InitNew(_ocProject);
                projectRole.IsProjectOwner = role.IsProjectStarter();
                projectRole.Name = role.Id;
                projectRole.Text = role.Text;
                projectRole.Description = role.Description;
                _roleMap.Add(role, projectRole);

            }

            // Registers extra purposes that no rule names, so that they still exist in the
            // project.
            foreach (string purposeName in project.GetPurposesToAdd())
            {
                GetAndAddPurpose(purposeName);
            }
        }

        /// <summary>
        /// Visit node of type WFNode.DataCollectionActivity
        /// </summary>
        protected override void Visit(ActivityNode.IDataCollectionActivity activity)
        {
            // The flag is stored as its ToString text under a fixed static-data key.
            _itemBase.StaticData["CachingEnabled"] = activity.EnableInterviewSession.ToString();
        }

        /// <summary>
        /// Visit node of type Interface.Nodes.Workflow.Activities.ICustomInterviewActivity
        /// </summary>
        protected override void Visit(ActivityIFace.ICustomInterviewActivity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _itemBase = new Core.Activity(null);
            activity.OnFlushCache();
            InitItemBase(activity);
        }

        /// <summary>
        /// Visit node of type WFNode.EmailInvitationActivity
        /// </summary>
        protected override void Visit(ActivityIFace.IEmailInvitationActivity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _itemBase = new Core.Activity(null);
            activity.OnFlushCache();
            InitItemBase(activity);
        }

        /// <summary>
        /// Visit node of type WFNode.SigningActivity
        /// </summary>
        protected override void Visit(ActivityNode.ISigningActivity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _itemBase = new Core.Activity(null);
            activity.OnFlushCache();
            InitItemBase(activity);
        }

        /// <summary>
        /// Visit node of type WFNode.DataSubmitActivity
        /// </summary>
        protected override void Visit(ActivityNode.IDataSubmitActivity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _itemBase = new Core.Activity(null);
            activity.OnFlushCache();
            InitItemBase(activity);
        }

        /// <summary>
        /// Visit node of type WFNode.EmailResumeLinkActivity
        /// </summary>
        protected override void Visit(ActivityNode.IEmailResumeLinkActivity node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            _itemBase = new Core.Activity(null);
            node.OnFlushCache();
            InitItemBase(node);
        }

        /// <summary>
        /// Visit node of type WFNode.EmailInvitationCommitActivity
        /// </summary>
        protected override void Visit(ActivityIFace.IEmailInvitationCommitActivity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _itemBase = new Core.Activity(null);
            activity.OnFlushCache();
            InitItemBase(activity);
        }

        /// <summary>
        /// Visit node of type WFNode.InfoPathActivity
        /// </summary>
        protected override void Visit(ActivityNode.IInfoPathActivity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            _itemBase = new Core.Activity(null);
            activity.OnFlushCache();
            InitItemBase(activity);

            // Stored as its ToString text, like CachingEnabled above.
            _itemBase.StaticData["IncludeRootElementInProjectVariables"] = activity.IncludeRootElementInProjectVariables.ToString();
        }

        /// <summary>
        /// Visit node of type WFNode.Activity
        /// </summary>
        protected override void Visit(ActivityNode.IActivity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            // Static data keeps the activity's unique id so the converted activity can be linked
            // back to its source.
            _itemBase.StaticData["ActivityUniqueId"] = activity.UniqueID;
            _itemBase.AutoCloseIfPossible = activity.GetAttemptAutoClose();
            // When an interview is set, the planning reference reads "type name: name". For
            // example, content type "Interview" and name "Intake" give "Interview: Intake".
            if (!(activity.InterviewId == null))
                _itemBase.PlanningRef = string.Format("{0}: {1}", activity.InterviewId.TypeId.ContentTypeName, activity.InterviewId.Name);
        }

        /// <summary>
        /// Creates a predecessor reference between the converted items of the
        /// given predecessor and successor nodes.
        /// </summary>
        private void VisitPredecessorRef(Interface.Nodes.IPredecessor predecessor)
        {
            if (predecessor == null)
                throw new ArgumentNullException("predecessor");

            Trace.Assert(predecessor.Predecessor != null);
            Trace.Assert(predecessor.Successor != null);

            Core.PredecessorRef pr = new Core.PredecessorRef();

            // Both ends must already be converted, which is why Convert runs this only after the
            // first full pass.
            Core.ItemBase predecessorInstance = _nodeMap[predecessor.Predecessor];
            Trace.Assert(predecessorInstance != null);

            Core.ItemBase successorInstance = _nodeMap[predecessor.Successor];
            Trace.Assert(successorInstance != null);
            
            // The successor item is passed first and the predecessor item second; NestedReset
            // copies the cascaded-reset flag.
            pr.InitNew(successorInstance, predecessorInstance);
            pr.NestedReset = predecessor.CascadedReset;
        }

        /// <summary>
        /// Converts given workflow node tree into an OC.Core project and returns it.
        /// </summary>
        public static Core.Project Convert(WFNode.IProject project)
        {
            if (project == null)
                throw new ArgumentNullException("project");
            
            OcCoreWorkflowConverter converter = new OcCoreWorkflowConverter();

            // The first pass creates and maps every item; preorder puts parents before children.
            foreach (WFNode.IWorkflowNode node in project.Preorder)
            {
                node.Accept(converter);
            }

            // The second pass links predecessors after all items exist, because a predecessor may
            // come later in preorder than its successor.
            foreach (Nodes.INode node in project.Preorder)
            {
                WFNode.IWorkflowItem activity = node as WFNode.IWorkflowItem;
                if (activity != null)
                {
                    foreach (Interface.Nodes.IPredecessor predecessor in activity.Predecessors)
                    {
                        converter.VisitPredecessorRef(predecessor);
                    }
                }
            }

            // Runs last, since it needs both _nodeMap and _roleMap to be complete.
            converter.ConvertPermissions(project);
            return converter._ocProject;
        }

        private void ConvertPermissions(WFNode.IProject root)
        {
            foreach (Interface.Nodes.IRole role in root.GetRoles())
            {
                var nodePermissions = new Dictionary<WFNode.IWorkflowNode, Interface.Nodes.IPermission[]>();

                // Postorder handles children before parents, so a child's permission array is
                // already recorded when its parent reads it.
                foreach (WFNode.IWorkflowNode node in root.Postorder)
                {
                    Interface.Nodes.ISecurityResource resource = node as Interface.Nodes.ISecurityResource;

                    if (resource != null)
                    {

                        List<Interface.Nodes.IPermission> perms = new List<Interface.Nodes.IPermission>();
                        // A node takes on every permission its children hold for the role, so
                        // grants spread upward to enclosing phases and the project.
                        foreach (WFNode.IWorkflowNode child in node.Children)
                        {
                            var permArray = nodePermissions[child];
                            foreach (var perm in permArray)
                            {
                                if (!perms.Contains(perm)) perms.Add(perm);
                            }
                        }

                        // Adds the node's own non-signing permissions for the role as Allow
                        // entries, skipping any that are already present.
                        foreach (Interface.Nodes.PermissionType pt in Enum.GetValues(typeof(Interface.Nodes.PermissionType)))
                        {
                            if (pt != Interface.Nodes.PermissionType.Signing &&
                                resource.HasPermission(role, pt))
                            {
                                var newperm = new Nodes.Security.Permission(pt, Interface.Nodes.AccessType.Allow);
                                if (!perms.Contains(newperm))
                                    perms.Add(newperm);
                            }
                        }

                        nodePermissions.Add(node, perms.ToArray());


                        // Admin and Answer are tracked so that, when the node grants neither, an
                        // explicit Deny entry is written for each.
                        List<OcShared.PermissionType> permTypes = new List<OcShared.PermissionType>(new OcShared.PermissionType[] { OcShared.PermissionType.Admin, OcShared.PermissionType.Answer });

                        Core.ItemBase ib = _nodeMap[node];
                        foreach (Interface.Nodes.IPermission permission in perms)
                        {
                            Core.AclEntry aclEntry = new Core.AclEntry();
                            aclEntry.InitNew(ib.Acl);
                            // The design enums are cast to the Core enums by numeric value.
                            aclEntry.Permission = (OcShared.PermissionType)permission.PermissionType;
                            aclEntry.Type = (OcShared.AccessType)permission.AccessType;
                            aclEntry.Role = _roleMap[role];
                            Trace.Assert(aclEntry.Role != null);
                            // A granted type is removed from the Deny list. For example, if only
                            // Answer is granted, the node gets Allow Answer and Deny Admin.
                            permTypes.Remove((OcShared.PermissionType)permission.PermissionType);
                        }

                        foreach (OcShared.PermissionType remainingPermissionType in permTypes)
                        {
                            Core.AclEntry aclEntry = new Core.AclEntry();
                            aclEntry.InitNew(ib.Acl);
                            aclEntry.Permission = remainingPermissionType;
                            aclEntry.Type = OcShared.AccessType.Deny;
                            aclEntry.Role = _roleMap[role];
                        }
                    }
                }
            }
        }
    }
}
