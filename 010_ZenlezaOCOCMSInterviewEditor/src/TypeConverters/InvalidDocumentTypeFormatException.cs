using System;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Thrown when a text for a list of document types is not in the form text1|value1,text2|value2.
    /// </summary>
    public class InvalidDocumentTypeFormatException : FormatException
    {
        public InvalidDocumentTypeFormatException(string message)
            : base(message)
        {
        }
    }
}
