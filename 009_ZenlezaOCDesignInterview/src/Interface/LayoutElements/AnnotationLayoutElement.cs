/*
 * Places an annotation element on the layout surface as a control bound to a base element.
 * Assigning BaseElement moves the IDChanged subscription from the old element to the new one and
 * then raises Changed. Changed also sets the control's Text to the base node's Id. Commands and
 * property display pass through to the base element. Remove and Dispose clear the base element's
 * link back to this control.
 */
using System;
using System.Xml;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Controls.CustomFormElements;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    /// <summary>
    /// Layout element for an annotation.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class AnnotationLayoutElement : AnnotationControl, ILayoutElementCore
    {
        /// <summary>
        /// This is the backing field for BaseElement. It is always set through the property, so the
        /// event subscriptions stay paired.
        /// </summary>
        private ILayoutable _element;

        public AnnotationLayoutElement(IAnnotationElement element)
        {
            BaseElement = element;
        }
        public AnnotationLayoutElement()
        {
        }

        /// <summary>
        /// Position and size are copied before BaseElement is assigned, so the Changed raised by
        /// that assignment already sees the copied geometry.
        /// </summary>
        public AnnotationLayoutElement(ILayoutable baseElement, AnnotationLayoutElement copyFrom)
        {
            Top = copyFrom.Top;
            Left = copyFrom.Left;
            Width = copyFrom.Width;
            Height = copyFrom.Height;
            BaseElement = baseElement;

        }
        #region BaseElement
        protected void OnBaseElementChanged(Object sender, EventArgs e)
        {
            // The base element must also implement INode, or this cast throws
            // InvalidCastException.
            if (BaseElement != null)
                ((INode)BaseElement).IDChanged += BaseElement_IDChanged;
            OnChanged(EventArgs.Empty);
        }

        protected void OnBaseElementChanging(Object sender, EventArgs e)
        {
            if (BaseElement != null)
                ((INode)BaseElement).IDChanged -= BaseElement_IDChanged;
        }
        public XmlNode GetLayout(XmlNode parentNode)
        {
            return LayoutHelper.CreateElementLayout(parentNode, this, this);
        }

        public void Initialize(ILayoutable element)
        {
            BaseElement = element;
            // Links both ways: this control holds the element, and the element's CoreLayoutElement
            // points back at this control.
            element.CoreLayoutElement = this;
        }

        public ILayoutable BaseElement
        {
            get { return _element;  }
            // Assigning here raises the changing and changed handlers, so the IDChanged
            // subscriptions follow the new base element.
            set
            {
                // Unsubscribing before the field changes detaches the handler from the old
                // element; reversing these steps would leave the old element firing into this
                // control.
                OnBaseElementChanging(this, EventArgs.Empty);
                _element = value;
                OnBaseElementChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        public ILayoutElement Clone(ILayoutable baseElement)
        {
            // Copies geometry only; the new control is not assigned as the base element's
            // CoreLayoutElement.
            return new AnnotationLayoutElement(baseElement, this);
        }
        public ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }
        public void Remove()
        {
            // This clears the base element's back-link but keeps _element set.
            if (_element != null)
                _element.CoreLayoutElement = null;
        }

    
        private void BaseElement_IDChanged(object sender, EventArgs e)
        {
            OnChanged(EventArgs.Empty);
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IPropertyDisplayableObject
        public IPropertyDisplayable PropertyDisplayable
        {
            get 
            {
                if (BaseElement != null)
                    return BaseElement.PropertyDisplayable;
                else
                    return null;
            }
            set
            {
                // With no base element, there is nowhere to store the value, so setting it throws.
                if (BaseElement != null)
                    BaseElement.PropertyDisplayable = value;
                else
                    throw new NotSupportedException("Object not initialized");
            }
        }

        public ICommand CreateCommand(String commandName)
        {
            if (BaseElement != null)
                return BaseElement.CreateCommand(commandName);
            return null;
        }

        public bool CanCreateCommand(String commandName)
        {
            return (BaseElement != null && BaseElement.CanCreateCommand(commandName));
        }
        #endregion

        #region Event: Changed
        public event EventHandler Changed;

        protected virtual void OnChanged(EventArgs e)
        {
            // A null base element gives an empty Text; otherwise Text shows the current Id, which
            // IDChanged keeps current.
            this.Text = (BaseElement == null) ? string.Empty : ((INode)BaseElement).Id;
            
            if (Changed != null)
                Changed(this, e);
        }
        #endregion

        #region Event: Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing first stops IDChanged from reaching a disposed control, and Remove
                // then clears the base element's back-link.
                OnBaseElementChanging(this, EventArgs.Empty);
                Remove();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
