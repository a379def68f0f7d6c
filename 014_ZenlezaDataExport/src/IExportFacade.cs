namespace Zenleza.DataExport
{
    /// <summary>
    /// Runs another export by name, for documents of type "export".
    /// </summary>
    public interface IExportFacade
    {
        /// <summary>
        /// Exports the specified export name.
        /// </summary>
        /// <param name="exportName">Name of the export.</param>
        /// <returns>The exported item, or null when the export produced nothing.</returns>
        IExportItem Export(string exportName);
    }
}
