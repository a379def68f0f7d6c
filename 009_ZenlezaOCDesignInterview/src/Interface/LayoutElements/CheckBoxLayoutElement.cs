/*
 * Paints a design-time checkbox preview for a checkbox element. It fills the background, then
 * draws a checked box sized from the element's height. It falls back to 15 pixels when there is no
 * element or the height is -1. Cloning goes through the protected copy constructor.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

	[PropertyDisplayable(typeof (LayoutElementCorePropertyDisplayable))]
	public class CheckBoxLayoutElement : ControlLayoutElementBase {
		private static readonly Size _defaultSize = new Size(15, 15);

		public CheckBoxLayoutElement() {
		}

		public CheckBoxLayoutElement(ICheckBoxElement element) : base(element) {}

		protected CheckBoxLayoutElement(ICheckBoxElement element, CheckBoxLayoutElement copyFrom) : base(element, copyFrom) {}

		#region Property BaseElement
		public ICheckBoxElement BaseElement {
			get { return (ICheckBoxElement) base.BaseElement; }
			set { base.BaseElement = value;}
		}
		#endregion
		
		protected override System.Drawing.Size DefaultSize {
			get { return _defaultSize; }
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);

			using (Brush b = new SolidBrush(BackColor))
				e.Graphics.FillRectangle(b, 0, 0, Width, Height);

			Graphics g = e.Graphics;
			
			// The box is square and anchored at the top-left, so Height 20 draws a 20×20 box
			// regardless of the control's width.
			int dh = getDrawHeight();

			// Always drawn checked, whatever the element's state.
			ButtonState state = ButtonState.Checked;
			ControlPaint.DrawCheckBox( g, 0, 0, dh, dh, state );
		}

		/// <summary>
		/// A null element or a height of -1 both give 15, matching the default control size.
		/// </summary>
		private int getDrawHeight() {
			return BaseElement == null || BaseElement.Height == -1 ? 15 : BaseElement.Height;
		}


		#region ICloneable Members

		/// <summary>
		/// Throws InvalidCastException if baseElement is not an ICheckBoxElement.
		/// </summary>
		public override ILayoutElement Clone(ILayoutable baseElement) {
			return new CheckBoxLayoutElement((ICheckBoxElement) baseElement, this);
		}

		public override ILayoutElement Clone() {
			return Clone(BaseElement);
		}

		#endregion
	}
}
