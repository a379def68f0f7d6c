/*
 * Wraps another project writer so each save runs while the locker holds the resource named for
 * that project's workflow instance. Disposing the wrapper disposes the inner writer but not the
 * locker.
 */
using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    internal class StrictSynchronizedProjectWriter : IProjectWriter, IDisposable
    {
        private readonly IProjectWriter _internalWriter;
        private readonly IResourceLocker _locker;

        public StrictSynchronizedProjectWriter(IProjectWriter internalWriter, IResourceLocker locker)
        {
            _internalWriter = internalWriter;
            _locker = locker;
        }


        #region IProjectWriter Members

        public void Save(IProject project)
        {
            string resourceName = ResourceNames.GetResourceNameForWorkflowInstance(project.ProjectId);
            // Wait comes before the try, so DoneWithResource only runs for a lock that was
            // acquired.
            _locker.WaitForResource(resourceName);
            try
            {
                _internalWriter.Save(project);
            }
            finally
            {
                // This runs in finally so that a failing inner save still releases the resource.
                _locker.DoneWithResource(resourceName);
            }
        }

        public void Dispose()
        {
            _internalWriter.Dispose();
        }

        #endregion
    }
}
