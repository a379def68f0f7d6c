/*
 * Exposes a group's custom properties as typed C# properties and keeps every value in the XML
 * behind each named property. Some properties hold raw XML markup inside the property's node
 * (buildtable, layout), while others hold a plain string value (group, showborder, styles).
 * GroupElementCollection wraps the GroupInformation node and reads, adds and removes its child
 * "element" nodes by their "name" attribute. Every change goes straight into that node, and a
 * fresh wrapper is built on each read, so no state is cached between calls.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;

namespace Zenleza.OC.Design.Common.CustomProperties
{
    [Serializable]
    public class GroupCustomProperties : CustomProperties
    {
        public GroupCustomProperties(string Definition) : base(Definition)
        {
        }

        public GroupCustomProperties(CustomProperties Definition) : base(Definition)
        {
        }

        public GroupCustomProperties()
        {
        }

        protected GroupCustomProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string BuildTable
        {
            // Only the read side swaps the literal token "nonBreakingSpace" for the entity
            // "&#160;". The setter stores the value as given, so it does not convert back.
            get { return GetCustomProperty("buildtable").Xml.InnerXml.Replace("nonBreakingSpace", "&#160;"); }
            set
            {
                XmlNode xml = GetCustomProperty("buildtable").Xml;
                // A null value clears the node's content. A non-null value is parsed as an XML
                // fragment by InnerXml, so malformed markup throws XmlException.
                xml.InnerXml = value == null ? "" : value;
            }
        }

        public string Layout
        {
            get { return GetCustomProperty("layout").Xml.InnerXml; }
            set
            {
                XmlNode xml = GetCustomProperty("layout").Xml;
                // Same rule as BuildTable: null empties the layout node, and anything else must
                // parse as XML.
                xml.InnerXml = value == null ? "" : value;
            }
        }

        public string Group
        {
            get { return GetCustomProperty("group").Value; }
            set { GetCustomProperty("group").Value = value; }
        }

        /// <summary>
        /// Hides the inherited Scripts with a member that reads and writes base.Scripts unchanged.
        /// </summary>
        public new string Scripts
        {
            get { return base.Scripts; }
            set { base.Scripts = value; }
        }

        public bool ShowBorder
        {
            // Compares case-sensitively against "true", so a stored "True", any other text or null
            // all read as false. The setter always writes lowercase "true" or "false".
            get { return Boolean.TrueString.ToLower() == GetCustomProperty("showborder").Value; }
            set { GetCustomProperty("showborder").Value = value.ToString().ToLower(); }
        }

        public string Styles
        {
            get
            {
                // Maps a missing value to "" so callers never get null. The setter, however,
                // stores null as given.
                if (GetCustomProperty("styles").Value == null)
                {
                    return "";
                }
                return GetCustomProperty("styles").Value;
            }
            set { GetCustomProperty("styles").Value = value; }
        }

        public GroupElementCollection GroupInformation
        {
            // Each access wraps the same GroupInformation node again, so edits made through any
            // wrapper show up in all of them.
            get { return new GroupElementCollection(GetCustomProperty("GroupInformation").Xml); }
        }
    }

    public class GroupElementCollection : IEnumerable
    {
        private readonly XmlDocument _dom;
        private readonly XmlNode _groupInformationNode;

        public GroupElementCollection(XmlNode groupInformation)
        {
            _groupInformationNode = groupInformation;
            // OwnerDocument is null only when the node is itself an XmlDocument. In that case the
            // node serves as its own factory for new elements.
            _dom = _groupInformationNode.OwnerDocument ?? (XmlDocument) _groupInformationNode;
        }

        public IEnumerator GetEnumerator()
        {
            ArrayList al = new ArrayList();
            // Only direct "element" children count, and those without a name attribute are
            // skipped. For example, <element name="a"/><element/><element name="b"/> yields "a",
            // "b". The names are copied into a list, so the XML can change during enumeration.
            foreach (XmlNode elementNode in _groupInformationNode.SelectNodes("element"))
            {
                if (elementNode.Attributes["name"] != null)
                {
                    al.Add(elementNode.Attributes["name"].Value);
                }
            }
            return al.GetEnumerator();
        }

        public void Add(string name)
        {
            // No duplicate check is made: adding "a" twice creates two element nodes.
            XmlElement elementNode = _dom.CreateElement("element");
            XmlAttribute nameAttribute = _dom.CreateAttribute("name");
            nameAttribute.Value = name;
            elementNode.Attributes.Append(nameAttribute);
            _groupInformationNode.AppendChild(elementNode);
        }

        public void Remove(string name)
        {
            XmlNode elementNode = null;
            foreach (XmlNode candidate in _groupInformationNode.SelectNodes("element"))
            {
                // Only the first matching element is removed, and a name with no match leaves the
                // node unchanged.
                if (candidate.Attributes["name"] != null && candidate.Attributes["name"].Value == name)
                {
                    elementNode = candidate;
                    break;
                }
            }
            if (elementNode != null)
            {
                _groupInformationNode.RemoveChild(elementNode);
            }
        }
    }
}
