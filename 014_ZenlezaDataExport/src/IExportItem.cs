using System.Text;

namespace Zenleza.DataExport
{
    /// <summary>
    /// The result of a nested export.
    /// </summary>
    public interface IExportItem
    {
        /// <summary>
        /// Gets the data.
        /// </summary>
        byte[] Data { get; }

        /// <summary>
        /// Gets the encoding.
        /// </summary>
        Encoding Encoding { get; }

        /// <summary>
        /// Gets the MIME type of the data.
        /// </summary>
        string MimeType { get; }
    }
}
