using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    /// <summary>
    /// Walks a node tree. Each sequence is evaluated lazily over the tree as it is when enumerated.
    /// </summary>
    public static class EnumeratorFactory
    {
        /// <summary>
        /// The node, then the subtree of each child in order.
        /// </summary>
        public static IEnumerable<INode> CreatePreorderEnumerator(INode node)
        {
            yield return node;
            foreach (INode child in node.Children)
            {
                foreach (INode descendant in CreatePreorderEnumerator(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The subtree of each child in order, then the node.
        /// </summary>
        public static IEnumerable<INode> CreatePostorderEnumerator(INode node)
        {
            foreach (INode child in node.Children)
            {
                foreach (INode descendant in CreatePostorderEnumerator(child))
                {
                    yield return descendant;
                }
            }
            yield return node;
        }
    }
}
