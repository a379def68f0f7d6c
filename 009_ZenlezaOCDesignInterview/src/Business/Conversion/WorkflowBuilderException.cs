using System;

namespace Zenleza.OC.Design.Interview.Business.Conversion
{
    /// <summary>
    /// Indicates a general error in the workflow builder from where it was thrown
    /// </summary>
    [Serializable]
    public class WorkflowBuilderException : ApplicationException
    {
        /// <summary>
        /// Takes only a message. There is no inner-exception or serialization constructor, even
        /// though the class is marked Serializable.
        /// </summary>
        public WorkflowBuilderException(string message) : base(message)
        {}
    }
}
