using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents a link that the user can click on and transfers
    /// view to a new url.
    /// </summary>
    public interface ILinkElement : IElement, IUsesLabelExtender, IUsesDescriptionExtender, Layout.ILayoutable
    {
        /// <summary>
        /// URL to transport to when the user selects a 
        /// button belonging to this control set.
        /// </summary>
        string LinkURL { get; set; }

        /// <summary>
        /// Specifies if the link should be opened in the browser or not.
        /// </summary>
        LinkOpenMode OpenMode { get; set; }
    }

    /// <summary>
    /// Serializable, and stored designs may hold these members by position. New members should go
    /// at the end, and existing ones should not be reordered.
    /// </summary>
    [System.Serializable]
    public enum LinkOpenMode
    {
        /// <summary>
        /// Open Url in same window
        /// </summary>
        Self,

        /// <summary>
        /// Open Url in a new window
        /// </summary>
        NewWindow,
    }
}
