using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// General interface that all text input elements implements.
    /// </summary>
    public interface ITextInputElement : IInputElement, IUsesLabelExtender, IUsesDescriptionExtender, Layout.ILayoutable
    {
        /// <summary>
        /// Default text that should be shown in the text area.
        /// </summary>
        string DefaultValue { get; set; }

        /// <summary>
        /// Specifies if the user is required to enter valid value in the element or not.
        /// </summary>
        RequiredChoices Required { get; set; }
    }

    /// <summary>
    /// Defines whether an element requires a value.
    /// </summary>
    [System.Serializable]
    public enum RequiredChoices
    {
        /// <summary>
        /// A value is not required.
        /// </summary>
        NotRequired,

        /// <summary>
        /// A value is required.
        /// </summary>
        Required,

        /// <summary>
        /// A value is required depending on a condition.
        /// </summary>
        ConditionalRequired
    }
}
