namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Marks the outermost layout container (the page).
    /// </summary>
    public interface ILayoutRoot : ILayoutContainer
    {
    }
}
