namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Places the layout elements of a new node in a layout container.
    /// </summary>
    public interface ILayoutPositioner
    {
        /// <summary>
        /// The container the elements are placed in.
        /// </summary>
        ILayoutContainer Container { get; }

        /// <summary>
        /// The last grid row used in the container.
        /// </summary>
        int GetLastRow();

        /// <summary>
        /// Gives the element the bounds of the part, in grid units relative to the first free row.
        /// </summary>
        void Position(ILayoutElement element, InsertTagData part, int firstRow);
    }
}
