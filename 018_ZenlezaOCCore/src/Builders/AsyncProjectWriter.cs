/*
 * Queues instead of writing: Save stamps the project in the store's WaitingProjects with the
 * current UTC time, replacing any earlier stamp, so each call restarts that project's waiting
 * period.
 */
using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    internal class AsyncProjectWriter : IProjectWriter
    {
        private readonly AsyncSavingProjectStore _asyncStore;

        public AsyncProjectWriter(AsyncSavingProjectStore store)
        {
            _asyncStore = store;
        }

        public void Dispose()
        {
        }

        public void Save(IProject project)
        {
            DateTime addTime = DateTime.UtcNow;
            _asyncStore.WaitingProjects.AddOrUpdate(project, addTime, (p, t) => addTime);
        }
    }
}
