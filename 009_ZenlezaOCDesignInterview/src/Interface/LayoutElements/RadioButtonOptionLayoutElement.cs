/*
 * Draws the circular glyph of a radio button option over the base control's own painting. Both
 * Clone overloads build the copy through the protected constructor, which passes the option and
 * the source element to the base copy constructor.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    using System.Drawing;
    using System.Windows.Forms;
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Interview.Interface.Layout;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
    using Zenleza.OC.Design.Interview.Interface;

    /// <summary>
    /// Shows the radio button of a radio button option.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class RadioButtonOptionLayoutElement : ControlLayoutElementBase
    {
        public RadioButtonOptionLayoutElement()
        {
        }

        public RadioButtonOptionLayoutElement(IRadioButtonOption element)
            : base(element)
        {
        }

        protected RadioButtonOptionLayoutElement(IRadioButtonOption element, RadioButtonOptionLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            // A base element that is not an IRadioButtonOption makes the cast throw
            // InvalidCastException.
            return new RadioButtonOptionLayoutElement((IRadioButtonOption)baseElement, this);
        }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The glyph is a square sized by the shorter side less one. A 40 by 18 element gets a
            // 17-pixel glyph at its top-left corner, and ButtonState.Normal always draws it
            // unchecked.
            int size = System.Math.Min(Width, Height) - 1;
            ControlPaint.DrawRadioButton(e.Graphics, 0, 0, size, size, ButtonState.Normal);
        }
    }
}
