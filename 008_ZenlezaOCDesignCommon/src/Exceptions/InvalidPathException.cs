/*
 * Friendly exception for an invalid path, with a fixed localized title and description. One
 * constructor keeps the original exception as the inner exception; the other carries none.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class InvalidPathException : OcmsFriendlyException
    {
        public InvalidPathException(Exception innerException)
            : base(Properties.Resources.InvalidPathSpecifiedTitle, Properties.Resources.InvalidPathSpecifiedDescription,
                   innerException)
        {
        }

        public InvalidPathException() : base(Properties.Resources.InvalidPathSpecifiedTitle, Properties.Resources.InvalidPathSpecifiedDescription)
        {            
        }
    }
}
