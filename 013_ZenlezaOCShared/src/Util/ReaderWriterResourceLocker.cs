/*
 * Gives each resource name, matched case-insensitively, its own exclusive write lock.
 * WaitForResource takes the lock for the calling thread and DoneWithResource releases it, so the
 * two calls must be made on the same thread. ForceResourceRelease can drop and dispose a lock that
 * no thread holds or waits for.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Zenleza.OC.Shared.Util
{
	public class ReaderWriterResourceLocker : IResourceLocker
	{
		private readonly ConcurrentDictionary<string, ReaderWriterLockSlim> _locks = 
            new ConcurrentDictionary<string, ReaderWriterLockSlim>(StringComparer.InvariantCultureIgnoreCase);

		public void WaitForResource(string resourceName)
		{
			ReaderWriterLockSlim resourceLock = GetResourceLock(resourceName);
			// IsWriteLockHeld is per thread, so a nested wait on the same thread takes nothing
			// more, and one DoneWithResource then releases the lock fully.
			if (!resourceLock.IsWriteLockHeld)
			{
				resourceLock.EnterWriteLock();
			}
		}

		public void DoneWithResource(string resourceName)
		{
			ReaderWriterLockSlim resourceLock = GetResourceLock(resourceName);
			// Throws SynchronizationLockException when the calling thread does not hold the write
			// lock.
			resourceLock.ExitWriteLock();
		}

        public void ForceResourceRelease(string resourceName)
        {
            ReaderWriterLockSlim resourceLock;

            // Removed before disposal, so later calls create a new lock. A lock held or awaited
            // by another thread is kept so its owner can still release it.
            if (_locks.TryGetValue(resourceName, out resourceLock))
            {
                // Releases only the calling thread's own hold; another thread's hold cannot be
                // exited from here.
                if (resourceLock.IsWriteLockHeld)
                {
                    resourceLock.ExitWriteLock();
                }
                // A zero timeout returns false at once if any other thread holds the lock, and
                // then nothing is removed.
                if (resourceLock.TryEnterWriteLock(0))
                {
                    // Removing by key and value pair deletes the entry only if the name still maps
                    // to this exact lock instance.
                    bool removed = resourceLock.WaitingWriteCount == 0 && resourceLock.WaitingReadCount == 0
                        && resourceLock.WaitingUpgradeCount == 0
                        && ((ICollection<KeyValuePair<string, ReaderWriterLockSlim>>)_locks).Remove(
                            new KeyValuePair<string, ReaderWriterLockSlim>(resourceName, resourceLock));
                    // The lock is exited before Dispose, because disposing a lock that is still
                    // held throws.
                    resourceLock.ExitWriteLock();
                    if (removed)
                    {
                        resourceLock.Dispose();
                    }
                }
            }
        }

		private ReaderWriterLockSlim GetResourceLock(string resourceName)
		{
			// Under a race the factory can run more than once, but only one lock is stored and
			// every caller gets that same instance.
			return _locks.GetOrAdd(resourceName, s => new ReaderWriterLockSlim());
		}
	}
}
