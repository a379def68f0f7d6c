using System;

namespace Zenleza.DataExport
{
    /// <summary>
    /// The exception that is thrown when a data export fails.
    /// </summary>
    public class DataExportException : Exception
    {
        public DataExportException(string msg)
            : base(msg)
        {
        }

        public DataExportException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
