namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// Der angegebene Server wurde nicht gefunden.
    /// </summary>
    [Serializable]
    public class ServerNotFoundException : NetworkCommunicationException
    {
        /// <summary>
        /// Der angegebene Server wurde nicht gefunden.
        /// </summary>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public ServerNotFoundException(Exception innerException) : base(Resources.InvalidServerSpecifiedErrorTitle, Resources.InvalidServerSpecifiedErrorDescription, innerException)
        {
        }

        /// <summary>
        /// Der angegebene Server wurde nicht gefunden.
        /// </summary>
        public ServerNotFoundException() : base(Resources.InvalidServerSpecifiedErrorTitle, Resources.InvalidServerSpecifiedErrorDescription)
        {
        }
    }
}
