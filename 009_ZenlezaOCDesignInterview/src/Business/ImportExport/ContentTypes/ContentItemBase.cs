using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Zenleza.OC.Design.Interview.Interface.Nodes;


namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    /// <summary>
    /// Base class for content types.
    /// </summary>
    public abstract class ContentItemBase : IContentItem
    {
        #region Content item data members

        /// <summary>
        /// Holds the ContentID for this content item.
        /// </summary>
        protected ContentId _id;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentItemBase"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        protected ContentItemBase( ContentId id )
        {
            // Only this constructor sets the id; the parameterless one leaves it null until
            // Deserialize(id, data) is called.
            this._id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentItemBase"/> class.
        /// </summary>
        protected ContentItemBase()
        {
        }
        #endregion

        #region IContentItem Members

        /// <summary>
        /// Implementation of the IconName propertie defined in EditableContentItem
        /// Contains the name of the icon that will
        /// be used to represent this ContentItem when
        /// it is a child of its parent element.
        /// </summary>
        public virtual string IconName
        {
            // By default the icon name is the content type name, so every item of one type shares
            // one icon.
            get { return TypeId.ContentTypeName; }
        }

        /// <summary>
        /// Occurs when the icon name changes.
        /// </summary>
        public event EventHandler IconNameChanged;

        /// <summary>
        /// Called when [icon name changed].
        /// </summary>
        protected void OnIconNameChanged()
        {
            // Raises the event only when there are subscribers, so a null handler does not throw.
            if (IconNameChanged != null)
                IconNameChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public ContentId Id
        {
            get { return _id; }
        }

        /* Implementation of the ContentItem abstracts */
        /// <summary>
        /// Gets the name.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the type id.
        /// </summary>
        /// <value>The type id.</value>
        public abstract ContentTypeId TypeId { get; }


        /// <summary>
        /// Deserialize the ContentItem
        /// </summary>
        /// <param name="data">The data to deserialize.</param>
        public abstract void Deserialize(Stream data);

        /// <summary>
        /// Deserializes the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        public void Deserialize(ContentId id, Stream data)
        {
            // The id is set before the data is read, so an override of Deserialize can already see
            // the new id.
            _id = id;

            Deserialize(data);
        }

        /// <summary>
        /// Gets the rootnode.
        /// </summary>
        /// <returns></returns>
        public abstract IRootnode GetRootnode();

        /// <summary>
        /// clones the content item
        /// </summary>
        /// <returns>cloned content item</returns>
        public virtual IContentItem Clone()
        {
            // The shallow copy shares reference fields with the original; reading back this item's
            // serialized data gives the clone its own state from that data.
            IContentItem clone = (IContentItem)MemberwiseClone(); 
            clone.Deserialize(Serialize());

            return clone;
        }

        /// <summary>
        /// returns a list of all content item found by to be embedded inside this content item.
        /// </summary>
        /// <param name="targetEnvironment"></param>
        /// <param name="versionProvider"></param>
        /// <returns></returns>
        public virtual List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
        {
            return new List<IContentItem>();
        }
        #endregion

        #region Internal ContentItem methods

        /// <summary>
        /// This method is used by ExportManager to stream the data in the InterviewNode in the export Manager
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="rewind">if set to <c>true</c> [rewind].</param>
        /// <returns></returns>
        protected abstract Stream Serialize(Stream stream, bool rewind);
        #endregion
        #region IContentItem Members

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns></returns>
        public Stream Serialize()
        {
            // Rewinds the new MemoryStream so the caller can read it from the start.
            return Serialize(new MemoryStream(), true);
        }

        /// <summary>
        /// Serializes the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Serialize(Stream stream)
        {
            // The caller's stream is not rewound and stays at the end of the written data.
            Serialize(stream, false);
        }

        /// <summary>
        /// Gets the string attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns></returns>
        protected virtual string GetStringAttribute(string attributeName)
        {
            // The base has no attributes and always returns null; subclasses override this to
            // expose values.
            return null;
        }

        /// <summary>
        /// Analyzes this instance.
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerable<ContentId> Analyze();

        #endregion

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <param name="dom">The dom.</param>
        /// <param name="encoding">The encoding.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="rewind">if set to <c>true</c> [rewind].</param>
        /// <returns></returns>
        protected internal static Stream GetStream(XmlDocument dom, System.Text.Encoding encoding, Stream stream, Boolean rewind)
        {
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Encoding = encoding;
            // CloseOutput false keeps the caller's stream open after the writer is disposed, since
            // the stream is returned to the caller.
            writerSettings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, writerSettings))
            {
                dom.WriteTo(writer);
                if (writer != null)
                    writer.Flush();
                // The position is reset after the flush, so the rewound stream already holds the
                // complete document.
                if (rewind)
                {
                    stream.Position = 0;
                }
                return stream;
            }
        }
        
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // An item made without an id shows as an empty string instead of throwing.
            if(_id == null)
                return "";

            return _id.Name;
        }
    }
}
