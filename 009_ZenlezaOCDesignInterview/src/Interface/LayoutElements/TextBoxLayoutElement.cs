/*
 * Layout element for a single-line text box. Everything except cloning comes from
 * TextInputLayoutElementBase, and both Clone overloads build the copy through the protected
 * constructor, which passes the text box element and the source element to the base copy
 * constructor.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Interview.Interface.Layout;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

    /// <summary>
    /// Shows a single-line text box element.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class TextBoxLayoutElement : TextInputLayoutElementBase
    {
        public TextBoxLayoutElement()
        {
        }

        public TextBoxLayoutElement(ITextBoxElement element)
            : base(element)
        {
        }

        protected TextBoxLayoutElement(ITextBoxElement element, TextBoxLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            // A base element that is not an ITextBoxElement makes the cast throw
            // InvalidCastException. Clone() goes through here with the current BaseElement.
            return new TextBoxLayoutElement((ITextBoxElement)baseElement, this);
        }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }
    }
}
