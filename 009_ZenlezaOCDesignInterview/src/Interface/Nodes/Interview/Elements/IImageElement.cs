using System;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents an image element.
    /// </summary>
    public interface IImageElement : IElement, IUsesLabelExtender, IUsesDescriptionExtender, Layout.ILayoutable
    {
        /// <summary>
        /// URL of the image to display.
        /// </summary>
        string ImageUrl { get; set; }

        /// <summary>
        /// Raised when ImageUrl changes, so listeners can refresh the displayed image. Whether it
        /// also fires when the url comes from a variable depends on the implementation.
        /// </summary>
        event EventHandler ImageURLChanged;

        /// <summary>
        /// Name of the variable that the url value may be retrieved from.
        /// </summary>
        string VariableName { get; set; }

        /// <summary>
        /// Indicates that the url value should be retrieved from a user variable with name VariableName.
        /// </summary>
        bool GetUserVariable { get; set; }

        /// <summary>
        /// Indicates that the url value should be retrieved from a project variable with name VariableName.
        /// </summary>
        bool GetProjectVariable { get; set; }
    }
}
