using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Zenleza.OC.Shared.Util
{
    /// <summary>
    /// One Monitor object per case-insensitive resource name. It is created on first use and kept
    /// until ForceResourceRelease removes it.
    /// </summary>
    public class ConcurrentMonitorBasedResourceLocker :
        IResourceLocker
    {
        private readonly ConcurrentDictionary<string, object> _locks = 
            new ConcurrentDictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

        private object GetResourceLock(string resourceName)
        {
            return _locks.GetOrAdd(resourceName, s => new object());
        } 

		public void WaitForResource(string resourceName)
		{
			Monitor.Enter(GetResourceLock(resourceName));
		}

		/// <summary>
		/// Exits once, matching one WaitForResource by this thread; the lock is released fully when
		/// every nested WaitForResource has been matched. A thread that does not hold the lock just
		/// returns.
		/// </summary>
		public void DoneWithResource(string resourceName)
		{
		    try
		    {
		        Monitor.Exit(GetResourceLock(resourceName));
		    }
		    catch (SynchronizationLockException)
		    {
                //Done with this resource	
            }
		}

        /// <summary>
        /// The name is removed first, so later calls get a fresh lock object. Only the calling
        /// thread's holds on the old object are released, since Exit throws for a non-owner.
        /// </summary>
        public void ForceResourceRelease(string resourceName)
        {
            object lockObject;

            if (_locks.TryRemove(resourceName, out lockObject))
            {
                try
                {
                    while (true)
                    {
                        Monitor.Exit(lockObject);
                    }
                }
                catch (SynchronizationLockException)
                {
                    //Done with this resource	
                }
            }
        }
    }
}
