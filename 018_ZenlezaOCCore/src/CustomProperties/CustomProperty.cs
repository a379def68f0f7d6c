using System;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    /// <summary>
    /// Wraps one customproperty element. Name and Value are its "name" and "value" attributes;
    /// Xml is the element itself, for properties that keep their data in child nodes.
    /// </summary>
    [Serializable]
    public class CustomProperty
    {
        protected XmlNode _Customproperty;

        /// <summary>
        /// Wraps an existing element. The node may be null, then Name and Value read null.
        /// </summary>
        public CustomProperty(XmlNode content)
        {
            _Customproperty = content;
        }

        /// <summary>
        /// Creates a detached element in a document of its own, to be copied into a collection.
        /// </summary>
        public CustomProperty()
        {
            XmlDocument dom = new XmlDocument();
            _Customproperty = dom.AppendChild(dom.CreateElement("customproperty"));
        }

        public XmlNode Xml
        {
            get { return _Customproperty; }
        }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public virtual string Value
        {
            get { return GetAttribute("value"); }
            set { SetAttribute("value", value); }
        }

        /// <summary>
        /// Returns null when the element or the attribute is missing.
        /// </summary>
        protected string GetAttribute(string name)
        {
            if (_Customproperty == null || _Customproperty.Attributes == null)
            {
                return null;
            }
            XmlAttribute attribute = _Customproperty.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }

        protected void SetAttribute(string name, string value)
        {
            XmlAttribute attribute = _Customproperty.Attributes[name];
            if (attribute == null)
            {
                attribute = _Customproperty.OwnerDocument.CreateAttribute(name);
                _Customproperty.Attributes.Append(attribute);
            }
            attribute.Value = value;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
