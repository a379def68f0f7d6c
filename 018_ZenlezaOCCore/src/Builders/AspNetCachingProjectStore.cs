/*
 * Caches projects loaded by id or started in the ASP.NET application cache under
 * "WorkflowInstance:{id}", and tracks each one it hands out in a per-instance set. Save writes
 * that set through one writer from the delegate and empties it. Dispose disposes the inner reader,
 * then evicts from the shared cache any project still in the set. A later request then reloads
 * that project from the inner reader instead of getting an object whose changes were never
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Caching;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// Project store that caches projects it has loaded between requests.
    /// </summary>
    /// <remarks>
    /// Does not block requests that are sharing the same project from passing the old cache values in a mulit-request for the same project scenario.
    /// </remarks>
    class AspNetCachingProjectStore : IProjectStore
    {
        private readonly IProjectReader _innerReader;
        private readonly Func<IProjectWriter> _createWriterDelegate;
        private const int SlidingExpirationMinutes = 20;
        private const string WorkflowInstanceCachePrefix = "WorkflowInstance:";
        /// <summary>
        /// Projects handed out since the last Save; as a HashSet, an instance loaded several times
        /// in one request is written once.
        /// </summary>
        private readonly HashSet<IProject> _unsavedProjects = new HashSet<IProject>();

        /// <summary>
        /// Every load and start goes to innerReader, which is disposed with this store.
        /// </summary>
        public AspNetCachingProjectStore(IProjectStore innerReader, Func<IProjectWriter> createWriterDelegate)
        {
            _innerReader = innerReader;
            _createWriterDelegate = createWriterDelegate;
        }

        public IProject LoadProject(long workflowInstanceId)
        {
            string cacheName = GetCacheNameForWorkflowInstanceId(workflowInstanceId);

            // Needs a live HttpContext; the cache is shared across requests, so every request
            // reading this id gets the same object until it expires or is evicted.
            var project = (IProject)HttpContext.Current.Cache.Get(cacheName);
            if (project == null)
            {
                project = _innerReader.LoadProject(workflowInstanceId);
                HttpContext.Current.Cache.Insert(cacheName, project, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(SlidingExpirationMinutes));
            }

            if (!_unsavedProjects.Contains(project))
            {
                // If a project has already been saved once in this request
                // we should save it again.
                _unsavedProjects.Add(project);
            }
            return project;
        }

        private static string GetCacheNameForWorkflowInstanceId(long workflowId)
        {
            return $"{WorkflowInstanceCachePrefix}{workflowId}";
        }

        public IProject StartProject(string workflowName)
        {
            var project = _innerReader.StartProject(workflowName);
            string cacheName = GetCacheNameForWorkflowInstanceId((long)project.ID);
            HttpContext.Current.Cache.Insert(cacheName, project, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(SlidingExpirationMinutes));
            this._unsavedProjects.Add(project);
            return project;
        }

        public IProject LoadProject(string workflowName)
        {
            // Load by name bypasses the cache and is not tracked, so Save never writes such a
            // project.
            return _innerReader.LoadProject(workflowName);
        }

        public void Save()
        {
            if (_unsavedProjects.Any())
            {
                using (var writer = this._createWriterDelegate())
                {
                    // ToArray snapshots the set, because removing from a HashSet while enumerating
                    // it throws. If writer.Save throws, that project and every one after it stay
                    // in the set.
                    foreach (var project in _unsavedProjects.ToArray())
                    {
                        writer.Save(project);
                        _unsavedProjects.Remove(project);
                    }
                }
            }
        }

        public void Dispose()
        {
            _innerReader.Dispose();
            RemoveUnsavedProjectsFromCache();
        }

        private void RemoveUnsavedProjectsFromCache()
        {
            if (_unsavedProjects.Any())
            {
                foreach (var project in _unsavedProjects)
                {
                    var cacheName = GetCacheNameForWorkflowInstanceId((long)project.ID);
                    HttpContext.Current.Cache.Remove(cacheName);
                }
            }
        }
    }
}
