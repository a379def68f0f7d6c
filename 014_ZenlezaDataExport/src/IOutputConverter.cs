namespace Zenleza.DataExport
{
    /// <summary>
    /// Converts an exported file into another output format in place.
    /// </summary>
    public interface IOutputConverter
    {
        /// <summary>
        /// Converts the file, replacing its data and MIME type.
        /// </summary>
        void Convert(File file);

        /// <summary>
        /// Gets the MIME type of the converted output.
        /// </summary>
        string GetMimeType();
    }
}
