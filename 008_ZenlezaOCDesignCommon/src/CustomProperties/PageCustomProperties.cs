/*
 * Exposes a page's custom properties as typed C# properties backed by named XML entries.
 * Buildtable, layout and rules hold raw XML markup. Exitlink and waittext read as null when
 * IsDefined reports them absent. ExportName is kept as text content. SupportedNames extends the
 * inherited list with page-specific names and leaves out "layout" when IsFreeLayout converts to
 * true.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;

namespace Zenleza.OC.Design.Common.CustomProperties
{
    [Serializable]
    public class PageCustomProperties : CustomProperties
    {
        public PageCustomProperties(string Definition) : base(Definition)
        {
        }

        public PageCustomProperties(CustomProperties Definition) : base(Definition)
        {
        }

        public PageCustomProperties()
        {
        }

        protected PageCustomProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string BuildTable
        {
            // Only the read side swaps the token "nonBreakingSpace" for "&#160;". Writing does not
            // convert back.
            get { return GetCustomProperty("buildtable").Xml.InnerXml.Replace("nonBreakingSpace", "&#160;"); }
            set
            {
                XmlNode xml = GetCustomProperty("buildtable").Xml;
                // A null value empties the node, and other values must parse as an XML fragment.
                xml.InnerXml = value == null ? "" : value;
            }
        }

        public string Layout
        {
            get { return GetCustomProperty("layout").Xml.InnerXml; }
            set
            {
                XmlNode xml = GetCustomProperty("layout").Xml;
                // Same null-to-empty and XML-parsing rule as BuildTable.
                xml.InnerXml = value == null ? "" : value;
            }
        }

        public string Rules
        {
            get { return GetCustomProperty("rules").Xml.InnerXml; }
            set
            {
                XmlNode xml = GetCustomProperty("rules").Xml;
                // Rules follows the same rule: null clears the node, and other text must be
                // well-formed markup.
                xml.InnerXml = value == null ? "" : value;
            }
        }

        public new string Scripts
        {
            get { return base.Scripts; }
            set { base.Scripts = value; }
        }

        public string ExitLink
        {
            get
            {
                // The read is guarded by IsDefined so a page without exitlink gives null. The
                // setter has no such check.
                if (IsDefined("exitlink"))
                {
                    return GetCustomProperty("exitlink").Value;
                }
                return null;
            }
            set { GetCustomProperty("exitlink").Value = value; }
        }

        public string WaitText
        {
            get
            {
                // Same guard as ExitLink: an undefined waittext reads as null.
                if (IsDefined("waittext"))
                {
                    return GetCustomProperty("waittext").Value;
                }
                return null;
            }
            set { GetCustomProperty("waittext").Value = value; }
        }

        public string ExportName
        {
            // Uses InnerText, not InnerXml, so the value is plain text. Writing "<b>" stores
            // escaped characters rather than an element.
            get { return GetCustomPropertyWithTextNode("ExportName").Xml.InnerText; }
            set { GetCustomPropertyWithTextNode("ExportName").Xml.InnerText = value; }
        }


        public string Styles
        {
            get
            {
                if (GetCustomProperty("styles").Value == null)
                {
                    return "";
                }
                return GetCustomProperty("styles").Value;
            }
            set { GetCustomProperty("styles").Value = value; }
        }

        public string Events_OnValidate
        {
            get { return GetCustomProperty("events_onvalidate").Value; }
            set { GetCustomProperty("events_onvalidate").Value = value; }
        }

        public string Events_OnLoad
        {
            get { return GetCustomProperty("events_onload").Value; }
            set { GetCustomProperty("events_onload").Value = value; }
        }

        /// <summary>
        /// Kept as a raw string; SupportedNames converts it with Convert.ToBoolean.
        /// </summary>
        public string IsFreeLayout
        {
            get { return GetCustomProperty("isfreelayout").Value; }
            set { GetCustomProperty("isfreelayout").Value = value; }
        }

        public override IList SupportedNames
        {
            get
            {
                // Page-specific names are appended to whatever list the base returns.
                IList supportedNames = base.SupportedNames;
                supportedNames.Add("ExportName");
                supportedNames.Add("waittext");
                supportedNames.Add("SignExportName");
                supportedNames.Add("exitlink");
                supportedNames.Add("buildtable");
                // Convert.ToBoolean reads null as false and "true" in any case as true. So
                // "layout" is listed unless isfreelayout holds a true value.
                if (!Convert.ToBoolean(IsFreeLayout))
                    supportedNames.Add("layout");
                supportedNames.Add("script");
                supportedNames.Add("isfreelayout");
                return supportedNames;
            }
        }

        public SignExportNameCustomProperty SignExportName
        {
            // A new wrapper is built around the SignExportName property on every access.
            get { return new SignExportNameCustomProperty(GetCustomProperty("SignExportName")); }
        }
    }
}
