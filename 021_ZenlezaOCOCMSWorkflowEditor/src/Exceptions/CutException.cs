/*
 * Exception type that offers the three usual constructors and adds nothing to Exception.
 */
using System;
namespace Zenleza.OC.OCMS.WorkflowEditor.Exceptions
{
    public class CutException : Exception
    {
        public CutException() { }
        public CutException(string message) : base(message) { }
        public CutException(string message, Exception innerException) : base(message, innerException) { }
    }
}
