/*
 * Abstract base for layout elements shown as WinForms labels, with a Verdana 8.3 pt font as
 * default. It holds an ILayoutable behind a BaseElement setter that runs overridable changing and
 * changed hooks and then raises Changed. Unlike the control-based elements, Initialize only stores
 * the element and does not set its CoreLayoutElement, while Remove and Dispose still clear that
 * link. Property viewer and command members pass through to the element.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Zenleza.OC.Design.Interview.Interface.Layout;
using System.Xml;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Layout;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    public abstract class LabelLayoutElementBase : Label, ILayoutElement, IPropertyDisplayableObject
    {
        private ILayoutable _layoutable;


        public abstract ILayoutElement Clone(ILayoutable baseElement);
        public abstract ILayoutElement Clone();

        protected LabelLayoutElementBase()
        {
            // Set in the base constructor, so every derived label starts with this font unless it
            // sets another.
            Font = new Font("Verdana", 8.3F);
        }

        protected LabelLayoutElementBase(ILayoutable layoutElementCore)
            : this()
        {
            this.Initialize(layoutElementCore);
        }

        protected LabelLayoutElementBase(ILayoutable baseElement, LabelLayoutElementBase copyFrom)
            : this()
        {
            // Copies the position and size, then attaches the new element through Initialize so
            // derived overrides still run.
            Top = copyFrom.Top;
            Left = copyFrom.Left;
            Width = copyFrom.Width;
            Height = copyFrom.Height;
            this.Initialize(baseElement);
        }

        protected virtual void OnBaseElementChanged(object sender, EventArgs e)
        {
            OnChanged(e);
        }

        /// <summary>
        /// Empty by default; derived classes detach from the old element here, since it runs before
        /// the field is replaced.
        /// </summary>
        protected virtual void OnBaseElementChanging(object sender, EventArgs e)
        {

        }

        #region ILayoutElement Members

        public virtual void Initialize(ILayoutable element)
        {
            // Only stores the element; the element's CoreLayoutElement is left as it was.
            BaseElement = element;
        }

        public virtual XmlNode GetLayout(XmlNode parentNode)
        {
            return LayoutHelper.CreateElementLayout(parentNode, this, this);
        }

        public virtual ILayoutable BaseElement
        {
            get
            {
                return _layoutable;
            }
            set
            {
                // The changing hook sees the old element and the changed hook sees the new one.
                OnBaseElementChanging(this, EventArgs.Empty);
                _layoutable = value;
                OnBaseElementChanged(this, EventArgs.Empty);
            }
        }

        public virtual void Remove()
        {
            if (BaseElement != null)
            {
                // Clears the link even when the element points to some other layout element.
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

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing a label clears its element's CoreLayoutElement, even though Initialize
                // never set it.
                Remove();
            }

            base.Dispose(disposing);
        }

        #region IPropertyDisplayableObject Members

        /// <summary>
        /// Virtual, so derived labels can supply their own displayable instead of the element's.
        /// </summary>
        public virtual IPropertyDisplayable PropertyDisplayable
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
                // An uninitialized label refuses the value instead of dropping it.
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
            // False when no element is attached; otherwise the element must implement
            // IPropertyDisplayableObject, or the cast throws.
            return BaseElement != null && ((IPropertyDisplayableObject)BaseElement).CanCreateCommand(commandName);
        }

        #endregion
    }
}
