/*
 * Draws a divider as a horizontal 3D line across the middle of the control over its background
 * colour, and makes copies of itself bound to an IDividerElement. Clone() reuses the current
 * BaseElement, and Clone(ILayoutable) casts its argument to IDividerElement, so any other element
 * type throws InvalidCastException.
 */
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	[PropertyDisplayable(typeof (LayoutElementCorePropertyDisplayable))]
	public class DividerLayoutElement : ControlLayoutElementBase, ILayoutElementCore
	{
		public DividerLayoutElement(IDividerElement element)
			: base(element)
		{
		}

		public DividerLayoutElement()
		{
		}

        protected DividerLayoutElement(IDividerElement element, DividerLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The background is filled before the line is drawn, so the line is painted on top of
			// it.
			using (var brush = new SolidBrush(BackColor))
			{
				e.Graphics.FillRectangle(brush, ClientRectangle);
			}
			// The line is one pixel high at half the client height; for example a 20-pixel-high
			// control draws it at y = 10.
			ControlPaint.DrawBorder3D(e.Graphics, 0, ClientRectangle.Height/2, ClientRectangle.Width, 1);
		}

	    public override ILayoutElement Clone(ILayoutable baseElement)
	    {
            return new DividerLayoutElement((IDividerElement)baseElement, this);
	    }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }
	    
	}
}
