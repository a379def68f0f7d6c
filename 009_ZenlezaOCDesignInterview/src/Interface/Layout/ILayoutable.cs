using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// A node that is shown in the graphical layout through one or more layout elements.
    /// </summary>
    public interface ILayoutable : INode
    {
        /// <summary>
        /// The layout element that shows the node itself (the "field" part).
        /// </summary>
        ILayoutElementCore CoreLayoutElement { get; set; }

        /// <summary>
        /// All layout elements of the node, the core element first.
        /// </summary>
        ILayoutElement[] GetLayoutElements();

        /// <summary>
        /// Replaces the layout by the default layout of the node, placed through the positioner.
        /// </summary>
        void ResetLayout(ILayoutPositioner positioner, DefaultLayoutStore defaultLayout);
    }
}
