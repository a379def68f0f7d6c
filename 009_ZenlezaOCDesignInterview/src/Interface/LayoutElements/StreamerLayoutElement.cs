/*
 * Shows a streamer button in the layout designer: a background picture stretched over the control,
 * a bold caption centred on it and a solid black frame. The caption is a localized default unless
 * an element is attached with UseDefaultText off, in which case the element's node text is used.
 * Every constructor ends in _Init, which sets the font and loads the background picture when none
 * is present yet.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements {
	using System;
	using System.IO;
	using System.Reflection;
	using System.Drawing;
	using System.Windows.Forms;

	
	using System.Xml.Serialization;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Business;
	using Zenleza.OC.Design.Interview.Business.Layout;
	using Zenleza.OC.Design.Interview.Business.Nodes;
	using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;

	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class StreamerLayoutElement : ControlLayoutElementBase {
		public StreamerLayoutElement() {
			_Init();
		}

		public StreamerLayoutElement(IStreamerElement element) : base(element) {
			_Init();
		}

		/// <summary>
		/// The image is copied before _Init runs, so the copy reuses it instead of reading the file
		/// again.
		/// </summary>
		protected StreamerLayoutElement(IStreamerElement element, StreamerLayoutElement copyFrom) : base(element, copyFrom) {
			image = copyFrom.image;
			_Init();
		}

		/// <summary>
		/// The picture is looked for in a LayoutElements folder beside the executing assembly. If
		/// the file is missing, the image stays null and OnPaint skips it. The font is reset here
		/// on every construction.
		/// </summary>
		private void _Init() {
			this.Font = new Font("Arial", 8, FontStyle.Bold);

			string imageFile = "StreamerButtonBackground.gif";
			if (this.Image == null) {
				string sFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LayoutElements\\" + imageFile);
				if (File.Exists(sFile)) {
					this.Image = Image.FromFile(sFile);
				}
			}
		}

		#region ILayoutElement Members

		private	Image	image;

		public	Image	Image {
			get{
				return image;
			}
			set{
				image = value;
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);

			if (this.Image != null) {
				e.Graphics.DrawImage(this.Image, this.ClientRectangle);
			}
						
			string label;

			// BaseElement is checked for null first, so the cast is only made when an element is
			// attached.
			if (this.BaseElement == null || ((IStreamerElement)this.BaseElement).UseDefaultText) {
				label = Zenleza.OC.OCMS.Localization.ResourceFacade.Instance.GetText(typeof(StreamerLayoutElement), "ButtonText");
			} else {
				label = ((INode)this.BaseElement).Text;
			}

			// Draw the text.
			using (SolidBrush b = new SolidBrush(Color.Black)) {
				e.Graphics.DrawString(label, this.Font, b, LayoutHelper.CenterText(label, this.ClientRectangle, e.Graphics, this.Font));
				System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.Black, ButtonBorderStyle.Solid);
			}
		}

		/// <summary>
		/// Repaints when the base element reports a change, so the caption reflects its current
		/// text.
		/// </summary>
		protected override void OnBaseElementChanged(object sender, System.EventArgs e) {
			this.Invalidate();
			base.OnBaseElementChanged (sender, e);
		}

		#endregion

		#region ILayoutElement Members

		public override ILayoutElement Clone(ILayoutable baseElement) {
			return new StreamerLayoutElement((IStreamerElement)baseElement, this);
		}

		public override ILayoutElement Clone() {
			return Clone(this.BaseElement);
		}

		#endregion
	}
}
