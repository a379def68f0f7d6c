/*
 * Wraps a layout extender element so a property viewer can show and edit it, and passes the
 * element's Changed events on to its own subscribers until Dispose detaches it. When the element
 * has no extender properties yet, PropertyObject gets an IExtenderPropertiesProvider and an
 * ICommandStackService from the service provider and has the provider build the property object.
 * Equality and hashing go by the identity of the wrapped element. The list text is the localized
 * type name, followed by the base element's Id, or by its Description when the base element is a
 * page.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements
{
	/// <summary>
	/// This class implements the IPropertyDisplayable interface and will relay all calls to the
	/// enclosed Extender Element, which is supplied in the constructor.
	/// </summary>
	public sealed class LayoutExtenderPropertyDisplayable : IPropertyDisplayable, IDisposable
	{

		#region Fields
		private ILayoutExtenderElement extenderElement = null;
		private IServiceProvider serviceProvider = null;
		#endregion

		#region Constructors
		/// <summary>
		/// The element must not be null, because its Changed event is subscribed here; that
		/// subscription stays until Dispose removes it.
		/// </summary>
		public LayoutExtenderPropertyDisplayable(ILayoutExtenderElement extenderElement, IServiceProvider serviceProvider)
		{
			this.extenderElement = extenderElement;
			this.extenderElement.Changed += new EventHandler(this.extenderElement_Changed);
			this.serviceProvider = serviceProvider;
		}
		#endregion

		#region IPropertyDisplayable Members

		public ILayoutExtenderElement ExtenderElement
		{
			get{return this.extenderElement;}
		}

		public event EventHandler Changed;

		public object PropertyObject
		{
			get
			{
				// This getter does not store what the provider returns, so while
				// ExtenderProperties stays null every read asks the provider again.
				if(this.ExtenderElement.ExtenderProperties == null)
				{
					// If ILayoutElementExtenderProperties is null
					IExtenderPropertiesProvider provider = 
						(IExtenderPropertiesProvider)this.serviceProvider.GetService(typeof(IExtenderPropertiesProvider));
					// A missing service throws NoNullAllowedException with the service's name
					// instead of returning null.
					if(provider == null)
						throw new NoNullAllowedException("IExtenderPropertiesProvider");

					ICommandStackService commandStack = 
						(ICommandStackService)this.serviceProvider.GetService(typeof(ICommandStackService));
					if(commandStack == null)
						throw new NoNullAllowedException("ICommandStackService");

					// Ask IExtenderPropertiesProvider to create the proper
					// ILayoutElementExtenderProperties class to handle the property layout
					return provider.GetExtenderProperties(this.ExtenderElement, commandStack.CommandStack);
				}
				else // properties is not null return the layout element property object
					return this.extenderElement.ExtenderProperties;
			}
		}

		public object InnerObject
		{
			get{return this.extenderElement;}
		}

		public void DrawItem(System.Windows.Forms.DrawItemEventArgs e, System.Drawing.Font font)
		{
			e.DrawBackground();
			// The inner Rectangle's Width is just e.Bounds.Height, so the text starts one
			// item-height to the right; for bounds at X 0 with height 16 the string is drawn from
			// X 16.
			e.Graphics.DrawString(this.ToString(), 
				font, 
				System.Drawing.Brushes.Black, 
				new RectangleF(e.Bounds.X + new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4).Width, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
			e.DrawFocusRectangle();
		}

		public System.Collections.ICollection SelectableObjectsContainer
		{
			get
			{
				// If the element is sited in a container, every component in that container is
				// selectable. Otherwise the result is a one-item array holding the element, or an
				// empty array once Dispose has cleared it.
				if(this.extenderElement != null &&
					this.extenderElement.Site != null &&
					this.ExtenderElement.Site.Container != null &&
					this.ExtenderElement.Site.Container.Components != null)
				{
					return this.ExtenderElement.Site.Container.Components;
				}
				else if(this.extenderElement != null)
				{
					return new object[] { this.extenderElement };
				}
				else
					return new object[0];
			}
		}

		#endregion

		public override string ToString()
		{
			string typeName = ResourceFacade.Instance.GetText("NodeNames", this.ExtenderElement.GetType().Name);
			// For a type name T, a page base gives "T >> description" and any other base gives "T
			// >> id"; either way the base must implement INode.
			if(this.ExtenderElement.BaseElement != null)
				return String.Format("{0} >> {1}", typeName, (this.ExtenderElement.BaseElement as IPage == null ? ((INode)this.ExtenderElement.BaseElement).Id : ((INode)this.ExtenderElement.BaseElement).Description));
			else
				return typeName;
		}

		public override bool Equals(object obj)
		{
			if(obj == null) return false;
			LayoutExtenderPropertyDisplayable element = obj as LayoutExtenderPropertyDisplayable;
			if(element != null)
			{
				// Reference comparison of the wrapped elements, which matches GetHashCode hashing
				// that same object.
				return element.InnerObject == this.InnerObject;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return this.InnerObject.GetHashCode();
		}

		private void extenderElement_Changed(object sender, EventArgs e)
		{
			if( this.Changed != null)
			{
				// The original sender is passed on, so subscribers see the extender element, not
				// this wrapper, as the source.
				this.Changed(sender, e);
			}
		}

		#region IDisposable Members

		public void Dispose()
		{		
			// Subscribers are dropped first. The -= then works because a new delegate for the same
			// method and target compares equal to the one added in the constructor.
			this.Changed = null;
			if(this.extenderElement != null)
				this.extenderElement.Changed -= new EventHandler(this.extenderElement_Changed);
			this.extenderElement = null;
		}

		#endregion
	}
}
