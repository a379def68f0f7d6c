using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Zenleza.OC.Shared.Util
{
	/// <summary>
	/// One Monitor per resource name, matched case-insensitively. EnterCounter records how many
	/// enters are outstanding so that DoneWithResource can tell whether one is held.
	/// </summary>
	public class ConcurrentMonitorBasedResourceLocker2 : IResourceLocker
	{
		private readonly ConcurrentDictionary<string, EnterCounter> _locks =
			new ConcurrentDictionary<string, EnterCounter>(StringComparer.InvariantCultureIgnoreCase);

		private EnterCounter GetResourceLock(string resourceName)
		{
			// Under contention GetOrAdd may call the factory more than once, but only one value is
			// stored. All callers therefore share the same counter object.
			return _locks.GetOrAdd(resourceName, s => new EnterCounter());
		}

		public void WaitForResource(string resourceName)
		{
			EnterCounter lockObject = GetResourceLock(resourceName);
			Monitor.Enter(lockObject);
			// Count only changes while the monitor is held, so no increment is lost.
			lockObject.Count++;
		}

		/// <summary>
		/// Releases one enter held by the calling thread, matching one WaitForResource. Example: two
		/// WaitForResource calls give Count 2. The Enter here raises it to 3, the first block exits
		/// it down to 2, and the last block exits once more, leaving 1. If another thread holds the
		/// lock, the Enter here waits for it first.
		/// </summary>
		public void DoneWithResource(string resourceName)
		{
			EnterCounter lockObject = GetResourceLock(resourceName);
			Monitor.Enter(lockObject); // ensure we have exclusive access to lockObject 
			lockObject.Count++; // exit does not count since we call it here...
			
			// When this thread also holds an enter from WaitForResource, the enter made here is
			// exited first.
			if (lockObject.Count > 1)
			{
				lockObject.Count--;
				Monitor.Exit(lockObject);
            }
            
            // Then one more enter is exited: the one from WaitForResource, or the one made here
            // if DoneWithResource is called before WaitForResource.
			if (lockObject.Count >= 1)
			{
				lockObject.Count--;
				Monitor.Exit(lockObject); // exit for the enter in WaitForResource
			}
        }

        public void ForceResourceRelease(string resourceName)
        {
            throw new NotSupportedException("This locker does not support forced resource release.");
        }

        private class EnterCounter
		{
			public int Count { get; set; }
		}
	}
}
