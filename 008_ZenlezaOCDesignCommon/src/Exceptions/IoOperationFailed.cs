/*
 * Friendly exception that wraps a failed I/O operation's exception under fixed localized title and
 * description texts.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class IoOperationFailed : OcmsFriendlyException
    {
        public IoOperationFailed(Exception innerException)
            : base(Properties.Resources.IOOperationFailedTitle, Properties.Resources.IOOperationFailedDescription,
                   innerException)
        {
        }
    }
}
