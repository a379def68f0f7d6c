/*
 * Guards loads by id against workflow instances whose background save last failed, as recorded in
 * the shared AsyncSavingProjectStore; every other call passes straight to the inner store.
 */
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    internal class AsyncProjectLoadingStore : IProjectStore
    {
        private readonly IProjectStore _innerStore;
        private readonly AsyncSavingProjectStore _asyncStore;

        public AsyncProjectLoadingStore(IProjectStore innerStore, AsyncSavingProjectStore asyncStore)
        {
            _innerStore = innerStore;
            _asyncStore = asyncStore;
        }

        public void Dispose()
        {
            _innerStore.Dispose();
        }

        public IProject LoadProject(long workflowInstanceId)
        {
            // The entry is keyed by ProjectId and is removed after a later successful save, so
            // loads succeed again from then on; the stored exception becomes the inner exception.
            if (_asyncStore.FailedProjects.TryGetValue(workflowInstanceId, out var exception))
            {
                throw new DataIntegrityException("The workflow is currently failing to synchronize with the persistent store. Work may have been lost.", exception);
            }
            return _innerStore.LoadProject(workflowInstanceId);
        }

        public IProject StartProject(string workflowName)
        {
            return _innerStore.StartProject(workflowName);
        }

        public IProject LoadProject(string workflowName)
        {
            return _innerStore.LoadProject(workflowName);
        }

        public void Save()
        {
            _innerStore.Save();
        }
    }
}
