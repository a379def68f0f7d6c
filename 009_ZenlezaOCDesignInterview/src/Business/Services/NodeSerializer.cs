/*
 * Converts a single node or a node collection into an in-memory binary stream and back, using one
 * formatter created in the constructor. Each Serialize call returns a fresh stream that is already
 * rewound.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    public class NodeSerializer
    {
        public NodeSerializer()
        {
            Formatter = CreateFormatter();
        }

        private IFormatter Formatter { get; set; }

        public Stream Serialize(INode node)
        {
            var xmlStream = new MemoryStream();
            Formatter.Serialize(xmlStream, node);
            // Rewinding to the start means the returned stream can be passed straight to a
            // DeSerialize method without seeking.
            xmlStream.Position = 0;
            return xmlStream;
        }

        public Stream Serialize(NodeCollection nodes)
        {
            var xmlStream = new MemoryStream();
            Formatter.Serialize(xmlStream, nodes);
            xmlStream.Position = 0;
            return xmlStream;
        }

        public INode DeSerializeNode(Stream stream)
        {
           // The as cast yields null, rather than throwing, when the stream holds something other
           // than an INode.
           return Formatter.Deserialize(stream) as INode;
        }

        public NodeCollection DeSerializeCollection(Stream stream)
        {
            return Formatter.Deserialize(stream) as NodeCollection;
        }

        public static IFormatter CreateFormatter()
        {
            return new BinaryFormatter();
        }
    }
}
