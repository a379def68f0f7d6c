/*
 * Wraps another project store and serializes access through an IResourceLocker. Each workflow
 * instance it loads or starts is waited on once and stays held until Save or Dispose releases it.
 * Starting a project also holds the template's resource, but only for the inner StartProject call.
 * Loading by workflow name passes straight through without locking.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
	internal partial class StrictSynchronizedProjectStore : IProjectStore
	{
		private readonly IProjectStore _innerStore;
		private readonly IResourceLocker _locker;
		/// <summary>
		/// Instance ids already waited on, so each lock is acquired once and released once.
		/// </summary>
		private readonly List<long> _loadedWorkflowIds = new List<long>();

		public StrictSynchronizedProjectStore(IProjectStore innerStore, IResourceLocker locker)
		{
			_innerStore = innerStore;
			_locker = locker;
		}

		public IProject LoadProject(long workflowInstanceId)
		{
			AddToLoadedWorkflows(workflowInstanceId);
			return _innerStore.LoadProject(workflowInstanceId);
		}

		private void AddToLoadedWorkflows(long workflowInstanceId)
		{
			if (_loadedWorkflowIds.Contains(workflowInstanceId) == false)
			{
				_locker.WaitForResource(ResourceNames.GetResourceNameForWorkflowInstance(workflowInstanceId));
				// The id is recorded only after the wait returns, so a failed wait leaves nothing
				// to release.
				_loadedWorkflowIds.Add(workflowInstanceId);
			}
		}

		public IProject StartProject(string workflowName)
		{
			string resourceName = ResourceNames.GetResourceNameForWorkflowTemplate(workflowName);

			_locker.WaitForResource(resourceName);
			IProject project;
			try
			{
				project = _innerStore.StartProject(workflowName);
			}
			finally
			{
				// Released even if the inner start throws; the instance lock is taken only after a
				// project exists.
				_locker.DoneWithResource(resourceName);
			}

			long projectId = (long)project.ID;
			AddToLoadedWorkflows(projectId);

			return project;
		}

		public IProject LoadProject(string workflowName)
		{
			return _innerStore.LoadProject(workflowName);
		}

		/// <summary>
		/// This implementation allows loads and saves interleaved across multiple threads 
		/// when dealing with multiple projects and should not mess up concurrency
		/// </summary>
		public void Save()
		{
			try
			{
				_innerStore.Save();
			}
			finally
			{
				ReleaseLockedWorkflows();
			}
		}

		/// <summary>
		/// Frees the lock of every instance this store loaded or started.
		/// </summary>
		private void ReleaseLockedWorkflows()
		{
			foreach (long workflowInstanceId in _loadedWorkflowIds)
				_locker.DoneWithResource(ResourceNames.GetResourceNameForWorkflowInstance(workflowInstanceId));
			_loadedWorkflowIds.Clear();
		}

		public void Dispose()
		{
			try
			{
				ReleaseLockedWorkflows();
			}
			finally
			{
				// The inner store is disposed even if releasing a lock throws.
				_innerStore.Dispose();
			}
		}
	}
}
