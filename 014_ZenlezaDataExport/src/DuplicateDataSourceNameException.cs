/*
 * Exception type carrying only a message, passed to DataExportException.
 */
namespace Zenleza.DataExport
{
    public class DuplicateDataSourceNameException : DataExportException
    {
        public DuplicateDataSourceNameException(string msg) : base(msg)
        {
        }
    }
}
