/*
 * Typed accessors over a project's custom properties, reading and writing named customproperty
 * elements under Rootnode through the base helpers. Flags are stored as lowercase "true" or
 * "false" and numbers as decimal strings. ProjectTypes and ProjectListVariables instead work on
 * repeated customproperty elements that share one name. Validate walks every customproperty child
 * and reports any name missing from its own fixed list.
 */
using System;
using System.Runtime.Serialization;
using Zenleza.OC.Core.CustomProperties.Exceptions;
using System.Collections;

namespace Zenleza.OC.Core.CustomProperties
{
    #region ProjectCustomProperties
    [Serializable]
    public class ProjectCustomProperties : CustomProperties
    {
        #region Constructors
        public ProjectCustomProperties(string Definition) : base(Definition) {}

        public ProjectCustomProperties(CustomProperties Definition) : base(Definition) {}

        public ProjectCustomProperties() {}

        protected ProjectCustomProperties(SerializationInfo info, StreamingContext context) : base(info, context) {}
        #endregion

        #region Public Properties
        /// <summary>
        /// Not serialized, so after deserialization the field is null and the collection is rebuilt
        /// over Rootnode on the next access.
        /// </summary>
        [NonSerialized]
        private KeyValueCustomPropertyCollection _projectlistvariables;
        public KeyValueCustomPropertyCollection ProjectListVariables 
        {
            get {
                // Created once and then reused, so every caller gets the same collection instance.
                if (this._projectlistvariables != null)
                    return this._projectlistvariables;
                return this._projectlistvariables = new KeyValueCustomPropertyCollection(this.Rootnode, "projectlistvariable");
            }
        }

        public object[] ProjectTypes
        {
            get {
                // Each projecttype element yields its inner markup as a string, in document order.
                CustomPropertyCollection projecttypes = new CustomPropertyCollection(this.Rootnode, "projecttype");
                object[] types = new object[projecttypes.Count];
                int i = 0;
                foreach (CustomProperty cp in projecttypes)
                    types[i++] = cp.Xml.InnerXml;
                return types;
            }
            set
            {
                // remove all
                System.Xml.XmlNodeList oldtypes = this.Rootnode.SelectNodes("customproperty[attribute::name=\"projecttype\"]");
                // Walks from the end so that the indexes of nodes not yet removed stay valid while
                // children are taken out.
                for (int j = oldtypes.Count - 1; j >= 0; j--)
                {
                    this.Rootnode.RemoveChild(oldtypes[j]);
                }

                // add all
                System.Xml.XmlDocument doc = this.Rootnode.OwnerDocument;
                // For example, setting {"a", null, "b"} removes every projecttype element and
                // appends two new ones with contents "a" and "b". The getter then returns {"a",
                // "b"}.
                foreach (object ptype in value)
                {
                    if (ptype == null) continue;
                    System.Xml.XmlNode cp = doc.CreateElement("customproperty");
                    // The ToString result is parsed as markup, so a value such as "a<b" throws
                    // XmlException.
                    cp.InnerXml = ptype.ToString();
                    System.Xml.XmlAttribute attrib = doc.CreateAttribute("name");

                    this.Rootnode.AppendChild(cp);
                    cp.Attributes.Append(attrib);
                    attrib.Value = "projecttype";
                }
            }
        }

