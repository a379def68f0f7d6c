using System;
using System.Collections.Generic;
using System.Threading;

namespace Zenleza.OC.Shared.Util
{
	/// <summary>
	/// Same scheme as the concurrent locker, but uses a plain Dictionary guarded by
	/// _lockListSyncRoot. Lock objects are never removed.
	/// </summary>
	public class MonitorBasedResourceLocker : IResourceLocker
	{
		IDictionary<string, object> _locks = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
		private readonly object _lockListSyncRoot = new object();

		private object GetResourceLock(string resourceName)
		{
			// Dictionary is not thread-safe, so the lookup and the insert run under one lock. The
			// resource monitor itself is entered only after this lock is released.
			lock (_lockListSyncRoot)
			{
				if (!_locks.ContainsKey(resourceName))
				{
					_locks.Add(resourceName, new object());
				}
				return _locks[resourceName];
			}
		}


		public void WaitForResource(string resourceName)
		{
			Monitor.Enter(GetResourceLock(resourceName));
		}

		/// <summary>
		/// Exits once, matching one WaitForResource by this thread; the monitor is released fully
		/// when every nested WaitForResource has been matched.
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

        public void ForceResourceRelease(string resourceName)
        {
            throw new NotSupportedException("This locker does not support forced resource release.");
        }
    }
}
