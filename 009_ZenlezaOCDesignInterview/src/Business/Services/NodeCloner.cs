using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Deep copies of nodes, made by serializing and deserializing them. A copy has no parent and
    /// keeps the ids of the original.
    /// </summary>
    public static class NodeCloner
    {
        public static INode Clone(INode node)
        {
            var serializer = new NodeSerializer();
            using (var stream = serializer.Serialize(node))
            {
                stream.Position = 0;
                return serializer.DeSerializeNode(stream);
            }
        }

        /// <summary>
        /// The nodes are copied in one graph, so references between them point to the copies.
        /// </summary>
        public static NodeCollection Clone(NodeCollection nodes)
        {
            var serializer = new NodeSerializer();
            using (var stream = serializer.Serialize(nodes))
            {
                stream.Position = 0;
                return serializer.DeSerializeCollection(stream);
            }
        }
    }
}
