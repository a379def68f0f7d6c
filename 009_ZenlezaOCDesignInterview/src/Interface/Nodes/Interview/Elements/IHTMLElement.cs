namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// An element showing HTML.
    /// </summary>
    public interface IHTMLElement : IElement
    {
        string HTML { get; set; }
    }
}
