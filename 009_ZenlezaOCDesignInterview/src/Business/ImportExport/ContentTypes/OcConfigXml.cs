/*
 * Holds one server configuration as an XML node together with its ContentId, and converts it to
 * and from a byte stream for import and export. Deserialize parses a stream into an XmlDocument
 * and keeps its root element, and Serialize writes that element back as UTF-8 XML. The item
 * reports no dependencies, no embedded items and no node tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    public class OcConfigXml : IContentItem
    {
        #region Variables

        private ContentId _id;
        /// <summary>
        /// Null until set through the internal constructor, the ConfigXml setter or Deserialize;
        /// while it is null, Serialize writes nothing.
        /// </summary>
        private XmlNode _configXml;

        #endregion

        #region Constructors

        public OcConfigXml()
        {
            _id = new ContentId(null, _id);
        }

        internal OcConfigXml(ContentId id, XmlNode configXml)
        {
            _id = id;
            _configXml = configXml;
        }
        #endregion

        #region Private Constructors
        private OcConfigXml(ContentId id)
        {
            _id = id;
        }
        #endregion

        #region Implementation of IContentItem

        public string Name
        {
            get { return _id.Name; }
        }

        public ContentTypeId TypeId
        {
            get { return ContentTypeIds.OcConfigXml; }
        }

        public ContentId Id
        {
            get { return _id; }
        }

        public XmlNode ConfigXml
        {
            get { return _configXml; }
            set { _configXml = value; }
        }

        public IEnumerable<ContentId> Analyze()
        {
            yield break;
        }


        public virtual Stream Serialize()
        {
            var memoryStream = new MemoryStream();
            Serialize(memoryStream);
            return memoryStream;
        }

        public void Serialize(Stream stream)
        {
            if (_configXml != null)
            {
                var memoryStream = new MemoryStream();
                // The node is written to a separate buffer first. GetBuffer may be longer than the
                // data, so only Length bytes are copied into the caller's stream.
                using (var writer = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    _configXml.WriteTo(writer);
                    writer.Flush();
                    stream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
                }
            }
        }

        public void Deserialize(Stream data)
        {
            var doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the document are not
            // fetched while loading.
            doc.XmlResolver = null;
            doc.Load(data);
            // Only the root element is kept, so the XML declaration and any comments or processing
            // instructions outside it are dropped.
            _configXml = doc.DocumentElement;
        }

        public void Deserialize(ContentId id, Stream data)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (id.TypeId != TypeId)
            {
                throw new ArgumentException(string.Format("id.TypeId must be {0}", TypeId));
            }
            // The id is replaced only after loading succeeds, so a parse error leaves the previous
            // id in place.
            Deserialize(data);
            _id = id;
        }

        /// <summary>
        /// Copies the id through the ContentId constructor and deep-clones the node, so edits to
        /// the clone's XML never reach this item.
        /// </summary>
        public IContentItem Clone()
        {
            // XmlDocument is mutable so we need to clone it
           if (_configXml == null)
           {
             return new OcConfigXml(new ContentId(Id));
           }
           return new OcConfigXml(new ContentId(Id), _configXml.CloneNode(true));
        }

        public List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
        {
            return new List<IContentItem>();
        }

    
        public IRootnode GetRootnode()
        {
            return null;
        }
        #endregion

        public override string ToString()
        {
            if (_id == null)
            {
                return "";
            }
            else
            {
                return _id.Name;
            }
        }
    }
}
