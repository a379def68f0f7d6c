namespace Zenleza.DataExport
{
    /// <summary>
    /// The exception that is thrown when Export Definition is not found.
    /// </summary>
    public class ExportDefinitionNotFoundException : DataExportException
    {
        /// <summary>
        /// Initializes a new instance of the ExportDefinitionNotFoundException class with a specified error message.
        /// </summary>
        /// <param name="msg">The message that describes the error.</param>
        public ExportDefinitionNotFoundException(string msg)
            : base(msg)
        {
        }
    }
}
