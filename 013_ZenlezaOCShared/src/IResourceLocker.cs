namespace Zenleza.OC.Shared
{
    #region Summary
/// <summary>
/// Abstract class to provide concurrency between threads browsing
/// a project's FAST variable store.
/// </summary>
/// <remarks>
/// The motivation is to provide speedy, incremental reads not slowed
/// down by locking up the variable store for the duration of a query.
/// This is done by exposing a type-safe list of project IDs paid
/// for by making an unsafe copy before removing each entry in the ID
/// list.
/// </remarks>
#endregion
    public interface IResourceLocker
    {
        #region Static methods

        /// <summary>
        /// Wait for exclusive access to specified resource
        /// </summary>
        void WaitForResource(string resourceName);

        /// <summary>
        /// Releases the lock on the specified resource
        /// </summary>
        /// <param name="resourceName">
        /// resource to unlock
        /// </param>
        void DoneWithResource(string resourceName);

        /// <summary>
        /// Forcefully unlocks the specified resource
        /// </summary>
        /// <remarks>
        /// Use this method as a last resort if all threads have stayed away
        /// </remarks>
        /// <param name="resourceName">
        /// resource to unlock
        /// </param>
        void ForceResourceRelease(string resourceName);
        #endregion
    }
}
