using System;

namespace Zenleza.OC.Shared
{
    /// <summary>
    /// Base class of the errors raised by the OC server and its parts.
    /// </summary>
    public class OCException : Exception
    {
        public OCException()
        {
        }

        public OCException(string message)
            : base(message)
        {
        }

        public OCException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
