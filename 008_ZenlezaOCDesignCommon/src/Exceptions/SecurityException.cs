namespace Zenleza.OC.Design.Common.Exceptions
{
    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// Ein Sicherheitsfehler ist aufgetreten oder es wurde von einer nicht signierten Assembly versucht, eine geschützte Funktion auszuführen.
    /// </summary>
    public class SecurityException : OcmsFriendlyException
    {
        /// <summary>
        /// Ein Sicherheitsfehler ist aufgetreten oder es wurde von einer nicht signierten Assembly versucht, eine geschützte Funktion auszuführen.
        /// </summary>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public SecurityException(System.Exception innerException) : base(Resources.SecurityProblemTitle, string.Format(Resources.SecurityProblemDescription, innerException.Message), innerException)
        {
        }

        /// <summary>
        /// Ein Sicherheitsfehler ist aufgetreten oder es wurde von einer nicht signierten Assembly versucht, eine geschützte Funktion auszuführen.
        /// </summary>
        /// <param name="details">
        /// Fehlerdetails zur Fehlerbehebung.
        /// </param>
        public SecurityException(string details) : base(Resources.SecurityProblemTitle, string.Format(Resources.SecurityProblemDescription, details))
        {
        }
    }
}
