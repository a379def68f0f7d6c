/*
 * Content item for one export definition, stored as a formdata XML element. Its name, type and an
 * optional questionnaireUid are attributes, and the definition is the element's text. Serialize
 * writes that element and Deserialize reads it back, taking the id from the caller or, if none is
 * set, deriving it from the name. The item refers to no other content items and has no embedded
 * items, and Clone gives a copy with its own id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// A data export definition for the export server: its name, its export type (see
    /// FormdataTypeNames) and the definition document. Stored as one XML element holding the data
    /// as text.
    /// </summary>
    public class FormdataDefinition : IContentItem, IFormdata
    {
        private const string RootElementName = "formdata";

        /// <summary>
        /// Null after the parameterless constructor until Deserialize sets it.
        /// </summary>
        private ContentId _id;

        public FormdataDefinition()
        {
        }

        public FormdataDefinition(string name, string type, string data, ContentId id)
        {
            _id = id;
            Name = name;
            Type = type;
            Data = data;
        }

        private string _name;

        /// <summary>
        /// Settable: the export connector builds definitions that carry only a name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ContentId Id
        {
            get { return _id; }
        }

        public string Type { get; set; }

        public string Data { get; set; }

        public string QuestionnaireUid { get; set; }

        /// <summary>
        /// Always the form data content type, whatever Type holds.
        /// </summary>
        public ContentTypeId TypeId
        {
            get { return ContentTypeIds.Formdata; }
        }

        public IEnumerable<ContentId> Analyze()
        {
            // Returns an empty array because a definition depends on no other content item.
            return new ContentId[0];
        }

        public IRootnode GetRootnode()
        {
            return null;
        }

        public void Deserialize(Stream data)
        {
            var dom = new XmlDocument();
            dom.Load(data);
            XmlElement root = dom.DocumentElement;
            // Any other root element name fails with FormatException before any field is changed.
            if (root == null || root.Name != RootElementName)
            {
                throw new FormatException("The stream holds no form data definition.");
            }
            // GetAttribute returns an empty string, not null, for a missing name or type.
            _name = root.GetAttribute("name");
            Type = root.GetAttribute("type");
            // HasAttribute keeps a missing uid as null, so it stays absent when the item is
            // serialized again.
            QuestionnaireUid = root.HasAttribute("questionnaireUid") ? root.GetAttribute("questionnaireUid") : null;
            // InnerText returns all text under the root, which is the data that Serialize wrote.
            Data = root.InnerText;
            // An id that is already set is kept; only a missing one is built from the name, and an
            // empty name gives an id with an empty name.
            if (_id == null)
            {
                _id = new ContentId(_name, TypeId);
            }
        }

        public void Deserialize(ContentId id, Stream data)
        {
            // The id is set first, so Deserialize(Stream) does not derive one from the name.
            _id = id;
            Deserialize(data);
        }

        public IContentItem Clone()
        {
            // The strings are shared, which is harmless because strings are immutable; the id is
            // replaced with a new ContentId built from the old one.
            var clone = (FormdataDefinition)MemberwiseClone();
            if (_id != null)
            {
                clone._id = new ContentId(_id);
            }
            return clone;
        }

        public List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
        {
            return new List<IContentItem>();
        }

        public Stream Serialize()
        {
            // This overload writes to a new MemoryStream with rewind set, while the stream
            // overload writes into the caller's stream with rewind off.
            return Serialize(new MemoryStream(), true);
        }

        public void Serialize(Stream stream)
        {
            Serialize(stream, false);
        }

        public override string ToString()
        {
            // An unnamed definition is shown as empty text.
            return _name ?? string.Empty;
        }

        private Stream Serialize(Stream stream, bool rewind)
        {
            var dom = new XmlDocument();
            XmlElement root = dom.CreateElement(RootElementName);
            dom.AppendChild(root);
            // A null name or type is written as an empty attribute, so it reads back as an empty
            // string, not null.
            root.SetAttribute("name", _name ?? string.Empty);
            root.SetAttribute("type", Type ?? string.Empty);
            if (QuestionnaireUid != null)
            {
                root.SetAttribute("questionnaireUid", QuestionnaireUid);
            }
            // The data goes in as a single text node, so any markup in it is escaped rather than
            // nested as elements.
            root.AppendChild(dom.CreateTextNode(Data ?? string.Empty));
            return ContentItemBase.GetStream(dom, Encoding.UTF8, stream, rewind);
        }
    }
}
