/*
 * Represents refused access to a server, with a fixed resource title and description. One
 * constructor wraps a caught exception; the other records which server refused and with what code,
 * exposed through ServerName and ErrorCode.
 */
namespace Zenleza.OC.Design.Common.Exceptions
{
    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// The unauthorized access exception.
    /// </summary>
    public class UnauthorizedAccessException : OcmsFriendlyException
    {
        /// <summary>
        /// The status code.
        /// </summary>
        private readonly string _errorCode;

        /// <summary>
        /// The server name.
        /// </summary>
        private readonly string _serverName;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnauthorizedAccessException"/> class.
        /// </summary>
        /// <param name="e">
        /// The exception.
        /// </param>
        public UnauthorizedAccessException(System.Exception e) : base(Resources.UnauthorizedAccessExceptionTitle, Resources.UnauthorizedAccessExceptionDescription, e)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnauthorizedAccessException"/> class.
        /// </summary>
        /// <param name="serverName">
        /// The server name.
        /// </param>
        /// <param name="errorCode">
        /// The status code.
        /// </param>
        public UnauthorizedAccessException(string serverName, string errorCode) : base(Resources.UnauthorizedAccessExceptionTitle, Resources.UnauthorizedAccessExceptionDescription)
        {
            // Neither value is checked or put into the message, which is the same fixed
            // description the wrapping constructor uses, and no inner exception is attached; null
            // is stored as given.
            this._serverName = serverName;
            this._errorCode = errorCode;
        }

        /// <summary>
        /// Gets the server name.
        /// </summary>
        public string ServerName
        {
            // Null when the instance was built from an exception, because that constructor leaves
            // both fields unset.
            get
            {
                return this._serverName;
            }
        }

        /// <summary>
        /// Gets the status code.
        /// </summary>
        public string ErrorCode
        {
            // Holds the code as text, exactly as the caller passed it; it is also null for
            // instances built from an exception.
            get
            {
                return this._errorCode;
            }
        }
    }
}
