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

        /// <summary>
        /// The first row below the core elements placed here; they join the container only when
        /// their node is added.
        /// </summary>
        private int _placedRow;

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
            return Math.Max(_container.GetLastRow(), _placedRow);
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
            // The next node placed here (a new radio button's next option) goes below this core
            // element; labels stand beside it.
            if (element is ILayoutElementCore)
            {
                _placedRow = Math.Max(_placedRow, firstRow + part.Top + part.Height);
            }
        }
    }
}
