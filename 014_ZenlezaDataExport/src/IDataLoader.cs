namespace Zenleza.DataExport
{
    /// <summary>
    /// Loads export definitions by name from a data store.
    /// </summary>
    public interface IDataLoader
    {
        /// <summary>
        /// Loads an export definition.
        /// </summary>
        /// <param name="name">The name of the export</param>
        /// <param name="type">The type of the export</param>
        /// <param name="data">The export data</param>
        void Load(string name, out string type, out string data);
    }
}
