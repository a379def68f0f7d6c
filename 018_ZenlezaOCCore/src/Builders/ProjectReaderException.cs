using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// Thrown when a project document cannot be read.
    /// </summary>
    public class ProjectReaderException : OCException
    {
        public ProjectReaderException(string message)
            : base(message)
        {
        }

        public ProjectReaderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
