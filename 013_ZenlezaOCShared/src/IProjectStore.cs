namespace Zenleza.OC.Shared
{
    using System;

    /// <summary>
    /// Loads projects and saves the changes made to them.
    /// </summary>
    public interface IProjectStore : IProjectReader, IDisposable
    {
        /// <summary>
        /// Saves the changes made to the loaded projects.
        /// </summary>
        void Save();
    }
}
