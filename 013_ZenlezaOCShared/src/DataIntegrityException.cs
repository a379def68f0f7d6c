using System;

namespace Zenleza.OC.Shared
{
    /// <summary>
    /// Raised when stored data is missing or contradicts what the caller expects.
    /// </summary>
    public class DataIntegrityException : OCException
    {
        public DataIntegrityException(string message)
            : base(message)
        {
        }

        public DataIntegrityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
