/*
 * A designer control for an image element that shows the real picture when the element's url leads
 * to a readable image file. It watches the bound element's ImageURLChanged event and reloads
 * through RefreshImage. The subscription moves with the bound element: it is removed while the old
 * element is still current and added once the new one is set. Painting draws the loaded picture
 * stretched to the client area, or a dashed frame when nothing was loaded.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Interview.Interface.Layout;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

    /// <summary>
    /// Shows an image element; the picture is read from the element's url when it names a file.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class ImageLayoutElement : ControlLayoutElementBase
    {
        /// <summary>
        /// Holds the last picture loaded by RefreshImage; it is null until a load succeeds.
        /// </summary>
        private Image _image;

        public ImageLayoutElement()
        {
        }

        public ImageLayoutElement(IImageElement element)
            : base(element)
        {
        }

        protected ImageLayoutElement(IImageElement element, ImageLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        /// <summary>
        /// The picture shown, or null when the url names no readable file.
        /// </summary>
        public Image Image
        {
            get { return _image; }
        }

        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            return new ImageLayoutElement((IImageElement)baseElement, this);
        }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

        /// <summary>
        /// Reads the picture again from the element's url.
        /// </summary>
        public void RefreshImage()
        {
            // Clearing first means any failed or empty lookup below leaves null, so a stale
            // picture is never shown.
            _image = null;
            var element = BaseElement as IImageElement;
            if (element != null && !String.IsNullOrEmpty(element.ImageUrl))
            {
                string path = element.ImageUrl;
                Uri uri;
                if (Uri.TryCreate(path, UriKind.Absolute, out uri) && uri.IsFile)
                {
                    path = uri.LocalPath;
                }
                if (File.Exists(path))
                {
                    try
                    {
                        // Image.FromFile throws OutOfMemoryException for a file whose format it
                        // cannot read, which is caught so the frame is shown instead.
                        _image = Image.FromFile(path);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Not an image file: nothing is shown.
                    }
                }
            }
            // A repaint is requested whether or not a picture was loaded, so clearing the url also
            // removes the old picture from the screen.
            Invalidate();
        }

        protected override void OnBaseElementChanging(object sender, EventArgs e)
        {
            var element = BaseElement as IImageElement;
            if (element != null)
            {
                // This unsubscribes from the element that is still bound, so a later url change on
                // it no longer reloads this control.
                element.ImageURLChanged -= Element_ImageURLChanged;
            }
            base.OnBaseElementChanging(sender, e);
        }

        protected override void OnBaseElementChanged(object sender, EventArgs e)
        {
            var element = BaseElement as IImageElement;
            if (element != null)
            {
                // This subscribes to the newly bound element and loads its picture right away,
                // before the base handler runs.
                element.ImageURLChanged += Element_ImageURLChanged;
            }
            RefreshImage();
            base.OnBaseElementChanged(sender, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The picture is scaled to the full client rectangle regardless of its own aspect
            // ratio.
            if (_image != null)
            {
                e.Graphics.DrawImage(_image, ClientRectangle);
            }
            else
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Dashed);
            }
        }

        private void Element_ImageURLChanged(object sender, EventArgs e)
        {
            RefreshImage();
        }
    }
}
