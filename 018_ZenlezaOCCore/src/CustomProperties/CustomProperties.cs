using System;
using System.Xml;
using System.Runtime.Serialization;
using System.Collections;
using Zenleza.OC.Core.CustomProperties.Exceptions;

namespace Zenleza.OC.Core.CustomProperties {
    /// <summary>
    /// Common defenitions and supporting methos for custom properties.
    /// </summary>
    [Serializable]
    public class CustomProperties : System.Runtime.Serialization.ISerializable {
        /// <summary>
        /// The whole property set lives in this document. ToString and serialization write it out
        /// again.
        /// </summary>
        protected XmlDocument _CustomProperties;

        /// <summary>
        /// Contructor. Loads the properties from an xml string.
        /// </summary>
        public CustomProperties(string definition) {
            _CustomProperties = new XmlDocument();
            LoadXml(definition);
        }

        /// <summary>
        /// Contructor. Use this for new projects 
        /// (e.g. not loading properties from an existing string).
        /// </summary>
        public CustomProperties()
            : this("") {
        }

        /// <summary>
        /// Contructor. Copies the properties of an existing definition.
        /// </summary>
        public CustomProperties(CustomProperties Definition)
            : this(Definition == null ? "" : Definition.ToString()) {
        }

        /// <summary>
        /// This will hold data from GetObejctData.
        /// </summary>
        protected CustomProperties(SerializationInfo info, StreamingContext context)
            : this(info.GetString("customproperties")) {
        }

        /// <summary>
        /// Reading the version also appends an empty text node, creating the property if it is
        /// absent, so a getter can change the document.
        /// </summary>
        public string Version {
            get {
                XmlNode node = GetCustomPropertyWithTextNode("version").Xml;
                return node.InnerText;
            }
            set {
                XmlNode node = GetCustomPropertyWithTextNode("version").Xml;
                node.InnerText = value;
            }
        }

        /// <summary>
        /// Both lower-case and capitalised root names are accepted, lower-case first.
        /// </summary>
        public XmlNode Rootnode {
            get {
                XmlNode node = _CustomProperties.SelectSingleNode("/customproperties");
                if (node == null) {
                    return _CustomProperties.SelectSingleNode("/CustomProperties");
                }
                else {
                    return node;
                }
            }
        }

        protected string Scripts {
            get {
                XmlNodeList list = _CustomProperties.SelectNodes("/customproperties/customproperty[attribute::name=\"script\"]");
                string[] scripts = new string[list.Count];
                int i = 0;
                foreach (XmlNode node in list) {
                    // Each script is assumed to have a first child, the CDATA section, and a
                    // newline is added after it.
                    scripts[i++] = node.FirstChild.Value + "\n";
                }
                return string.Concat(scripts);
            }
            set {
                // All existing script properties are removed before one new script property is
                // added.
                XmlNodeList oldScripts = Rootnode.SelectNodes("customproperty[attribute::name=\"script\"]");
                if (oldScripts.Count > 0) {
                    foreach (XmlNode node in oldScripts) {
                        Rootnode.RemoveChild(node);
                    }
                }

                XmlNode scriptobject = this.GetCustomProperty("script").Xml;
                XmlCDataSection scriptsection = this._CustomProperties.CreateCDataSection(value);
                scriptobject.AppendChild(scriptsection);
                Rootnode.AppendChild(scriptobject);
            }
        }

        /// <summary>
        /// A collection of supported names for Custom Properties 
        /// </summary>
        public virtual IList SupportedNames {
            get {
                return new ArrayList();
            }
        }

        #region ISerializable Members
        /// <summary>
        /// Adds a member to the serialization info below.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("customproperties", this.ToString());
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Gets a Custom Property, adding it to the collection when asked to.
        /// </summary>
        protected CustomProperty GetCustomProperty(string name, bool create) {
            // The name is put into the XPath unescaped, so a double quote in it breaks the query.
            // Three spellings of root, element and attribute are tried in turn.
            XmlNode node = _CustomProperties.SelectSingleNode("/customproperties/customproperty[attribute::name=\"" + name + "\"]");
            if (node == null) {
                node = _CustomProperties.SelectSingleNode("/CustomProperties/customproperty[attribute::name=\"" + name + "\"]");
            }
            if (node == null) {
                node = _CustomProperties.SelectSingleNode("/CustomProperties/CustomProperty[attribute::Name=\"" + name + "\"]");
            }
            if (node == null) {
                if (create) {
                    // New properties always use the lower-case spelling.
                    node = _CustomProperties.CreateElement("customproperty");
                    XmlAttribute name_attr = _CustomProperties.CreateAttribute("name");
                    name_attr.Value = name;
                    node.Attributes.Append(name_attr);
                    Rootnode.AppendChild(node);
                }
            }
            return new CustomProperty(node);
        }
        protected CustomProperty GetCustomProperty(string name) {
            return GetCustomProperty(name, true);
        }

