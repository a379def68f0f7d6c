/*
 * Forwards each load and start to the inner store, then walks the whole project subtree and
 * attaches this store's execution context to every item that holds a different one. Save and
 * Dispose pass through.
 */
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    class ContextBindingProjectStore : IProjectStore
    {
        private readonly IProjectStore _innerStore;
        private readonly IOcExecutionContext _executionContext;

        public ContextBindingProjectStore(IProjectStore innerStore, IOcExecutionContext executionContext)
        {
            _innerStore = innerStore;
            _executionContext = executionContext;
        }

        public void Dispose()
        {
            _innerStore.Dispose();
        }

        public IProject LoadProject(long workflowInstanceId)
        {
            IProject project = _innerStore.LoadProject(workflowInstanceId);
            BindProjectToContext(project);
            return project;
        }

        public IProject StartProject(string workflowName)
        {
            IProject project = _innerStore.StartProject(workflowName);
            BindProjectToContext(project);
            return project;
        }

        public IProject LoadProject(string workflowName)
        {
            IProject project = _innerStore.LoadProject(workflowName);
            BindProjectToContext(project);
            return project;
        }
        
        private void BindProjectToContext(IProject project)
        {
            foreach (var item in ItemBaseNavigator.Subtree(project))
            {
                // Interfaces cannot overload !=, so this compares references; items already
                // holding this exact context are left alone.
                if (item.ExecutionContext != _executionContext)
                {
                    item.AttachExecutionContext(_executionContext);
                }
            }
        }

        public void Save()
        {
            _innerStore.Save();
        }
    }
}
