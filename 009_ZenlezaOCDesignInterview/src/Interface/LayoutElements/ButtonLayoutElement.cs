/*
 * Shows an IButtonElement in the layout designer as a grey pop-up WinForms button. Assigning
 * BaseElement moves the TextChanged subscription from the old element to the new one and copies
 * the element's text into the button, so later edits to the element keep the caption current.
 * Initialize also sets the element's CoreLayoutElement to this button, linking the two both ways,
 * and Remove or Dispose undo that link. The property viewer and command members pass straight
 * through to the base element, which must implement IPropertyDisplayableObject.
 */
using System;

using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using System.Drawing;

using Zenleza.OC.Design.Interview.Interface.Layout;
using System.Xml;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class ButtonLayoutElement : Button, ILayoutElementCore, IPropertyDisplayableObject
    {
        /// <summary>
        /// Holds the current base element; it is replaced only through the BaseElement setter, so
        /// event subscriptions stay matched.
        /// </summary>
        private IButtonElement _element;

        public ButtonLayoutElement(IButtonElement element)
            : this()
        {
            // The chained parameterless constructor has already run _Init, so the styling is
            // applied a second time here after the element is attached.
            Initialize(element);
            _Init();
        }

        public ButtonLayoutElement()
        {
            _Init();
        }

        public ButtonLayoutElement(IButtonElement baseElement, ButtonLayoutElement copyFrom)
            : this()
        {
            // Copies only the position and size. BaseElement is set directly instead of through
            // Initialize, so the element's CoreLayoutElement is not pointed at the copy.
            Top = copyFrom.Top;
            Left = copyFrom.Left;
            Width = copyFrom.Width;
            Height = copyFrom.Height;
            this.BaseElement = baseElement;
            _Init();
        }

        private void _Init()
        {
            BackColor = Color.Gray;
            FlatStyle = FlatStyle.Popup;
        }

        /// <summary>
        /// Attaches to the new element's TextChanged, then calls OnChanged to refresh the caption
        /// right away.
        /// </summary>
        protected void OnBaseElementChanged(object sender, EventArgs e)
        {
            if (BaseElement != null)
            {
                ((INode)BaseElement).TextChanged += new EventHandler(BaseElement_TextChanged);
            }
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Detaches the handler from the element that is about to be replaced, so the old element
        /// no longer updates this button.
        /// </summary>
        protected void OnBaseElementChanging(object sender, EventArgs e)
        {
            if (BaseElement != null)
            {
                ((INode)BaseElement).TextChanged -= new EventHandler(BaseElement_TextChanged);
            }
        }

        private void BaseElement_TextChanged(object sender, EventArgs e)
        {
            OnChanged(EventArgs.Empty);
        }

        public void Remove()
        {
            // Clears the link only if the element still points to this button, so a clone that
            // shares the element cannot clear another control's link.
            if (_element != null && ReferenceEquals(_element.CoreLayoutElement, this))
            {
                _element.CoreLayoutElement = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stops listening to the element before dropping its link to this control, so a
                // disposed button is no longer updated by the element.
                OnBaseElementChanging(this, EventArgs.Empty);
                Remove();
            }

            base.Dispose(disposing);
        }

        public event EventHandler Changed;

        protected virtual void OnChanged(EventArgs e)
        {
            // The caption mirrors the element's text and becomes empty when no element is
            // attached.
            Text = (BaseElement == null) ? string.Empty : ((INode)BaseElement).Text;

            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        public IButtonElement BaseElement
        {
            get
            {
                return _element as IButtonElement;
            }
            set
            {
                // Must run before the field changes so that the handler is removed from the old
                // element, not the new one.
                OnBaseElementChanging(this, EventArgs.Empty);
                _element = value;
                OnBaseElementChanged(this, EventArgs.Empty);
            }
        }

        public XmlNode GetLayout(XmlNode parentNode)
        {
            return LayoutHelper.CreateElementLayout(parentNode, this, this);
        }


        #region ILayoutElementCore Members
        public void Initialize(IButtonElement element)
        {
            BaseElement = element;
            // Needs a non-null element; a null argument would fail here after BaseElement has
            // already been cleared.
            element.CoreLayoutElement = this;
        }

        #endregion

        #region ILayoutElement Members

        ILayoutable ILayoutElement.BaseElement
        {
            get { return BaseElement; }
        }

        void ILayoutElement.Initialize(ILayoutable element)
        {
            IButtonElement bt = element as IButtonElement;
            if (bt != null)
            {
                Initialize(bt);
                return;
            }
            // Any layoutable that is not a button element is rejected, leaving the current element
            // unchanged.
            throw new ArgumentException("element must be of type ICButtonElement", "element");
        }

        public ILayoutElement Clone(ILayoutable baseElement)
        {
            // The cast throws InvalidCastException if baseElement is not an IButtonElement.
            return new ButtonLayoutElement((IButtonElement)baseElement, this);
        }

        public ILayoutElement Clone()
        {
            // The clone shares this button's element and listens to its text, but the element's
            // CoreLayoutElement still points to this button.
            return Clone(BaseElement);
        }
        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IPropertyDisplayableObject Members

        public IPropertyDisplayable PropertyDisplayable
        {
            get
            {
                if (BaseElement != null)
                {
                    // The element must implement IPropertyDisplayableObject, or this cast throws
                    // InvalidCastException.
                    return ((IPropertyDisplayableObject)BaseElement).PropertyDisplayable;
                }
                return null;
            }
            set
            {
                if (BaseElement != null)
                {
                    ((IPropertyDisplayableObject)BaseElement).PropertyDisplayable = value;
                    return;
                }
                // Without an element there is nothing to store the value on, so the assignment is
                // refused instead of being ignored.
                throw new NotSupportedException("Object not initialized");
            }
        }

        public ICommand CreateCommand(string commandName)
        {
            if (BaseElement != null)
            {
                // Without an element no command can be made, so null is returned, and
                // CanCreateCommand below reports false for the same case.
                return ((IPropertyDisplayableObject)BaseElement).CreateCommand(commandName);
            }

            return null;
        }

        public bool CanCreateCommand(string commandName)
        {
            return BaseElement != null && ((IPropertyDisplayableObject)BaseElement).CanCreateCommand(commandName);
        }

        #endregion
    }
}
