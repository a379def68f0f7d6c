/*
 * Reads workflow-engine data for one workflow template or instance through LINQ to SQL and hands
 * it out as fully materialized lists, lookups, dictionaries or single entities. Each public
 * interface method passes the connection held by the instance to a private static method. That
 * method opens a trace region, builds a short-lived data context on the connection, attaches a
 * fixed set of eager-load options, turns off change tracking and runs one of the precompiled
 * queries kept in static fields. Results are materialized before the context is disposed, so
 * callers never hold live queries. StartWorkflow is the only call that runs no compiled query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Linq;

namespace Zenleza.OC.Core.Builders
{
    using Zenleza.OC.Core.Builders.dbml;

    /// <summary>
    /// The OC 5.2 Database Provider handles all database interaction that is
    /// OC 5.2 specific. If you want to change the database schema that should
    /// be used by the Oc52DatabaseFactory, write your own implementation of
    /// the Oc52DbQueryProvider interface. 
    /// </summary>
    /// <remarks>
    /// NOTE: Try to avoid writing foreach statements in order to profit from 
    /// deferred execution where possible.
    /// Also: ALWAYS ensure that you check whether there really are records in 
    /// the database, as we cannot expect the user interface to contain validation 
    /// for the existence of certain records at any point in time.
    /// </remarks>
    internal class Oc52DbQueryProvider : IOc52Database, IDisposable
    {
        /// <summary>
        /// Shared by every call on this instance; each query builds its own data context over it,
        /// so this object holds no other per-call state. It is never closed or disposed here, so
        /// its lifetime stays with whoever passed it in.
        /// </summary>
        private readonly IDbConnection _connection;

        /// <summary>
        /// No null check is made here, so a bad connection only shows up when a query method first
        /// uses it.
        /// </summary>
        public Oc52DbQueryProvider(IDbConnection connection)
        {
            _connection = connection;
        }

        #region IOC5.2 Database Interface Implementation

        /// <summary>
        /// Like every member of this region, this only forwards to the private static overload with
        /// the stored connection. The static versions hold all the query logic and depend only on
        /// their arguments and the static compiled queries. Argument order differs between
        /// overloads (id first or connection first), so match the overload being called.
        /// </summary>
        public List<ActivityTemplate> GetActivityTemplatesForWorkflowTemplate(long workflowTemplateId)
        {
            return GetActivityTemplatesForWorkflowTemplate(workflowTemplateId, _connection);
        }

        public List<ActivityInstance> GetActivityInstancesForWorkflowInstance(long workflowInstanceId)
        {
            return GetActivityInstancesForWorkflowInstance(workflowInstanceId, _connection);
        }

        /// <summary>
        /// Returns null when no instance has this id, because the private method ends in
        /// SingleOrDefault.
        /// </summary>
        public WorkflowInstance GetWorkflowInstance(long workflowInstanceId)
        {
            return GetWorkflowDataFromInstanceId(_connection, workflowInstanceId);
        }

        /// <summary>
        /// Matches on the template's workflow name rather than on an id.
        /// </summary>
        public WorkflowTemplate GetWorkflowTemplate(string projectName)
        {
            return GetWorkflowDataFromName(_connection, projectName);
        }

        /// <summary>
        /// Keyed by activity template id. The lookup covers every activity template of the
        /// instance's workflow template, so asking for one that has no entries yields an empty
        /// sequence rather than an exception.
        /// </summary>
        public ILookup<long, AclEntry> GetAclEntriesByActivityTemplateIdForWorkflowInstance(long workflowInstanceId)
        {
            return GetAclEntriesByActivityTemplateIdForWorkflowInstance(_connection, workflowInstanceId);
        }

        public ILookup<long, AclEntry> GetAclEntriesByActivityTemplateIdForWorkflowTemplate(long workflowTemplateId)
        {
            return GetAclEntriesByActivityTemplateIdForWorkflowTemplate(_connection, workflowTemplateId);
        }

        public ILookup<long, PurposeReference> GetPurposeReferencesByActivityTemplateIdForWorkflowInstance(long workflowInstanceId)
        {
            return GetPurposeReferencesForWorkflowInstance(_connection, workflowInstanceId);
        }

        public ILookup<long, PurposeReference> GetPurposeReferencesByActivityTemplateIdForWorkflowTemplate(long workflowTemplateId)
        {
            return GetPurposeReferencesByActivityTemplateIdForWorkflowTemplate(_connection, workflowTemplateId);
        }

        /// <summary>
        /// Although it takes an instance id, the result is keyed by the name text of each purpose
        /// of that instance.
        /// </summary>
        public IDictionary<string, Purpose> GetPurposesByPurposeName(long workflowInstanceId)
        {
            return GetPurposesByPurposeName(workflowInstanceId, _connection);
        }

        public List<WorkflowVariable> GetWorkflowVariables(long workflowInstanceId)
        {
            return GetWorkflowVariables(workflowInstanceId, _connection);
        }

        public List<PredecessorRelation> GetPredecessors(long workflowInstanceId)
        {
            return GetPredecessors(_connection, workflowInstanceId);
        }

        public List<PredecessorRelation> GetPredecessorsForWorkflowTemplate(long workflowTemplateId)
        {
            return GetPredecessorsForWorkflowTemplate(_connection, workflowTemplateId);
        }

        /// <summary>
        /// Returns the instance id reported back by the data context, or null if it reports none.
        /// </summary>
        public long? StartWorkflow(string workflowName)
        {
            return StartWorkflow(_connection, workflowName);
        }

        public List<WorkflowRole> GetWorkflowRoles(long workflowTemplateId)
        {
            return GetWorkflowRoles(workflowTemplateId, _connection);
        }

        public List<UserRole> GetUserRoles(long workflowInstanceId)
        {
            return GetUserRoles(workflowInstanceId, _connection);
        }

        public List<DefaultPurpose> GetDefaultPurposes(long workflowTemplateId)
        {
            return GetDefaultPurposes(workflowTemplateId, _connection);
        }

        #endregion IOC5.2 Database Interface Implementation

        #region Query Implementations

        /// <summary>
        /// Each query method follows the same order: open the trace region, create the context, set
        /// LoadOptions, turn off tracking, invoke the compiled query and materialize. LINQ to SQL
        /// rejects changes to LoadOptions or ObjectTrackingEnabled once the context has run a
        /// query, so both assignments must stay ahead of the Invoke call.
        /// </summary>
        private static List<ActivityTemplate> GetActivityTemplatesForWorkflowTemplate(long workflowTemplateId, IDbConnection connection)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetActivityTemplatesForWorkflowTemplate", 0))
            {
                List<ActivityTemplate> activities;
                using (var db = new ActivityDataContext(connection))
                {
                    db.LoadOptions = GetActivityTemplatesForWorkflowTemplateLoadOptions;
                    // With tracking off, the context is read-only and does no lazy loading. The
                    // navigation properties named in the load options are therefore the only
                    // related data populated on the returned objects.
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetActivityTemplatesForWorkflowTemplateQuery.Invoke(db, workflowTemplateId);
                    // Enumerating here runs the SQL while the context is still alive; a deferred
                    // query returned past the using block would fail once the context is disposed.
                    // Example: a template id with activity templates named "B", "A" and "C" yields
                    // a list ordered A, B, C.
                    activities = compiledQuery.ToList();
                }

                return activities;
            }
        }

        /// <summary>
        /// Same pattern as the template version. The instances come back sorted by the name of
        /// their activity template, and each carries that template with its class, scripts and form
        /// loaded eagerly.
        /// </summary>
        private static List<ActivityInstance> GetActivityInstancesForWorkflowInstance(long workflowInstanceId, IDbConnection connection)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetActivityInstancesForWorkflowInstance", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.ObjectTrackingEnabled = false;
                    db.LoadOptions = GetActivityInstancesForWorkflowInstanceLoadOptions;

                    var getActivityInstancesQuery = GetActivityInstancesForWorkflowInstanceQuery.Invoke(db, workflowInstanceId);

                    // ToList must run inside the using block; returning from within it still
                    // disposes the context after the list is built.
                    return getActivityInstancesQuery.ToList();
                }
            }
        }

        /// <summary>
        /// The trace region name includes the instance id, so individual lookups can be told apart
        /// in traces.
        /// </summary>
        private static WorkflowInstance GetWorkflowDataFromInstanceId(IDbConnection connection, long workflowInstanceId)
        {
            using (Tracing.GetSourceRegion(string.Format("OC52DbQueryProvider.GetWorkflowDataFromInstanceId(instanceId:{0})", workflowInstanceId), 0))
            {
                using (var dataContext = new OCDataContext(connection))
                {
                    dataContext.LoadOptions = GetWorkflowDataFromInstanceIdLoadOptions;
                    dataContext.ObjectTrackingEnabled = false;

                    var workflowInstanceQuery = GetWorkflowDataFromInstanceIdQuery.Invoke(dataContext, workflowInstanceId);
                    // Yields null when no row matches. A second matching row would make
                    // SingleOrDefault throw InvalidOperationException, so the id is expected to be
                    // unique.
                    return workflowInstanceQuery.SingleOrDefault();
                }
            }
        }

        /// <summary>
        /// No load options are set here, and with tracking off the returned template's navigation
        /// properties are not filled in.
        /// </summary>
        private static WorkflowTemplate GetWorkflowDataFromName(IDbConnection connection, string workflowName)
        {
            using (Tracing.GetSourceRegion(string.Format("OC52DbQueryProvider.GetWorkflowDataFromName(name:{0})", workflowName), 0))
            {
                using (var dataContext = new OCDataContext(connection))
                {
                    dataContext.ObjectTrackingEnabled = false;

                    var workflowInstanceQuery = GetWorkflowDataFromNameQuery.Invoke(dataContext, workflowName);
                    // Returns null when no template has this name; two templates with the same
                    // name make SingleOrDefault throw InvalidOperationException.
                    return workflowInstanceQuery.SingleOrDefault();
                }
            }
        }

        /// <summary>
        /// No load options are attached because AclEntry rows are used as they stand; only tracking
        /// is switched off.
        /// </summary>
        private static ILookup<long, AclEntry> GetAclEntriesByActivityTemplateIdForWorkflowTemplate(IDbConnection connection, long workflowTemplateId)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetAclEntriesByActivityTemplateIdForWorkflowTemplate", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetAclEntriesByActivityTemplateIdForWorkflowTemplateQuery.Invoke(db, workflowTemplateId);

                    // ToLookup groups the materialized entries by ActivityTemplateId. Example: two
                    // rows for template 7 and one for template 9 give lookup[7] with two items,
                    // lookup[9] with one, and lookup[8] an empty sequence instead of a
                    // KeyNotFoundException.
                    return compiledQuery.ToLookup(aclEntry => aclEntry.ActivityTemplateId, aclEntry => aclEntry);
                }
            }
        }

        /// <summary>
        /// Same as the template variant, except the query first resolves the instance to its
        /// workflow template; an unknown instance id gives an empty lookup.
        /// </summary>
        private static ILookup<long, AclEntry> GetAclEntriesByActivityTemplateIdForWorkflowInstance(IDbConnection connection, long workflowInstanceId)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetAclEntriesByActivityTemplateIdForWorkflowInstance", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetAclEntriesByActivityTemplateIdForWorkflowInstanceQuery.Invoke(db, workflowInstanceId);

                    return compiledQuery.ToLookup(aclEntry => aclEntry.ActivityTemplateId, aclEntry => aclEntry);
                }
            }
        }

        /// <summary>
        /// The attached options load each reference's PurposeName eagerly, so it stays usable after
        /// the context is gone.
        /// </summary>
        private static ILookup<long, PurposeReference> GetPurposeReferencesForWorkflowInstance(IDbConnection connection, long workflowInstanceId)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetPurposeReferencesForWorkflowInstance", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.LoadOptions = GetPurposeReferencesForWorkflowInstanceLoadOptions;
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetPurposeReferencesForWorkflowInstanceQuery.Invoke(db, workflowInstanceId);

                    // Grouped the same way as the ACL lookups; activity templates without
                    // references simply have no key.
                    return compiledQuery.ToLookup(reference => reference.ActivityTemplateId, reference => reference);
                }
            }
        }

        private static ILookup<long, PurposeReference> GetPurposeReferencesByActivityTemplateIdForWorkflowTemplate(IDbConnection connection, long workflowTemplateId)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetPurposeReferencesByActivityTemplateIdForWorkflowTemplate", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.LoadOptions = GetPurposeReferencesByActivityTemplateIdForWorkflowTemplateLoadOptions;
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetPurposeReferencesByActivityTemplateIdForWorkflowTemplateQuery.Invoke(db, workflowTemplateId);

                    return compiledQuery.ToLookup(reference => reference.ActivityTemplateId, reference => reference);
                }
            }
        }

        /// <summary>
        /// Loads every Purpose of the instance with its PurposeName eagerly, then indexes them by
        /// name text.
        /// </summary>
        private static IDictionary<string, Purpose> GetPurposesByPurposeName(long workflowInstanceId, IDbConnection connection)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetPurposesByPurposeName", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.LoadOptions = GetPurposesByPurposeNameLoadOptions;
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetPurposesByPurposeNameQuery.Invoke(db, workflowInstanceId);

                    // ToDictionary throws ArgumentException if two purposes of the instance share
                    // a name, and NullReferenceException if a purpose has no PurposeName. Callers
                    // therefore rely on names being present and unique per instance. Example:
                    // purposes named "Review" and "Approve" give a two-entry dictionary keyed by
                    // those strings.
                    return compiledQuery.ToDictionary(purpose => purpose.PurposeName.Name, purpose => purpose);
                }
            }
        }

        /// <summary>
        /// Uses a separate data context type for variables, and each variable comes with its
        /// WorkflowVariableName loaded eagerly. An instance with no variables returns an empty
        /// list.
        /// </summary>
        private static List<WorkflowVariable> GetWorkflowVariables(long workflowInstanceId, IDbConnection connection)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetWorkflowVariables", 0))
            {
                using (var db = new ProjectVariablesDataContext(connection))
                {
                    db.LoadOptions = GetWorkflowVariablesLoadOptions;
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetWorkflowVariablesQuery.Invoke(db, workflowInstanceId);

                    return compiledQuery.ToList();
                }
            }
        }

        /// <summary>
        /// Filters predecessor relations on the instance id stored on each relation. No load
        /// options are set, so only the relation's own columns are populated.
        /// </summary>
        private static List<PredecessorRelation> GetPredecessors(IDbConnection connection, long workflowInstanceId)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetPredecessors", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetPredecessorsQuery.Invoke(db, workflowInstanceId);

                    return compiledQuery.ToList();
                }
            }
        }

        /// <summary>
        /// Template counterpart of GetPredecessors, filtering on the template id stored on each
        /// relation.
        /// </summary>
        private static List<PredecessorRelation> GetPredecessorsForWorkflowTemplate(IDbConnection connection, long workflowTemplateId)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetPredecessorsForWorkflowTemplate", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetPredecessorsForWorkflowTemplateQuery.Invoke(db, workflowTemplateId);

                    return compiledQuery.ToList();
                }
            }
        }

        /// <summary>
        /// Unlike the other methods, this one runs no compiled query: it calls StartWorkflow on the
        /// context with the workflow name and reads back an instance id. Tracking stays at its
        /// default because no entities are queried.
        /// </summary>
        private static long? StartWorkflow(IDbConnection connection, string workflowName)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.StartWorkflow", 0))
            {
                // Starts as null, so a call that never assigns the ref parameter makes the method
                // return null.
                long? instanceId = null;

                using (var dataContext = new OCDataContext(connection))
                {
                    // The id comes back through the ref argument. Any exception from this call
                    // propagates after the context and the trace region are disposed.
                    dataContext.StartWorkflow(workflowName, ref instanceId);
                }

                return instanceId;
            }
        }

        /// <summary>
        /// Roles and user roles each use their own data context type; results are plain lists,
        /// empty when nothing matches.
        /// </summary>
        private static List<WorkflowRole> GetWorkflowRoles(long workflowTemplateId, IDbConnection connection)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetWorkflowRoles", 0))
            {
                using (var db = new RolesDataContext(connection))
                {
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetWorkflowRolesQuery.Invoke(db, workflowTemplateId);

                    return compiledQuery.ToList();
                }
            }
        }

        /// <summary>
        /// Filters on the instance id, whereas GetWorkflowRoles filters on the template id.
        /// </summary>
        private static List<UserRole> GetUserRoles(long workflowInstanceId, IDbConnection connection)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetUserRoles", 0))
            {
                using (var db = new UserRolesDataContext(connection))
                {
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetUserRolesQuery.Invoke(db, workflowInstanceId);

                    return compiledQuery.ToList();
                }
            }
        }

        /// <summary>
        /// Default purposes belong to a template and are returned with their PurposeName loaded
        /// eagerly.
        /// </summary>
        private static List<DefaultPurpose> GetDefaultPurposes(long workflowTemplateId, IDbConnection connection)
        {
            using (Tracing.GetSourceRegion("OC52DbQueryProvider.GetDefaultPurposes", 0))
            {
                using (var db = new ActivityDataContext(connection))
                {
                    db.LoadOptions = GetDefaultPurposesLoadOptions;
                    db.ObjectTrackingEnabled = false;

                    var compiledQuery = GetDefaultPurposesQuery.Invoke(db, workflowTemplateId);

                    return compiledQuery.ToList();
                }
            }
        }

        #endregion Query Implementations

        #region Pre-Compiled Queries

        #region workflow/workflow templates

        /// <summary>
        /// Compiled once when the class is first used and then reused by every call. LINQ to SQL
        /// ties a compiled query to the load options of the first context that runs it, so this
        /// query must always be paired with GetWorkflowDataFromInstanceIdLoadOptions.
        /// </summary>
        private static readonly Func<OCDataContext, long, IQueryable<WorkflowInstance>> GetWorkflowDataFromInstanceIdQuery =
            CompiledQuery.Compile<OCDataContext, long, IQueryable<WorkflowInstance>>
                (
                    (dc, instanceId) =>
                    from instance in dc.WorkflowInstances
                    where instance.WorkflowInstanceId == instanceId
                    select instance
                );

        /// <summary>
        /// Built once by an immediately invoked delegate so that a static readonly field can hold a
        /// configured instance. LINQ to SQL freezes load options once they are assigned to a
        /// context, which lets all contexts share the same object. Loads each instance's
        /// WorkflowTemplate along with it.
        /// </summary>
        private static readonly DataLoadOptions GetWorkflowDataFromInstanceIdLoadOptions
            = new Func<DataLoadOptions>(() =>
                {
                    var loadOptions = new DataLoadOptions();

                    loadOptions.LoadWith<WorkflowInstance>(instance => instance.WorkflowTemplate);

                    return loadOptions;
                })();

        /// <summary>
        /// Runs without load options, matching the method that uses it; the name comparison follows
        /// the database's SQL equality rules.
        /// </summary>
        private static readonly Func<OCDataContext, string, IQueryable<WorkflowTemplate>> GetWorkflowDataFromNameQuery =
            CompiledQuery.Compile<OCDataContext, string, IQueryable<WorkflowTemplate>>
                (
                    (dc, name) =>
                        from wft in dc.WorkflowTemplates
                        where wft.WorkflowName == name
                        select wft
                );

        #endregion

        #region activity templates / activity instances

        /// <summary>
        /// The ordering by activity template name is done in SQL and fixes the order of the
        /// returned list.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IOrderedQueryable<ActivityTemplate>> GetActivityTemplatesForWorkflowTemplateQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IOrderedQueryable<ActivityTemplate>>
                (
                    (dc, workflowTemplateId) =>
                        from t in dc.ActivityTemplates
                        where t.WorkflowTemplateId == workflowTemplateId
                        orderby t.Name
                        select t
                );

        /// <summary>
        /// The second and third LoadWith calls work together: they pull each template's scripts and
        /// the Script each of those refers to, so the whole graph is filled before the context is
        /// disposed.
        /// </summary>
        private static readonly DataLoadOptions GetActivityTemplatesForWorkflowTemplateLoadOptions =
            new Func<DataLoadOptions>(() =>
                {
                    var loadOptions = new DataLoadOptions();

                    loadOptions.LoadWith<ActivityTemplate>(t => t.ActivityClass);
                    loadOptions.LoadWith<ActivityTemplate>(t => t.ActivityTemplateScripts);
                    loadOptions.LoadWith<ActivityTemplateScript>(t => t.Script);
                    loadOptions.LoadWith<ActivityTemplate>(t => t.Form);

                    return loadOptions;
                })();

        /// <summary>
        /// Ordering by i.ActivityTemplate.Name makes the SQL reach the activity template table just
        /// for sorting.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IOrderedQueryable<ActivityInstance>> GetActivityInstancesForWorkflowInstanceQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IOrderedQueryable<ActivityInstance>>
                (
                    (dc, workflowInstanceId) =>
                     from i in dc.ActivityInstances
                     where i.WorkflowInstanceId == workflowInstanceId
                     orderby i.ActivityTemplate.Name
                     select i
                );

        /// <summary>
        /// Adds the instance-to-template hop in front of the same template options used for
        /// template queries. The template part repeats
        /// GetActivityTemplatesForWorkflowTemplateLoadOptions, so a change to one does not reach
        /// the other.
        /// </summary>
        private static readonly DataLoadOptions GetActivityInstancesForWorkflowInstanceLoadOptions =
            new Func<DataLoadOptions>(() =>
                {
                    var loadOptions = new DataLoadOptions();

                    loadOptions.LoadWith<ActivityInstance>(i => i.ActivityTemplate);
                    loadOptions.LoadWith<ActivityTemplate>(t => t.ActivityClass);
                    loadOptions.LoadWith<ActivityTemplate>(t => t.ActivityTemplateScripts);
                    loadOptions.LoadWith<ActivityTemplateScript>(t => t.Script);
                    loadOptions.LoadWith<ActivityTemplate>(t => t.Form);

                    //NOTE: the activity instances query the workflow template already as side effect
                    //      - so, not necessary to load this here

                    return loadOptions;
                })();

        #endregion activity templates / activity instances

        #region purpose references for templates or instances

        /// <summary>
        /// The group join followed by "from ... in tgroup" flattens back to an inner join, and only
        /// the entries are selected. Activity templates without ACL entries contribute no rows.
        /// Example: if template 5 has two entries and template 6 has none, the result is two
        /// AclEntry rows.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<AclEntry>> GetAclEntriesByActivityTemplateIdForWorkflowTemplateQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IQueryable<AclEntry>>
                (
                    (dc, workflowTemplateId) =>
                     from t in dc.ActivityTemplates
                     where t.WorkflowTemplateId == workflowTemplateId
                     join ace in dc.AclEntries on t.ActivityTemplateId equals ace.ActivityTemplateId into tgroup
                     from aclEntry in tgroup
                     select aclEntry
                );


        /// <summary>
        /// Same flattening, with an extra hop from the instance to its template's activity
        /// templates. ACL entries hang off activity templates, so every instance of one workflow
        /// template receives the same entries.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<AclEntry>> GetAclEntriesByActivityTemplateIdForWorkflowInstanceQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IQueryable<AclEntry>>
                (
                    (dc, workflowInstanceId) =>
                     from n in dc.WorkflowInstances
                     where n.WorkflowInstanceId == workflowInstanceId
                     join t in dc.ActivityTemplates on n.WorkflowTemplateId equals t.WorkflowTemplateId
                     join ace in dc.AclEntries on t.ActivityTemplateId equals ace.ActivityTemplateId into tgroup
                     from aclEntry in tgroup
                     select aclEntry
                );

        /// <summary>
        /// Purpose references are reached through the instance's template, so the result is the
        /// same for every instance sharing that template; an unknown instance id yields nothing.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<PurposeReference>> GetPurposeReferencesForWorkflowInstanceQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IQueryable<PurposeReference>>
                (
                    (dc, workflowInstanceId) =>
                     from n in dc.WorkflowInstances
                     where n.WorkflowInstanceId == workflowInstanceId
                     join t in dc.ActivityTemplates on n.WorkflowTemplateId equals t.WorkflowTemplateId
                     join pr in dc.PurposeReferences on t.ActivityTemplateId equals pr.ActivityTemplateId into trefs
                     from reference in trefs
                     select reference
                );

        /// <summary>
        /// Paired with the query above; loads PurposeName for each reference.
        /// </summary>
        private static readonly DataLoadOptions GetPurposeReferencesForWorkflowInstanceLoadOptions =
            new Func<DataLoadOptions>(() =>
                {
                    var loadOptions = new DataLoadOptions();

                    loadOptions.LoadWith<PurposeReference>(pr => pr.PurposeName);

                    return loadOptions;
                })();

        /// <summary>
        /// Template version of the previous query, starting directly from the activity templates.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<PurposeReference>> GetPurposeReferencesByActivityTemplateIdForWorkflowTemplateQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IQueryable<PurposeReference>>
                (
                    (dc, workflowTemplateId) =>
                     from t in dc.ActivityTemplates
                     where t.WorkflowTemplateId == workflowTemplateId
                     join pr in dc.PurposeReferences on t.ActivityTemplateId equals pr.ActivityTemplateId into tgroup
                     from reference in tgroup
                     select reference
                );

        /// <summary>
        /// Same content as the instance variant, held separately so that each query has its own
        /// options object.
        /// </summary>
        private static readonly DataLoadOptions GetPurposeReferencesByActivityTemplateIdForWorkflowTemplateLoadOptions =
            new Func<DataLoadOptions>(() =>
                {
                    var loadOptions = new DataLoadOptions();

                    loadOptions.LoadWith<PurposeReference>(pr => pr.PurposeName);

                    return loadOptions;
                })();

        /// <summary>
        /// Unlike the reference queries, this joins on the instance id itself, so it yields
        /// purposes stored per instance rather than per template. The join to WorkflowInstances
        /// only empties the result when the instance row is missing.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<Purpose>> GetPurposesByPurposeNameQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IQueryable<Purpose>>
                (
                    (dc, workflowInstanceId) =>
                     from n in dc.WorkflowInstances
                     where n.WorkflowInstanceId == workflowInstanceId
                     join t in dc.Purposes on n.WorkflowInstanceId equals t.WorkflowInstanceId
                     select t
                );

        /// <summary>
        /// The PurposeName loaded here is what the dictionary key in GetPurposesByPurposeName
        /// reads.
        /// </summary>
        private static readonly DataLoadOptions GetPurposesByPurposeNameLoadOptions =
            new Func<DataLoadOptions>(() =>
                {
                    var loadOptions = new DataLoadOptions();

                    loadOptions.LoadWith<Purpose>(p => p.PurposeName);

                    return loadOptions;
                })();

        /// <summary>
        /// Loads each default purpose's PurposeName; paired with GetDefaultPurposesQuery below.
        /// </summary>
        private static readonly DataLoadOptions GetDefaultPurposesLoadOptions =
            new Func<DataLoadOptions>(() =>
            {
                var loadOptions = new DataLoadOptions();

                loadOptions.LoadWith<DefaultPurpose>(name => name.PurposeName);

                return loadOptions;
            })();

        /// <summary>
        /// Filters default purposes by template id.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<DefaultPurpose>> GetDefaultPurposesQuery =
          CompiledQuery.Compile<ActivityDataContext, long, IQueryable<DefaultPurpose>>
              (
                  (dc, workflowtemplateId) =>
                      from n in dc.DefaultPurposes
                      where n.WorkflowTemplateId == workflowtemplateId
                      select n
              );

        #endregion purpose references for templates or instances

        #region workflow variables

        /// <summary>
        /// Filters variables by the owning instance id.
        /// </summary>
        private static readonly Func<ProjectVariablesDataContext, long, IQueryable<WorkflowVariable>> GetWorkflowVariablesQuery =
            CompiledQuery.Compile<ProjectVariablesDataContext, long, IQueryable<WorkflowVariable>>
                (
                    (dc, workflowInstanceId) =>
                        from n in dc.WorkflowVariables
                        where n.WorkflowInstanceId == workflowInstanceId
                        select n
                );

        /// <summary>
        /// Loads each variable's WorkflowVariableName, since lazy loading is unavailable once
        /// tracking is off.
        /// </summary>
        private static readonly DataLoadOptions GetWorkflowVariablesLoadOptions =
            new Func<DataLoadOptions>(() =>
                {
                    var loadOptions = new DataLoadOptions();

                    loadOptions.LoadWith<WorkflowVariable>(name => name.WorkflowVariableName);

                    return loadOptions;
                })();

        #endregion workflow variables

        #region Predecessors

        /// <summary>
        /// Instance predecessors, filtered on the instance id column of each relation.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<PredecessorRelation>> GetPredecessorsQuery =
            CompiledQuery.Compile<ActivityDataContext, long, IQueryable<PredecessorRelation>>
                (
                    (dc, workflowInstanceId) =>
                        from entry in dc.PredecessorRelations
                        where entry.WorkflowInstanceId == workflowInstanceId
                        select entry
                );

        /// <summary>
        /// Filters the same table on the template id column instead.
        /// </summary>
        private static readonly Func<ActivityDataContext, long, IQueryable<PredecessorRelation>> GetPredecessorsForWorkflowTemplateQuery =
           CompiledQuery.Compile<ActivityDataContext, long, IQueryable<PredecessorRelation>>
               (
                   (dc, workflowTemplateId) =>
                       from entry in dc.PredecessorRelations
                       where entry.WorkflowTemplateId == workflowTemplateId
                       select entry
               );

        #endregion Predecessors

        #region Roles

        /// <summary>
        /// Workflow roles are selected by template id.
        /// </summary>
        private static readonly Func<RolesDataContext, long, IQueryable<WorkflowRole>> GetWorkflowRolesQuery =
            CompiledQuery.Compile<RolesDataContext, long, IQueryable<WorkflowRole>>
                (
                  (dc, workflowTemplateId) =>
                    from role in dc.WorkflowRoles
                    where role.WorkflowTemplateId == workflowTemplateId
                    select role
                );

        /// <summary>
        /// User roles are selected by instance id.
        /// </summary>
        private static readonly Func<UserRolesDataContext, long, IQueryable<UserRole>> GetUserRolesQuery =
            CompiledQuery.Compile<UserRolesDataContext, long, IQueryable<UserRole>>
                (
                  (dc, workflowInstanceId) =>
                    from role in dc.UserRoles
                    where role.WorkflowInstanceId == workflowInstanceId
                    select role
                );

        #endregion Roles

        #endregion Pre-Compiled Queries

        #region Dispose

        /// <summary>
        /// Left empty because this class owns nothing disposable: every data context is disposed
        /// inside its own method, and the connection belongs to the caller.
        /// </summary>
        public void Dispose()
        {
            //nothing to dispose here
        }

        #endregion Dispose
    }
}
