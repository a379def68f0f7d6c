using System.Collections;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// A node whose children are laid out on a grid inside its own layout container.
    /// </summary>
    public interface ILayoutableContainer : ILayoutable
    {
        /// <summary>
        /// The container control that hosts the layout elements of the children.
        /// </summary>
        new ILayoutContainer CoreLayoutElement { get; set; }

        /// <summary>
        /// Legacy (pre version 6) layout table.
        /// </summary>
        string BuildTable { get; set; }

        /// <summary>
        /// Layout table with insert tags, written by the layout editor.
        /// </summary>
        string Layout { get; set; }

        int GridSizeX { get; }

        int GridSizeY { get; }

        /// <summary>
        /// Number of grid columns of the container.
        /// </summary>
        int Columns { get; }

        /// <summary>
        /// Row ids (row number to id) taken over from legacy layouts.
        /// </summary>
        IDictionary LegacyIds { get; set; }
    }
}
