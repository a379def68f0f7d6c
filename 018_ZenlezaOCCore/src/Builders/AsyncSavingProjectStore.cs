/*
 * Holds projects queued by AsyncProjectWriter with their last queue time and writes them later
 * with writers from the delegate. Save writes only projects queued more than 300 seconds ago, and
 * returns at once if another such Save is running; SaveAll writes every waiting project and waits
 * for any write in progress. A failed write is recorded in FailedProjects by ProjectId, which
 * AsyncProjectLoadingStore checks, and the project stays queued. The load and start methods throw
 * NotSupportedException, so this store only serves the writing side.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    class AsyncSavingProjectStore : IProjectReader, IProjectStore
    {
        private const int RetentionTimeSeconds = 300;

        private readonly ConcurrentDictionary<IProject, DateTime> _waitingProjects;
        private readonly Func<IProjectWriter> _projectWriterCreateDelegate;
        private readonly ConcurrentDictionary<long, Exception> _failedProjects;
        private readonly object _saveQuerySyncroot = new object();
        private readonly object _saveSyncroot = new object();

        public AsyncSavingProjectStore(Func<IProjectWriter> projectWriterCreateDelegate)
            : this(projectWriterCreateDelegate, new ConcurrentDictionary<IProject, DateTime>(), new ConcurrentDictionary<long, Exception>())
        {

        }

        /// <summary>
        /// Guarded by _saveQuerySyncroot; set while an age-based Save is writing.
        /// </summary>
        private bool _isSaving;

        /// <summary>
        /// Passing in the dictionaries lets several stores share one queue and one failure record.
        /// </summary>
        public AsyncSavingProjectStore(Func<IProjectWriter> projectWriterCreateDelegate,
                                       ConcurrentDictionary<IProject, DateTime> waitingProjects,
                                       ConcurrentDictionary<long, Exception> failedProjects)
        {
            _waitingProjects = waitingProjects;
            _failedProjects = failedProjects;
            _projectWriterCreateDelegate = projectWriterCreateDelegate;
        }

        public ConcurrentDictionary<IProject, DateTime> WaitingProjects
        {
            get
            {
                return _waitingProjects;
            }
        }

        public ConcurrentDictionary<long, Exception> FailedProjects
        {
            get
            {
                return _failedProjects;
            }
        }

        public void Dispose()
        {
            
        }

        /// <summary>
        /// The check and the set happen under one lock, so a concurrent caller returns without
        /// saving instead of queuing behind the running write.
        /// </summary>
        private void SaveIfNotAlreadySaving(Func<IProject, DateTime, bool> saveCriteria)
        {
            try
            {
                lock (_saveQuerySyncroot)
                {
                    if (_isSaving)
                        return;
                    _isSaving = true;
                }

                Save(saveCriteria);
            }
            finally
            {
                lock (_saveQuerySyncroot)
                {
                    _isSaving = false;
                }
            }
        }

        private void Save(Func<IProject, DateTime, bool> saveCriteria)
        {
            lock (_saveSyncroot)
            {
                using (var trace = Tracing.GetSourceRegion("AsyncSavingProjectStore.Save()"))
                {
                    int successCount = 0;
                    int errorCount = 0;

                    var waitingProjects = _waitingProjects;
                    // Snapshot of the matching projects; anything queued after this point waits
                    // for a later call.
                    var waitingProjectArray = waitingProjects
                        .Where(wp => saveCriteria(wp.Key, wp.Value))
                        .Select(wp => wp.Key)
                        .ToArray();

                    trace.TraceInformation(string.Format(
                        "Projects in cache: {0}. Failed projects: {1}. Projects to save: {2}",
                        _waitingProjects.Count(), _failedProjects.Count(), waitingProjectArray.Count())
                        );

                    using (var writer = _projectWriterCreateDelegate())
                    {
                        foreach (var project in waitingProjectArray)
                        {
                            try
                            {
                                DateTime lastTouchedTime;
                                // The stamp read before writing makes the removal below
                                // conditional: if the project is queued again during writer.Save,
                                // its new stamp no longer matches, so the entry stays and the
                                // project is written again later.
                                _waitingProjects.TryGetValue(project, out lastTouchedTime);
                                writer.Save(project);

                                ((ICollection<KeyValuePair<IProject, DateTime>>)_waitingProjects).Remove(
                                    new KeyValuePair<IProject, DateTime>(project, lastTouchedTime));
                                Exception exception;
                                // Clearing the failure lets AsyncProjectLoadingStore load this
                                // instance again.
                                _failedProjects.TryRemove(project.ProjectId, out exception);

                                successCount++;
                            }
                            catch (Exception exception)
                            {
                                errorCount++;

                                _failedProjects.AddOrUpdate(project.ProjectId, exception, 
                                    (l, e) => exception);

                                // Back-dating by 60 seconds shortens the retry wait: a project
                                // that fails at time T is stamped T-60s, and Save picks it up once
                                // now-300s passes that stamp, about 240 seconds after T.
                                DateTime newTouchedTime = DateTime.UtcNow - TimeSpan.FromSeconds(60);
                                _waitingProjects.AddOrUpdate(project, newTouchedTime, 
                                    (p, t) => newTouchedTime);
                            }
                        }
                    }

                    trace.TraceInformation(
                        string.Format("Saved {0} projects. {1} projects failed to save", successCount, errorCount)
                        );
                }
            }
        }

        public void Save()
        {
            var retentionLimit = DateTime.UtcNow - TimeSpan.FromSeconds(RetentionTimeSeconds);
            // Strict comparison: a project stamped at T becomes eligible only once more than 300
            // seconds have passed since T.
            SaveIfNotAlreadySaving((p, t) => t < retentionLimit);
        }

        public void SaveAll()
        {
            using (var trace = Tracing.GetSourceRegion("AsyncSavingProjectStore.SaveAll()"))
            {
                // SaveAll ignores the _isSaving flag and blocks on _saveSyncroot until any running
                // write ends.
                Save((p,t) => true);
            }
        }

        public IProject LoadProject(long workflowInstanceId)
        {
            throw new NotSupportedException();
        }

        public IProject StartProject(string workflowName)
        {
            throw new NotSupportedException();
        }

        public IProject LoadProject(string workflowName)
        {
            throw new NotSupportedException();
        }
    }
}
