using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Helpers shared by the layout elements.
    /// </summary>
    public static class LayoutHelper
    {
        /// <summary>
        /// Creates the insert tag of a core layout element from the bounds of its control, in grid
        /// units of the parent container. An option is written under its radio button with its Id
        /// as answer. Null when the element is unbound.
        /// </summary>
        public static XmlNode CreateElementLayout(XmlNode parentNode, ILayoutElement element, Control control)
        {
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }
            if (element == null || element.BaseElement == null)
            {
                return null;
            }
            ILayoutableContainer container = ((ILayoutContainer)control.Parent).BaseElement;
            int gridX = container.GridSizeX;
            int gridY = container.GridSizeY;
            var data = new InsertTagData(element.BaseElement.UniqueID, element.GetType().FullName,
                control.Top / gridY, control.Left / gridX, control.Width / gridX, control.Height / gridY);
            var option = element.BaseElement as IRadioButtonOption;
            if (option != null && option.Parent != null)
            {
                data.Id = option.Parent.UniqueID;
                data.AnswerId = option.Id;
            }
            return data.ToXml(parentNode);
        }

        /// <summary>
        /// The point at which the text is drawn centred in the rectangle.
        /// </summary>
        public static PointF CenterText(string text, Rectangle bounds, Graphics graphics, Font font)
        {
            SizeF size = graphics.MeasureString(text, font);
            return new PointF(bounds.Left + (bounds.Width - size.Width) / 2f,
                              bounds.Top + (bounds.Height - size.Height) / 2f);
        }
    }
}
