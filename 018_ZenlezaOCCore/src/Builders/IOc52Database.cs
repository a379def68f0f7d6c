/*
 * Read-only data access for workflow templates and instances, each addressed by a long id, plus a
 * call that starts a workflow by name; implementations are disposable, so callers should dispose
 * them when finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Zenleza.OC.Core.Builders
{
    using Zenleza.OC.Core.Builders.dbml;

    internal interface IOc52Database : IDisposable
    {
        List<ActivityTemplate> GetActivityTemplatesForWorkflowTemplate(long workflowTemplateId);
        List<ActivityInstance> GetActivityInstancesForWorkflowInstance(long workflowInstanceId);
        /// <summary>
        /// The lookup groups entries under a long key, which the name gives as the activity
        /// template id; a key with no entries yields an empty sequence rather than throwing.
        /// </summary>
        ILookup<long, AclEntry> GetAclEntriesByActivityTemplateIdForWorkflowInstance(long workflowInstanceId);
        ILookup<long, AclEntry> GetAclEntriesByActivityTemplateIdForWorkflowTemplate(long workflowTemplateId);
        ILookup<long, PurposeReference> GetPurposeReferencesByActivityTemplateIdForWorkflowInstance(long workflowInstanceId);
        ILookup<long, PurposeReference> GetPurposeReferencesByActivityTemplateIdForWorkflowTemplate(long workflowTemplateId);
        /// <summary>
        /// The result is keyed by purpose name, so finding a purpose is a dictionary access rather
        /// than a scan.
        /// </summary>
        IDictionary<string, Purpose> GetPurposesByPurposeName(long workflowInstanceId);
        List<WorkflowVariable> GetWorkflowVariables(long workflowInstanceId);
        List<PredecessorRelation> GetPredecessors(long workflowInstanceId);
        /// <summary>
        /// Returns a nullable id, so callers must handle the case where no id comes back.
        /// </summary>
        long? StartWorkflow(string workflowName);
        List<PredecessorRelation> GetPredecessorsForWorkflowTemplate(long workflowTemplateId);
        List<WorkflowRole> GetWorkflowRoles(long workflowTemplateId);
        List<UserRole> GetUserRoles(long workflowInstanceId);
        List<DefaultPurpose> GetDefaultPurposes(long workflowTemplateId);
        WorkflowInstance GetWorkflowInstance(long workflowInstanceId);
        WorkflowTemplate GetWorkflowTemplate(string workflowName);
    }
}
