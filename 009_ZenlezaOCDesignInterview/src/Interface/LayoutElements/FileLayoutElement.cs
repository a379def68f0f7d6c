/*
 * Draws the designer placeholder for a file-upload question: a rectangle filled with the
 * active-caption system color and the white, centered text "Select File to Upload". Clones wrap a
 * file element and copy layout state through the protected copy constructor.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Interface.Layout;

using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;


using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class FileLayoutElement : ControlLayoutElementBase
	{
	    private readonly Font _displayFont;

		public FileLayoutElement()
		{
            _displayFont = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
		}

		public FileLayoutElement(IFileElement element) : base((ILayoutable)element)
		{
            _displayFont = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
		}

		protected FileLayoutElement(IFileElement element, FileLayoutElement copyFrom) : base((ILayoutable)element, copyFrom)
		{
            _displayFont = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
		}

		/// <summary>
		/// The base paints first, then the fill covers the whole client area, then the text is
		/// drawn on top; drawing the text before the fill would hide it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Let the base handle itself first, so clear out what's there
			base.OnPaint (e);

			// draw the box
			e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, ClientRectangle);

			// draw the text
            using (var textBrush = new SolidBrush(Color.White))
		    {
		        var fileElementText = "Select File to Upload";

			    e.Graphics.DrawString(fileElementText, Font, textBrush, LayoutHelper.CenterText(fileElementText, ClientRectangle, e.Graphics, Font));
		    }
		}

		public override ILayoutElement Clone(ILayoutable baseElement)
		{
            // The base element must be a FileElement; any other type throws InvalidCastException
            // at the cast.
            return new FileLayoutElement((IFileElement)((FileElement)baseElement), this);
		}

		public override ILayoutElement Clone()
		{
			// Clones onto the element this layout already wraps.
			return this.Clone(this.BaseElement);
		}
	}

}
