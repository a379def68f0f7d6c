/*
 * Declares an exception type for the property viewer, visible only inside its assembly, whose
 * constructors each hand their arguments unchanged to System.Exception.
 */
using System;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
    class PropertyViewerException : Exception {
        public PropertyViewerException() {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, with the base constructor restoring its
        /// stored state.
        /// </summary>
        public PropertyViewerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }

        public PropertyViewerException(string message)
            : base(message) {
        }

        public PropertyViewerException(string message, Exception innerException)
            : base(message, innerException) {
        }
    }
}
