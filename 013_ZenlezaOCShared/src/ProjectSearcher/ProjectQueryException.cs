/*
 * An internal exception type carrying a message and, optionally, the causing exception; it adds no
 * state of its own.
 */
using System;
namespace Zenleza.OC.Shared.ProjectSearcher
{
    internal class ProjectQueryException : Exception
    {
        public ProjectQueryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ProjectQueryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Restores the exception's state from serialized data when it is deserialized.
        /// </summary>
        public ProjectQueryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
