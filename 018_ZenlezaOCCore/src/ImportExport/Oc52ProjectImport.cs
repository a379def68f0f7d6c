/*
 * Imports a project tree into the database as a new workflow template, all inside one transaction.
 * ImportProject first builds lookup dictionaries from the project's activities: script ids, form
 * ids and purpose name ids. Missing forms and purpose names are inserted along the way. It then
 * inserts the template row, its default purposes and its roles, and hands everything to
 * InsertTree. InsertTree creates the activity templates, parent links, predecessor relations and
 * ACL entries. CreateActivityTemplate and CreateActivityTemplateScript take every id from those
 * dictionaries, so a name absent from them throws. Each step opens its own data context from the
 * shared connection provider, and Dispose disposes that provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Core.Builders.dbml;
using Zenleza.OC.ImportExport;
using Zenleza.OC.Interview;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Interview.Runtime;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Shared.Security;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Core.ImportExport
{
  public class Oc52ProjectImport : ProjectImport, IDisposable
  {
    /// <summary>
    /// Owned by this instance: Dispose disposes it. Every data context in this class gets its
    /// connection from it.
    /// </summary>
    readonly IDbConnectionProvider _connectionProvider;
    /// <summary>
    /// Parses planning-ref strings and creates IPlanningRef keys for the form dictionary. Its
    /// questionnaire manager holds a connection that is obtained once, in the constructor.
    /// </summary>
    readonly IInterviewSessionFactory _interviewSessionFactory;

    public Oc52ProjectImport(IDbConnectionProvider connectionProvider)
    {
      // The null check must come before GetConnection is called on the provider below.
      if (connectionProvider == null)
      {
        throw new ArgumentNullException("connectionProvider");
      }

      _interviewSessionFactory = new InterviewSessionFactory
            (
                new Oc51And52DatabaseSchemaQuestionnaireManager
                    (
                         connectionProvider.GetConnection()
                    )
            );
      _connectionProvider = connectionProvider;
    }

    public override long ImportProject(IProject project, bool activate)
    {
      // No step commits on its own. If anything throws before Complete, disposing the scope rolls
      // back every insert made through the contexts below.
      using (var ts = new System.Transactions.TransactionScope())
      {
        // Materialised once so that the three lookup builders scan the same items. InsertTree
        // receives a fresh project.Subtree() enumeration instead.
        var activitiesFromTheProject = project.Subtree().ToArray();
        // Only ScriptReferenceUncompiled names are collected, and only names already in the
        // database get ids. Any other reference makes CreateActivityTemplateScript throw later.
        var scripts =  GetScriptIds(activitiesFromTheProject);
        var formIds = EnsureFormIds(activitiesFromTheProject);
        var purposesNameIds = EnsurePurposeNameIds(project,activitiesFromTheProject);

        // create db workflowTemplateId & get new id
        WorkflowTemplate workflowTemplate = new WorkflowTemplate
        {
          Active = false,
          DateCreated = DateTime.UtcNow,
          WorkflowName = project.Name,
          PublicWorkflow = project.PublicProject
        };

        // Submitting here fills in WorkflowTemplateId, which the default purposes, roles and
        // activity templates below all reference.
        using (var ctx = new OCDataContext(this._connectionProvider.GetConnection()))
        {
          ctx.WorkflowTemplates.InsertOnSubmit(workflowTemplate);
          ctx.SubmitChanges();
        }

        // Uses the same separators as GetNamesOfDefaultPurposes. For example, "Sales; Support"
        // yields Sales and Support, both already keys of purposesNameIds.
        if (!String.IsNullOrEmpty(project.DefaultPurposes))
        {
          // Add default propose
          var defaultPurposes = project.DefaultPurposes.Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
          using (var ctx = new ActivityDataContext(this._connectionProvider.GetConnection()))
          {
            // purposesNameIds has case-insensitive unique keys, so each default name produces at
            // most one DefaultPurpose row, even if it is repeated in the string.
            foreach (var defaultProposeName in purposesNameIds.Where(p => defaultPurposes.Contains(p.Key, StringComparer.OrdinalIgnoreCase)))
            {
              var defaultPurpose = new DefaultPurpose
              {
                PurposeNameId = defaultProposeName.Value,
                WorkflowTemplateId = workflowTemplate.WorkflowTemplateId
              };
              ctx.DefaultPurposes.InsertOnSubmit(defaultPurpose);
            }
            ctx.SubmitChanges();
          }
        }

        // Roles must exist before InsertTree, because its ACL entries need the database role ids.
        var roleIds = InsertRoles(project, workflowTemplate.WorkflowTemplateId);

        // The next method needs some parameters: a resolver, which determines the id of a scriptName
        // it also needs a list of all used scripts, this list is made by scanning all selected items
        // making a lookup for the forms is more easy, since all are known
        InsertTree(purposesNameIds, scripts, formIds, roleIds, project.Subtree(), workflowTemplate.WorkflowTemplateId);

        // Activate the imported project if requested
        if (activate)
        {
          // Activation runs only after the whole tree is stored, and it is still inside the
          // transaction.
          using (var ctx = new OCDataContext(_connectionProvider.GetConnection()))
          {
            ctx.SetActiveWorkflowTemplate(workflowTemplate.WorkflowTemplateId);
            ctx.SubmitChanges();
          }
        }

        // resulting id
        var id = workflowTemplate.WorkflowTemplateId;

        // Reached only when every step succeeded. Without it, the scope's disposal discards all
        // inserts even though an id is returned.
        ts.Complete();
        return id;
      }
    }

    /// <summary>
    /// Merges purpose names from every item's rule and Purposes collection with the project
    /// defaults. It dedupes them case-insensitively, then lets the overload insert any that are
    /// missing and return their ids.
    /// </summary>
    internal Dictionary<string, long> EnsurePurposeNameIds(IProject project, IEnumerable<IItemBase> activites)
    {
      // get the purposesNames
      var purposesNames = activites.SelectMany(GetNamesOfPurposesFromPurposeRuleAndPurposesCollection).Concat(GetNamesOfDefaultPurposes(project)).Distinct(StringComparer.OrdinalIgnoreCase);

      return EnsurePurposeNameIds(purposesNames);
    }

    /// <summary>
    /// Splits on comma, space and semicolon. For example, "A,B;a" gives A and B, because Distinct
    /// ignores case and keeps the first spelling.
    /// </summary>
    static IEnumerable<string> GetNamesOfDefaultPurposes(IProject project)
    {
      var purposesNames = new List<string>();
      var defaultPurposesString = project.DefaultPurposes;
      if (!string.IsNullOrEmpty(defaultPurposesString))
      {
        purposesNames.AddRange(defaultPurposesString.Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries));
      }
      return purposesNames.Distinct(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Turns a rule into names by splitting on parentheses and spaces. For example, "(A and not B)
    /// or C" becomes A, and, not, B, or, C. Removing the keywords leaves A, B and C.
    /// </summary>
    static IEnumerable<string> GetNamesOfPurposesFromPurposeRuleAndPurposesCollection(IItemBase item)
    {
      var purposesNames = new List<string>();
      var purposeRule = item.PurposeRule;
      var purposesCollection = item.Purposes;

      if (!string.IsNullOrEmpty(purposeRule))
      {
        var namedParts = purposeRule.Split(new[] { '(', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var part in namedParts)
        {
          // Only tokens exactly equal to and/or/not (ignoring case) are dropped. Every other
          // token, including operators written differently, is kept as a purpose name.
          if (!part.Equals("and", StringComparison.OrdinalIgnoreCase)
               && !part.Equals("or", StringComparison.OrdinalIgnoreCase)
               && !part.Equals("not", StringComparison.OrdinalIgnoreCase))
          {
            purposesNames.Add(part);
          }
        }
      }

      // Purposes is read only when non-null here. CreateActivityTemplate, however, enumerates
      // child.Purposes without a null check.
      if (purposesCollection != null)
      {
        // Purpose references with no Purpose are skipped here; CreateActivityTemplate skips
        // them as well.
        purposesNames.AddRange(purposesCollection.Cast<PurposeRef>().
                                                  Select(purposeRef => purposeRef.Purpose == null ? null : purposeRef.Purpose.Name).
                                                  Where(name => name != null));
      }
      return purposesNames.Distinct(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Items without a planning ref are skipped. Each remaining string is parsed and resolved per
    /// form engine by the string overload.
    /// </summary>
    internal IDictionary<IPlanningRef, int> EnsureFormIds(IEnumerable<IItemBase> activites)
    {
      return EnsureFormIds(activites.Select(item => item.PlanningRef).Where(planningRef => !string.IsNullOrEmpty(planningRef)));
    }

    /// <summary>
    /// Builds a list of distinct uncompiled script names. List.Contains compares case-sensitively,
    /// so names differing only in case are both kept.
    /// </summary>
    internal IDictionary<string, int> GetScriptIds(IEnumerable<IItemBase> activites)
    {
      var scriptNames = new List<string>();

      // Haal lijst met namen van scripts op uit de activiteiten //
      foreach (var item in activites)
      {
        foreach (var scriptReference in item.Scripts)
        {
          var uncompiledByName = scriptReference as ScriptReferenceUncompiled;
          if ((uncompiledByName != null) && !scriptNames.Contains(uncompiledByName.ScriptRef))
          {
            scriptNames.Add(uncompiledByName.ScriptRef);
          }
        }
      }

      return GetScriptIds(scriptNames);
    }

    /// <summary>
    /// Creates one WorkflowRole per project role in a single submit. The owner flag is set by
    /// reference identity with the role ProjectNavigator reports.
    /// </summary>
    private IDictionary<IProjectRole, long> InsertRoles(IProject project, Int64 workflowTemplateId)
    {
      using (var ctx = new RolesDataContext(_connectionProvider.GetConnection()))
      {
        var ownerOfProject = ProjectNavigator.GetProjectOwnerRole(project);

        var list = project.Roles.Cast<IProjectRole>().Select
                    (
                        projectRole => new
                        {
                          ProjectRole = projectRole,
                          DbWorkflowRole = new WorkflowRole
                            {
                              Description = projectRole.Description,
                              Name = projectRole.Name,
                              Text = projectRole.Text,
                              WorkflowTemplateId = workflowTemplateId,
                              IsWorkflowOwner = ReferenceEquals(ownerOfProject, projectRole)
                            }
                        }
                    ).ToArray();

        ctx.WorkflowRoles.InsertAllOnSubmit(list.Select(p => p.DbWorkflowRole));
        ctx.SubmitChanges();

        // A non-positive id means the insert did not return keys. Throwing here also aborts the
        // surrounding transaction in ImportProject.
        if (list.Any(prc => prc.DbWorkflowRole.WorkflowRoleId <= 0))
        {
          throw new InvalidOperationException("Role ids were not synchronized.");
        }

        // Keyed by the project role objects. InsertTree indexes this map with each ACL entry's
        // Role, so a role not found here throws KeyNotFoundException.
        return list.ToDictionary(p => p.ProjectRole, p => p.DbWorkflowRole.WorkflowRoleId);
      }
    }

    /// <summary>
    /// Import the tree into the database
    /// </summary>
    /// <param name="purposeNames">purpose names and corresponding ids from the database</param>
    /// <param name="scriptIds">scripts and corresponding ids from the database</param>
    /// <param name="formIds">forms and corresponding ids from the database</param>
    /// <param name="workflowRoleIdsByProjectRoles">roles and corresponding ids from the database</param>
    /// <param name="activityItems">The activity items to import</param>
    /// <param name="templateId">The workflow template id to attach to the imported activities</param>
    /// <returns>A dictionary that maps imported activity items and corresponding activityTemplates</returns>
    protected internal virtual IDictionary<IItemBase, ActivityTemplate> InsertTree(IDictionary<string, long> purposeNames, IDictionary<string, int> scriptIds, IDictionary<IPlanningRef, int> formIds, IDictionary<IProjectRole, long> workflowRoleIdsByProjectRoles, IEnumerable<IItemBase> activityItems, long? templateId)
    {
      // Every item is turned into an unsaved ActivityTemplate. ToDictionary throws if the same
      // item appears twice in activityItems.
      var activityTemplateMaps = activityItems.ToDictionary(item => item, item => CreateActivityTemplate(item, purposeNames, scriptIds, formIds, templateId));
      using (var dc = new ActivityDataContext(_connectionProvider.GetConnection()))
      {
        foreach (var activityTemplate in activityTemplateMaps.Values)
        {
          dc.ActivityTemplates.InsertOnSubmit(activityTemplate);
        }
        // The first submit assigns ActivityTemplateIds, which the parent links below need.
        dc.SubmitChanges();

        // add parentActivityIds
        ActivityTemplate parentActivity;
        foreach (var importMap in activityTemplateMaps)
        {
          // An item whose parent is not among the imported items keeps no parent id. The change is
          // saved by the final SubmitChanges.
          if (importMap.Key.Parent != null && activityTemplateMaps.TryGetValue(importMap.Key.Parent, out parentActivity))
          {
            importMap.Value.ParentActivityTemplateId = parentActivity.ActivityTemplateId;
          }
        }
        // insert predecessor relations
        ActivityTemplate predecessorActivity, successorActivity;
        // Relations missing either end are skipped. Each remaining element is cast to
        // PredecessorRef, so another IPredecessorRef implementation would throw
        // InvalidCastException.
        foreach (PredecessorRef predecessor in activityItems.SelectMany(item => item.Predecessors.Cast<IPredecessorRef>()).Where(p => p.Predecessor != null && p.Successor != null))
        {
          if (activityTemplateMaps.TryGetValue(predecessor.Predecessor, out predecessorActivity) && activityTemplateMaps.TryGetValue(predecessor.Successor, out successorActivity))
          {
            // The relation points at the template entities rather than at ids.
            var relation = CreatePredecessor(predecessorActivity, successorActivity, predecessor.NestedReset);
            dc.PredecessorRelations.InsertOnSubmit(relation);
          }
        }

        // insert AclEntries
        foreach (var entry in activityTemplateMaps.Where(item => item.Key.Acl != null))
        {
          // Each entry is cast to AclEntry. Allow is true only for AccessType.Allow, and the role
          // is resolved through the map from InsertRoles.
          foreach (AclEntry e in entry.Key.Acl.Entries)
          {
            var newAclEntry = new Builders.dbml.AclEntry
               {
                 ActivityTemplate = entry.Value,
                 Allow = e.Type == AccessType.Allow,
                 Permission = (int)e.Permission,
                 WorkflowRoleId = workflowRoleIdsByProjectRoles[e.Role]
               };
            dc.AclEntries.InsertOnSubmit(newAclEntry);
          }
        }

        // save all changes
        dc.SubmitChanges();
      }

      // The returned map lets callers reach the stored template, with its id, for each item.
      return activityTemplateMaps;
    }

    protected internal IDictionary<IPlanningRef, int> EnsureFormIds(IEnumerable<string> planningRefStrings)
    {
      return EnsureFormIds(planningRefStrings, null);
    }

    /// <summary>
    /// Works per form engine: it finds which names are not yet stored, raises the callback, and
    /// inserts the rest. It then reads back all matching forms and maps them to planning refs.
    /// </summary>
    protected internal IDictionary<IPlanningRef, int> EnsureFormIds(IEnumerable<string> planningRefStrings, EventHandler onBeforeInsertForm)
    {
      var planningRefs = planningRefStrings.Select(planningRef => _interviewSessionFactory.ParsePlanningRef(planningRef));

      // Groups form names by engine id. The same name may appear several times within a group.
      var formNameByFormEngineId =
          planningRefs.ToLookup(planningRef => planningRef.FormEngineId, planningRef => planningRef.FormName);

      using (var dc = new ActivityDataContext(_connectionProvider.GetConnection()))
      {
        foreach (var formNameByFormEngineIdClosureCopy in formNameByFormEngineId)
        {
          // Compares the group's names with those already stored under the engine, ignoring case.
          // Except also collapses duplicates, so each missing name is inserted once.
          var formsNotInDatabaseAlready = formNameByFormEngineIdClosureCopy
              .Except(
                  dc.Forms
                        .Where(form => form.FormEngineId == formNameByFormEngineIdClosureCopy.Key && formNameByFormEngineIdClosureCopy.Contains(form.Name))
                        .Select(form => form.Name)
                        .Distinct(), StringComparer.OrdinalIgnoreCase)
              .ToList();

          // Raised once per engine group, before its inserts, even when nothing is missing.
          if (onBeforeInsertForm != null)
          {
            onBeforeInsertForm(this, EventArgs.Empty);
          }

          foreach (var formName in formsNotInDatabaseAlready)
          {
            dc.InsertFormReference(formNameByFormEngineIdClosureCopy.Key, formName);
          }
          dc.SubmitChanges();
        }

        // Starts as null and is unioned with one query per engine. It stays null only when there
        // were no planning refs at all, which gives an empty dictionary.
        var forms = (IQueryable<Form>)null;
        foreach (var formNameByFormEngineIdClosureCopy in formNameByFormEngineId)
        {
          var allFormsByEngineId = dc.Forms
              .Where(form => form.FormEngineId == formNameByFormEngineIdClosureCopy.Key && formNameByFormEngineIdClosureCopy.Contains(form.Name));
          forms = forms == null ? allFormsByEngineId : forms.Union(allFormsByEngineId);
        }
        if (forms != null)
        {
          // CreateActivityTemplate looks these keys up with a freshly parsed ref. That lookup
          // succeeds only if the refs created here compare equal to the parsed ones.
          return forms.ToDictionary(form => _interviewSessionFactory.CreatePlanningRef(form.Name, form.FormEngineId), form => form.FormId);
        }

        return new Dictionary<IPlanningRef, int>();
      }
    }

    /// <summary>
    /// Only scripts already in the database appear in the result. Unknown names are simply absent,
    /// and nothing is inserted.
    /// </summary>
    protected internal virtual IDictionary<string, int> GetScriptIds(IEnumerable<string> scripts)
    {
      using (var dc = new ActivityDataContext(this._connectionProvider.GetConnection()))
      {
        // Do not track results, we are not going to modify them
        dc.ObjectTrackingEnabled = false;

        var q =
            from s in dc.Scripts
            where scripts.Contains(s.ScriptName)
            select new { ScriptName = s.ScriptName, ScriptID = s.ScriptID };
        return q.ToDictionary(script => script.ScriptName, script => script.ScriptID);
      }
    }

    /// <summary>
    /// Ensure that the purposeNames are all in database
    /// </summary>
    /// <param name="purposes">The list of purposenames to process</param>
    /// <returns>A dictionary indexed by purposename, returning the id</returns>
    protected internal virtual Dictionary<string, long> EnsurePurposeNameIds(IEnumerable<string> purposes)
    {
      // Inserts every name not already stored, comparing case-insensitively in memory, then reads
      // back ids for all requested names.
      using (var dc = new ActivityDataContext(this._connectionProvider.GetConnection()))
      {
        foreach (var purposeNameMissingInDataBaseAlready in purposes.Except(dc.PurposeNames.Where(p => purposes.Contains(p.Name)).Select(p => p.Name), StringComparer.OrdinalIgnoreCase))
        {
          dc.InsertPurposeName(purposeNameMissingInDataBaseAlready);
        }
        var q =
            from purposeName in dc.PurposeNames
            where purposes.Contains(purposeName.Name)
            select new { purposeName };

        // The case-insensitive comparer lets callers look up any spelling. It throws if the
        // database returns two names differing only in case.
        return q.ToDictionary(p => p.purposeName.Name, p => p.purposeName.PurposeNameId, StringComparer.OrdinalIgnoreCase);
      }
    }

    /// <summary>
    /// Creates a predecessor relation
    /// </summary>
    protected internal static PredecessorRelation CreatePredecessor(ActivityTemplate predecessorActivity, ActivityTemplate successorActivity, bool nestedReset)
    {
      var relation = new PredecessorRelation
      {
        NestedReset = nestedReset,
        PredecessorActivityTemplate = predecessorActivity,
        SuccessorActivityTemplate = successorActivity
      };
      return relation;
    }

    /// <summary>
    /// Creates an ActivityTemplateScript based on script and execution order.
    /// </summary>
    /// <param name="script">The script.</param>
    /// <param name="execOrder">The exec order.</param>
    /// <param name="scriptIds"></param>
    /// <returns></returns>
    protected internal virtual ActivityTemplateScript CreateActivityTemplateScript(ScriptReference script, int execOrder, IDictionary<string, int> scriptIds)
    {
      // ExecOrder is the script's zero-based position in the item's Scripts list, as passed by
      // CreateActivityTemplate.
      var activityTemplateScript = new ActivityTemplateScript
      {
        ExecOrder = execOrder,
        PropagateToChildren = script.PropagateToChildren
      };
      int scriptId;

      // Only uncompiled references by name are supported. Any other ScriptReference type throws
      // NotSupportedException.
      if (script is ScriptReferenceUncompiled)
      {
        if (!scriptIds.TryGetValue(((ScriptReferenceUncompiled)script).ScriptRef, out scriptId))
        {
          // The message lists the allowed script names one per line, or "(Empty List)" when
          // scriptIds is empty.
          throw new DataIntegrityException(string.Format("Item has a reference to script '{0}', but that script was not in the list of allowed scripts:{1}", ((ScriptReferenceUncompiled)script).ScriptRef, scriptIds.Select(p => p.Key).DefaultIfEmpty("(Empty List)").Aggregate((sum, p) => { sum += Environment.NewLine; sum += p; return sum; })));
        }
        activityTemplateScript.ScriptId = scriptId;
        return activityTemplateScript;
      }
      throw new NotSupportedException();
    }

    protected internal virtual ActivityTemplate CreateActivityTemplate(IItemBase child, IDictionary<string, long> purposeNameIds, IDictionary<string, int> scriptIds, IDictionary<IPlanningRef, int> formIds, long? workflowTemplateId)
    {
      // Builds an unsaved template. InsertTree assigns its parent id and inserts it.
      var activityTemplate = new ActivityTemplate
                   {
                     WorkflowTemplateId = workflowTemplateId,
                     AutoCloseIfPossible = child.AutoCloseIfPossible,
                     ActivityClassId = ClassNameConverter.GetClassId(child.ClassName),
                     CustomProperties = child.CustomProperties,
                     Description = child.Description,
                     PurposeRule = child.PurposeRule
                   };
      // References with no Purpose are skipped. For the rest, the indexer throws if the name was
      // not collected by EnsurePurposeNameIds.
      foreach (PurposeRef purpose in child.Purposes)
      {
        if (purpose.Purpose == null)
        {
          continue;
        }
        var purposeRef = new PurposeReference
                  {
                    PurposeNameId = purposeNameIds[purpose.Purpose.Name]
                  };
        activityTemplate.PurposeReferences.Add(purposeRef);
      }

      // The loop index becomes ExecOrder, so the stored order follows the item's script list.
      for (var i = 0; i < child.Scripts.Count; i++)
      {
        var scriptRef = child.Scripts[i];
        activityTemplate.ActivityTemplateScripts.Add(
            CreateActivityTemplateScript(scriptRef, i, scriptIds));
      }
      activityTemplate.Index = child.SortOrder;
      activityTemplate.Name = child.Name;
      // StaticData is written as XML only when there is at least one entry; otherwise it stays
      // unset.
      if ((child.StaticData != null) && (child.StaticData.Count > 0))
      {
        activityTemplate.StaticData = XmlDictionaryConvert.ToXml(child.StaticData);
      }
      activityTemplate.Text = child.Text;

      // Throws KeyNotFoundException if the parsed ref has no match among the form ids from
      // EnsureFormIds.
      if (!String.IsNullOrEmpty(child.PlanningRef))
      {
        activityTemplate.FormId = formIds[_interviewSessionFactory.ParsePlanningRef(child.PlanningRef)];
      }
      return activityTemplate;
    }

    #region IDisposable Members

    /// <summary>
    /// Disposes the provider that was passed to the constructor. Later use of this instance, or of
    /// that provider elsewhere, depends on what its Dispose does.
    /// </summary>
    public void Dispose()
    {
      if (this._connectionProvider != null)
      {
        this._connectionProvider.Dispose();
      }
    }

    #endregion


  }
}
