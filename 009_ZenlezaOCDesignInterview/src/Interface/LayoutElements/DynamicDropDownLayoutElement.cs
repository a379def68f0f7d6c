/*
 * A ComboBox that stands on the layout for a dynamic drop-down element and shows that element's Id
 * as its text. Assigning BaseElement unhooks IDChanged from the old element, stores the new one,
 * hooks it and raises Changed, which refreshes the text before notifying listeners. Initialize
 * also sets the element's CoreLayoutElement back to this control, and Remove or Dispose clears
 * that link. Property, command and clone requests are passed through to the element.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	[PropertyDisplayable( typeof( LayoutElementCorePropertyDisplayable ) )]
	public class DynamicDropDownLayoutElement : ComboBox, ILayoutElementCore
	{
		private IDynamicDropDownElement _element;

		public DynamicDropDownLayoutElement(IDynamicDropDownElement element)
		{
			Initialize(element);
		}

		/// <summary>
		/// Leaves BaseElement null, so the control stays unbound until ILayoutElement.Initialize is
		/// called.
		/// </summary>
		public DynamicDropDownLayoutElement()
		{}

		/// <summary>
		/// Copies only position and size; the new element's CoreLayoutElement is not set here.
		/// </summary>
		public DynamicDropDownLayoutElement(IDynamicDropDownElement baseElement, DynamicDropDownLayoutElement copyFrom)
		{
			Top = copyFrom.Top;
			Left = copyFrom.Left;
			Width = copyFrom.Width;
			Height = copyFrom.Height;

			BaseElement = baseElement;
		}

		protected void OnBaseElementChanged(object sender, EventArgs e)
		{
			if (BaseElement != null)
			{
				BaseElement.IDChanged += BaseElement_IDChanged;
			}
		    OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Runs before the field is replaced, so the handler comes off the old element and it can
		/// no longer refresh this control.
		/// </summary>
		protected void OnBaseElementChanging(object sender, EventArgs e)
		{
			if (BaseElement != null)
			{
				BaseElement.IDChanged -= BaseElement_IDChanged;
			}
		}

		public XmlNode GetLayout(XmlNode parentNode)
		{
			return LayoutHelper.CreateElementLayout(parentNode, this, this);
		}

		public void Initialize(IDynamicDropDownElement element)
		{
			BaseElement = element;
			element.CoreLayoutElement = this;
		}

		public IDynamicDropDownElement BaseElement
		{
			get
			{
				return _element;
			}
			set
			{
				OnBaseElementChanging(this, EventArgs.Empty);
				_element = value;
				OnBaseElementChanged(this, EventArgs.Empty);
			}
		}

		ILayoutable ILayoutElement.BaseElement
		{
			get { return BaseElement; }
		}

		void ILayoutElement.Initialize(ILayoutable element)
		{
			var baseElement = element as IDynamicDropDownElement;

			if (baseElement != null)
			{
				Initialize(baseElement);
			}
			else
			{
				throw new ArgumentException("element must be of type ICDropDownElement", "element");
			}
		}

		public void Remove()
		{
			if (_element != null)
			{
				_element.CoreLayoutElement = null;
			}
		}

		public event EventHandler Changed;

		protected virtual void OnChanged(EventArgs e)
		{
			// Text mirrors the element's Id, and is empty when no element is bound.
			Text = BaseElement == null ? string.Empty : BaseElement.Id;

		    if (Changed != null)
		    {
		        Changed(this, e);
		    }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Remove();
			}

			base.Dispose(disposing);
		}

		private void BaseElement_IDChanged(object sender, EventArgs e)
		{
			OnChanged(EventArgs.Empty);
		}

		public ILayoutElement Clone(ILayoutable baseElement)
		{
			// A non-null element of another type fails this cast; null yields an unbound clone.
			return new DynamicDropDownLayoutElement((IDynamicDropDownElement)baseElement, this);
		}

		public ILayoutElement Clone()
		{
			return Clone(BaseElement);
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		public IPropertyDisplayable PropertyDisplayable
		{
			get
			{
				if (BaseElement != null)
					return BaseElement.PropertyDisplayable;
				else
					return null;
			}
			// Unlike the getter, which returns null when unbound, setting without an element
			// throws.
			set
			{
				if (BaseElement != null)
					BaseElement.PropertyDisplayable = value;
				else
					throw new NotSupportedException("Object not initialized");
			}
		}

		public ICommand CreateCommand(string commandName)
		{
			if (BaseElement != null)
				return BaseElement.CreateCommand(commandName);
			else
				return null;
		}

		public bool CanCreateCommand(string commandName)
		{
			// Returns false when no element is bound.
			return BaseElement != null && BaseElement.CanCreateCommand(commandName);
		}
	}
}
