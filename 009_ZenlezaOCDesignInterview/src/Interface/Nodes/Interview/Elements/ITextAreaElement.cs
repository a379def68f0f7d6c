namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents a Text Input element with multiple lines
    /// </summary>
    public interface ITextAreaElement : ITextInputElement, Layout.ILayoutable
    {
        /// <summary>
        /// Maximum allowed character count in the element.
        /// </summary>
        int MaxLength { get; set; }

        /// <summary>
        /// Indicates if the number of charaters that the user has entered
        /// should be shown or not.
        /// </summary>
        bool ShowCharacterCount { get; set; }
    }
}
