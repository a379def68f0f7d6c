/*
 * Typed accessors over a page's custom properties, each reading or writing one named
 * customproperty through the base lookup helpers. Most string properties use the element's Value,
 * while BuildTable, Layout and Rules keep raw XML markup as the element's content. SupportedNames
 * adds the page names to the base list.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace Zenleza.OC.Core.CustomProperties {
    #region PageCustomProperties
    /// <summary>
    /// Contains properties for a page.
    /// </summary>
    [Serializable]
    public class PageCustomProperties : CustomProperties {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the PageCustomProperties class.
        /// </summary>
        public PageCustomProperties(string Definition) : base(Definition) {}
        public PageCustomProperties(CustomProperties Definition) : base(Definition) {}
        public PageCustomProperties() {}
        protected PageCustomProperties(SerializationInfo info, StreamingContext context) : base(info, context) {}
        #endregion

        #region Public Properties
        /// <summary>
        /// The getter turns every literal "nonBreakingSpace" in the markup into the character
        /// reference "&amp;#160;". The setter stores the markup as given and does not convert it
        /// back.
        /// </summary>
        public string BuildTable {
            get { return GetCustomProperty("buildtable").Xml.InnerXml.Replace("nonBreakingSpace", "&#160;"); }
            set {
                var cp = GetCustomProperty("buildtable").Xml;
                // Assigning InnerXml parses the markup, so malformed XML throws XmlException; a
                // null value clears the content.
                cp.InnerXml = value == null ? "" : value;
            }
        }

        public string Layout {
            get { return GetCustomProperty("layout").Xml.InnerXml; }
            set {
                var cp = GetCustomProperty("layout").Xml;
                cp.InnerXml = value == null ? "" : value;
            }
        }

        public string Rules {
            get { return GetCustomProperty("rules").Xml.InnerXml; }
            set {
                var cp = GetCustomProperty("rules").Xml;
                cp.InnerXml = value == null ? "" : value;
            }
        }

        /// <summary>
        /// Gets or set the page's scripts.
        /// </summary>
        public new string Scripts {
            get { return base.Scripts; }
            set { base.Scripts = value; }
        }

        public string ExitLink {
            // Returns null for an undefined property instead of going through GetCustomProperty.
            get {
                if (IsDefined("exitlink"))
                    return GetCustomProperty("exitlink").Value;
                return null;
            }
            set { GetCustomProperty("exitlink").Value = value; }
        }

        public string WaitText {
            get {
                if (IsDefined("waittext"))
                    return GetCustomProperty("waittext").Value;
                return null;
            }
            set { GetCustomProperty("waittext").Value = value; }
        }


        public string ExportName {
            // Unlike the other page names, this one is spelled "ExportName" with capitals. The
            // text-node helper is used for reading as well as for writing.
            get { return GetCustomPropertyWithTextNode("ExportName").Xml.InnerText; }
            set { GetCustomPropertyWithTextNode("ExportName").Xml.InnerText = value; }
        }

        public string Styles {
            get {
                // A missing value reads as an empty string, never as null.
                if (GetCustomProperty("styles").Value == null)
                    return "";
                return GetCustomProperty("styles").Value;
            }
            set { GetCustomProperty("styles").Value = value; }
        }
        #endregion

        public string Events_OnValidate {
            get { return GetCustomProperty("events_onvalidate").Value; }
            set { GetCustomProperty("events_onvalidate").Value = value; }
        }

        public string Events_OnLoad {
            get { return GetCustomProperty("events_onload").Value; }
            set { GetCustomProperty("events_onload").Value = value; }
        }

        /// <summary>
        /// Gets the supported names for this customproperty.
        /// </summary>
        public override IList SupportedNames {
            get {
                // Adds the page names to the list the base returns. "SignExportName" here is the
                // name the obsolete property below reads.
                IList supportedNames = base.SupportedNames; // get base class supported names

                supportedNames.Add("ExportName");
                supportedNames.Add("waittext");
                supportedNames.Add("SignExportName");
                supportedNames.Add("exitlink");
                supportedNames.Add("buildtable");
                supportedNames.Add("layout");
                supportedNames.Add("script");

                return supportedNames;
            }
        }

        #region obsolete
        [Obsolete]
        public SignExportNameCustomProperty SignExportName {
            // Creates a new wrapper on every access.
            get { return new SignExportNameCustomProperty(GetCustomProperty("SignExportName")); }
        }
        #endregion
    }
    #endregion
}
