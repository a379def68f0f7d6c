using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A drop-down list of options.
    /// </summary>
    public interface IDropDownElement : ISymbolicInputElement, IUsesLabelExtender, IUsesDescriptionExtender
    {
        /// <summary>
        /// Text shown while no option is chosen.
        /// </summary>
        string DefaultText { get; set; }
    }
}
