/*
 * A custom property used as an on/off switch with a display text; its "value" attribute is written
 * as lowercase "true" or "false".
 */
using System;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    [Serializable]
    public class DefaultCustomProperty : CustomProperty
    {
        internal DefaultCustomProperty(XmlNode content)
            : base(content)
        {
        }

        internal DefaultCustomProperty()
        {
        }

        public string Text
        {
            get { return GetAttribute("text"); }
            set { SetAttribute("text", value); }
        }

        public override string Value
        {
            get { return Enabled.ToString(); }
            // Only a case-insensitive "true" enables it; null or any other text disables. Reading
            // gives "True" or "False", so setting "TRUE" stores "true" and reads back "True".
            set { Enabled = value != null && (value.ToLower() == Boolean.TrueString.ToLower()); }
        }

        public bool Enabled
        {
            get { return GetAttribute("value") != null && GetAttribute("value").ToLower() == Boolean.TrueString.ToLower(); }
            set { SetAttribute("value", value.ToString().ToLower()); }
        }
    }
}
