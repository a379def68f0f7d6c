namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter
{
    /// <summary>
    /// An export of a workflow project to a file of another program.
    /// </summary>
    public interface IExporter
    {
        /// <summary>
        /// The file the export is written to.
        /// </summary>
        string ExportFileName { get; set; }
    }
}
