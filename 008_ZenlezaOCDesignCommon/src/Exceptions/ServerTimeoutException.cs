namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// Der angegebene Server wurde nicht rechtzeitig erreicht (Timeout).
    /// </summary>
    [Serializable]
    public class ServerTimeoutException : NetworkCommunicationException
    {
        /// <summary>
        /// Der angegebene Server wurde nicht rechtzeitig erreicht (Timeout).
        /// </summary>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public ServerTimeoutException(Exception innerException) : base(Resources.NetworkTimeoutErrorTitle, Resources.NetworkTimeoutErrorDescription, innerException)
        {
        }

        /// <summary>
        /// Der angegebene Server wurde nicht rechtzeitig erreicht (Timeout).
        /// </summary>
        public ServerTimeoutException() : base(Resources.NetworkTimeoutErrorTitle, Resources.NetworkTimeoutErrorDescription)
        {
        }
    }
}
