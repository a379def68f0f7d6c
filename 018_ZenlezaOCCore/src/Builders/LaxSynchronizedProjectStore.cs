/*
 * Wraps another project store so that loading a project by instance id and starting one from a
 * template name both run while holding a named lock from the resource locker. The lock is released
 * in a finally block, so it is freed whether the inner call returns or throws. The lock covers
 * only the load or start call itself, not the time the project is used afterwards. Instance ids of
 * projects loaded or started are recorded once each. Loading by name, saving and disposing go
 * straight to the inner store without any lock.
 */
using System.Collections.Generic;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    internal class LaxSynchronizedProjectStore : IProjectStore
    {
        private readonly IProjectStore _innerStore;
        private readonly IResourceLocker _locker;

        /// <summary>
        /// Ids of workflow instances loaded or started through this wrapper, each held once;
        /// nothing here removes entries.
        /// </summary>
        private readonly List<long> _loadedWorkflowIds = new List<long>();

        public LaxSynchronizedProjectStore(IProjectStore innerStore, IResourceLocker locker)
        {
            _innerStore = innerStore;
            _locker = locker;
        }
        
        public IProject LoadProject(long workflowInstanceId)
        {
            string name = ResourceNames.GetResourceNameForWorkflowInstance(workflowInstanceId);
            _locker.WaitForResource(name);
            try
            {
                IProject project = _innerStore.LoadProject(workflowInstanceId);

                // The id is recorded only after the inner load succeeds; if it throws, nothing is
                // added and the finally still releases the lock.
                AddToLoadedWorkflows(workflowInstanceId);
                return project;
            }
            finally
            {
                _locker.DoneWithResource(name);
            }            
        }

        /// <summary>
        /// The Contains check keeps duplicates out, so loading the same instance twice records its
        /// id once.
        /// </summary>
        private void AddToLoadedWorkflows(long workflowInstanceId)
        {
            if (!_loadedWorkflowIds.Contains(workflowInstanceId))
                _loadedWorkflowIds.Add(workflowInstanceId);
        }

        public IProject StartProject(string workflowName)
        {
            // Starting locks on the template's resource name, since no instance id exists until
            // the inner start returns.
            string name = ResourceNames.GetResourceNameForWorkflowTemplate(workflowName);
            _locker.WaitForResource(name);
            try
            {
                IProject project = _innerStore.StartProject(workflowName);
                // ID is cast to long to match the ids recorded by LoadProject.
                long instanceId = (long)project.ID;
                AddToLoadedWorkflows(instanceId);
                return project;
            }
            finally
            {
                _locker.DoneWithResource(name);
            }            
        }

        public IProject LoadProject(string workflowName)
        {
            // This is really not doable in a locking environment.
            return _innerStore.LoadProject(workflowName);
        }

        /// <summary>
        /// No lock is held while a project is in use, so saving only passes the call on.
        /// </summary>
        public void Save()
        {
            _innerStore.Save();
        }

        public void Dispose()
        {
            _innerStore.Dispose();
        }
    }
}
