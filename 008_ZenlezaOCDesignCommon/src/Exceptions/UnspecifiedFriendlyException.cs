namespace Zenleza.OC.Design.Common.Exceptions
{
    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// Ein nicht näher spezifizierter Fehler ist aufgetreten.
    /// </summary>
    public class UnspecifiedFriendlyException : OcmsFriendlyException
    {
        /// <summary>
        /// Ein nicht näher spezifizierter Fehler ist aufgetreten.
        /// </summary>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public UnspecifiedFriendlyException(System.Exception innerException) : base(Resources.UnspecifiedErrorTitle, innerException.Message, innerException)
        {
        }
    }
}
