using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Places new layout elements in a layout container, below the rows already used.
    /// </summary>
    public class LayoutElementPositioner : ILayoutPositioner
    {
        private readonly ILayoutContainer _container;

        public LayoutElementPositioner(ILayoutContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            _container = container;
        }

        public ILayoutContainer Container
        {
            get { return _container; }
        }

        public int GetLastRow()
        {
            return _container.GetLastRow();
        }

        /// <summary>
        /// Sets the pixel bounds of a control element from the part's grid cells, counted from
        /// the first row. Elements that are no controls are left as they are.
        /// </summary>
        public void Position(ILayoutElement element, InsertTagData part, int firstRow)
        {
            var control = element as Control;
            if (control == null || part == null)
            {
                return;
            }
            int gridX = _container.GridSizeX;
            int gridY = _container.GridSizeY;
            control.SetBounds(part.Left * gridX, (firstRow + part.Top) * gridY, part.Width * gridX, part.Height * gridY);
        }
    }
}
