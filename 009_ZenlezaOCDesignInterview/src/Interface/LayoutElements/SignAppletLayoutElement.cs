/*
 * Draws a design-time placeholder for a sign applet element: an inset border in BorderColor with a
 * localized label centred in TextColor. The label comes from the resource table, not from the
 * attached element, so every instance shows the same text. Clone builds a copy bound to a given
 * element and carries over both colours.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements {
	using System.Drawing;

	
	using System.Xml.Serialization;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Business;
	using Zenleza.OC.Design.Interview.Business.Layout;
	using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;

	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class SignAppletLayoutElement : ControlLayoutElementBase {
		
		public SignAppletLayoutElement() {
		}

		public SignAppletLayoutElement(ISignAppletElement element) : base(element) {
		}

		protected SignAppletLayoutElement(ISignAppletElement element, SignAppletLayoutElement copyFrom) : base(element, copyFrom) {
			_textColor = copyFrom.TextColor;
			_borderColor = copyFrom.BorderColor;
		}

		/// <summary>
		/// Both colours default to black. The setters do not invalidate, so a change shows on the
		/// next repaint.
		/// </summary>
		private	Color	_textColor	= Color.Black;
		public	Color	TextColor {
			get{
				return _textColor;
			}
			set{
				_textColor = value;
			}
		}

		private	Color	_borderColor = Color.Black;
		public	Color	BorderColor {
			get{
				return _borderColor;
			}
			set{
				_borderColor = value;
			}
		}


		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			base.OnPaint (e);

			// Drawn after the base paint, so the border is painted over whatever the base class
			// drew.
			System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, this.BorderColor, System.Windows.Forms.ButtonBorderStyle.Inset);

			using (SolidBrush b = new SolidBrush(this.TextColor)) {
				string label = Zenleza.OC.OCMS.Localization.ResourceFacade.Instance.GetText("NodeNames", "SignAppletElement");
				e.Graphics.DrawString(label, this.Font, b, LayoutHelper.CenterText(label, this.ClientRectangle, e.Graphics, this.Font));
			}
		}

		#region ILayoutElement Members

		/// <summary>
		/// The cast throws InvalidCastException when baseElement is not an ISignAppletElement; a
		/// null one passes the cast.
		/// </summary>
		public override ILayoutElement Clone(ILayoutable baseElement) {
			return new SignAppletLayoutElement((ISignAppletElement)baseElement, this);
		}

		public override ILayoutElement Clone() {
			return Clone(this.BaseElement);
		}

		#endregion
	}
}
