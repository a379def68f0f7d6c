/*
 * Wraps a map element that links a question name to a field, reading and writing its display, text
 * and values attributes in place on the node. It either wraps an existing node or builds a new
 * element through the virtual CreateNew, which subclasses override to change which attributes the
 * element gets; the new element is not inserted into the document here.
 */
using System;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    public class Map
    {
        private readonly XmlDocument _dom;
        private readonly XmlNode _node;

        internal Map(XmlNode node)
        {
            _node = node;
            // A node with no owner document is the XmlDocument itself.
            _dom = node.OwnerDocument == null ? (XmlDocument)node : node.OwnerDocument;
        }

        internal Map(XmlDocument dom) : this(dom, null, null)
        {
        }

        internal Map(XmlDocument dom, string questionname, string field)
        {
            // _dom has to be set before CreateNew runs, since CreateNew and its overrides create
            // the element from it.
            _dom = dom;
            _node = CreateNew(questionname, field);
        }

        internal Map(XmlDocument dom, string questionname, string field, string answer, string values)
        {
            _dom = dom;
            _node = CreateNew(questionname, field, answer, values);
        }

        protected internal XmlDocument Dom
        {
            get { return _dom; }
        }

        public virtual string QuestionName
        {
            get { return GetAttribute(_node, "questionname"); }
            set { SetAttribute(_node, "questionname", value); }
        }

        public virtual string Field
        {
            get { return GetAttribute(_node, "field"); }
            set { SetAttribute(_node, "field", value); }
        }

        public bool Display
        {
            // Only the exact text "false" reads as hidden; a missing attribute or "False" reads as
            // shown.
            get { return GetAttribute(Node, "display") != false.ToString().ToLower(); }
            set { SetAttribute(Node, "display", value.ToString().ToLower()); }
        }

        public string Text
        {
            get { return GetAttribute(Node, "text"); }
            set { SetAttribute(Node, "text", value); }
        }

        public string Values
        {
            get { return GetAttribute(Node, "values"); }
            set { SetAttribute(Node, "values", value); }
        }

        internal XmlNode Node
        {
            get { return _node; }
        }

        protected virtual XmlNode CreateNew(string questionname, string field)
        {
            XmlElement node = _dom.CreateElement("map");
            SetAttribute(node, "questionname", questionname);
            SetAttribute(node, "field", field);
            // New maps built from a question name and field start with empty answer and values
            // attributes.
            SetAttribute(node, "answer", string.Empty);
            SetAttribute(node, "values", string.Empty);
            return node;
        }

        protected virtual XmlNode CreateNew(string questionname, string field, string answer, string values)
        {
            XmlElement node = _dom.CreateElement("map");
            SetAttribute(node, "questionname", questionname);
            SetAttribute(node, "field", field);
            SetAttribute(node, "answer", answer);
            SetAttribute(node, "values", values);
            return node;
        }

        protected string GetAttribute(XmlNode node, string name)
        {
            // A missing attribute yields null rather than an empty string.
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                return null;
            }

            return attribute.Value;
        }

        protected void SetAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute attribute = null;
            if (node.Attributes != null)
                attribute = node.Attributes[name];
            if (attribute == null)
            {
                // Missing attributes are created through the map's document and appended, so
                // setters also work on elements that lack them.
                node.Attributes.Append(attribute = _dom.CreateAttribute(name));
            }
            attribute.Value = value;
        }
    }
}
