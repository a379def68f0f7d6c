namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A button element.
    /// </summary>
    public interface IButtonElement : IElement
    {
    }
}
