using System;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// A layout element that shows an extra part of a node (label, description, selector).
    /// </summary>
    public interface ILayoutExtenderElement : ILayoutElement
    {
        /// <summary>
        /// The property object shown for the extender (an ILayoutElementExtenderProperties).
        /// </summary>
        object ExtenderProperties { get; set; }

        /// <summary>
        /// The IUses...Extender interface a node implements to carry this extender.
        /// </summary>
        Type GetUsesType();

        /// <summary>
        /// The part name written in the insert tag ("text", "description", "selector").
        /// </summary>
        string LayoutPart { get; }

        object Accept(ILayoutExtenderElementVisitor visitor, params object[] parameters);
    }
}
