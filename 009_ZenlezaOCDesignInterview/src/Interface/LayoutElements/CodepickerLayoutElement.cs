/*
 * Draws a design-time layout control for a codepicker element: outside inline mode it paints an
 * icon loaded from a file next to the executing assembly, and in inline mode only an inset border.
 * The control listens to its bound element's ModeChanged event so that a mode switch repaints it.
 * OnBaseElementChanging detaches that handler from the old element, and OnBaseElementChanged
 * attaches it to the new one. Clones share the source's image rather than reading the file again.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;

	using Zenleza.OC.Design.Interview.Business;
	using Zenleza.OC.Design.Interview.Business.Layout;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;

	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class CodepickerLayoutElement 
		: ControlLayoutElementBase
	{
		private Image _image;
		#region Constructors
		public CodepickerLayoutElement(ICodepickerElement element) 
			: base(element)
		{
			_Init();
		}
	
		public CodepickerLayoutElement() 
			: base()
		{
			_Init();
		}

		protected CodepickerLayoutElement(ICodepickerElement element, CodepickerLayoutElement copyFrom) 
			: base(element, copyFrom)
		{
			// Copies take the source's DefaultImage object instead of running _Init, so no file is
			// read for a clone.
			this.DefaultImage = copyFrom.DefaultImage;
		}
	
		private void _Init()
		{
			string sIconFilename = "CodepickerElement.ico";

			// get path of the current assemply
			string sPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LayoutElements\\" + sIconFilename);
			// The path points to a LayoutElements subfolder beside the executing assembly; when
			// the icon is absent, DefaultImage stays null.
			if (File.Exists(sPath) == true)
			{
				this.DefaultImage = Image.FromFile(sPath);
			}
		}
		#endregion

		/// <summary>
		/// Default Image to render when the codepicker is unbound (in design)
		/// </summary>
		public Image DefaultImage
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
				// Invalidate makes a replaced image appear on the next paint.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Renders our image
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Outside inline mode the icon is drawn at its own pixel size from the top left, not
			// scaled to the control.
			if (BaseElement.Mode != ModeChoices.Inline)
			{
				Trace.Assert(this.DefaultImage != null, "DefaultImage was null on CodepickerLayoutElement");
				GraphicsUnit pixel = GraphicsUnit.Pixel;
				RectangleF bounds = this.DefaultImage.GetBounds(ref pixel);
				// Source and destination are the same pixel rectangle, so a 32x32 icon is drawn
				// 1:1 at 0,0 and clipped if the control is smaller.
				e.Graphics.DrawImage(this.DefaultImage, bounds, bounds, pixel);
			}
			else
			{
				// Just paint a rectangle
				ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.Black, ButtonBorderStyle.Inset);
			}
		}

		protected override void OnBaseElementChanged(object sender, EventArgs e)
		{
			if (BaseElement != null)
			{
				BaseElement.ModeChanged += new EventHandler(BaseElement_ModeChanged);
			}
			base.OnBaseElementChanged (sender, e);
			Invalidate();
		}

		protected override void OnBaseElementChanging(object sender, EventArgs e)
		{
			if (BaseElement != null)
			{
				BaseElement.ModeChanged -= new EventHandler(BaseElement_ModeChanged);
			}
			base.OnBaseElementChanging (sender, e);
		}
		
		private void BaseElement_ModeChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		public new ICodepickerElement BaseElement
		{
			get
			{
				// The cast throws InvalidCastException if the base holds an element that is not an
				// ICodepickerElement.
				return (ICodepickerElement)base.BaseElement;
			}
			set
			{
				base.BaseElement = value;
			}
		}

		public override ILayoutElement Clone(ILayoutable baseElement)
		{
			return new CodepickerLayoutElement((ICodepickerElement)baseElement, this);
		}
		
		public override ILayoutElement Clone()
		{
			return this.Clone((ILayoutable)BaseElement);
		}
	}
}
