using System;

namespace Zenleza.OC.Design.Interview.Interface.Exceptions
{
    /// <summary>
    /// Bij het werken met grafische layoutbestanden kunnen gedurende het laden van het layoutbestand errors
    /// optreden. Wanneer het laden niet kan wordt verdergegaan in de applicatie.
    /// </summary>
    public class LayoutLoadException : ApplicationException
    {
        /// <summary>
        /// Gooi een nieuwe LayoutLoadException
        /// </summary>
        /// <param name="message">De foutmelding die van belang is te tonen</param>
        public LayoutLoadException(string message)
            : base(message)
        { }

        /// <summary>
        /// Gooi een nieuwe LayoutLoadException en zet de gegeven innerException als children.
        /// </summary>
        /// <param name="message">De foutmelding die van belang is te tonen</param>
        /// <param name="innerException">De 'onderliggende' fout</param>
        public LayoutLoadException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
