#region

using System;
using System.Runtime.Serialization;

#endregion

namespace Zenleza.DataExport {
    /// <summary>
    /// Exception that can be thrown when validating form data.
    /// </summary>
    [Serializable]
	public class FormDataValidationException : ApplicationException {
        /// <summary>
        /// Constructs a form data validation exception
        /// </summary>
		public FormDataValidationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Constructs a form data validation exception.
        /// </summary>
		public FormDataValidationException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Constructs a form data validation exception.
        /// </summary>
		public FormDataValidationException(string message) : base(message) { }

        /// <summary>
        /// Constructs a form data validation exception.
        /// </summary>
		public FormDataValidationException() { }
	}
} 
