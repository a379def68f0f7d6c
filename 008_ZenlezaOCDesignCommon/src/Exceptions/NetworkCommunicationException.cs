/*
 * Reports a failure to reach the backend web service as a friendly exception; the public
 * constructor takes its title and text from resources, and the protected ones let subclasses
 * supply their own.
 */
namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    using Properties;

    /// <summary>
    ///     Occurs when a network error prevents communication with the Webservice on the backend.
    /// </summary>
    public class NetworkCommunicationException : OcmsFriendlyException
    {
        /// <summary>
        /// The inner exception is passed as the format argument of the description text and is also
        /// kept as the inner exception.
        /// </summary>
        public NetworkCommunicationException(Exception innerException)
            : base(Resources.GeneralNetworkErrorTitle, string.Format(Resources.GeneralNetworkErrorDescription, innerException), innerException)
        {
        }

        protected NetworkCommunicationException(string title, string description, Exception innerException)
            : base(title, description, innerException)
        {
        }

        protected NetworkCommunicationException(string title, string description) : base (title, description)
        {
        }
    }
}
