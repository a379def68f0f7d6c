/*
 * Draws a file-store element on the design surface. In any mode other than inline, it paints a
 * default icon from FilestoreElement.ico in the LayoutElements folder beside the executing
 * assembly, at the icon's own pixel size. In inline mode it paints only an inset border. The base
 * element's ModeChanged event is hooked whenever a base element is set and unhooked before it
 * changes, so switching modes causes a repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Reflection;

using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class FilestoreLayoutElement : ControlLayoutElementBase
	{

		#region Member variables and Class variables
		/*      ========================
		 *		Member Variables
		 *      ========================
		 */
		private Image _image;

		#endregion

		#region Constructors
		public FilestoreLayoutElement(IFilestoreElement element) : base(element)
		{
			_Init();
		}

		public FilestoreLayoutElement()
		{
			_Init();
		}

		/// <summary>
		/// Copies everything except the IFilestoreElement element
		/// </summary>
		protected FilestoreLayoutElement(IFilestoreElement element, FilestoreLayoutElement copyFrom) : base(element, copyFrom)
		{
			// This constructor skips _Init, so the clone shares copyFrom's Image object instead of
			// loading the file again.
			this.DefaultImage = copyFrom.DefaultImage;
		}

		private void _Init()
		{
			string fileName = "FilestoreElement.ico";
			string fullFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),"LayoutElements\\" + fileName);
			if(File.Exists(fullFilePath))
			{
				// If the file is missing, DefaultImage stays null and OnPaint's assertion reports
				// it in any non-inline mode.
				this.DefaultImage = Image.FromFile(fullFilePath);
			}
		}
		#endregion //Constructors

		#region Members

		public Image DefaultImage
		{
			get{return this._image;}
			set
			{
				_image = value;
				this.Invalidate();
			}
		}
		#endregion // Members

		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Requires a base element that is an IFilestoreElement; the icon is drawn at its own
			// pixel size, and only the inline mode draws just an inset border.
			if((this.BaseElement as IFilestoreElement).Mode != ModeChoices.Inline)
			{
				Trace.Assert(this.DefaultImage != null, "DefaultImage was null on FilestoreLayoutElement");
				GraphicsUnit unit = GraphicsUnit.Pixel;
				// Using the image's own bounds as both source and destination draws it unscaled,
				// whatever size the control has.
				RectangleF bounds= this.DefaultImage.GetBounds(ref unit);
				e.Graphics.DrawImage(this.DefaultImage,bounds,bounds,unit);
			}
			else
			{
				ControlPaint.DrawBorder(e.Graphics,this.ClientRectangle,Color.Black,ButtonBorderStyle.Inset);
			}
		}
		#endregion // Overrides Methods

		#region Partial Class Stuff
		protected override void OnBaseElementChanged(object sender, EventArgs e)
		{
			if(this.BaseElement != null)
			{
				// Hooked before the base call, and followed by Invalidate, so a new element's mode
				// shows at once.
				this.BaseElement.ModeChanged += new EventHandler(this.BaseElement_ModeChanged);
			}
			base.OnBaseElementChanged(sender,e);
			this.Invalidate();

		}

		protected override void OnBaseElementChanging(object sender, EventArgs e)
		{
			if(this.BaseElement != null)
			{
				// Unhooked while BaseElement still returns the outgoing element, before the base
				// class replaces it.
				this.BaseElement.ModeChanged -= new EventHandler(this.BaseElement_ModeChanged);
			}
			base.OnBaseElementChanging(sender,e);
		}


		private void BaseElement_ModeChanged(object sender, EventArgs e)
		{
			this.Invalidate();
		}
		#endregion

		#region ILayoutableComponent Members

		new public IFilestoreElement BaseElement
		{
			// The cast throws if the base class holds a node of another type.
			get{return (IFilestoreElement)base.BaseElement;}
			set{base.BaseElement = value;}
		}

		public override ILayoutElement Clone(ILayoutable baseElement)
		{
			return new FilestoreLayoutElement((IFilestoreElement)baseElement,this);
		}

		public override ILayoutElement Clone()
		{
			return this.Clone(this.BaseElement);
		}

		#endregion
	}
}