        /// <summary>
        /// Gets or sets the expierytimebeforecompletion.
        /// </summary>
        public int ExpieryTimeBeforeCompletion {
            get { return _ParseNumber(GetCustomProperty("expierytimebeforecompletion").Value, int.MaxValue, -1, -1); }
            set { GetCustomProperty("expierytimebeforecompletion").Value = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the expierytimeaftercompletion.
        /// </summary>
        public int ExpieryTimeAfterCompletion {
            get { return _ParseNumber(GetCustomProperty("expierytimeaftercompletion").Value, int.MaxValue, -1, -1); }
            set { GetCustomProperty("expierytimeaftercompletion").Value = value.ToString(); }
        }

        #region Obsolete
        /// <summary>
        /// Gets or sets the nightly expierytimeaftercompletion. This is no longer supported.
        /// </summary>
        [Obsolete]
        public int NightlyThreshHold {
            get {
                // Empty or missing content reads as -1. Anything else goes to int.Parse, which
                // throws FormatException on non-numeric text.
                string val = this.GetCustomProperty("nightlythreshhold").Xml.InnerXml;
                if (val == "" || val == null)
                    return -1;
                return int.Parse(val);
            }
            set {
                // The text-node helper makes sure FirstChild exists before its value is set. The
                // names "nightlythreshhold" and "daylythreshold" must match the spellings in
                // Validate's list exactly.
                CustomProperty cp = this.GetCustomPropertyWithTextNode("nightlythreshhold");
                cp.Xml.FirstChild.Value = value.ToString();
            }
        }
        /// <summary>
        /// Gets or sets the dayly expierytimeaftercompletion. This is no longer supported.
        /// </summary>
        [Obsolete]
        public int DaylyThreshHold {
            get {
                string val = this.GetCustomProperty("daylythreshold").Xml.InnerXml;
                if (val == "" || val == null)
                    return -1;
                return int.Parse(val);
            }
            set {
                CustomProperty cp = this.GetCustomPropertyWithTextNode("daylythreshold");
                cp.Xml.FirstChild.Value = value.ToString();
            }
        }
        #endregion

        public bool ShowPhases {
            // Reads true unless the stored value is exactly "false", so a project without this
            // property shows phases.
            get { return (bool.FalseString.ToLower() != GetCustomProperty("showphases").Value); }
            set { GetCustomProperty("showphases").Value = value.ToString().ToLower(); }
        }

        public bool ShowActivitySets {
            get { return (bool.FalseString.ToLower() != GetCustomProperty("showactivitysets").Value); }
            set { GetCustomProperty("showactivitysets").Value = value.ToString().ToLower(); }
        }

        public bool SignCheckEnabled {
            // Reads true only for the exact string "true"; "True" or a missing value reads false.
            get { return (bool.TrueString.ToLower() == GetCustomProperty("signcheckenabled").Value); }
            set { GetCustomProperty("signcheckenabled").Value = value.ToString().ToLower(); }
        }

        public bool SuperSensitiveSignCheckEnabled {
            get { return (bool.TrueString.ToLower() == GetCustomProperty("supersensitivesigncheckenabled").Value); }
            set { GetCustomProperty("supersensitivesigncheckenabled").Value = value.ToString().ToLower(); }
        }

        public string MenuLabel {
            get { return GetCustomProperty("menulabel").Value; }
            set { GetCustomProperty("menulabel").Value = value; }
        }

        public string WaitText {
            get { return GetCustomProperty("waittext").Value; }
            set { GetCustomProperty("waittext").Value = value; }
        }

        public bool HideMenuOnFirstPage {
            get { return (bool.TrueString.ToLower() == GetCustomProperty("hidemenuonfirstpage").Value); }
            set { GetCustomProperty("hidemenuonfirstpage").Value = value.ToString().ToLower(); }
        }

        public string FlashTheme {
            get { return GetCustomProperty("flashtheme").Value; }
            set { GetCustomProperty("flashtheme").Value = value; }
        }

        public int FoldInOutSpeedExternal {
            get {
                return _ParseNumber(GetCustomProperty("foldinoutspeedexternal").Value, 200, 0, 100);
            }
            set {
                GetCustomProperty("foldinoutspeedexternal").Value = value.ToString ();
            }
        }

        public int MenuScrollSpeedExternal {
            get {
                return _ParseNumber(GetCustomProperty("menuscrollspeedexternal").Value, 200, 0, 100);
            }
            set {
                GetCustomProperty("menuscrollspeedexternal").Value = value.ToString();
            }
        }

        public bool RelativeNavigation {
            get { return (bool.TrueString.ToLower() == GetCustomProperty("relativenavigation").Value); }
            set { GetCustomProperty("relativenavigation").Value = value.ToString().ToLower(); }
        }

        public ExitLinkCustomProperty ExitLink {
            // Builds a new wrapper over the exitlink element on each access.
            get { return new ExitLinkCustomProperty(GetCustomProperty("exitlink").Xml); }
        }

        public string ProjectEndPage {
            // As in the page's BuildTable, "nonBreakingSpace" is replaced on read. The setter
            // parses the markup, and null clears it.
            get { return GetCustomProperty("projectendpage").Xml.InnerXml.Replace("nonBreakingSpace", "&#160;"); }
            set {
                var cp = GetCustomProperty("projectendpage").Xml;
                cp.InnerXml = value == null ? "" : value;
            }
        }

        public string EnableLoginCitizen {
            // Holds raw markup rather than a Value and returns the element's inner XML.
            get { return GetCustomProperty("enablelogincitizen").Xml.InnerXml; }
            set {
                var cp = GetCustomProperty("enablelogincitizen").Xml;
                cp.InnerXml = value == null ? "" : value;
            }
        }

        public string EnableLoginCompany {
            get { return GetCustomProperty("enablelogincompany").Xml.InnerXml; }
            set {
                var cp = GetCustomProperty("enablelogincompany").Xml;
                cp.InnerXml = value == null ? "" : value;
            }
        }

        public string MinimumFrontendVersion {
            // Kept as plain strings; nothing here parses or compares them as versions.
            get { return GetCustomProperty("minimumfrontendversion").Value; }
            set { GetCustomProperty("minimumfrontendversion").Value = value; }
        }

        public string MinimumBackendVersion {
            get { return GetCustomProperty("minimumbackendversion").Value; }
            set { GetCustomProperty("minimumbackendversion").Value = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Validates the project customproperties.
        /// </summary>
        /// <returns>A list of errors.</returns>
        public string[] Validate()
        {
            string[] validnames;
            ArrayList errors = new ArrayList();

            // This list is kept separately from the property names above, so a project name added
            // elsewhere must also be added here.
            validnames = new string[] { "exitlink", "menuscrollspeedexternal", "foldinoutspeedexternal", "flashtheme", "hidemenuonfirstpage", "waittext", "menulabel", "showactivitysets", "showphases", "daylythreshold", "nightlythreshhold", "expierytimeaftercompletion", "expierytimebeforecompletion", "projecttype", "projectlistvariable", "relativenavigation", "projectendpage", "enablelogincitizen", "enablelogincompany", "minimumfrontendversion", "minimumbackendversion" };

            // check for proper name
            foreach (System.Xml.XmlNode node in this.Rootnode.SelectNodes("customproperty"))
            {
                // A customproperty without a name attribute throws at once, and any names
                // collected so far are discarded. Other names are compared exactly and
                // case-sensitively, so "ExitLink" is reported, and each invalid element is listed
                // once in document order.
                if (node.Attributes["name"] == null)
                {
                    // missing name attribute
                    throw new InvalidCustomPropertyException(ErrorCode.MissingName);
                }
                else if (!Array.Exists(validnames, delegate(string a) { return node.Attributes["name"].Value == a; }))
                {
                    // invalid name
                    errors.Add(node.Attributes["name"].Value);
                }
            }

            // Returns an empty array when every name is valid.
            return (string[])errors.ToArray(typeof(string));
        }
        #endregion
    }
    #endregion
}
