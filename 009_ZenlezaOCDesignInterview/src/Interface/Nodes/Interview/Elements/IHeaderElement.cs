namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A header text.
    /// </summary>
    public interface IHeaderElement : IElement
    {
    }
}
