using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.Design.Interview.Presentation
{
    /// <summary>
    /// The IActionService interface declares common actions for handling interview
    /// engines (i.e. create, add and remove elements).
    /// </summary>
    public interface IActionService
    {
    #region Methods

        /// <summary>
        /// Creates an element with the specified name. The element is
        /// automatically added to the layoutContainer.
        /// </summary>
        /// <param name="coreElementName">Name of the form element.</param>
        /// <param name="layoutContainer">Layout container.</param>
        /// <param name="defaultLayoutStore">Default layout store.</param>
        /// <returns>Layout element.</returns>

        ILayoutElement Create(string coreElementName, ILayoutContainer layoutContainer,
          DefaultLayoutStore defaultLayoutStore);

        /// <summary>
        /// Adds a node to a target layout container.
        /// </summary>
        /// <param name="nodeToAdd">Node to add.</param>
        /// <param name="target">Target.</param>
        /// <param name="nodesIsNew">Nodes is new</param>
        void Add(INode nodeToAdd, INode target, bool nodesIsNew);

        /// <summary>
        /// Removes a collection of nodes from the node model.
        /// </summary>
        /// <param name="nodesToRemove">Nodes to remove.</param>
        void Remove(Business.Services.NodeCollection nodesToRemove);

    #endregion
    }
}
