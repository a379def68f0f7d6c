/*
 * Builds a project's item tree from database rows and writes an instance's state back. Loading
 * gathers templates, instances, ACL entries, purpose references, stored purposes, predecessors,
 * roles and role members through _database. BuildProject then creates items recursively from the
 * single root and adds purposes, roles, ACLs and predecessor links, and InitProject sets the
 * project-level state. Only the load by instance id attaches change monitors. Save requires a
 * loaded instance: it writes item rows, the instance row and purposes in one submit, then
 * variables and role members, and finally lets each monitored item save itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zenleza.OC.Core.Builders.dbml;
using Zenleza.OC.Interview.Runtime;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// Reads projects from the OC 5.2 database into the item tree and writes the run-time state of
    /// project instances back. A template (loaded by name) becomes a project that was never
    /// created; an instance gets the status, activity, dynamic data, purposes, variables and role
    /// members stored for it.
    /// </summary>
    public class Oc52DatabaseProjectReaderWriter : IProjectReader, IProjectWriter
    {
        /// <summary>
        /// Shared by _database and by the data contexts Save opens; Dispose does not close it.
        /// </summary>
        private readonly IDbConnection _connection;
        /// <summary>
        /// Passed to every item that is created; it is not checked for null.
        /// </summary>
        private readonly IOcExecutionContext _executionContext;
        private readonly IOc52Database _database;

        /// <summary>
        /// Only turns stored form references into planning refs and back.
        /// </summary>
        private readonly PlanningRefParsingOnlyInterviewSessionFactory _planningRefs = new PlanningRefParsingOnlyInterviewSessionFactory();

        public Oc52DatabaseProjectReaderWriter(IDbConnection connection, IOcExecutionContext executionContext)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            _connection = connection;
            _executionContext = executionContext;
            // _database runs the load queries on the same connection and is released by Dispose.
            _database = new Oc52DbQueryProvider(connection);
        }

        #region IProjectReader Members

        public IProject LoadProject(long workflowInstanceId)
        {
            using (Tracing.GetSourceRegion(string.Format("Oc52DatabaseProjectReaderWriter.LoadProject(instanceId:{0})", workflowInstanceId)))
            {
                WorkflowInstance instance = _database.GetWorkflowInstance(workflowInstanceId);
                // An unknown id throws before any other query runs.
                if (instance == null)
                    throw new DataIntegrityException(ErrMsg.DatabaseBuilder.InvalidProjectID(workflowInstanceId));
                long workflowTemplateId = instance.WorkflowTemplateId;

                List<ActivityInstance> activityInstances = _database.GetActivityInstancesForWorkflowInstance(workflowInstanceId);
                // The tree is built only from templates that have an instance, so templates
                // without one are left out of a loaded project.
                var templates = activityInstances.Select(i => i.ActivityTemplate).ToList();
                // One instance per template is expected; two instances of the same template make
                // ToDictionary throw.
                Dictionary<long, ActivityInstance> instancesByTemplateId = activityInstances.ToDictionary(i => i.ActivityTemplateId);

                IDictionary<string, dbml.Purpose> storedPurposes = _database.GetPurposesByPurposeName(workflowInstanceId);
                // Variable values keyed by variable name; a repeated name throws.
                var variables = _database.GetWorkflowVariables(workflowInstanceId)
                    .ToDictionary(v => v.WorkflowVariableName.Name, v => v.Value);
                // Maps a role id to its user ids; a role without rows yields an empty sequence
                // rather than a missing key.
                ILookup<long, long> usersByRoleId = _database.GetUserRoles(workflowInstanceId)
                    .ToLookup(r => r.WorkflowRoleId, r => r.UserId);

                Project project = BuildProject(
                    templates,
                    instancesByTemplateId,
                    _database.GetAclEntriesByActivityTemplateIdForWorkflowInstance(workflowInstanceId),
                    _database.GetPurposeReferencesByActivityTemplateIdForWorkflowInstance(workflowInstanceId),
                    storedPurposes,
                    _database.GetPredecessorsForWorkflowTemplate(workflowTemplateId),
                    _database.GetWorkflowRoles(workflowTemplateId),
                    usersByRoleId,
                    _database.GetDefaultPurposes(workflowTemplateId));

                // The instance id is set only on this path; the load by name does not set it, and
                // Save rejects ids of zero or less.
                project.SetProjectId(workflowInstanceId);
                // A missing template counts as not public, and a null token becomes Guid.Empty.
                project.InitProject(instance.DateCreated,
                                    instance.WorkflowTemplate != null && instance.WorkflowTemplate.PublicWorkflow,
                                    project.DefaultPurposes,
                                    variables,
                                    instance.WorkflowToken ?? Guid.Empty,
                                    instance.Done,
                                    instance.DateModified,
                                    project.Roles);
                // Every item and project purpose gets a monitor; Save later calls Save on each
                // item that has one.
                AttachChangeMonitors(project);
                return project;
            }
        }

        /// <summary>
        /// Creates the instance in the database, loads it and runs the project's start sequence.
        /// The caller saves the started state.
        /// </summary>
        public IProject StartProject(string workflowName)
        {
            using (Tracing.GetSourceRegion(string.Format("Oc52DatabaseProjectReaderWriter.StartProject(name:{0})", workflowName)))
            {
                long? workflowInstanceId = _database.StartWorkflow(workflowName);
                // A null id means no workflow of that name could be started.
                if (workflowInstanceId == null)
                    throw new DataIntegrityException(ErrMsg.DatabaseBuilder.InvalidProjectName(workflowName));

                // The start sequence runs on the freshly loaded instance, and its changes stay in
                // memory until Save.
                IProject project = LoadProject(workflowInstanceId.Value);
                project.StartProject();
                return project;
            }
        }

        public IProject LoadProject(string workflowName)
        {
            using (Tracing.GetSourceRegion(string.Format("Oc52DatabaseProjectReaderWriter.LoadProject(name:{0})", workflowName)))
            {
                WorkflowTemplate template = _database.GetWorkflowTemplate(workflowName);
                if (template == null)
                    throw new DataIntegrityException(ErrMsg.DatabaseBuilder.InvalidProjectName(workflowName));
                long workflowTemplateId = template.WorkflowTemplateId;

                // A template has no instances, stored purposes or role members, so every item
                // starts Undefined and active, and is keyed by its template id.
                Project project = BuildProject(
                    _database.GetActivityTemplatesForWorkflowTemplate(workflowTemplateId),
                    new Dictionary<long, ActivityInstance>(),
                    _database.GetAclEntriesByActivityTemplateIdForWorkflowTemplate(workflowTemplateId),
                    _database.GetPurposeReferencesByActivityTemplateIdForWorkflowTemplate(workflowTemplateId),
                    new Dictionary<string, dbml.Purpose>(),
                    _database.GetPredecessorsForWorkflowTemplate(workflowTemplateId),
                    _database.GetWorkflowRoles(workflowTemplateId),
                    Enumerable.Empty<UserRole>().ToLookup(r => r.WorkflowRoleId, r => r.UserId),
                    _database.GetDefaultPurposes(workflowTemplateId));

                // The modified date equals the creation date, the project is not done and has no
                // variables or token, and no monitors are attached.
                project.InitProject(template.DateCreated, template.PublicWorkflow, project.DefaultPurposes,
                                    new Dictionary<string, string>(), Guid.Empty, false, template.DateCreated, project.Roles);
                return project;
            }
        }

        #endregion

        #region IProjectWriter Members

        /// <summary>
        /// Writes the state of every item, the project's purposes, variables and role members.
        /// </summary>
        public void Save(IProject project)
        {
            if (project == null)
                throw new ArgumentNullException("project");
            using (Tracing.GetSourceRegion(string.Format("Oc52DatabaseProjectReaderWriter.Save(instanceId:{0})", project.ProjectId)))
            {
                long workflowInstanceId = project.ProjectId;
                // Only an id above zero is accepted.
                if (workflowInstanceId <= 0)
                    throw new NotSupportedException("Only started projects are saved here; templates are stored by the project import.");

                // Taken once so the row update and the final per-item save walk the same items.
                List<ItemBase> items = project.Subtree().Cast<ItemBase>().ToList();
                using (var dc = new ActivityDataContext(_connection))
                {
                    // Rows are keyed by instance id, which CreateItem stored in ActivityId for
                    // every item that had an instance.
                    Dictionary<long, ActivityInstance> rows = dc.ActivityInstances
                        .Where(i => i.WorkflowInstanceId == workflowInstanceId)
                        .ToDictionary(i => i.ActivityInstanceId);
                    foreach (ItemBase item in items)
                    {
                        ActivityInstance row;
                        // An item without a row in this instance throws before SubmitChanges, so
                        // none of this context's changes are written.
                        if (!rows.TryGetValue(item.ActivityId, out row))
                            throw new DataIntegrityException(ErrMsg.DatabaseBuilder.InvalidItemName(item.Name));
                        row.Status = item.Status;
                        row.Active = item.Active;
                        row.Text = item.Text;
                        row.DynamicData = BuilderUtils.GetEntityDynamicData(item);
                        row.ActivityInstanceUid = item.ItemGuid;
                    }

                    // Single throws unless exactly one instance row exists.
                    WorkflowInstance2 workflowInstance = dc.WorkflowInstances.Single(w => w.WorkflowInstanceId == workflowInstanceId);
                    workflowInstance.Done = project.Done;
                    workflowInstance.DateModified = project.DateModified;
                    workflowInstance.WorkflowToken = project.Token;

                    Dictionary<long, dbml.Purpose> storedPurposes = dc.Purposes
                        .Where(p => p.WorkflowInstanceId == workflowInstanceId)
                        .ToDictionary(p => p.PurposeNameId);
                    foreach (Purpose purpose in project.ProjectPurposes)
                    {
                        // A purpose without a name id gets one here, creating the name row if
                        // needed, and keeps it on the purpose.
                        if (purpose.NameId == null)
                            purpose.NameId = EnsurePurposeNameId(dc, purpose.Name);
                        dbml.Purpose row;
                        // Purposes not yet stored for this instance get a new row; existing rows
                        // are only updated, and none are deleted.
                        if (!storedPurposes.TryGetValue(purpose.NameId.Value, out row))
                        {
                            row = new dbml.Purpose { WorkflowInstanceId = workflowInstanceId, PurposeNameId = purpose.NameId.Value };
                            dc.Purposes.InsertOnSubmit(row);
                        }
                        row.Value = purpose.Active;
                    }
                    // Item rows, the instance row and purpose rows are written together in this
                    // one submit.
                    dc.SubmitChanges();
                }

                if (project.Variables != null)
                {
                    using (var vc = new ProjectVariablesDataContext(_connection))
                    {
                        // Each variable is written by its own InsertWorkflowVariable call; a null
                        // Variables skips this step.
                        foreach (KeyValuePair<string, string> variable in project.Variables)
                            vc.InsertWorkflowVariable(variable.Key, workflowInstanceId, variable.Value);
                    }
                }

                SaveUserRoles(project, workflowInstanceId);

                // Items that got a change monitor at load save themselves last, after all the rows
                // above are written.
                foreach (ItemBase item in items)
                {
                    if (item.ChangeMonitor != null)
                        item.Save();
                }
            }
        }

        #endregion

        public void Dispose()
        {
            // Only _database is disposed; the connection passed in is not closed here.
            _database.Dispose();
        }

        #region Loading

        private Project BuildProject(IList<ActivityTemplate> templates,
                                     IDictionary<long, ActivityInstance> instancesByTemplateId,
                                     ILookup<long, dbml.AclEntry> aclEntries,
                                     ILookup<long, PurposeReference> purposeReferences,
                                     IDictionary<string, dbml.Purpose> storedPurposes,
                                     IEnumerable<PredecessorRelation> predecessors,
                                     IEnumerable<WorkflowRole> workflowRoles,
                                     ILookup<long, long> usersByRoleId,
                                     IEnumerable<DefaultPurpose> defaultPurposes)
        {
            // Exactly one template without a parent is required; none or several throw.
            List<ActivityTemplate> roots = templates.Where(t => t.ParentActivityTemplateId == null).ToList();
            if (roots.Count == 0)
                throw new DataIntegrityException(ErrMsg.DatabaseBuilder.NoRoot);
            if (roots.Count > 1)
                throw new DataIntegrityException(ErrMsg.DatabaseBuilder.MultipleRoots);

            // The root template must produce a Project item; any other item type makes the cast
            // throw.
            var project = (Project)CreateItem(roots[0], instancesByTemplateId);
            // Maps every template id to its item; the purpose reference, ACL and predecessor steps
            // below look items up here.
            var itemsByTemplateId = new Dictionary<long, ItemBase> { { roots[0].ActivityTemplateId, project } };
            // The project is its own owner, and AddChildren passes this owner down to every
            // descendant.
            project.InitOwner(project);
            InitCollections(project);
            AddChildren(project, roots[0].ActivityTemplateId, templates, instancesByTemplateId, itemsByTemplateId);

            project.ProjectPurposes = new NamedEntityCollection();
            var purposesByName = new Dictionary<string, Purpose>(StringComparer.OrdinalIgnoreCase);
            // Candidate names come from stored purposes, then purpose references, then default
            // purposes; the first occurrence wins, and names differing only in case count as one.
            // Example: stored Audit, referenced audit and default Audit give one purpose named
            // Audit.
            IEnumerable<PurposeName> purposeNames = storedPurposes.Values.Select(p => p.PurposeName)
                .Concat(purposeReferences.SelectMany(g => g).Select(r => r.PurposeName))
                .Concat(defaultPurposes.Select(d => d.PurposeName));
            foreach (PurposeName purposeName in purposeNames)
            {
                if (purposeName == null || purposesByName.ContainsKey(purposeName.Name))
                    continue;
                dbml.Purpose stored;
                var purpose = new Purpose();
                purpose.Init(purposeName.Name, purposeName.Name, null);
                purpose.InitProject(project);
                // A purpose is active only if a stored row is found under its name and holds true;
                // the template load passes none, so all its purposes start inactive.
                purpose.InitState(purposeName.PurposeNameId, storedPurposes.TryGetValue(purposeName.Name, out stored) && stored.Value);
                project.ProjectPurposes.Add(purpose);
                purposesByName.Add(purposeName.Name, purpose);
            }
            // Default purpose names joined by commas, so A and B give A,B; repeats are kept and
            // null names are skipped.
            project.DefaultPurposes = string.Join(",", defaultPurposes.Where(d => d.PurposeName != null).Select(d => d.PurposeName.Name));

            var rolesById = new Dictionary<long, ProjectRole>();
            var roles = new NamedEntityCollection();
            foreach (WorkflowRole workflowRole in workflowRoles)
            {
                var role = new ProjectRole();
                role.Init(workflowRole.Name, workflowRole.Text, workflowRole.Description);
                role.InitProject(project);
                role.RoleId = workflowRole.WorkflowRoleId;
                role.IsProjectOwner = workflowRole.IsWorkflowOwner;
                // The lookup gives an empty member list for roles with no stored users.
                role.InitUsersInRole(usersByRoleId[workflowRole.WorkflowRoleId]);
                role.ChangeMonitor = new ProjectRoleChangeMonitor(role);
                roles.Add(role);
                // A repeated role id throws here.
                rolesById.Add(role.RoleId, role);
            }
            project.Roles = roles;

            foreach (KeyValuePair<long, ItemBase> pair in itemsByTemplateId)
            {
                ItemBase item = pair.Value;
                // Only references with a non-null name get a PurposeRef; every such name was added
                // above, so no other reference is dropped.
                foreach (PurposeReference reference in purposeReferences[pair.Key])
                {
                    Purpose purpose;
                    if (reference.PurposeName != null && purposesByName.TryGetValue(reference.PurposeName.Name, out purpose))
                        new PurposeRef().InitNew(purpose, item);
                }
                // Every item gets an ACL, which is empty when no entries exist for its template.
                item.Acl = CreateAcl(project, aclEntries[pair.Key], rolesById);
            }

            foreach (PredecessorRelation relation in predecessors)
            {
                ItemBase predecessor, successor;
                // Relations whose predecessor or successor template is not in the tree are
                // skipped, as happens for templates without an instance.
                if (itemsByTemplateId.TryGetValue(relation.PredecessorActivityTemplateId, out predecessor) &&
                    itemsByTemplateId.TryGetValue(relation.SuccessorActivityTemplateId, out successor))
                {
                    var predecessorRef = new PredecessorRef();
                    // InitNew takes the successor first and the predecessor second.
                    predecessorRef.InitNew(successor, predecessor);
                    predecessorRef.NestedReset = relation.NestedReset;
                }
            }

            return project;
        }

        /// <summary>
        /// Children are added in the order of their stored index.
        /// </summary>
        private void AddChildren(ItemBase parent, long parentTemplateId, IList<ActivityTemplate> templates,
                                 IDictionary<long, ActivityInstance> instancesByTemplateId, IDictionary<long, ItemBase> itemsByTemplateId)
        {
            // Depth-first: each child's subtree is built before its next sibling, and templates
            // whose parent chain never reaches the root are never visited.
            foreach (ActivityTemplate template in templates.Where(t => t.ParentActivityTemplateId == parentTemplateId).OrderBy(t => t.Index))
            {
                ItemBase child = CreateItem(template, instancesByTemplateId);
                child.InitOwner(parent.Owner);
                child.Parent = parent;
                InitCollections(child);
                parent.Children.Add(child);
                // A template id met twice throws.
                itemsByTemplateId.Add(template.ActivityTemplateId, child);
                AddChildren(child, template.ActivityTemplateId, templates, instancesByTemplateId, itemsByTemplateId);
            }
        }

        private ItemBase CreateItem(ActivityTemplate template, IDictionary<long, ActivityInstance> instancesByTemplateId)
        {
            ActivityInstance instance;
            // instance stays null for a template load or for a template without an instance.
            instancesByTemplateId.TryGetValue(template.ActivityTemplateId, out instance);

            ItemBase item = BuilderUtils.CreateItem(template.ActivityClass.Name, template.AutoCloseIfPossible, _executionContext);

            var scripts = new ScriptReferenceCollection();
            // Scripts keep their ExecOrder order; entries without a script are skipped.
            foreach (ActivityTemplateScript templateScript in template.ActivityTemplateScripts.OrderBy(s => s.ExecOrder))
            {
                if (templateScript.Script != null)
                    scripts.Add(new ScriptReferenceUncompiled(templateScript.Script.ScriptName, templateScript.PropagateToChildren));
            }

            string planningRef = template.Form == null
                                     ? null
                                     : _planningRefs.CreatePlanningRef(template.Form.Name, template.Form.FormEngineId).ToString();
            // Without an instance the item is Undefined and active.
            int status = instance == null ? ItemBaseStatus.Undefined : instance.Status;
            bool active = instance == null || instance.Active;

            // No column keeps the planning flag: an item with an interview has finished its
            // planning once it runs or is closed.
            bool planningComplete = planningRef != null && status >= ItemBaseStatus.Running;

            // Stored instance text overrides the template text when present; static data comes
            // from the template and dynamic data from the instance.
            item.Init(template.Name,
                      instance != null && instance.Text != null ? instance.Text : template.Text,
                      template.Description,
                      active,
                      status,
                      planningComplete,
                      template.PurposeRule,
                      planningRef,
                      Guid.Empty,
                      scripts,
                      null,
                      template.CustomProperties,
                      template.Index,
                      template.StaticData == null ? null : new StaticDataRessource(template.StaticData),
                      instance == null || instance.DynamicData == null ? null : new DynamicDataRessource(instance.DynamicData));
            item.PlanningRef = planningRef;
            // This is the instance id for loaded instances and the template id otherwise; Save
            // matches rows on this value.
            item.ActivityId = instance == null ? template.ActivityTemplateId : instance.ActivityInstanceId;
            // The instance's UID is copied only when an instance exists.
            if (instance != null)
                item.ItemGuid = instance.ActivityInstanceUid;
            return item;
        }

        private static void InitCollections(ItemBase item)
        {
            // Called before any child, purpose or reference is added to the item.
            item.Children = new NamedEntityCollection();
            item.Purposes = new EntityCollection();
            item.Predecessors = new EntityCollection();
            item.Successors = new EntityCollection();
        }

        private static Acl CreateAcl(Project project, IEnumerable<dbml.AclEntry> storedEntries, IDictionary<long, ProjectRole> rolesById)
        {
            var acl = new Acl();
            acl.InitProject(project);
            var entries = new EntityCollection();
            foreach (dbml.AclEntry storedEntry in storedEntries)
            {
                ProjectRole role;
                // Every entry must name a role of this project; an unknown role id throws, naming
                // the entry id.
                if (!rolesById.TryGetValue(storedEntry.WorkflowRoleId, out role))
                    throw new DataIntegrityException(ErrMsg.DatabaseBuilder.InvalidSource("AclEntry " + storedEntry.Id));
                var entry = new AclEntry();
                // The stored permission is cast straight to PermissionType; Allow true maps to
                // Allow and false to Deny.
                entry.Init(storedEntry.Id, acl, (PermissionType)storedEntry.Permission, role,
                           storedEntry.Allow ? AccessType.Allow : AccessType.Deny);
                // The handler always returns this project.
                entry.OnInitProject += (sender, e) => project;
                entries.Add(entry);
            }
            acl.InitEntries(entries);
            return acl;
        }

        private static void AttachChangeMonitors(Project project)
        {
            // Called only by the load by instance id.
            foreach (ItemBase item in project.Subtree().Cast<ItemBase>())
                item.ChangeMonitor = new Oc52ItembaseChangeMonitor(item);
            foreach (Purpose purpose in project.ProjectPurposes)
                purpose.ChangeMonitor = new PurposeChangeMonitor(purpose);
        }

        #endregion

        #region Saving

        private static long EnsurePurposeNameId(ActivityDataContext dc, string name)
        {
            // SingleOrDefault throws if the name occurs more than once.
            PurposeName purposeName = dc.PurposeNames.SingleOrDefault(p => p.Name == name);
            if (purposeName == null)
            {
                // A missing name is inserted, then read back by name to get its id.
                dc.InsertPurposeName(name);
                purposeName = dc.PurposeNames.Single(p => p.Name == name);
            }
            return purposeName.PurposeNameId;
        }

        /// <summary>
        /// Makes the stored members of each role equal to the members of the loaded role.
        /// </summary>
        private void SaveUserRoles(IProject project, long workflowInstanceId)
        {
            using (var uc = new UserRolesDataContext(_connection))
            {
                List<UserRole> stored = uc.UserRoles.Where(r => r.WorkflowInstanceId == workflowInstanceId).ToList();
                // Pairs of role id and user id that the roles now hold.
                var wanted = new HashSet<Tuple<long, long>>();
                foreach (ProjectRole role in project.Roles)
                {
                    foreach (long userId in role.GetUsersInRoleIds())
                        wanted.Add(Tuple.Create(role.RoleId, userId));
                }

                foreach (UserRole row in stored)
                {
                    // Remove both checks and consumes a match, so a stored pair that is still
                    // wanted is kept and a second stored copy of the same pair is deleted.
                    // Example: stored (1,10),(1,11) and wanted (1,10),(2,12) delete (1,11), keep
                    // (1,10) and leave (2,12) to insert.
                    if (!wanted.Remove(Tuple.Create(row.WorkflowRoleId, row.UserId)))
                        uc.UserRoles.DeleteOnSubmit(row);
                }
                // Whatever remains in wanted is not stored yet.
                foreach (Tuple<long, long> member in wanted)
                {
                    uc.UserRoles.InsertOnSubmit(new UserRole { WorkflowInstanceId = workflowInstanceId, WorkflowRoleId = member.Item1, UserId = member.Item2 });
                }
                uc.SubmitChanges();
            }
        }

        #endregion
    }
}
