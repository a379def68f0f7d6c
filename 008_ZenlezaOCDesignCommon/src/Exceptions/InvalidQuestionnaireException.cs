/*
 * Serializable friendly exception for an invalid questionnaire. It either wraps a cause under the
 * fixed description resource or takes a caller-supplied message as the description, with the same
 * title in both cases.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    [Serializable]
    public class InvalidQuestionnaireException : OcmsFriendlyException
    {
        public InvalidQuestionnaireException(Exception innerException)
            :base(Properties.Resources.InvalidQuestionnaireTitle,Properties.Resources.InvalidQuestionnaireDescription,innerException)
        {            
        }

        public InvalidQuestionnaireException(string message) : base(Properties.Resources.InvalidQuestionnaireTitle, message)
        {
        }
    }
}
