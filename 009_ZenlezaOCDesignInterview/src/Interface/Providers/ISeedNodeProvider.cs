using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Interface.Providers
{
    /// <summary>
    /// Provides the concept of a root node.
    /// </summary>
    public interface ISeedNodeProvider
    {
        /// <summary>
        /// The root node from which the tree is reached.
        /// </summary>
        INode Seed
        {
            get;
        }

    }
}
