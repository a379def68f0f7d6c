/*
 * The page-level layout surface. This root control binds to an IPage, registers itself as the
 * page's CoreLayoutElement and hosts the child layout elements as WinForms controls. Initialize
 * must run with a non-null page before the grid sizes, the layout positioner or GetLastRow are
 * used, since they read the page directly. The page's TextChanged event keeps the control's Text
 * in sync and raises Changed. Property display and commands are forwarded to the page.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    using System;
    using System.Windows.Forms;
    using System.Xml;
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.Design.Interview.Interface.Layout;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;

    /// <summary>
    /// The layout surface of a page: the root component of the layout editor, holding the layout
    /// elements of the page's children on the page grid.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class PageLayoutElement : UserControl, ILayoutRoot
    {
        /// <summary>
        /// This is the only link to the page; every delegating member depends on it.
        /// </summary>
        private IPage _page;

        public PageLayoutElement()
        {
        }

        public PageLayoutElement(IPage page)
        {
            Initialize(page);
        }

        /// <summary>
        /// Only Size is copied from the source; the new control starts with no child controls.
        /// </summary>
        protected PageLayoutElement(IPage page, PageLayoutElement copyFrom)
        {
            Size = copyFrom.Size;
            Initialize(page);
        }

        /// <summary>
        /// The public typed property and the explicit ILayoutElement one both return the same page.
        /// </summary>
        public ILayoutableContainer BaseElement
        {
            get { return _page; }
        }

        ILayoutable ILayoutElement.BaseElement
        {
            get { return _page; }
        }

        /// <summary>
        /// Both grid sizes are read from the page on each access; without a bound page they throw
        /// NullReferenceException.
        /// </summary>
        public int GridSizeX
        {
            get { return _page.GridSizeX; }
        }

        public int GridSizeY
        {
            get { return _page.GridSizeY; }
        }

        /// <summary>
        /// Binds to the page and makes this its core layout element; null is ignored.
        /// </summary>
        public void Initialize(IPage page)
        {
            // A null page is ignored, and any page bound earlier stays bound.
            if (page == null)
            {
                return;
            }
            // Unsubscribing from the old page stops its title changes from reaching this control
            // after a rebind.
            if (_page != null)
            {
                _page.TextChanged -= Page_TextChanged;
            }
            _page = page;
            // Registering as CoreLayoutElement lets container-based code, such as
            // LayoutElementGenerator.GetPositioner, find this surface and its positioner.
            _page.CoreLayoutElement = this;
            // Width is set to whole grid columns, for example 36 columns of 10 px give 360 px.
            // Height is not set here.
            Width = _page.Columns * _page.GridSizeX;
            Text = _page.Text;
            _page.TextChanged += Page_TextChanged;
        }

        void ILayoutContainer.Initialize(ILayoutableContainer element)
        {
            // The `as` cast turns any non-page container into null, which Initialize then ignores.
            Initialize(element as IPage);
        }

        void ILayoutElement.Initialize(ILayoutable element)
        {
            Initialize(element as IPage);
        }

        /// <summary>
        /// The last grid row covered by a child control; at least 1.
        /// </summary>
        public int GetLastRow()
        {
            // Starts at 1, so an empty page reports row 1.
            int last = 1;
            int gridY = GridSizeY;
            foreach (Control control in Controls)
            {
                // The bottom edge divided by the row height, rounded down. A control at Top 40
                // with Height 20 on a 20 px grid ends at row 3, and Top 45 gives 65/20, also row
                // 3. GridSizeY must be nonzero once any control exists.
                if ((control.Top + control.Height) / gridY > last)
                {
                    last = (control.Top + control.Height) / gridY;
                }
            }
            return last;
        }

        public ILayoutPositioner GetLayoutPositioner()
        {
            // A new positioner is created on every call, each bound to this surface.
            return new LayoutElementPositioner(this);
        }

        public void Add(ILayoutElement item)
        {
            // Items that are not WinForms controls are skipped without an error.
            var control = item as Control;
            if (control != null)
            {
                Controls.Add(control);
            }
        }

        /// <summary>
        /// The page itself has no insert tag; its layout is the table written by the editor.
        /// </summary>
        public XmlNode GetLayout(XmlNode parentNode)
        {
            return null;
        }

        public ILayoutElement Clone(ILayoutable baseElement)
        {
            return new PageLayoutElement((IPage)baseElement, this);
        }

        public ILayoutElement Clone()
        {
            // The clone binds to the same page, copies Size and, through Initialize, becomes that
            // page's CoreLayoutElement.
            return Clone(_page);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public void Remove()
        {
            // This only clears the page's core element slot. The control keeps its page reference
            // and TextChanged subscription until Dispose or a rebind.
            if (_page != null)
            {
                _page.CoreLayoutElement = null;
            }
        }

        public event EventHandler Changed;

        protected virtual void OnChanged(EventArgs e)
        {
            // Raised only after a page title change, once Text has been updated.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        private void Page_TextChanged(object sender, EventArgs e)
        {
            Text = _page.Text;
            OnChanged(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is removed only on explicit disposal, when a page is bound.
            if (disposing && _page != null)
            {
                _page.TextChanged -= Page_TextChanged;
            }
            base.Dispose(disposing);
        }

        #region IPropertyDisplayableObject Members

        public IPropertyDisplayable PropertyDisplayable
        {
            get
            {
                // An unbound control reports no displayable; setting one without a page throws
                // NotSupportedException.
                return _page != null ? ((IPropertyDisplayableObject)_page).PropertyDisplayable : null;
            }
            set
            {
                if (_page == null)
                {
                    throw new NotSupportedException("Object not initialized");
                }
                ((IPropertyDisplayableObject)_page).PropertyDisplayable = value;
            }
        }

        public ICommand CreateCommand(string commandName)
        {
            // Commands come from the page. Without a page, CreateCommand returns null and
            // CanCreateCommand returns false.
            return _page != null ? ((IPropertyDisplayableObject)_page).CreateCommand(commandName) : null;
        }

        public bool CanCreateCommand(string commandName)
        {
            return _page != null && ((IPropertyDisplayableObject)_page).CanCreateCommand(commandName);
        }

        #endregion
    }
}
