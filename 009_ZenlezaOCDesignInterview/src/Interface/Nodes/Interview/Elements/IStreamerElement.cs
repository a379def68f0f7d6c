namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents an element that streams data elements as XML to a file.
    /// </summary>
    public interface IStreamerElement : IElement, Layout.ILayoutable
    {
        /// <summary>
        /// Indicates if the element should render a button that lets the user continue or not.
        /// </summary>
        bool AllowContinue { get; set; }

        /// <summary>
        /// A name of an export file.
        /// </summary>
        string ExportName { get; set; }

        /// <summary>
        /// Name of the variable that holds the export name.
        /// </summary>
        string ExportNameVariableName { get; set; }

        /// <summary>
        /// Indicates that the streamer element should show the default text or not.
        /// </summary>
        bool UseDefaultText { get; set; }
    }
}
