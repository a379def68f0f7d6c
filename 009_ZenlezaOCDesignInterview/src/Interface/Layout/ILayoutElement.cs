using System;
using System.ComponentModel;
using System.Xml;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// A designer component that shows (a part of) a layoutable node.
    /// </summary>
    public interface ILayoutElement : IComponent, ICloneable, IPropertyDisplayableObject
    {
        /// <summary>
        /// The node shown by this element.
        /// </summary>
        ILayoutable BaseElement { get; }

        /// <summary>
        /// Binds the element to a node.
        /// </summary>
        void Initialize(ILayoutable element);

        /// <summary>
        /// Creates a copy bound to another node.
        /// </summary>
        ILayoutElement Clone(ILayoutable baseElement);

        new ILayoutElement Clone();

        /// <summary>
        /// Removes the link from the node back to this element.
        /// </summary>
        void Remove();

        event EventHandler Changed;

        /// <summary>
        /// Creates the insert tag of this element for the layout table; null when unbound.
        /// </summary>
        XmlNode GetLayout(XmlNode parentNode);
    }
}
