using System;
using System.Runtime.Serialization;
using System.Xml;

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
        /// The element whose XML attributes are copied onto the rendered element: a child of the
        /// "attributes" property, so that the property's own name attribute is not among them.
        /// </summary>
        public CustomProperty Attributes
        {
            get
            {
                XmlNode property = GetCustomProperty("attributes").Xml;
                return new CustomProperty(property.FirstChild ?? property.AppendChild(property.OwnerDocument.CreateElement("attributes")));
            }
        }
    }
}
