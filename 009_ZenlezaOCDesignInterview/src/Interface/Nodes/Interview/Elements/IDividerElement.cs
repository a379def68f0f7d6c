namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A divider line.
    /// </summary>
    public interface IDividerElement : IElement
    {
    }
}
