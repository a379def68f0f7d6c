using System;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Common.CustomProperties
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

        protected QuestionAndAnswerCustomProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The style texts read an empty string when nothing is stored.
        /// </summary>
        public string Styles
        {
            get { return GetCustomProperty("styles").Value ?? string.Empty; }
            set { GetCustomProperty("styles").Value = value; }
        }

        public string StylesImplementation
        {
            get { return GetCustomProperty("stylesimplementation").Value ?? string.Empty; }
            set { GetCustomProperty("stylesimplementation").Value = value; }
        }

        public string LabelStyles
        {
            get { return GetCustomProperty("labelstyles").Value ?? string.Empty; }
            set { GetCustomProperty("labelstyles").Value = value; }
        }

        public string DescriptionStyles
        {
            get { return GetCustomProperty("descriptionstyles").Value ?? string.Empty; }
            set { GetCustomProperty("descriptionstyles").Value = value; }
        }

        /// <summary>
        /// The element whose XML attributes are copied onto the rendered element.
        /// </summary>
        public CustomProperty Attributes
        {
            get { return GetCustomProperty("attributes"); }
        }
    }
}
