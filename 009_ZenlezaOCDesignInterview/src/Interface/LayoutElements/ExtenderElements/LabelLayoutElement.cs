/*
 * Shows the text of a bound interview element as a label, and writes its grid position as an
 * InsertTagData XML node with the part name "text". The bound element points back to it through
 * ExtenderLayoutElement. That link and the TextChanged and Disposed handlers are moved from
 * element to element in OnBaseElementChanging and OnBaseElementChanged, and are cleared again by
 * Remove and Dispose. GetLayout also records how far the bound element's core control sits below
 * this label, in grid rows.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements
{
	[PropertyDisplayable(typeof (LayoutExtenderPropertyDisplayable))]
	public class LabelLayoutElement : LabelLayoutElementBase, ILayoutExtenderElement
	{
		private ILayoutElementExtenderProperties _elementProperties;
		private IPropertyDisplayable _propertyDisplayable;

		public LabelLayoutElement()
		{
		}

		/// <summary>
		/// Initialize sets the element's back-reference to this extender before base
		/// initialisation; the copy constructor skips that step.
		/// </summary>
		public LabelLayoutElement(IUsesLabelExtender element)
			: base(element)
		{
			Initialize(element);
		}

        protected LabelLayoutElement(IUsesLabelExtender element, LabelLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

		public override void Initialize(ILayoutable element)
		{
		    ((IUsesLabelExtender) element).ExtenderLayoutElement = this;
			base.Initialize(element);
		}

		#region ILayoutElementExtender Members

		public object ExtenderProperties
		{
			get { return _elementProperties; }
			// A value that is not ILayoutElementExtenderProperties is stored as null.
			set { _elementProperties = value as ILayoutElementExtenderProperties; }
		}

		public Type GetUsesType()
		{
			return typeof(IUsesLabelExtender);
		}

	    public String LayoutPart
	    {
	        get { return "text"; }
	    }

		public object Accept(ILayoutExtenderElementVisitor visitor, params object[] parameters)
		{
			return visitor.Visit(this, parameters);
		}

		#endregion

		#region ILayoutElement Members

		public new ILayoutable BaseElement
		{
			// The getter casts to IUsesLabelExtender, so a bound element of another type throws
			// InvalidCastException here.
			get { return (IUsesLabelExtender)base.BaseElement; }
			set { base.BaseElement = value; }
		}

		/// <summary>
		/// Throws on a null parentNode and returns null when unbound. The parent must be an
		/// ILayoutContainer so its grid sizes can be read.
		/// </summary>
		public override XmlNode GetLayout(XmlNode parentNode)
		{
			if (parentNode == null)
			{
				throw new ArgumentNullException("parentNode");
			}
			if (BaseElement != null)
			{
				var gridSizeX = ((ILayoutContainer) Parent).BaseElement.GridSizeX;
				var gridSizeY = ((ILayoutContainer) Parent).BaseElement.GridSizeY;
                var insertTagData = new InsertTagData(BaseElement.UniqueID, LayoutPart, GetType().FullName, Top/gridSizeY,
                                          Left/gridSizeX, Width/gridSizeX, Height/gridSizeY);
			    // FieldPosition is the row offset from this label to the bound element's core
			    // control, written with invariant culture. For example, a control Top of 64 and a
			    // label Top of 40 with GridSizeY 8 give 8 - 5 = "3". It is skipped for
			    // IRadioButtonElement, and CoreLayoutElement must be a Control.
			    if(!(BaseElement is IRadioButtonElement))
			    {
                    insertTagData.FieldPosition = ((((Control) BaseElement.CoreLayoutElement).Top/gridSizeY) - (Top/gridSizeY)).ToString(CultureInfo.InvariantCulture);
			    }
				// For an option, the Id taken from the option is replaced with its parent group's
				// UniqueID, and the option's Id goes into AnswerId.
				if(BaseElement is IRadioButtonOption)
				{
				    insertTagData.Id = ((IRadioButtonOption) BaseElement).Parent.UniqueID;
                    insertTagData.AnswerId = ((IRadioButtonOption)BaseElement).Id;
				}
			    return insertTagData.ToXml(parentNode);
			}
			return null;
		}

		public override ILayoutElement Clone(ILayoutable baseElement)
		{
            return new LabelLayoutElement((IUsesLabelExtender)baseElement, this);
		}

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

		#endregion

		/// <summary>
		/// Mirrors the bound element's text into this label.
		/// </summary>
		private void _core_TextChanged(object sender, EventArgs e)
		{
			if (BaseElement != null)
			{
				Text = BaseElement.Text;
			}
		}

		private void _core_Disposed(object sender, EventArgs e)
		{
			BaseElement = null;
		}

		/// <summary>
		/// A non-null element is re-linked back to this extender, its text is copied and its events
		/// are subscribed. A null element shows "Empty". The base handler runs after this.
		/// </summary>
		protected override void OnBaseElementChanged(object sender, EventArgs e)
		{
			if (BaseElement != null)
			{
			    ((IUsesLabelExtender) BaseElement).ExtenderLayoutElement = this;
			}
			if (BaseElement != null)
			{
				Text = BaseElement.Text;
				BaseElement.TextChanged += _core_TextChanged;
				BaseElement.Disposed += _core_Disposed;
			}
			else
			{
				Text = "Empty";
			}

			base.OnBaseElementChanged(sender, e);
		}

		/// <summary>
		/// Handlers are removed from the outgoing element before the swap so it stops updating this
		/// label.
		/// </summary>
		protected override void OnBaseElementChanging(object sender, EventArgs e)
		{
			if (BaseElement != null)
			{
				BaseElement.TextChanged -= _core_TextChanged;
				BaseElement.Disposed -= _core_Disposed;
			    ((IUsesLabelExtender) BaseElement).ExtenderLayoutElement = null;
			}
			base.OnBaseElementChanging(sender, e);
		}

		/// <summary>
		/// Only the back-reference is cleared here; the handlers remain attached.
		/// </summary>
		public override void Remove()
		{
		    if (BaseElement != null)
		    {
		        ((IUsesLabelExtender) BaseElement).ExtenderLayoutElement = null;
		    }
		}

		#region ILayoutElementCore Members

		public IPropertyDisplayable PropertyDisplayable
		{
			get { return _propertyDisplayable; }
			set { _propertyDisplayable = value; }
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// This element unhooks from its bound element, clears the back-reference and disposes the
		/// property displayable it holds before the base disposal runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (BaseElement != null)
				{
					BaseElement.TextChanged -= _core_TextChanged;
					BaseElement.Disposed -= _core_Disposed;
				    ((IUsesLabelExtender) BaseElement).ExtenderLayoutElement = null;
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
