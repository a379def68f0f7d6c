/*
 * A designer control for a help text element. It draws a dashed gray frame and, once bound, a
 * centered "?" that marks the help icon instead of any element text. Clone passes the target
 * element and this instance to the protected copy constructor. The parameterless Clone rebinds the
 * copy to the same element.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    using System.Drawing;
    using System.Windows.Forms;
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Interview.Interface.Layout;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
    using Zenleza.OC.Design.Interview.Interface;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
    using Zenleza.OC.Design.Interview.Interface;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

    /// <summary>
    /// Shows the help icon of a help text element.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class HelpTextLayoutElement : ControlLayoutElementBase
    {
        public HelpTextLayoutElement()
        {
        }

        public HelpTextLayoutElement(IHelpTextElement element)
            : base(element)
        {
        }

        protected HelpTextLayoutElement(IHelpTextElement element, HelpTextLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        /// <summary>
        /// Only an IHelpTextElement is accepted; other layoutables throw InvalidCastException at
        /// the cast.
        /// </summary>
        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            return new HelpTextLayoutElement((IHelpTextElement)baseElement, this);
        }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Dashed);
            // The "?" does not depend on the element's id or text. It only shows that an element
            // is bound, so an unbound control shows just the frame.
            if (BaseElement != null)
            {
                string text = "?";
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    // CenterText places the string in the middle of the client area using the
                    // current Graphics and Font.
                    e.Graphics.DrawString(text, Font, brush, LayoutHelper.CenterText(text, ClientRectangle, e.Graphics, Font));
                }
            }
        }
    }
}
