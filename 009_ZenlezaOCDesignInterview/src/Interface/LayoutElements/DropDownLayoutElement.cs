/*
 * Shows a dropdown interview element in the layout designer as a ComboBox whose text mirrors the
 * bound element's Id. Assigning BaseElement detaches the IDChanged handler from the old element,
 * stores the new one, attaches the handler to it and raises Changed; each later Id change raises
 * Changed again. Initialize also registers this control as the element's CoreLayoutElement, and
 * Remove or Dispose clears that link. Property display and command creation are passed through to
 * the bound element.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	using System;
	using System.Windows.Forms;
	using System.Xml;

	using Zenleza.OC.Design.Common;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;
	using Zenleza.OC.Design.Common.LegacyFramework;
	
	using Zenleza.OC.Design.Interview.Business;
	using Zenleza.OC.Design.Interview.Business.Nodes;
	using Zenleza.OC.Design.Interview.Business.Layout;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

	[PropertyDisplayableAttribute(typeof(LayoutElementCorePropertyDisplayable))]
	public class DropDownLayoutElement 
		: System.Windows.Forms.ComboBox
		, ILayoutElementCore
		, ICloneable
	{
		private IDropDownElement _element;

		public DropDownLayoutElement(IDropDownElement element)
		{
			this.Initialize(element);
		}

		public DropDownLayoutElement()
		{
		}
		/// <summary>
		/// Copies position and size and binds the element, but unlike Initialize it leaves the
		/// element's CoreLayoutElement untouched.
		/// </summary>
		public DropDownLayoutElement(IDropDownElement baseElement, DropDownLayoutElement copyFrom)
		{
			this.Top = copyFrom.Top;
			this.Left = copyFrom.Left;
			this.Width = copyFrom.Width;
			this.Height = copyFrom.Height;

			BaseElement = baseElement;
		}

		protected void OnBaseElementChanged(object sender, EventArgs e)
		{
			// The bound element must also be an INode, otherwise the cast throws
			// InvalidCastException.
			if (this.BaseElement != null)
			{
				((INode)BaseElement).IDChanged += new EventHandler(BaseElement_IDChanged);
			}
			this.OnChanged(EventArgs.Empty);
		}

		protected void OnBaseElementChanging(object sender, EventArgs e)
		{
			if (this.BaseElement != null)
			{
				((INode)BaseElement).IDChanged -= new EventHandler(BaseElement_IDChanged);
			}
		}

		public XmlNode GetLayout(XmlNode parentNode)
		{
			return LayoutHelper.CreateElementLayout(parentNode, this, this);
		}

		public void Initialize(IDropDownElement element)
		{
			this.BaseElement = element;
			element.CoreLayoutElement = this;
		}

		public IDropDownElement BaseElement
		{
			get
			{
				return _element;
			}
			set
			{
				// The changing hook has to run before the field is replaced so the handler comes
				// off the old element; otherwise the old element's Id changes would still rewrite
				// this text.
				this.OnBaseElementChanging(this, EventArgs.Empty);
				this._element = value;
				this.OnBaseElementChanged(this, EventArgs.Empty);
			}
		}

		ILayoutable ILayoutElement.BaseElement
		{
			get
			{
				return this.BaseElement;
			}
		}

		void ILayoutElement.Initialize(ILayoutable element)
		{
			// An element of another type, or null, throws ArgumentException instead of being
			// bound.
			if (element as IDropDownElement != null)
			{
				this.Initialize((IDropDownElement)element);
			}
			else
			{
				throw new ArgumentException("element must be of type ICDropDownElement", "element");
			}
		}

		public void Remove()
		{
			if (this._element != null)
			{
				this._element.CoreLayoutElement = null;
			}
		}

		private event EventHandler _Changed;

		public event EventHandler Changed
		{
			add
			{
				this._Changed += value;
			}
			remove
			{
				this._Changed -= value;
			}
		}

		protected virtual void OnChanged(EventArgs e)
		{
			// Text is set before listeners run, so a handler reading Text sees the new Id; with no
			// element bound it is empty.
			this.Text = BaseElement == null ? String.Empty : BaseElement.Id;
			
			if (_Changed != null)
			{
				_Changed(this, e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only a managed dispose unlinks the element from this control.
				this.Remove();
			}
			base.Dispose (disposing);
		}

		private void BaseElement_IDChanged(object sender, EventArgs e)
		{
			OnChanged(EventArgs.Empty);
		}

		public ILayoutElement Clone(ILayoutable baseElement)
		{
			// The cast throws InvalidCastException when baseElement is not an IDropDownElement.
			return new DropDownLayoutElement((IDropDownElement)baseElement, this);
		}

		public ILayoutElement Clone()
		{
			return this.Clone((ILayoutable)BaseElement);
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#region IPropertyDisplayableObject Members

		public IPropertyDisplayable PropertyDisplayable
		{
			get
			{
				// An unbound control reports null here, while the setter throws
				// NotSupportedException.
				if (BaseElement != null)
				{
					return ((IPropertyDisplayableObject)BaseElement).PropertyDisplayable;
				}
				else 
					return null;
			}
			set
			{
				// Ignore the interface flag for setting it; trust the object for all functionality
				if (BaseElement != null)
				{
					((IPropertyDisplayableObject)BaseElement).PropertyDisplayable = value;
				}
				else 
					throw new NotSupportedException("Object not initialized");
			}
		}

		#endregion

		#region ICommandFactory Members

		public Zenleza.OC.Design.Common.LegacyFramework.ICommand CreateCommand(string commandName)
		{
			if (BaseElement != null)
			{
				return ((IPropertyDisplayableObject)BaseElement).CreateCommand(commandName);
			}
			else
				return null;
		}

		public bool CanCreateCommand(string commandName)
		{
			// Short-circuits to false when no element is bound.
			return (BaseElement != null && ((IPropertyDisplayableObject)BaseElement).CanCreateCommand(commandName));
		}
		#endregion
	}
}
