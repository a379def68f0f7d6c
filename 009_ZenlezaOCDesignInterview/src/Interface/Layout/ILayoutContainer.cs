namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// A core layout element that holds the layout elements of the children of its node.
    /// </summary>
    public interface ILayoutContainer : ILayoutElementCore
    {
        new ILayoutableContainer BaseElement { get; }

        void Initialize(ILayoutableContainer element);

        int GridSizeX { get; }

        int GridSizeY { get; }

        /// <summary>
        /// The last grid row used by the elements in the container.
        /// </summary>
        int GetLastRow();

        /// <summary>
        /// Places new layout elements below the ones in this container.
        /// </summary>
        ILayoutPositioner GetLayoutPositioner();

        void Add(ILayoutElement item);
    }
}
