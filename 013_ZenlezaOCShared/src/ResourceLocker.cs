using System;
using System.Collections.Generic;
using System.Threading;

namespace Zenleza.OC.Shared
{
    public class ResourceLocker : IResourceLocker
    {
        public static IResourceLocker Instance = new ResourceLocker();

        private ResourceLocker()
        {
        }

        IDictionary<String, Object> _locks = new Dictionary<String, Object>(StringComparer.InvariantCultureIgnoreCase);
        private readonly Object _lockListSyncRoot = new Object();

        private Object GetResourceLock(String resourceName)
        {
            lock (_lockListSyncRoot)
            {
                // Names compare case-insensitively, so "Plan" and "plan" share one lock. Entries
                // are removed only by ForceResourceRelease, so until then a name maps to the same object.
                if (!_locks.ContainsKey(resourceName))
                {
                    _locks.Add(resourceName, new Object());
                }
                return _locks[resourceName];
            }
        }

        /// <summary>
        /// Blocks until this thread owns the lock for the name; Monitor is reentrant, so the same
        /// thread may call this again without blocking.
        /// </summary>
        public void WaitForResource(string resourceName)
        {
            Monitor.Enter(GetResourceLock(resourceName));
        }

        public void DoneWithResource(string resourceName)
        {
            try
            {
                // Exits once, matching one WaitForResource by this thread; the lock is released
                // fully when every nested WaitForResource has been matched.
                Monitor.Exit(GetResourceLock(resourceName));
            }
            catch (SynchronizationLockException)
            {
                // Fails when the calling thread does not own the lock.
            }
        }

        /// <summary>
        /// Drops the lock for the name, so the next WaitForResource gets a fresh one, and releases
        /// it if the calling thread holds it.
        /// </summary>
        public void ForceResourceRelease(string resourceName)
        {
            Object lockObject;
            lock (_lockListSyncRoot)
            {
                if (!_locks.TryGetValue(resourceName, out lockObject))
                {
                    return;
                }
                _locks.Remove(resourceName);
            }
            try
            {
                while (true) { Monitor.Exit(lockObject); }
            }
            catch (SynchronizationLockException)
            {
                // Done with this resource.
            }
        }
    }
}
