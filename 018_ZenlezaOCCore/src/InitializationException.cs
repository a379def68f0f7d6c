using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// Thrown when an entity is used before its owner, parent or collections have been set up.
    /// </summary>
    public class InitializationException : OCException
    {
        public InitializationException(string message)
            : base(message)
        {
        }

        public InitializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
