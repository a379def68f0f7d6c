/*
 * Exception type carrying only a message, passed to DataExportException.
 */
namespace Zenleza.DataExport
{
    public class UserVariablesNotImplementedException : DataExportException
    {
        public UserVariablesNotImplementedException(string msg)
            : base(msg)
        {
        }
    }
}
