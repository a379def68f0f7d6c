using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.Design.Interview.Interface
{
    /// <summary>
    /// A group of elements laid out in its own grid.
    /// </summary>
    public interface IGroup : ILayoutableContainer
    {
        string Styles { get; set; }

        bool ShowBorder { get; set; }

        string ShowOnlyWhen { get; set; }
    }
}
