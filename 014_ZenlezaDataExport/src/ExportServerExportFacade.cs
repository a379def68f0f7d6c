namespace Zenleza.DataExport
{
    /// <summary>
    /// Export facacde used in export server
    /// </summary>
    public class ExportServerExportFacade : IExportFacade
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportServerExportFacade"/> class.
        /// </summary>
        /// <param name="dataLoader">The data loader.</param>
        /// <param name="context">Export context.</param>
        /// <param name="factory">The factory.</param>
        public ExportServerExportFacade(IDataLoader dataLoader, IPlugInContext context,
            AbstractExportFactory factory)
        {
            this.dataLoader = dataLoader;
            this.factory = factory;
            this.context = context;
        }

        /// <summary>
        /// Exports the specified export name.
        /// </summary>
        /// <param name="exportName">Name of the export.</param>
        /// <returns></returns>
        public IExportItem Export(string exportName)
        {
            // Runs a full nested export with the same context, loader and factory. A definition
            // that refers to itself would recurse without end.
            var export =
                DataExportManager.Export(exportName, context, this.dataLoader,
                    this.factory);
            if (export == null || export.Length == 0)
            {
                return null;
            }
            // Only the first file is used; any further files from the plug-in are dropped.
            return new ExportItem(export[0].Data, export[0].CharacterEncoding, export[0].MimeType);
        }

        /// <summary>
        /// The data loader.
        /// </summary>
        readonly IDataLoader dataLoader;

        /// <summary>
        /// The context.
        /// </summary>
        readonly IPlugInContext context;

        /// <summary>
        /// Export factory.
        /// </summary>
        readonly AbstractExportFactory factory;
    }
}
