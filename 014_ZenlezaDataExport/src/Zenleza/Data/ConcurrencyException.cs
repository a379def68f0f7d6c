using System;

namespace Zenleza.Data
{
    /// <summary>
    /// The exception that is thrown when a record was changed by someone else since it was read.
    /// </summary>
    public class ConcurrencyException : Exception
    {
        public ConcurrencyException(string message)
            : base(message)
        {
        }
    }
}
