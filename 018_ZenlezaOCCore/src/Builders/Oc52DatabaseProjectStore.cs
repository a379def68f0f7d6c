/*
 * Project store that loads or starts projects through a new Oc52DatabaseProjectReaderWriter for
 * each call, each wrapped in a tracing region, and remembers every project it hands out. Save
 * opens one more reader-writer and saves each remembered project in turn. A project is therefore
 * written by Save only if it was obtained through this same store. Dispose does nothing; the
 * connection and execution context are only passed on to the reader-writers.
 */
using System.Collections.Generic;
using System.Data;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// Project store for OC52.
    /// </summary>
    public class Oc52DatabaseProjectStore : IProjectStore
    {
        private readonly IDbConnection _connection;
        private readonly IOcExecutionContext _executionContext;
        /// <summary>
        /// A HashSet, so a project returned more than once is saved once per Save.
        /// </summary>
        private readonly HashSet<IProject> _projects = new HashSet<IProject>();

        public Oc52DatabaseProjectStore(IDbConnection connection, IOcExecutionContext executionContext)
        {
            _connection = connection;
            _executionContext = executionContext;
        }

        /// <summary>
        /// The connection is not closed or disposed here.
        /// </summary>
        public void Dispose()
        {
        }

        public IProject LoadProject(long workflowInstanceId)
        {
            using (Tracing.GetSourceRegion(
                string.Format("Oc52DatabaseProjectStore.LoadProject(instanceId:{0})", workflowInstanceId), 0))
            {
                // The reader-writer is disposed when the using block ends, after the project has
                // been returned to the caller.
                using (var projectStore = (IProjectReader)new Oc52DatabaseProjectReaderWriter(_connection, _executionContext))
                {
                    var project = projectStore.LoadProject(workflowInstanceId);
                    _projects.Add(project); // add to list of loaded projects.
                    return project;
                }
            }
        }

        public IProject StartProject(string workflowName)
        {
            using (Tracing.GetSourceRegion(
                string.Format("Oc52DatabaseProjectStore.StartProject(name:{0})", workflowName), 0))
            {
                using (var projectStore = (IProjectReader)new Oc52DatabaseProjectReaderWriter(_connection, _executionContext))
                {
                    var project = projectStore.StartProject(workflowName);
                    _projects.Add(project); // add to list of loaded projects.
                    return project;
                }
            }
        }

        public IProject LoadProject(string workflowName)
        {
            using (Tracing.GetSourceRegion(
                string.Format("Oc52DatabaseProjectStore.LoadProject(name:{0})", workflowName), 0))
            {
                using (var projectStore = (IProjectReader)new Oc52DatabaseProjectReaderWriter(_connection, _executionContext))
                {
                    var project = projectStore.LoadProject(workflowName);
                    _projects.Add(project); // add to list of loaded projects.
                    return project;
                }
            }
        }

        public void Save()
        {
            using (Tracing.GetSourceRegion("Oc52DatabaseProjectStore.Save()", 0))
            {
                // One reader-writer serves the whole save pass instead of one per project.
                using (var linqDatabaseProjectStore = new Oc52DatabaseProjectReaderWriter(_connection, _executionContext))
                {
                    // Save all loaded projects.
                    foreach (Project project in _projects)
                        linqDatabaseProjectStore.Save(project);
                }
            }
        }
    }
}
