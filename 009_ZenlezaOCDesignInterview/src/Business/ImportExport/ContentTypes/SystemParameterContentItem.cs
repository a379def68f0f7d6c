/*
 * Wraps one system parameter (a name, a value and an optional description) as an import/export
 * content item and converts it to and from a small XML document whose SystemParameter root holds
 * Name, Value and Description children. An item is either built from values, with the name forming
 * its content id, or built empty and then filled by Deserialize, which reads and checks the XML
 * and rebuilds the id. Serialize builds the XML from the fields and passes it to the base
 * GetStream as UTF-8. The item reports no dependencies and no rootnode.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Zenleza.OC.Design.Interview.Interface.Nodes;

#endregion

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    /// <summary>
    /// A content item that wrapps an <see cref="ISystemParameter" />.
    /// </summary>
    public sealed class SystemParameterContentItem : ContentItemBase
    {
        #region Fields

        /// <summary>
        /// Set by the value constructors or by Deserialize. They stay null on a parameterless
        /// instance until Deserialize runs.
        /// </summary>
        private string _name;
        private string _value;
        private string _description;

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="SystemParameterContentItem" />.
        /// </summary>
        public SystemParameterContentItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SystemParameterContentItem" />.
        /// </summary>
        public SystemParameterContentItem(string name, string value, string description)
            : base(new ContentId(name, ContentTypeIds.SystemParameter))
        {
            // The name is also used for the content id passed to the base constructor, so the id
            // and Name agree from the start.
            _name = name;
            _value = value;
            _description = description;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SystemParameterContentItem" />.
        /// </summary>
        public SystemParameterContentItem(string name, string value)
            : this(name, value, null)
        {
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets the type id.
        /// </summary>
        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.SystemParameter; }
        }

        /// <summary>
        /// Analyzes the item for dependencies.
        /// </summary>
        public override IEnumerable<ContentId> Analyze()
        {
            // A system parameter refers to no other content, so the dependency list is always
            // empty.
            return new ContentId[] {};
        }

        /// <summary>
        /// Deserializes the stream.
        /// </summary>
        public override void Deserialize(Stream data)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, the loader does not fetch external DTDs or entities that the
            // incoming XML refers to.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(data);

            // /SystemParameter/Name
            XmlNode name = xmlDocument.SelectSingleNode("/SystemParameter/Name");

            // /SystemParameter/Value
            XmlNode value = xmlDocument.SelectSingleNode("/SystemParameter/Value");

            // /SystemParameter/Description
            XmlNode description = xmlDocument.SelectSingleNode("/SystemParameter/Description");

            // A missing Name element and an empty one, such as <Name/>, are rejected alike.
            // Nothing is assigned to the fields before both checks pass.
            if (name == null || name.InnerText == "")
            {
                throw new Exception("The node /SystemParameter/Name was either not found or empty");
            }

            // Value follows the same rule as Name: it must be present and non-empty.
            if (value == null || value.InnerText == "")
            {
                throw new Exception("The node /SystemParameter/Value was either not found or empty");
            }

            _name = name.InnerText;
            _value = value.InnerText;

            // A missing or empty Description element is stored as null, matching the two-argument
            // constructor, which passes null.
            if (description == null || description.InnerText == "")
            {
                _description = null;
            }
            else
            {
                _description = description.InnerText;
            }

            // The id is rebuilt from the parsed name because a parameterless instance has no id
            // until now. For example, a document with <Name>Timeout</Name> yields the id built
            // from "Timeout" and the SystemParameter type.
            _id = new ContentId(_name, ContentTypeIds.SystemParameter);
        }

        #region IContentItem Members

        /// <summary>
        /// Gets the rootnode that was the dependency of this item, otherwise null.
        /// </summary>
        public override IRootnode GetRootnode()
        {
            // This item is never tied to a rootnode.
            return null;
        }

        #endregion

        /// <summary>
        /// Serializes the item to the parameter stream.
        /// </summary>
        protected override Stream Serialize(Stream stream, bool rewind)
        {
            // Building the XML checks the fields. An instance that was constructed empty and never
            // deserialized has a null name and fails here.
            XmlDocument doc = CreateXmlDocument(_name, _value, _description);
            return GetStream(doc, Encoding.UTF8, stream, rewind);
        }

        #region Private Methods

        /// <summary>
        /// Throws ArgumentNullException for empty strings as well as null, so a name of "" is
        /// rejected just as null is.
        /// </summary>
        private static XmlDocument CreateXmlDocument(string name, string value, string description)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "name cannot be null or empty");
            }
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value", "value cannot be null or empty");
            }

            XmlDocument doc = new XmlDocument();

            XmlElement systemParameter = doc.CreateElement("SystemParameter");
            doc.AppendChild(systemParameter);

            // create node /SystemParameter/Name
            XmlElement nameNode = doc.CreateElement("Name");
            // Setting InnerText escapes markup characters, so a value such as "a<b" is stored as
            // text rather than parsed as an element.
            nameNode.InnerText = name;
            systemParameter.AppendChild(nameNode);

            // create node /SystemParameter/Value
            XmlElement valueNode = doc.CreateElement("Value");
            valueNode.InnerText = value;
            systemParameter.AppendChild(valueNode);

            // create node /SystemParameter/Description
            if (!string.IsNullOrEmpty(value))
            {
                XmlElement descriptionNode = doc.CreateElement("Description");
                descriptionNode.InnerText = description;
                systemParameter.AppendChild(descriptionNode);
            }

            // The returned document has no XML declaration. The encoding is chosen later by the
            // caller's GetStream call.
            return doc;
        }

        #endregion
    }
}