        protected bool IsDefined(String name) {
            return _CustomProperties.SelectSingleNode("/customproperties/customproperty[attribute::name=\"" + name + "\"]") != null;
        }

        /// <summary>
        /// Adds a new Custom Property To the collection and includes a text node as child.
        /// </summary>		
        protected CustomProperty GetCustomPropertyWithTextNode(string name) {
            XmlNode node = GetCustomProperty(name).Xml;
            // Each call appends another empty text node to the property.
            node.AppendChild(_CustomProperties.CreateTextNode(""));
            return new CustomProperty(node);
        }

        /// <summary>
        /// Updates the version number with the passed datetime.
        /// </summary>
        public string UpdateVersion(System.DateTime version) {
            // Minute-precision stamp. For example, 5 March 2024 14:07 gives "202403051407".
            string newversion = version.ToString("yyyyMMddHHmm");
            XmlNode node = GetCustomPropertyWithTextNode("version").Xml;
            // FirstChild is the first text node. After earlier calls that may be an older node,
            // not the one just appended.
            node.FirstChild.Value = newversion;

            return newversion;
        }

        /// <summary>
        /// Loads the Custom Properties from an xml string.
        /// </summary>
        public void LoadXml(string xml) {
            if (xml == null || xml.Trim() == "") {
                xml = "<customproperties />";
            }
            else {
                // The entity is swapped for a placeholder before parsing, and ToString swaps it
                // back.
                xml = xml.Replace("&#160;", "nonBreakingSpace");
            }



            // An XmlDocument's OwnerDocument is null, so the document itself is loaded.
            XmlDocument ownerDoc = _CustomProperties.OwnerDocument != null ? _CustomProperties.OwnerDocument : _CustomProperties;
            ownerDoc.LoadXml(xml);

            // Lower-casing the name makes the second comparison redundant: any casing of
            // customproperties passes.
            if (ownerDoc.DocumentElement.Name.ToLower() != "customproperties" &&
                ownerDoc.DocumentElement.Name.ToLower() != "CustomProperties") {
                throw new InvalidCustomPropertyException(ErrorCode.InvalidRootElement);
            }
        }

        /// <summary>
        /// Writes the xml string of this object.
        /// </summary>
        public override string ToString() {
            return _CustomProperties.OuterXml.Replace("nonBreakingSpace", "&#160;");
        }

        /// <summary>
        /// Parses and validate a number value.
        /// </summary>
        protected int _ParseNumber(string value, int upperbound, int lowerbound, int defaultvalue) {
            // Null or blank gives the default. The bounds are inclusive. Any other parse failure
            // becomes NotANumber, while a range error is rethrown unchanged.
            if (value == null || value.Trim() == "") {
                return defaultvalue;
            }

            try {
                int number = int.Parse(value);
                if (number > upperbound || number < lowerbound) {
                    throw new InvalidCustomPropertyException(ErrorCode.NumberOutOfRange);
                }
                return number;
            }
            catch (InvalidCustomPropertyException) {
                throw;
            }
            catch (Exception) {
                throw new InvalidCustomPropertyException(ErrorCode.NotANumber);
            }
        }

        public IList GetNames() {
            ArrayList list = new ArrayList();
            // Only lower-case customproperty elements with a name attribute are listed.
            foreach (XmlAttribute a in this.Rootnode.SelectNodes("customproperty/@name")) {
                list.Add(a.Value);
            }

            return list;
        }

        /// <summary>
        /// Validates all Custom Properites contained within this collection.
        /// </summary>
        /// <returns>Returns an ArrayList of each invalid property name.</returns>
        public IList Validate() {
            ArrayList invalidnames = new ArrayList();

            // Each name not in SupportedNames is reported. The base class supports none, so every
            // name is reported.
            foreach (string name in this.GetNames()) {
                if (!SupportedNames.Contains(name)) {
                    invalidnames.Add(name);
                }
            }
            return invalidnames;
        }
        #endregion
    }
}
