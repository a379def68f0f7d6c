/*
 * Holds one repository file's raw bytes as a content item. The item is serialized as a single
 * record of name, byte count and bytes, and Deserialize reads that record back in the same order,
 * so the two methods must keep one layout. For names ending in .xslt, Analyze parses the bytes as
 * XML and yields a content id for each xsl:include, resolved against the file's own directory.
 * Name is taken from the content id, so it is null until an id exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    public sealed class FileRepositoryContentItem : ContentItemBase
    {
        /// <summary>
        /// Raw file contents, set either by the id-and-data constructor or by Deserialize;
        /// GetFileData returns this array itself.
        /// </summary>
        private byte[] _data;

        public FileRepositoryContentItem()
        {
        }

        public override string Name
        {
            get
            {
                if (Id == null)
                {
                    return null;
                }
                return Id.Name;
            }
        }

        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.FileRepositoryFile; }
        }

        /// <summary>
        /// Writes the record at the stream's current position; with rewind the position is reset to
        /// 0 so the caller can read it from the start, which requires a seekable stream.
        /// </summary>
        protected override System.IO.Stream Serialize(Stream stream, bool rewind)
        {
            byte[] data = PrependNameAndLengthInfoToDataBytes();

            stream.Write(data, 0, data.Length);
            if (rewind)
            {
                stream.Position = 0;
            }

            return stream;
        }

        /// <summary>
        /// BinaryWriter writes the string as a 7-bit-encoded length followed by UTF-8 bytes, then a
        /// 4-byte Int32 count, then the data; e.g. name "a.xslt" with 3 data bytes gives 1 + 6 + 4
        /// + 3 = 14 bytes.
        /// </summary>
        private byte[] PrependNameAndLengthInfoToDataBytes()
        {
            var ms = new MemoryStream();

            byte[] bytes;

            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(Name);
                bw.Write(_data.Length);
                bw.Write(_data);
                bw.Flush();
                bytes = ms.ToArray();
            }

            return bytes;
        }

        public override IEnumerable<ContentId> Analyze()
        {
            // The ToLower makes the extension check case-insensitive, and any other extension
            // yields nothing. For example, a name of "styles\sub\main.xslt" gives the directory
            // prefix "styles/sub/", so an include of "common.xslt" becomes
            // "styles/sub/common.xslt".
            if (Path.GetExtension(Name).ToLower() == ".xslt")
            {
                // Get the path of the xslt relative the root.
                string path = Path.GetDirectoryName(Name).TrimEnd(new [] {'/', '\\'}).Replace("\\", "/") + "/";

                // Read the xslt file into an xml doc to get the includes.
                var reader = XmlReader.Create(new MemoryStream(_data));
                var doc = new XmlDocument();
                doc.Load(reader);

                // Select the include nodes that have href attributes.
                var nsManager = new XmlNamespaceManager(doc.NameTable);
                // Binding the prefix to the XSLT namespace URI matches include elements whatever
                // prefix the file itself uses.
                nsManager.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");
                // The "//" searches the whole document, but only xsl:include elements are matched;
                // xsl:import elements are not.
                XmlNodeList includeNodes = doc.SelectNodes("//xsl:include", nsManager);

                if (includeNodes != null)
                {
                    foreach (XmlNode node in includeNodes)
                    {
                        // Add a new content id with the full name.
                        yield return new ContentId(path + node.Attributes["href"].Value, ContentTypeIds.FileRepositoryFile);
                    }
                }
            }
        }

        /// <summary>
        /// Reads string, Int32 and bytes in the order Serialize writes them; the reader is not
        /// disposed, so the caller's stream stays open.
        /// </summary>
        public override void Deserialize(Stream s)
        {
            var reader = new BinaryReader(s);

            string name = reader.ReadString();
            int length = reader.ReadInt32();
            byte[] data = reader.ReadBytes(length);

            _data = data;
            _id = new ContentId(name, ContentTypeIds.FileRepositoryFile, _id);
        }

        public override IRootnode GetRootnode()
        {
            // This content type has no root node, so any call throws.
            throw new NotSupportedException();
        }

        public FileRepositoryContentItem(ContentId id, byte[] data)
            : base(id)
        {
            _data = data;
        }

        public byte[] GetFileData()
        {
            return _data;
        }
    }
}
