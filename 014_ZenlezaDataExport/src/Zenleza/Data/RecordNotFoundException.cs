using System;

namespace Zenleza.Data
{
    /// <summary>
    /// The exception that is thrown when a requested record is not in the database.
    /// </summary>
    public class RecordNotFoundException : Exception
    {
        public RecordNotFoundException(string message)
            : base(message)
        {
        }
    }
}
