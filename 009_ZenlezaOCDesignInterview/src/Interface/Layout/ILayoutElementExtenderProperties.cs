namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Property object of an extender element.
    /// </summary>
    public interface ILayoutElementExtenderProperties
    {
        ILayoutExtenderElement Parent { get; }
    }
}
