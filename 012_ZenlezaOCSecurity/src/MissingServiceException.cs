/*
 * Exception raised when a service lookup finds nothing. It carries the requested Type in
 * ServiceType so handlers need not parse the message; StrictServiceProvider throws it through the
 * single-argument constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Zenleza.OC.Security
{
    public class MissingServiceException : Exception
    {
        private readonly Type _serviceType;

        /// <summary>
        /// The message embeds the type's ToString; for example, typeof(string) gives "Service of
        /// type 'System.String' not found."
        /// </summary>
        public MissingServiceException(Type serviceType)
            : base(string.Format("Service of type '{0}' not found.", serviceType))
        {
            _serviceType = serviceType;
        }

        public MissingServiceException(string message, Type serviceType)
            : base(message)
        {
            _serviceType = serviceType;
        }

        public MissingServiceException(string message, Exception innerException, Type serviceType)
            : base(message, innerException)
        {
            _serviceType = serviceType;
        }

        protected MissingServiceException(SerializationInfo info, StreamingContext context, Type serviceType)
            : base(info, context)
        {
            _serviceType = serviceType;
        }

        public Type ServiceType
        {
            get { return _serviceType; }
        }
    }
}
