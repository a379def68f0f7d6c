namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// The layout element that shows the node itself, as opposed to an extender (label,
    /// description, selector).
    /// </summary>
    public interface ILayoutElementCore : ILayoutElement
    {
    }
}
