/*
 * A designer control for a link element. It draws a dashed gray frame and, once bound, the
 * element's Text centered inside it, so the designer shows the link's visible text rather than its
 * id. Clone passes the new element and this instance to the protected copy constructor, and the
 * parameterless Clone keeps the same element.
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
    /// Shows a link element by its text.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class LinkLayoutElement : ControlLayoutElementBase
    {
        public LinkLayoutElement()
        {
        }

        public LinkLayoutElement(ILinkElement element)
            : base(element)
        {
        }

        protected LinkLayoutElement(ILinkElement element, LinkLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        /// <summary>
        /// The cast accepts only an ILinkElement; any other layoutable throws InvalidCastException.
        /// </summary>
        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            return new LinkLayoutElement((ILinkElement)baseElement, this);
        }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Dashed);
            if (BaseElement != null)
            {
                // The text is read fresh on every paint, so it follows the element after the next
                // repaint.
                string text = BaseElement.Text;
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    // Centering is computed from the current Graphics and Font, so a font change
                    // moves the text on the next paint.
                    e.Graphics.DrawString(text, Font, brush, LayoutHelper.CenterText(text, ClientRectangle, e.Graphics, Font));
                }
            }
        }
    }
}
