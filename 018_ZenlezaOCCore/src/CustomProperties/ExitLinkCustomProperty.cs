/*
 * A custom property for an exit link. Its Text and Url are read from and written to the "text" and
 * "url" attributes through the base class helpers. It can wrap existing XML content or start
 * empty.
 */
using System;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    public class ExitLinkCustomProperty : CustomProperty
    {
        internal ExitLinkCustomProperty(XmlNode content)
            : base(content)
        {
        }

        internal ExitLinkCustomProperty()
        {
        }

        public string Text
        {
            get { return GetAttribute("text"); }
            set { SetAttribute("text", value); }
        }

        public string Url
        {
            get { return GetAttribute("url"); }
            set { SetAttribute("url", value); }
        }
    }
}
