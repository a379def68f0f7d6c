/*
 * Shows the description text of a bound interview element as a label, and writes this element's
 * position as an InsertTagData XML node measured in grid units. The bound element holds a
 * back-reference to this extender through ExtenderLayoutElement. Initialize and
 * OnBaseElementChanged set that reference, while OnBaseElementChanging, Remove and Dispose clear
 * it. OnBaseElementChanging removes the DescriptionChanged and Disposed handlers from the outgoing
 * element and OnBaseElementChanged adds them to the incoming one, so only the current element
 * updates Text. GetLayout reads the grid sizes from the parent container, which must be an
 * ILayoutContainer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements
{
    [PropertyDisplayable(typeof(LayoutExtenderPropertyDisplayable))]
    public class DescriptionLayoutElement : LabelLayoutElementBase, ILayoutExtenderElement
    {
        private ILayoutElementExtenderProperties _elementProperties;
        private IPropertyDisplayable _propertyDisplayable;

        public DescriptionLayoutElement()
        {
        }

        /// <summary>
        /// Initialize is called here so the element points back to this extender; the protected
        /// copy constructor does not call it.
        /// </summary>
        public DescriptionLayoutElement(IUsesDescriptionExtender element)
            : base(element)
        {
            Initialize(element);
        }

        protected DescriptionLayoutElement(IUsesDescriptionExtender element, DescriptionLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        /// <summary>
        /// The back-reference is set before base initialisation runs; an element that does not
        /// implement IUsesDescriptionExtender throws InvalidCastException.
        /// </summary>
        public override void Initialize(ILayoutable element)
        {
            ((IUsesDescriptionExtender) element).ExtenderLayoutElement = this;
            base.Initialize(element);
        }

        #region ILayoutElementExtender Members

        public object ExtenderProperties
        {
            get { return _elementProperties; }
            // The `as` cast stores null for any value that is not
            // ILayoutElementExtenderProperties, so the getter returns null for it.
            set { _elementProperties = value as ILayoutElementExtenderProperties; }
        }

        public Type GetUsesType()
        {
            return typeof (IUsesDescriptionExtender);
        }

        public string LayoutPart
        {
            // This value goes into every InsertTagData written by GetLayout and marks the node as
            // a description part.
            get { return "description"; }
        }

        public object Accept(ILayoutExtenderElementVisitor visitor, params object[] parameters)
        {
            // The visitor picks its overload from the static type DescriptionLayoutElement, so
            // each extender type gets its own handling.
            return visitor.Visit(this, parameters);
        }

        #endregion

        #region ILayoutElement Members

        public new ILayoutable BaseElement
        {
            get { return base.BaseElement; }
            set { base.BaseElement = value; }
        }

        /// <summary>
        /// Throws on a null parentNode. It returns null and writes nothing while no element is
        /// bound.
        /// </summary>
        public override XmlNode GetLayout(XmlNode parentNode)
        {
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }
            if (BaseElement != null)
            {
                // Pixel bounds are divided by the parent's grid size; for example Top 40 with
                // GridSizeY 8 gives a row of 5.
                var gridSizeX = ((ILayoutContainer) Parent).BaseElement.GridSizeX;
                var gridSizeY = ((ILayoutContainer) Parent).BaseElement.GridSizeY;
                // A radio button option is stored under its parent group's UniqueID, with the
                // option's own Id as AnswerId, so each option's description can be told apart.
                if (BaseElement is IRadioButtonOption)
                {
                    return new InsertTagData(((IRadioButtonOption) BaseElement).Parent.UniqueID, LayoutPart,
                                             GetType().FullName, Top/gridSizeY, Left/gridSizeX, Width/gridSizeX,
                                             Height/gridSizeY) {AnswerId = ((IRadioButtonOption) BaseElement).Id}.ToXml(
                                                 parentNode);
                }
                return new InsertTagData(BaseElement.UniqueID, LayoutPart, GetType().FullName, Top/gridSizeY,
                                         Left/gridSizeX, Width/gridSizeX, Height/gridSizeY).ToXml(parentNode);
            }
            return null;
        }

        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            return new DescriptionLayoutElement((IUsesDescriptionExtender) baseElement, this);
        }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

        #endregion

        /// <summary>
        /// Keeps the shown text in step with the bound element's description while it is attached.
        /// </summary>
        private void _core_DescriptionChanged(object sender, EventArgs e)
        {
            if (BaseElement != null)
            {
                Text = BaseElement.Description;
            }
        }

        /// <summary>
        /// Drops the reference to a disposed element.
        /// </summary>
        private void _core_Disposed(object sender, EventArgs e)
        {
            BaseElement = null;
        }

        /// <summary>
        /// Binding a non-null element re-links it back to this extender, copies its description and
        /// subscribes to its events. A null element shows the placeholder "Empty". The base handler
        /// runs last.
        /// </summary>
        protected override void OnBaseElementChanged(object sender, EventArgs e)
        {
            if (BaseElement != null)
            {
                ((IUsesDescriptionExtender) BaseElement).ExtenderLayoutElement = this;
            }
            if (BaseElement != null)
            {
                Text = BaseElement.Description;
                BaseElement.DescriptionChanged += _core_DescriptionChanged;
                BaseElement.Disposed += _core_Disposed;
            }
            else
            {
                Text = "Empty";
            }

            base.OnBaseElementChanged(sender, e);
        }

        /// <summary>
        /// Handlers are removed before the swap; otherwise the old element would keep changing this
        /// label's text and holding a reference to it.
        /// </summary>
        protected override void OnBaseElementChanging(object sender, EventArgs e)
        {
            if (BaseElement != null)
            {
                BaseElement.DescriptionChanged -= _core_DescriptionChanged;
                BaseElement.Disposed -= _core_Disposed;
                ((IUsesDescriptionExtender) BaseElement).ExtenderLayoutElement = null;
            }
            base.OnBaseElementChanging(sender, e);
        }

        /// <summary>
        /// Only the back-reference is cleared here; the event handlers stay attached until the
        /// element changes or this control is disposed.
        /// </summary>
        public override void Remove()
        {
            if (BaseElement != null)
            {
                ((IUsesDescriptionExtender) BaseElement).ExtenderLayoutElement = null;
            }
        }

        #region ILayoutElementCore Members

        public override IPropertyDisplayable PropertyDisplayable
        {
            get { return _propertyDisplayable; }
            set { _propertyDisplayable = value; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// On disposing, this element unhooks from its bound element, clears the back-reference and
        /// disposes the property displayable it holds. It then lets the base class dispose the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (BaseElement != null)
                {
                    BaseElement.DescriptionChanged -= _core_DescriptionChanged;
                    BaseElement.Disposed -= _core_Disposed;
                    ((IUsesDescriptionExtender) BaseElement).ExtenderLayoutElement = null;
                }
                _elementProperties = null;
                if (_propertyDisplayable != null)
                {
                    _propertyDisplayable.Dispose();
                }
                _propertyDisplayable = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
