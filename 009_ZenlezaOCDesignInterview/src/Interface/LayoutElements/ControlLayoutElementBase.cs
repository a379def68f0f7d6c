/*
 * Abstract base for layout elements drawn as custom WinForms controls on top of an ILayoutable.
 * BaseElement changes run through OnBaseElementChanging and OnBaseElementChanged hooks, which
 * derived classes override to attach or detach from the element; by default only Changed is
 * raised. Initialize links the element back to this control through CoreLayoutElement, and Remove
 * clears that link. Property viewer and command members pass through to the element.
 */
using System;
using System.Windows.Forms;

using Zenleza.OC.Design.Interview.Interface.Layout;
using System.Xml;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    public abstract class ControlLayoutElementBase : Control, ILayoutElementCore, IPropertyDisplayableObject
    {
        /// <summary>
        /// The current element; changed only through the BaseElement setter so that both hooks run.
        /// </summary>
        private ILayoutable _layoutable;

        public abstract ILayoutElement Clone(ILayoutable baseElement);
        public abstract ILayoutElement Clone();

        protected ControlLayoutElementBase()
        {
        }

        protected ControlLayoutElementBase(ILayoutable layoutElementCore)
            : this()
        {
            // Links both ways, so the element's CoreLayoutElement points to the new control.
            Initialize(layoutElementCore);
        }

        protected ControlLayoutElementBase(ILayoutable baseElement, ControlLayoutElementBase copyFrom)
            : this()
        {
            Top = copyFrom.Top;
            Left = copyFrom.Left;
            Width = copyFrom.Width;
            Height = copyFrom.Height;
            // Copies the position and size, then goes through Initialize, so the copy takes over
            // the element's CoreLayoutElement link from the control it was copied from.
            Initialize(baseElement);
        }

        protected virtual void OnBaseElementChanged(object sender, EventArgs e)
        {
            OnChanged(e);
        }

        /// <summary>
        /// Empty by default; derived classes detach from the old element here, because it runs
        /// before the field is replaced.
        /// </summary>
        protected virtual void OnBaseElementChanging(object sender, EventArgs e)
        {

        } 

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Repaints the whole control after a resize, not only the newly exposed area.
            Invalidate();
        }

        #region ILayoutElementCore Members

        public virtual ILayoutable BaseElement
        {
            get
            {
                return _layoutable;
            }
            set
            {
                // Order matters: the changing hook sees the old element and the changed hook sees
                // the new one.
                OnBaseElementChanging(this, EventArgs.Empty);
                _layoutable = value;
                OnBaseElementChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region ILayoutElement Members

        public void Initialize(ILayoutable element)
        {
            BaseElement = element;
            // Needs a non-null element; a null argument would throw here after BaseElement has
            // already been cleared.
            element.CoreLayoutElement = this;
        }

        public virtual void Remove()
        {
            if (BaseElement != null)
            {
                // Clears the element's link whatever control it currently points to.
                BaseElement.CoreLayoutElement = null;
            }
        }

        public event EventHandler Changed;

        protected virtual void OnChanged(EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        /// <summary>
        /// Serialization is delegated to LayoutHelper, with this control passed as both layout
        /// element and control.
        /// </summary>
        public virtual XmlNode GetLayout(XmlNode parentNode)
        {
            return LayoutHelper.CreateElementLayout(parentNode, this, this);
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
                // Without an element there is nowhere to store the value, so the assignment fails
                // instead of being dropped.
                throw new NotSupportedException("Object not initialized");
            }
        }

        public ICommand CreateCommand(string commandName)
        {
            if (BaseElement != null)
            {
                return ((IPropertyDisplayableObject)BaseElement).CreateCommand(commandName);
            }

            return null;
        }

        public bool CanCreateCommand(string commandName)
        {
            // Reports false when no element is attached, matching CreateCommand returning null.
            return BaseElement != null && ((IPropertyDisplayableObject)BaseElement).CanCreateCommand(commandName);
        }
        #endregion
    }
}
