/*
 * Rebuilds a Project object graph from its XML form. Load finds the Project element; LoadProject
 * then fills the project's own values, followed by its purposes, roles, phases, scripts and access
 * list. Items nest as phases, activity sets, activities and actions, and each level is read from
 * Child elements under a Children element. Within a level, all items are created before a second
 * pass links predecessors, so a predecessor may appear after its successor. Scalar values live in
 * Attributes/Attribute elements keyed by Name and are copied by reflection onto properties marked
 * with PropertyInfoAttribute.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    public class XmlProjectReader
    {
        /// <summary>
        /// Holds purposes keyed by their XML ID attribute. LoadPurposes fills it, and
        /// LoadItemPurposeReferences reads it whenever an ItemPurpose gives an ID, so purposes must
        /// be loaded before any item that refers to them.
        /// </summary>
        readonly Dictionary<string, Purpose> _purposeMap = new Dictionary<string, Purpose>();

        /// <summary>
        /// Accepts a document, a Project element, or an element that contains one. If a document's
        /// root is ProjectCollection, the first Project child of that root is used; otherwise the
        /// root itself must be Project. For example, a ProjectCollection root wrapping a Project
        /// loads the inner Project.
        /// </summary>
        public Project Load(XmlNode node)
        {
            if (node is XmlDocument)
            {
                // Accept ProjectCollection as context element.
                XmlNode contextNode = node.SelectSingleNode("ProjectCollection");
                if (contextNode != null)
                    node = contextNode;
                node = node.SelectSingleNode(XmlConstants.ElmName_Project);
            }
            else if (node.Name != XmlConstants.ElmName_Project)
            {
                // Accept "project" element as root element or context element.
                node = node.SelectSingleNode("Project");
            }
            if (node == null)
            {
                // Thrown when no Project element is found at any of the accepted places.
                throw new ProjectReaderException(
                    "XmlBuilder Error: Could not find the \"project\" element in the xml document");
            }

            return LoadProject(node);
        }

        /// <summary>
        /// The order matters. Purposes come before phases, so that ID references resolve through
        /// _purposeMap. Roles come before phases and before the project's own ACL, whose entries
        /// look roles up by name in project.Roles. Purposes, Roles and Children may each be absent.
        /// </summary>
        Project LoadProject(XmlNode node)
        {
            var project = new Project(null);
            project.InitNew();
            LoadObject(project, node);

            XmlNode purposesElm = node.SelectSingleNode("Purposes");
            if (purposesElm != null)
                LoadPurposes(project, purposesElm);

            XmlNode projectRolesElm = node.SelectSingleNode("Roles");
            if (projectRolesElm != null)
                LoadProjectRoles(project, projectRolesElm);

            XmlNode phasesElm = node.SelectSingleNode("Children");
            if (phasesElm != null)
                LoadPhases(project, phasesElm);

            LoadScripts(project, node);
            LoadAcl(project, node);

            return project;
        }

        void LoadProjectRoles(IProject project, XmlNode rolesElm)
        {
            if (rolesElm != null)
            {
                XmlNodeList roleNodes = rolesElm.SelectNodes("Role");
                if (roleNodes != null)
                    foreach (XmlNode roleNode in roleNodes)
                    {
                        LoadProjectRole(project, roleNode);
                    }
            }
        }

        public IProjectRole LoadProjectRole(IProject project, XmlNode roleNode)
        {
            var role = new ProjectRole();
            role.InitNew(project);
            LoadObject(role, roleNode);
            return role;
        }

        void LoadPurposes(Project project, XmlNode purposesElm)
        {
            if (purposesElm != null)
            {
                XmlNodeList purposeNodes = purposesElm.SelectNodes("Purpose");
                if (purposeNodes != null)
                    foreach (XmlElement purposeNode in purposeNodes)
                    {
                        Purpose purpose = LoadPurpose(project, purposeNode);
                        // GetAttribute returns an empty string for a missing ID, so such a purpose
                        // is not indexed and can be reached only by name. A repeated ID keeps the
                        // later purpose.
                        string id = purposeNode.GetAttribute("ID");
                        if (id != string.Empty)
                        {
                            _purposeMap[id] = purpose;
                        }
                    }
            }
        }

        public Purpose LoadPurpose(Project project, XmlNode purposeNode)
        {
            var purpose = new Purpose();
            purpose.InitNew(project);
            LoadObject(purpose, purposeNode);

            // Active is read from an Attribute element. If it is absent, the purpose is left as
            // InitNew made it. Convert.ToBoolean accepts only "True" or "False" in any casing and
            // throws FormatException on text such as "1".
            string value = GetAttributeValue(purposeNode, "Active");
            if (value != null)
            {
                if (Convert.ToBoolean(value))
                    purpose.Add();
                else
                    purpose.Remove();
            }

            return purpose;
        }

        /// <summary>
        /// First pass creates every phase and indexes it under its ID, when present, and its Name;
        /// the second pass builds predecessor links. A name or ID missing from the map makes the
        /// indexer throw KeyNotFoundException.
        /// </summary>
        void LoadPhases(IProject project, XmlNode phasesElm)
        {
            var itemMap = new Dictionary<string, Phase>();

            // Create phases
            if (phasesElm != null)
            {
                XmlNodeList phaseNodes = phasesElm.SelectNodes("Child");
                if (phaseNodes != null)
                    foreach (XmlElement phaseNode in phaseNodes)
                    {
                        Phase phase = LoadPhase(project, phaseNode);
                        string id = phaseNode.GetAttribute("ID");
                        if (id != string.Empty)
                        {
                            itemMap[id] = phase;
                        }
                        // The Name key is added even when an ID exists, so predecessors can refer
                        // by either. If names repeat, the later phase wins.
                        itemMap[phase.Name] = phase;
                    }
            }

            // Create Predecessor references
            if (phasesElm != null)
            {
                XmlNodeList itemNodes = phasesElm.SelectNodes("Child");
                if (itemNodes != null)
                    foreach (XmlElement itemNode in itemNodes)
                    {
                        string name = GetAttributeValue(itemNode, "Name");
                        if (itemNode != null)
                        {
                            XmlNodeList predNodes = itemNode.SelectNodes("Predecessors/Predecessor");
                            if (predNodes != null)
                                foreach (XmlElement predNode in predNodes)
                                {

                                    string predecessorName = predNode.GetAttribute("Name");
                                    string predecessorId = predNode.GetAttribute("ID");
                                    string predecessorNestedResetValue = predNode.GetAttribute("NestedReset");
                                    // A missing NestedReset arrives as an empty string and counts
                                    // as false. XmlConvert.ToBoolean accepts only "true", "false",
                                    // "1" or "0" and throws FormatException otherwise.
                                    if (predecessorNestedResetValue == "")
                                        predecessorNestedResetValue = "0";
                                    bool predecessorNestedReset = XmlConvert.ToBoolean(predecessorNestedResetValue);

                                    var predRef = new PredecessorRef();
                                    // The ID wins over the Name when a predecessor gives both.
                                    ItemBase predecessor = predecessorId != string.Empty
                                                               ? itemMap[predecessorId]
                                                               : itemMap[predecessorName];
                                    // The successor is always found by its Name value from the
                                    // Attribute elements, even when it has an ID.
                                    ItemBase successor = itemMap[name];
                                    predRef.InitNew(successor, predecessor);
                                    predRef.NestedReset = predecessorNestedReset;
                                }
                        }
                    }
            }
        }

        /// <summary>
        /// An Attribute named ScriptRef adds one uncompiled reference built from its text. Each
        /// Scripts/Script element adds another when its ScriptRef Attribute is non-empty and its
        /// type XML attribute equals ScriptReferenceUncompiled's class name, ignoring case; other
        /// Script elements are skipped.
        /// </summary>
        static void LoadScripts(IItemBase item, XmlNode parentNode)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (parentNode == null)
                throw new ArgumentNullException("parentNode");

            XmlNode attributeScriptRefNode = parentNode.SelectSingleNode("Attributes/Attribute[@Name='ScriptRef']");
            if (attributeScriptRefNode != null)
                item.Scripts.Add(new ScriptReferenceUncompiled(attributeScriptRefNode.InnerText, false));

            XmlNodeList scriptRefElms = parentNode.SelectNodes("Scripts/Script");
            if (scriptRefElms != null)
                foreach (XmlElement scriptRefElm in scriptRefElms)
                {
                    string name = GetAttributeValue(scriptRefElm, "ScriptRef");
                    if (!string.IsNullOrEmpty(name))
                    {
                        string type = scriptRefElm.GetAttribute("type");
                        if (string.Compare(type, typeof (ScriptReferenceUncompiled).Name,
                                           StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            // LoadObject completes this empty reference from the element's
                            // Attribute entries.
                            var scriptRef = new ScriptReferenceUncompiled(string.Empty, false);
                            LoadObject(scriptRef, scriptRefElm);

                            item.Scripts.Add(scriptRef);
                        }
                    }
                }
        }

        /// <summary>
        /// A null node throws, so every phase, activity set, activity and action element needs an
        /// ItemPurposes child, even an empty one. An entry with an ID resolves through _purposeMap,
        /// and an unknown ID throws KeyNotFoundException. An entry without an ID resolves by name
        /// through the owner's ProjectPurposes.
        /// </summary>
        void LoadItemPurposeReferences(IItemBase item, XmlNode purposesNode)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (purposesNode == null)
                throw new ArgumentNullException("purposesNode");

            XmlNodeList purposeRefElms = purposesNode.SelectNodes("ItemPurpose");
            if (purposeRefElms != null)
                foreach (XmlElement purposeRefElm in purposeRefElms)
                {
                    string id = purposeRefElm.GetAttribute("ID");
                    string name = purposeRefElm.GetAttribute("Name");
                    Purpose purpose;
                    if (id != string.Empty)
                    {
                        purpose = _purposeMap[id];
                    }
                    else
                    {
                        purpose = (Purpose) item.Owner.ProjectPurposes[name];
                    }
                    var purposeRef = new PurposeRef();
                    purposeRef.InitNew(purpose, item);
                }
        }

        /// <summary>
        /// The project comes from root's Owner; LoadPhases passes the project itself as root. A
        /// Children element is required, because LoadActivitySets throws on null.
        /// </summary>
        public Phase LoadPhase(IItemBase root, XmlNode phaseNode)
        {
            IProject project = root.Owner;
            var phase = new Phase(null);
            phase.InitNew(project, root);
            LoadObject(phase, phaseNode);
            LoadAcl(phase, phaseNode);
            LoadScripts(phase, phaseNode);

            XmlNode activitySetsNode = phaseNode.SelectSingleNode("Children");
            LoadActivitySets(phase, activitySetsNode);

            XmlNode purposesNode = phaseNode.SelectSingleNode("ItemPurposes");
            LoadItemPurposeReferences(phase, purposesNode);

            SetActive(phase, phaseNode);

            return phase;
        }

        /// <summary>
        /// Uses the same two-pass pattern as LoadPhases, one level down. The map is local to each
        /// call, so predecessors can only name activity sets under the same phase.
        /// </summary>
        void LoadActivitySets(Phase phase, XmlNode activitySetsNode)
        {
            if (phase == null)
                throw new ArgumentNullException("phase");
            if (activitySetsNode == null)
                throw new ArgumentNullException("activitySetsNode");

            var itemMap = new Dictionary<string, ActivitySet>();

            // Create activity sets
            XmlNodeList activitySetNodes = activitySetsNode.SelectNodes("Child");
            if (activitySetNodes != null)
                foreach (XmlElement activitySetNode in activitySetNodes)
                {
                    ActivitySet activitySet = LoadActivitySet(phase, activitySetNode);
                    string id = activitySetNode.GetAttribute("ID");
                    if (id != string.Empty)
                    {
                        itemMap[id] = activitySet;
                    }
                    itemMap[activitySet.Name] = activitySet;
                }
            XmlNodeList itemNodes = activitySetsNode.SelectNodes("Child");
            if (itemNodes != null)
                foreach (XmlElement itemNode in itemNodes)
                {
                    string name = GetAttributeValue(itemNode, "Name");
                    XmlNodeList predNodes = itemNode.SelectNodes("Predecessors/Predecessor");
                    if (predNodes != null)
                        foreach (XmlElement predNode in predNodes)
                        {
                            string predecessorName = predNode.GetAttribute("Name");
                            string predecessorId = predNode.GetAttribute("ID");
                            string predecessorNestedReset = predNode.GetAttribute("NestedReset");
                            if (predecessorNestedReset == "")
                                predecessorNestedReset = "0";
                            bool predecessorNestedReset1;
                            predecessorNestedReset1 = XmlConvert.ToBoolean(predecessorNestedReset);

                            var predRef = new PredecessorRef();
                            ItemBase predecessor = predecessorId != string.Empty
                                                       ? itemMap[predecessorId]
                                                       : itemMap[predecessorName];
                            ItemBase successor = itemMap[name];
                            predRef.InitNew(successor, predecessor);
                            predRef.NestedReset = predecessorNestedReset1;
                        }
                }
        }

        /// <summary>
        /// Each activity set needs a Children element for its activities and an ItemPurposes
        /// element; if either is missing, ArgumentNullException is thrown.
        /// </summary>
        public ActivitySet LoadActivitySet(Phase phase, XmlNode activitySetNode)
        {
            var activitySet = new ActivitySet(null);
            activitySet.InitNew(phase.Owner, phase);
            LoadAcl(activitySet, activitySetNode);
            LoadObject(activitySet, activitySetNode);
            LoadScripts(activitySet, activitySetNode);

            XmlNode activitiesNode = activitySetNode.SelectSingleNode("Children");
            LoadActivities(activitySet, activitiesNode);

            var purposesNode = (XmlElement) activitySetNode.SelectSingleNode("ItemPurposes");
            LoadItemPurposeReferences(activitySet, purposesNode);

            SetActive(activitySet, activitySetNode);

            return activitySet;
        }

        /// <summary>
        /// Uses the same two-pass pattern for one set's activities. The ternary is written the
        /// other way round but still prefers the ID over the Name.
        /// </summary>
        void LoadActivities(ActivitySet activitySet, XmlNode activitiesNode)
        {
            if (activitySet == null)
                throw new ArgumentNullException("activitySet");
            if (activitiesNode == null)
                throw new ArgumentNullException("activitiesNode");

            var itemMap = new Dictionary<string, Activity>();

            // Create activities
            XmlNodeList activityNodes = activitiesNode.SelectNodes("Child");
            if (activityNodes != null)
                foreach (XmlElement activityNode in activityNodes)
                {
                    Activity activity = LoadActivity(activitySet, activityNode);
                    string id = activityNode.GetAttribute("ID");
                    if (id != string.Empty)
                    {
                        itemMap[id] = activity;
                    }
                    itemMap[activity.Name] = activity;
                }

        XmlNodeList itemNodes = activitiesNode.SelectNodes("Child");
            if (itemNodes != null)
                foreach (XmlNode itemNode in itemNodes)
                {
                    string name = GetAttributeValue(itemNode, "Name");
                    XmlNodeList predNodes = itemNode.SelectNodes("Predecessors/Predecessor");
                    if (predNodes != null)
                        foreach (XmlElement predNode in predNodes)
                        {
                            string predecessorName = predNode.GetAttribute("Name");
                            string predecessorId = predNode.GetAttribute("ID");
                            string predecessorNestedReset = predNode.GetAttribute("NestedReset");
                            if (predecessorNestedReset == "")
                                predecessorNestedReset = "0";
                            bool predecessorNestedReset1 = XmlConvert.ToBoolean(predecessorNestedReset);
                            var predRef = new PredecessorRef();
                            ItemBase predecessor = predecessorId == string.Empty
                                                       ? itemMap[predecessorName]
                                                       : itemMap[predecessorId];
                            ItemBase successor = itemMap[name];
                            predRef.InitNew(successor, predecessor);
                            predRef.NestedReset = predecessorNestedReset1;
                        }
                }
        }

        /// <summary>
        /// Each activity needs Children (for its actions) and ItemPurposes elements.
        /// </summary>
        public Activity LoadActivity(ActivitySet activitySet, XmlNode activityNode)
        {
            var activity = new Activity(null);
            activity.InitNew(activitySet.Owner, activitySet);
            LoadObject(activity, activityNode);
            LoadScripts(activity, activityNode);
            LoadAcl(activity, activityNode);

            XmlNode actionsNode = activityNode.SelectSingleNode("Children");
            LoadActions(activity, actionsNode);

            XmlNode purposesNode = activityNode.SelectSingleNode("ItemPurposes");
            LoadItemPurposeReferences(activity, purposesNode);

            SetActive(activity, activityNode);

            return activity;
        }

        /// <summary>
        /// Actions are the last level: they are created in document order, with no predecessor
        /// pass.
        /// </summary>
        void LoadActions(Activity activity, XmlNode actionsNode)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");
            if (actionsNode == null)
                throw new ArgumentNullException("actionsNode");

            XmlNodeList actionNodes = actionsNode.SelectNodes("Child");
            if (actionNodes != null)
                foreach (XmlNode actionNode in actionNodes)
                {
                    LoadAction(activity, actionNode);
                }
        }

        /// <summary>
        /// Actions get an ACL, property values, purpose references and Active, but no scripts and
        /// no children.
        /// </summary>
        public Action LoadAction(Activity activity, XmlNode actionNode)
        {
            var action = new Action(null);
            action.InitNew(activity.Owner, activity);
            LoadAcl(action, actionNode);
            LoadObject(action, actionNode);

            XmlNode purposesNode = actionNode.SelectSingleNode("ItemPurposes");
            LoadItemPurposeReferences(action, purposesNode);

            SetActive(action, actionNode);

            return action;
        }

        /// <summary>
        /// A missing or empty Active leaves the item's current value. Lowercasing lets "True" and
        /// "FALSE" parse, and "1" and "0" also work; any other text throws FormatException.
        /// </summary>
        static void SetActive(ItemBase item, XmlNode element)
        {
            string active = GetAttributeValue(element, "Active");
            if (string.IsNullOrEmpty(active))
                return;
            item.Active = XmlConvert.ToBoolean(active.ToLower());
        }

        /// <summary>
        /// Selects the first Attributes/Attribute child whose Name XML attribute equals
        /// attributeName, or null when there is none.
        /// </summary>
        static XmlNode GetAttributeNode(XmlNode parentElm, string attributeName)
        {
            return parentElm.SelectSingleNode("Attributes/Attribute[./@Name=\"" + attributeName + "\"]");
        }

        /// <summary>
        /// Returns the Attribute's InnerText, or null when it is absent; LoadObject treats null as
        /// leaving the property unchanged.
        /// </summary>
        static string GetAttributeValue(XmlNode parentElm, string attributeName)
        {
            if (attributeName == "AutoCloseIfPossible")
            {
                // 0 = indeterminate (loaded as null)
                // 1 = active         (loaded as True) 
                // 2 = inactive       (loaded as False)
                return GetAttributeValueForAutoCloseIfPossible(parentElm);
            }

            XmlNode attributeNode = GetAttributeNode(parentElm, attributeName);
            if (attributeNode != null)
                return attributeNode.InnerText;
            return null;
        }

        /// <summary>
        /// Translates the stored words for the Boolean conversion. "Indeterminate" becomes null, so
        /// the property stays unset; "Active" becomes "True" and "Inactive" becomes "False". Any
        /// other text passes through unchanged.
        /// </summary>
        static string GetAttributeValueForAutoCloseIfPossible(XmlNode parentElm)
        {
            XmlNode attributeNode = GetAttributeNode(parentElm, "AutoCloseIfPossible");
            if (attributeNode == null)
                return null;

            string value = attributeNode.InnerText;
            if (value == "Indeterminate")
                return null;
            if (value == "Active")
                return "True";
            if (value == "Inactive")
                return "False";
            return value;
        }

        /// <summary>
        /// Only public properties carrying PropertyInfoAttribute with Type Attribute are set, each
        /// from the Attribute named by that attribute's Name. If several apply, the first returned
        /// is used.
        /// </summary>
        static void LoadObject(IEntity obj, XmlNode element)
        {
            Type attType = typeof (PropertyInfoAttribute);
            Type type = obj.GetType();
            PropertyInfo[] infos = type.GetProperties();

            var data = obj as DataEntity;
            if (data != null)
            {
                // For a DataEntity, StaticData and DynamicData are taken as InnerXml, which keeps
                // their nested markup instead of flattening it to text.
                XmlNode staticDataNode = GetAttributeNode(element, "StaticData");
                XmlNode dynamicDataNode = GetAttributeNode(element, "DynamicData");

                if (staticDataNode != null)
                    data.StaticData = new StaticDataRessource(staticDataNode.InnerXml);

                if (dynamicDataNode != null)
                    data.DynamicData = new DynamicDataRessource(dynamicDataNode.InnerXml);
            }

            foreach (PropertyInfo info in infos)
            {
                object[] attributes = info.GetCustomAttributes(attType, true);
                if (attributes.Length <= 0)
                    continue;
                var propertyInfoAttribute = (PropertyInfoAttribute) attributes[0];

                string value = GetAttributeValue(element, propertyInfoAttribute.Name);
                object convertedValue = null;
                if (value != null && propertyInfoAttribute.Type == PropertyInfoType.Attribute)
                {
                    if (info.PropertyType == typeof (bool))
                    {
                        // Bool properties also accept numeric flags: "0" is false, while "1" and
                        // "-1" are true. Other text goes to the converter below.
                        if ((value == "0") || (value == "1") || (value == "-1"))
                        {
                            convertedValue = value != "0";
                        }
                    }

                    if (convertedValue == null)
                    {
                        // The conversion uses the invariant culture, so values parse the same
                        // under any current culture; text the converter can't parse throws.
                        TypeConverter converter = TypeDescriptor.GetConverter(info.PropertyType);
                        convertedValue = converter.ConvertFromInvariantString(value);
                    }

                    var parameters = new[] {convertedValue};
                    string memberName = info.Name;
                    // Name on a NamedEntity is assigned as trimmed raw text, not as
                    // convertedValue.
                    if (memberName == "Name" && obj is NamedEntity)
                    {
                        (obj as NamedEntity).Name = value.Trim();
                    }
                    else
                    {
                        type.InvokeMember(memberName, BindingFlags.SetProperty, null, obj, parameters);
                    }
                }
            }
        }

        /// <summary>
        /// The item's ACL is replaced only when an Acl child exists. Each Entry needs Role,
        /// Permission and Type children; reading InnerText of a missing one throws
        /// NullReferenceException.
        /// </summary>
        static void LoadAcl(IItemBase item, XmlNode element)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (element == null)
                throw new ArgumentNullException("element");

            XmlNode aclNode = element.SelectSingleNode("Acl");
            if (aclNode == null)
                return;

            IProject project = item.Owner;
            var acl = new Acl();
            acl.InitNew(project);
            item.Acl = acl;

            XmlNodeList entryNodes = aclNode.SelectNodes("Entry");
            if (entryNodes != null)
                foreach (XmlNode entryNode in entryNodes)
                {
                    string roleName = entryNode.SelectSingleNode("Role").InnerText;
                    string permission = entryNode.SelectSingleNode("Permission").InnerText;
                    string accessType = entryNode.SelectSingleNode("Type").InnerText;

                    var entry = new AclEntry();
                    entry.InitNew(acl);
                    entry.Role = (IProjectRole) project.Roles[roleName];
                    // Only the exact text "Allow" grants access; any other value, including
                    // "allow" in another casing, becomes Deny.
                    entry.Type = accessType == "Allow" ? AccessType.Allow : AccessType.Deny;
                    // Permission is stored as the numeric value of PermissionType, not as its
                    // name.
                    entry.Permission = (PermissionType) int.Parse(permission);
                }
        }
    }
}
