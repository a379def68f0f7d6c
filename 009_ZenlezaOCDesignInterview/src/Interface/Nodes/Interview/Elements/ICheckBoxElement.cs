using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A check box.
    /// </summary>
    public interface ICheckBoxElement : ISymbolicInputElement, IUsesLabelExtender, IUsesDescriptionExtender
    {
    }
}
