/*
 * Serializes a project tree into XML: a Project element holds its phases, which hold activity
 * sets, then activities, then actions, each nested under a Children element as a Child element.
 * Each level writes its parts in the same order through shared static helpers: reflected
 * attributes and static and dynamic data through SaveObject, then the ACL, purpose names,
 * predecessor names, children and scripts. Actions stop after purpose names. The public Save and
 * SaveItem methods can start the walk at any level, and they name the top element after its kind.
 * Purposes and predecessors are referred to by name rather than written out again.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Core.Builders {
    public class XmlProjectWriter {

        /// <summary>
        /// Creates a new document whose root element is the Project element; a null project throws
        /// before any XML is built.
        /// </summary>
        public XmlDocument Save(IProject project) {
            if (project == null)
                throw new ArgumentNullException("project");

            XmlDocument doc = new XmlDocument();
            Save(project, doc);
            return doc;
        }

        /// <summary>
        /// Appends a Project element under any node, so a project can be embedded in a larger
        /// document or become the root of an empty one.
        /// </summary>
        public void Save(IProject project, XmlNode xmlNode) {
            if (project == null) throw new ArgumentNullException("project");
            if (xmlNode == null) throw new ArgumentNullException("xmlNode");
            
            // An XmlDocument has a null OwnerDocument, so when the target node is the document
            // itself it has to be used directly to create elements.
            XmlDocument doc = xmlNode.OwnerDocument;
            if (xmlNode is XmlDocument)
                doc = (XmlDocument)xmlNode;
            XmlElement projectElm = doc.CreateElement("Project");
            xmlNode.AppendChild(projectElm);
            SaveProject(project, projectElm);
        }

        /// <summary>
        /// Picks the writer by runtime type. A Project goes through Save, while a phase, activity
        /// set, activity or action becomes the root element of a fresh document, named Phase,
        /// ActivitySet, Activity or Action. An item of none of these types yields an empty
        /// document.
        /// </summary>
        public XmlDocument SaveItem(ItemBase item) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }
            if (item is Project) {
                return Save(item as Project);
            }
            XmlDocument doc = new XmlDocument();
            if (item is Phase) {
                this.SavePhase(item as Phase, doc);
            }
            if (item is ActivitySet) {
                this.SaveActivitySet(item as ActivitySet, doc);
            }
            if (item is Activity) {
                this.SaveActivity(item as Activity, doc);
            }
            if (item is Action) {
                this.SaveAction(item as Action, doc);
            }
            return doc;
        }

        /// <summary>
        /// Writes the ID attribute when an ID is set, and always an Attributes child. That child
        /// gets one Attribute element per public property marked with PropertyInfoAttribute: the
        /// Name comes from the marker and the text from the property type's TypeConverter in
        /// invariant form, so a DateTime or decimal reads the same under any culture. Properties
        /// whose value is null are left out. Data entities also get StaticData and DynamicData
        /// Attribute elements that hold their XML content.
        /// </summary>
        private static void SaveObject(IEntity entity, XmlElement elm) {
            if (entity == null) {
                throw new ArgumentNullException("entity");
            }
            if (elm == null) {
                throw new ArgumentNullException("elm");
            }
            if (entity.ID != null) {
                elm.SetAttribute("ID", entity.ID.ToString());
            }
            XmlElement attributesNode = XmlUtil.AddChildElement(elm, "Attributes");
            Type attributeType = typeof (PropertyInfoAttribute);
            Type entityType = entity.GetType();
            System.Reflection.PropertyInfo[] properties = entityType.GetProperties();
            foreach (System.Reflection.PropertyInfo info in properties){
                // Only the first PropertyInfoAttribute is used, and because the last argument is
                // true, markers inherited from base classes count as well.
                object[] attributes = info.GetCustomAttributes(attributeType, true);
                if (attributes.Length > 0){
                    PropertyInfoAttribute attribute = (PropertyInfoAttribute) attributes[0];
                    // Reads the property through reflection, which is the same as calling its
                    // getter.
                    object propertyValue = entityType.InvokeMember(info.Name, System.Reflection.BindingFlags.GetProperty, null, entity, new object[0]);
                    if (propertyValue != null){
                        XmlElement element = XmlUtil.AddChildElement(attributesNode, "Attribute", TypeDescriptor.GetConverter(info.PropertyType).ConvertToInvariantString(propertyValue));
                        element.SetAttribute("Name", attribute.Name);
                    }
                }
            }
            if (entity is IDataEntity) {
                IDataEntity dataEntity = entity as IDataEntity;
                if (dataEntity != null) {
                    XmlElement staticData = XmlUtil.AddChildElement(attributesNode, "Attribute");
                    staticData.SetAttribute("Name", "StaticData");

                    XmlElement dynamicData = XmlUtil.AddChildElement(attributesNode, "Attribute");
                    dynamicData.SetAttribute("Name", "DynamicData");

                    // The data strings are parsed as XML markup, so they must be well-formed
                    // fragments, or setting InnerXml throws an XmlException.
                    XmlDocumentFragment fragment = elm.OwnerDocument.CreateDocumentFragment();
                    XmlDocumentFragment fragment2 = elm.OwnerDocument.CreateDocumentFragment();    

                    fragment.InnerXml = GetEntityStaticData(dataEntity);
                    dynamicData.InnerXml = GetEntityDynamicData(dataEntity);
                    staticData.AppendChild(fragment);
                    dynamicData.AppendChild(fragment2);
                }
            }
        }

        /// <summary>
        /// Returns the raw XML of the entity's static data. When StaticData is not already a
        /// StaticDataRessource, it is wrapped in one and written back to the entity, so saving can
        /// replace the object the entity holds.
        /// </summary>
        private static string GetEntityStaticData(IDataEntity dataEntity) {
            if (dataEntity == null) {
                throw new ArgumentNullException("dataEntity");
            }
            StaticDataRessource staticData = dataEntity.StaticData as StaticDataRessource;
            if (staticData == null) {
                staticData = new StaticDataRessource(dataEntity.StaticData);
                dataEntity.StaticData = staticData;
            }
            return staticData.Data;
        }

        /// <summary>
        /// Works like GetEntityStaticData for the dynamic data: a value that is not a
        /// DynamicDataRessource is wrapped, stored back on the entity, and its Data string is
        /// returned.
        /// </summary>
        private static string GetEntityDynamicData(IDataEntity dataEntity) {
            if (dataEntity == null) {
                throw new ArgumentNullException("dataEntity");
            }
            DynamicDataRessource danymicData = dataEntity.DynamicData as DynamicDataRessource;
            if (danymicData == null)
            {
                danymicData = new DynamicDataRessource(dataEntity.DynamicData);
                dataEntity.DynamicData = danymicData;
            }
            return danymicData.Data;
        }

        /// <summary>
        /// Stores each purpose reference by the referenced purpose's name only; the full
        /// definitions are written once under the project's Purposes element. An item with no
        /// purposes still gets an empty ItemPurposes element.
        /// </summary>
        private static void SavePurposeReferences(IItemBase item, XmlNode element) {
            if (item == null) throw new ArgumentNullException("item");
            if (element == null) throw new ArgumentNullException("element");

            XmlElement purposesNode = XmlUtil.AddChildElement(element, "ItemPurposes");
            foreach (PurposeRef pr in item.Purposes) {
                XmlElement purposeNode = XmlUtil.AddChildElement(purposesNode, "ItemPurpose");
                purposeNode.SetAttribute("Name", pr.Purpose.Name);
            }
        }

        /// <summary>
        /// Writes one Predecessor element per predecessor, identified by name, with NestedReset as
        /// an XML boolean ("true" or "false"). The Predecessors element is written even when the
        /// list is empty.
        /// </summary>
        private static void SavePredecessors(IItemBase item, XmlNode element) {
            if (item == null) throw new ArgumentNullException("item");
            if (element == null) throw new ArgumentNullException("element");

            XmlElement pendentNode = XmlUtil.AddChildElement(element, "Predecessors");
            foreach (IPredecessorRef p in item.Predecessors) {
                XmlElement pendentElement = XmlUtil.AddChildElement(pendentNode, "Predecessor");
                pendentElement.SetAttribute("Name", p.Predecessor.Name);
                pendentElement.SetAttribute("NestedReset", XmlConvert.ToString(p.NestedReset));
            }
        }

        /// <summary>
        /// Order matters here: SaveObject has to run first, because the Variables step at the end
        /// looks up the Attributes element that SaveObject created and appends to it.
        /// </summary>
        private void SaveProject(IProject project, XmlElement projectElm) {
            if (project == null) throw new ArgumentNullException("project");
            if (project == null) throw new ArgumentNullException("projectElm");

            SaveObject(project, projectElm);
            SaveAcl(project, projectElm);
            // Purpose definitions are written in full here so that item-level ItemPurpose elements
            // can point to them by name.
            XmlElement purposes = XmlUtil.AddChildElement(projectElm, "Purposes");

            foreach (Purpose purpose in project.ProjectPurposes) {
                SavePurpose(purpose, purposes);
            }

            XmlElement children = XmlUtil.AddChildElement(projectElm, "Children");
            foreach (Phase phase in project.Children) {
                SavePhase(phase, (XmlNode) children, "Child");
            }

            XmlElement roles = XmlUtil.AddChildElement(projectElm, "Roles");
            foreach (ProjectRole role in project.Roles) {
                SaveRole(role, roles);
            }

            SaveScripts(project.Scripts, projectElm);

            // Variables are turned into XML with XmlDictionaryConvert and added as one more
            // Attribute named Variables; nothing is written when Variables is null.
            if (project.Variables != null) {
                XmlElement attributesNode = (XmlElement) projectElm.SelectSingleNode("Attributes");

                XmlElement variables = XmlUtil.AddChildElement(attributesNode, "Attribute");
                variables.SetAttribute("Name", "Variables");

                XmlDocumentFragment fragment = projectElm.OwnerDocument.CreateDocumentFragment();
                fragment.InnerXml = XmlDictionaryConvert.ToXml(project.Variables);
                variables.AppendChild(fragment);
            }
        }

        /// <summary>
        /// A role is written with only its ID and reflected attributes; ACL entries refer to roles
        /// by name.
        /// </summary>
        public XmlNode SaveRole(ProjectRole role, XmlNode parentNode) {
            if (role == null) throw new ArgumentNullException("role");
            if (parentNode == null) throw new ArgumentNullException("parentNode");

            XmlElement roleElm = XmlUtil.AddChildElement(parentNode, "Role");            
            SaveObject(role, roleElm);

            return roleElm;
        }

        /// <summary>
        /// The type attribute records the script's runtime class name, so a subclass of
        /// ScriptReference is written under its own class name, next to its reflected attributes.
        /// </summary>
        private static XmlNode SaveScript(ScriptReference script, XmlNode parentNode) {
            if (script == null) throw new ArgumentNullException("script");
            if (parentNode == null) throw new ArgumentNullException("parentNode");

            XmlElement scriptElm = XmlUtil.AddChildElement(parentNode, "Script");
            scriptElm.SetAttribute("type", script.GetType().Name);
            
            SaveObject(script, scriptElm);
            return scriptElm;
        }

        /// <summary>
        /// Creates a Scripts element under the parent, with one Script element per reference. An
        /// empty sequence gives an empty Scripts element, while a null sequence throws.
        /// </summary>
        private static void SaveScripts(IEnumerable<ScriptReference> scripts, XmlNode parentNode) {
            if (scripts == null) throw new ArgumentNullException("scripts");
            if (parentNode == null) throw new ArgumentNullException("parentNode");

            XmlElement scriptHolder = XmlUtil.AddChildElement(parentNode, "Scripts");
            foreach (ScriptReference script in scripts) {
                scriptHolder.AppendChild(SaveScript(script, scriptHolder));
            }

            parentNode.AppendChild(scriptHolder);

        }

        public XmlNode SavePurpose(Purpose purpose, XmlNode parentNode) {
            if (purpose == null) throw new ArgumentNullException("purpose");
            if (parentNode == null) throw new ArgumentNullException("parentNode");

            XmlElement purposeElm = XmlUtil.AddChildElement(parentNode, "Purpose");
            SaveObject(purpose, purposeElm);           

            return purposeElm;
        }

        /// <summary>
        /// Entry point for a single phase, whose element is named Phase; phases inside a project
        /// are written by the private overload as Child.
        /// </summary>
        public XmlNode SavePhase(Phase phase, XmlNode parentNode) {
            if (phase == null) throw new ArgumentNullException("phase");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            return SavePhase(phase, parentNode, "Phase");
        }
       
        /// <summary>
        /// Shared body for phases: attributes, ACL, purpose names and predecessors, then each
        /// activity set under Children, then scripts. The caller chooses the element name.
        /// </summary>
        private static XmlNode SavePhase(Phase phase, XmlNode parentNode, string childNodeName)
        {
            if (phase == null) throw new ArgumentNullException("phase");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            if (childNodeName == null) throw new ArgumentNullException("childNodeName");

            XmlElement phaseElm = XmlUtil.AddChildElement(parentNode, childNodeName);
            
            SaveObject(phase, phaseElm);
            SaveAcl(phase, phaseElm);
            SavePurposeReferences(phase, phaseElm);
            SavePredecessors(phase, phaseElm);

            XmlElement children = XmlUtil.AddChildElement(phaseElm, "Children");
            foreach (ActivitySet set in phase.Children) {
                SaveActivitySet(set, (XmlNode)children, "Child");
            }

            SaveScripts(phase.Scripts, phaseElm);

            return phaseElm;
        }

        /// <summary>
        /// Works like SavePhase one level down: the element is named ActivitySet when saved alone
        /// and Child when nested.
        /// </summary>
        public XmlNode SaveActivitySet(ActivitySet activitySet, XmlNode parentNode) {
            if (activitySet == null) throw new ArgumentNullException("activitySet");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            return SaveActivitySet(activitySet, parentNode, "ActivitySet");
        }

        /// <summary>
        /// Writes the set in the same order as a phase, with its activities as Child elements under
        /// Children.
        /// </summary>
        private static XmlNode SaveActivitySet(ActivitySet activitySet, XmlNode parentNode, string childNodeName)
        {
            if (activitySet == null) throw new ArgumentNullException("activitySet");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            if (childNodeName == null) throw new ArgumentNullException("childNodeName");

            XmlElement setElm = XmlUtil.AddChildElement(parentNode, childNodeName);
   
            SaveObject(activitySet, setElm);
            SaveAcl(activitySet, setElm);
            SavePurposeReferences(activitySet, setElm);
            SavePredecessors(activitySet, setElm);

            XmlElement children = XmlUtil.AddChildElement(setElm, "Children");
            foreach (Activity activity in activitySet.Children) {
                SaveActivity(activity, (XmlNode) children, "Child");
            }

            SaveScripts(activitySet.Scripts, setElm);

            return setElm;
        }

        /// <summary>
        /// Entry point for a single activity, named Activity; activities nested in a set are
        /// written as Child.
        /// </summary>
        public XmlNode SaveActivity(Activity activity, XmlNode parentNode) {
            if (activity == null) throw new ArgumentNullException("activity");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            return SaveActivity(activity, parentNode, "Activity");
        }

        /// <summary>
        /// Uses the same layout as a phase or activity set, with actions as the children.
        /// </summary>
        private static XmlNode SaveActivity(Activity activity, XmlNode parentNode, string childNodeName)
        {
            if (activity == null) throw new ArgumentNullException("activity");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            if (childNodeName == null) throw new ArgumentNullException("childNodeName");

            XmlElement actElm = XmlUtil.AddChildElement(parentNode, childNodeName);
      
            SaveObject(activity, actElm);
            SaveAcl(activity, actElm);
            SavePurposeReferences(activity, actElm);
            SavePredecessors(activity, actElm);

            XmlElement children = XmlUtil.AddChildElement(actElm, "Children");
            
            foreach (Action action in activity.Children) {
                SaveAction(action, (XmlNode)children, "Child");
            }

            SaveScripts(activity.Scripts, actElm);

            return actElm;
        }

        /// <summary>
        /// Entry point for a single action, named Action; under an activity an action is written as
        /// Child.
        /// </summary>
        public XmlNode SaveAction(Action action, XmlNode parentNode) {
            if (action == null) throw new ArgumentNullException("action");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            return SaveAction(action, parentNode, "Action");
        }
        
        /// <summary>
        /// Actions are leaves: only attributes, ACL and purpose names are written, with no
        /// predecessors, children or scripts.
        /// </summary>
        private static XmlNode SaveAction(Action action, XmlNode parentNode, string childNodeName) {
            if (action == null) throw new ArgumentNullException("action");
            if (parentNode == null) throw new ArgumentNullException("parentNode");
            if (childNodeName == null) throw new ArgumentNullException("childNodeName");

            XmlElement actiondElm = XmlUtil.AddChildElement(parentNode, childNodeName);

            SaveObject(action, actiondElm);
            SaveAcl(action, actiondElm);
            SavePurposeReferences(action, actiondElm);

            return actiondElm;
        }

        /// <summary>
        /// Writes nothing when the item has no ACL, so a missing Acl element means the item has
        /// none. Each entry stores the role by name, the permission as its integer enum value and
        /// the access type as "Allow", or as "Deny" for any other value.
        /// </summary>
        private static void SaveAcl(IItemBase item, XmlNode itemElm){
            if (item == null) throw new ArgumentNullException("item");
            if (itemElm == null) throw new ArgumentNullException("itemElm");

            if (item.Acl == null) {
                return;
            }
            
            XmlElement aclElm = XmlUtil.AddChildElement(itemElm, "Acl");

            foreach (AclEntry entry in item.Acl.Entries) {
                XmlElement entryElm = XmlUtil.AddChildElement(aclElm, "Entry");

                XmlUtil.AddChildElement(entryElm, "Role", entry.Role.Name);
                XmlUtil.AddChildElement(entryElm, "Permission", ((int)entry.Permission).ToString());
                XmlUtil.AddChildElement(entryElm, "Type", entry.Type == AccessType.Allow ? "Allow" : "Deny");
            }
        }
    }
}
