/*
 * Draws a status icon beside an expression property in the property grid, picked from the compile
 * status held by the property's PropertySpecDescriptor. GetPaintValueSupported turns painting on,
 * PaintValue maps the JavaScriptResult status to one of four cached images, and EditValue just
 * defers to the base editor. The source rectangle used for drawing is computed on the first paint
 * that finds a result and is then shared through a static field.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;
using static Zenleza.OC.Design.Interview.Business.JavaScriptFacade;
using Zenleza.OC.OCMS.InterviewEditor.Properties;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    internal class ExpressionUiTypeEditor : UITypeEditor
    {
        private static readonly System.Drawing.Bitmap SuccessImage = Resources.Success;
        private static readonly System.Drawing.Bitmap ErrorImage = Resources.Error;
        private static readonly System.Drawing.Bitmap WarningImage = Resources.Warning;
        private static readonly System.Drawing.Bitmap BlankImage = Resources.Blank;
        /// <summary>
        /// Static, so it keeps the size from the DPI of the first paint that set it, for every
        /// instance.
        /// </summary>
        private static System.Drawing.Rectangle? _imageRectangle = null;

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return base.EditValue(context, provider, value);
        }
        public override void PaintValue(PaintValueEventArgs e)
        {
            var propertySpecDescriptor = e.Context.PropertyDescriptor as PropertySpecDescriptor;
            System.Drawing.Bitmap image = BlankImage;
            if (propertySpecDescriptor != null)
            {
                var result = propertySpecDescriptor.CompileStatus
                    as JavaScriptResult;
                // Without a JavaScriptResult nothing is drawn, not even the blank image.
                if (result == null)
                {
                    return;
                }
                switch (result.Status)
                {
                    case JavaScriptResultStatus.Error:
                        image = ErrorImage;
                        break;
                    case JavaScriptResultStatus.Warning:
                        image = WarningImage;
                        break;
                    case JavaScriptResultStatus.Success:
                        image = SuccessImage;
                        break;
                    default:
                        image = BlankImage;
                        break;
                }
                if (!_imageRectangle.HasValue)
                {
                    // Scales the 20x13 area by 96/DPI; at 192 DPI w = 10 and h = ceil(6.5) = 7,
                    // giving the centred source rectangle (5, 3, 10, 7).
                    var w = (int)Math.Ceiling(20f * (96f / e.Graphics.DpiX));
                    var h = (int)Math.Ceiling(13f * (96f / e.Graphics.DpiY));
                    _imageRectangle = new System.Drawing.Rectangle((20 - w) / 2, (13 - h) / 2, w, h);
                }
            }
            // A descriptor of another type draws the blank image, but only once the rectangle
            // exists.
            if (_imageRectangle != null)
            {
                e.Graphics.DrawImage(image, 1, 1, _imageRectangle.Value, System.Drawing.GraphicsUnit.Pixel);
            }
        }
    }
}
