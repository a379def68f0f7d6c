using System;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Thrown when a list of document types names one text twice.
    /// </summary>
    public class DocumentTypeMustBeUniqueException : FormatException
    {
        public DocumentTypeMustBeUniqueException(string message)
            : base(message)
        {
        }
    }
}
