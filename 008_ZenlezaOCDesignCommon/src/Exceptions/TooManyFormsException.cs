/*
 * Defines a serializable OcmsFriendlyException for having too many forms, using resource title and
 * description text unless the caller supplies its own.
 */
using System;
using Zenleza.OC.Design.Common.Properties;

namespace Zenleza.OC.Design.Common.Exceptions
{
    [Serializable]
    public class TooManyFormsException : OcmsFriendlyException
    {
        public TooManyFormsException()
            : base(Resources.TooManyFormsTitle, Resources.TooManyFormsDescription)
        {
        }

        /// <summary>
        /// Uses the same resource text as the parameterless constructor but keeps the causing
        /// exception.
        /// </summary>
        public TooManyFormsException(Exception innerException)
            : base(Resources.TooManyFormsTitle, Resources.TooManyFormsDescription, innerException)
        {
        }

        public TooManyFormsException(string title, string description) : base(title, description)
        {}
    }
}
