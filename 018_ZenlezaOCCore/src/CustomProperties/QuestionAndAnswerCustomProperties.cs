/*
 * An abstract base that adds nothing to CustomProperties. Each constructor forwards to the
 * matching base constructor: from a definition string, from another CustomProperties, with no
 * arguments, or from serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace Zenleza.OC.Core.CustomProperties
{
    /// <summary>
    /// Base of the custom properties of questions and of answers (options).
    /// </summary>
    [Serializable]
    public abstract class QuestionAndAnswerCustomProperties : CustomProperties
    {
        protected QuestionAndAnswerCustomProperties(string definition)
            : base(definition)
        {
        }

        protected QuestionAndAnswerCustomProperties()
        {
        }

        protected QuestionAndAnswerCustomProperties(CustomProperties definition)
            : base(definition)
        {
        }

        /// <summary>
        /// The serialization constructor lets serializable subclasses chain to the base class's
        /// deserialization.
        /// </summary>
        protected QuestionAndAnswerCustomProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
