/*
 * Wraps another project store and raises events around its work while passing each call through to
 * it. A project returned by loading by id or by starting gets an OnProjectLoaded event and is
 * remembered; starting also raises OnProjectStarted first. Save raises OnProjectSave on each
 * remembered project, saves the inner store, then raises OnProjectSaved and, for projects flagged
 * Deleted, OnProjectDeleted. The remembered set is emptied after every Save.
 */
using System.Collections.Generic;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Eventing;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// Decorator to fire project loaded event when a workflow is loaded from the inner store.
    /// </summary>
    internal class EventingProjectStore : IProjectStore
    {
        private readonly IProjectStore _innerStore;
        private readonly IOcExecutionContext _executionContext;
        /// <summary>
        /// Projects whose save events the next Save raises; a project equal to one already held is
        /// kept once, so it gets one event per phase.
        /// </summary>
        private readonly HashSet<IProject> _loadedWorkflows = new HashSet<IProject>();

        public EventingProjectStore(IProjectStore innerStore, IOcExecutionContext executionContext)
        {
            _innerStore = innerStore;
            _executionContext = executionContext;
        }

        #region IProjectStore Members

        public IProject LoadProject(long workflowInstanceId)
        {
            var result = _innerStore.LoadProject(workflowInstanceId);
            OnProjectLoaded(result);
            _loadedWorkflows.Add(result);
            return result;
        }

        private void OnProjectLoaded(IProject loadedWorkflow)
        {
            var eventArgs = new ProjectEventArgs(loadedWorkflow);
            loadedWorkflow.FireEvent("OnProjectLoaded", eventArgs);
        }

        private void OnProjectStarted(IProject startedWorkflow)
        {
            var eventArgs = new ProjectStartedEventArgs {User = _executionContext.User, Project = startedWorkflow};
            // Unlike the other events, this one goes through the execution context's event table
            // rather than the project, and it carries the current user.
            _executionContext.Events["OnProjectStarted"].Fire(this, eventArgs);
        }

        public IProject StartProject(string workflowName)
        {
            var result = _innerStore.StartProject(workflowName);
            OnProjectStarted(result);
            OnProjectLoaded(result);
            _loadedWorkflows.Add(result);
            return result;
        }

        /// <summary>
        /// A project loaded by name raises no loaded event and is not tracked, so Save raises none
        /// of its events.
        /// </summary>
        public IProject LoadProject(string workflowName)
        {
            return _innerStore.LoadProject(workflowName);
        }

        public void Save()
        {
            try
            {
                foreach (var workflow in _loadedWorkflows)
                {
                    OnProjectSave(workflow);
                }
                _innerStore.Save();
                foreach (var workflow in _loadedWorkflows)
                {
                    OnProjectSaved(workflow);
                }
                // Deleted is read after the inner Save has run.
                foreach (var workflow in _loadedWorkflows)
                {
                    if (workflow.Deleted)
                    {
                        OnProjectDeleted(workflow);
                    }
                }
            }
            finally
            {
                // Runs even when a handler or the inner Save throws, so a failed Save carries no
                // projects into the next one.
                _loadedWorkflows.Clear();
            }
        }

        private void OnProjectSave(IProject workflow)
        {
            var eventArgs = new ProjectEventArgs(workflow);
            workflow.FireEvent("OnProjectSave", eventArgs);
        }

        private void OnProjectSaved(IProject workflow)
        {
            var eventArgs = new ProjectEventArgs(workflow);
            workflow.FireEvent("OnProjectSaved", eventArgs);
        }

        private void OnProjectDeleted(IProject workflow)
        {
            var eventArgs = new ProjectDeletedEventArgs {Project = workflow, User = _executionContext.User};
            workflow.FireEvent("OnProjectDeleted", eventArgs);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _innerStore.Dispose();
        }

        #endregion
    }
}
