using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A help icon whose text is the description of the element.
    /// </summary>
    public interface IHelpTextElement : IElement, IUsesDescriptionExtender
    {
    }
}
