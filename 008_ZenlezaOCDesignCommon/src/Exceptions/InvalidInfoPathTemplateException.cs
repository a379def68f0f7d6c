/*
 * Declares an exception that hands a title and description to its friendly base and can also wrap
 * the exception that caused it.
 */
namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    public class InvalidInfoPathTemplateException : OcmsFriendlyException
    {
        public InvalidInfoPathTemplateException(string title, string description) : base(title, description)
        {
        }

        public InvalidInfoPathTemplateException(string title, string description, Exception innerException)
            : base(title, description, innerException)
        {
        }
    }
}
