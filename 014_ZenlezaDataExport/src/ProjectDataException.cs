/*
 * Exception for project data failures that carries an optional message and inner cause, and can be
 * rebuilt through binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Zenleza.DataExport {
    [Serializable]
    public class ProjectDataException : Exception {
        public ProjectDataException() { }
        public ProjectDataException(string msg) : base(msg) { }
        public ProjectDataException(string msg, Exception inner) : base(msg, inner) { }

        /// <summary>
        /// Runtime serialization calls this constructor to restore the exception's stored state.
        /// </summary>
        public ProjectDataException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }     

}
