using System;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Interview.Interface.Exceptions
{
    /// <summary>
    /// De NodeMappingException kan gegooid worden als er geprobeerd wordt een node te mappen op een
    /// interview model.
    /// </summary>
    public class NodeMappingException : ApplicationException
    {
        /// <summary>
        /// Gooi een nieuwe NodeMappingException
        /// </summary>
        /// <param name="message">De fout die is opgetreden</param>
        public NodeMappingException(string message)
            : base(message)
        { }

        /// <summary>
        /// Gooi een nieuwe NodeMappingException met een innerException.
        /// </summary>
        /// <param name="message">De fout die is opgetreden</param>
        /// <param name="innerException">De 'onderliggende' fout in de stack</param>
        public NodeMappingException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Maak een NodeMappingException aan uit de gegeven serialisatie-informatie
        /// </summary>
        /// <param name="info">De SerializationInfo</param>
        /// <param name="context">De StreamingContext waarvan de SerializationException deel uit maakt</param>
        public NodeMappingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
