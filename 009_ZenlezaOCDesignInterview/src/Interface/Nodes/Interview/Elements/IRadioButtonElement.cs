using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A radio button element; its options (IRadioButtonOption) are its children.
    /// </summary>
    public interface IRadioButtonElement : ISymbolicInputElement, IUsesLabelExtender, IUsesDescriptionExtender
    {
    }
}
