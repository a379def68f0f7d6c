/*
 * Keeps every project it hands out in a per-instance dictionary keyed by workflow instance id.
 * Only load by id reads the dictionary first; start and load by name always ask the inner store
 * and then add the result. Save and Dispose pass through.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Core.Builders
{
    class CachingProjectStore : IProjectStore
    {
        private readonly IProjectStore _innerProjectStore;

        private readonly Dictionary<long, IProject> _projects = new Dictionary<long, IProject>();

        public CachingProjectStore(IProjectStore innerProjectStore)
        {
            _innerProjectStore = innerProjectStore;
        }

        public void Dispose()
        {
            _innerProjectStore.Dispose();
        }

        public IProject LoadProject(long workflowInstanceId)
        {
            using (var trace = Tracing.GetSourceRegion(string.Format("CachingProjectStore.LoadProject(instanceId:{0})", workflowInstanceId)))
            {
                IProject project;
                // A hit returns the same object as before, so changes made by one caller are seen
                // by the next.
                if (_projects.TryGetValue(workflowInstanceId, out project))
                {
                    trace.TraceEvent(TraceEventType.Verbose, 0, "Cache hit. Returning cached project.");
                    return project;
                }

                trace.TraceEvent(TraceEventType.Verbose, 0, "Cache miss. Reading project from storage.");
                project = _innerProjectStore.LoadProject(workflowInstanceId);
                _projects.Add(workflowInstanceId, project);
                return project;
            }
        }

        public IProject StartProject(string workflowName)
        {
            using (var trace = Tracing.GetSourceRegion($"CachingProjectStore.StartProject(name:{workflowName})"))
            {
                var project = _innerProjectStore.StartProject(workflowName);
                // Keyed by ProjectId, while load by id keys by its argument. Dictionary.Add throws
                // ArgumentException if this ProjectId is already cached, for example after an
                // earlier load of the same instance.
                _projects.Add(project.ProjectId, project);
                return project;
            }
        }

        public IProject LoadProject(string workflowName)
        {
            using (var trace = Tracing.GetSourceRegion($"CachingProjectStore.LoadProject(name:{workflowName})"))
            {
                var project = _innerProjectStore.LoadProject(workflowName);
                // Same rule: loading one workflow name twice throws if both loads return the same
                // ProjectId.
                _projects.Add(project.ProjectId, project);
                return project;
            }
        }

        public void Save()
        {
            using (var trace = Tracing.GetSourceRegion("CachingProjectStore.Save()"))
            {
                _innerProjectStore.Save();
            }
        }
    }
}
