using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// A link from a workflow item to an item that must be done before it.
    /// </summary>
    public interface IPredecessor : IReferencedObject
    {
        IWorkflowItem Successor { get; }

        IWorkflowItem Predecessor { get; }

        /// <summary>
        /// True when resetting the predecessor also resets the successor.
        /// </summary>
        bool CascadedReset { get; set; }
    }
}
