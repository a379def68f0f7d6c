/*
 * A designer control that stands for an HTML element on the layout grid. It draws a dashed gray
 * frame and, once bound to an element, the centered caption "HTML: " followed by the element id.
 * Copies are made through the protected constructor, which passes the new base element and this
 * instance to the base class.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    using System.Drawing;
    using System.Windows.Forms;
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Interview.Interface.Layout;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

    /// <summary>
    /// Shows the area of an HTML element.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class HTMLLayoutElement : ControlLayoutElementBase
    {
        public HTMLLayoutElement()
        {
        }

        public HTMLLayoutElement(IHTMLElement element)
            : base(element)
        {
        }

        protected HTMLLayoutElement(IHTMLElement element, HTMLLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        /// <summary>
        /// The cast means only an IHTMLElement can be bound; any other layoutable throws
        /// InvalidCastException.
        /// </summary>
        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            return new HTMLLayoutElement((IHTMLElement)baseElement, this);
        }

        /// <summary>
        /// The copy stays bound to the same HTML element as this control.
        /// </summary>
        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Dashed);
            // A control made with the parameterless constructor has no element and shows only the
            // frame.
            if (BaseElement != null)
            {
                string text = "HTML: " + BaseElement.Id;
                // A brush is created and disposed on every paint, in the control's current
                // ForeColor.
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    e.Graphics.DrawString(text, Font, brush, LayoutHelper.CenterText(text, ClientRectangle, e.Graphics, Font));
                }
            }
        }
    }
}
